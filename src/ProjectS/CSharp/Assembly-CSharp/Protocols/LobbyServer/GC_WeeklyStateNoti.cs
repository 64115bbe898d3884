/*
 * Decodes the full weekly state list: an int count, then per entry four ints and an OLE Automation
 * date. The list is cleared first, so each packet replaces the previous contents.
 */
using System;
using System.Collections.Generic;
public class GC_WeeklyStateNoti : SCPacket
{
	public List<CharacterWeeklyState> weeklyStates = new List<CharacterWeeklyState>();
	public GC_WeeklyStateNoti()
	{
		base.proto = (ushort)GCProtocol.GC_WEEKLY_STATE_NOTI;
	}
	public override void FromStream(NxPacket pkt)
	{
		this.weeklyStates.Clear();
		int num = 0;
		pkt.Read<int>(ref num);
		// A count of zero or less leaves the list empty.
		for (int i = 0; i < num; i++)
		{
			CharacterWeeklyState item = new CharacterWeeklyState();
			pkt.Read<int>(ref item.nType);
			pkt.Read<int>(ref item.nState);
			pkt.Read<int>(ref item.nValue);
			pkt.Read<int>(ref item.nPartKey);
			double oADate = 0.0;
			pkt.Read<double>(ref oADate);
			item.Date = DateTime.FromOADate(oADate);
			this.weeklyStates.Add(item);
		}
	}
}
