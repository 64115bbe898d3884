/*
 * Decodes a list of monthly states: an int count, then per entry four ints and an OLE Automation
 * date stored as a double. The list is cleared first, so each packet replaces the earlier
 * contents.
 */
using System;
using System.Collections.Generic;
public class GC_MonthlyStateNoti : SCPacket
{
	public List<CharacterMonthlyState> monthlyStates = new List<CharacterMonthlyState>();
	public GC_MonthlyStateNoti()
	{
		base.proto = (ushort)GCProtocol.GC_MONTHLY_STATE_NOTI;
	}
	public override void FromStream(NxPacket pkt)
	{
		this.monthlyStates.Clear();
		int num = 0;
		pkt.Read<int>(ref num);
		// A count of zero or less leaves the list empty.
		for (int i = 0; i < num; i++)
		{
			CharacterMonthlyState item = new CharacterMonthlyState();
			pkt.Read<int>(ref item.nType);
			pkt.Read<int>(ref item.nState);
			pkt.Read<int>(ref item.nValue);
			pkt.Read<int>(ref item.nPartKey);
			double oADate = 0.0;
			pkt.Read<double>(ref oADate);
			item.Date = DateTime.FromOADate(oADate);
			this.monthlyStates.Add(item);
		}
	}
}
