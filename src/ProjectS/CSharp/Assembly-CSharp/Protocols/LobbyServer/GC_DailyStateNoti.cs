/*
 * Parses daily states: an int count, then for each entry type, state and value as ints and a
 * double OLE Automation date. Both the raw double and the DateTime made from it are kept. The list
 * is cleared before reading.
 */
using System;
using System.Collections.Generic;
public class GC_DailyStateNoti : SCPacket
{
	public List<CharacterDailyState> dailyStateList = new List<CharacterDailyState>();
	public GC_DailyStateNoti()
	{
		base.proto = (ushort)GCProtocol.GC_DAILY_STATE_NOTI;
	}
	public override void FromStream(NxPacket pkt)
	{
		this.dailyStateList.Clear();
		int num = 0;
		pkt.Read<int>(ref num);
		for (int i = 0; i < num; i++)
		{
			CharacterDailyState item = new CharacterDailyState();
			pkt.Read<int>(ref item.nType);
			pkt.Read<int>(ref item.nState);
			pkt.Read<int>(ref item.nValue);
			pkt.Read<double>(ref item.DateVal);
			// FromOADate throws if the double is outside the valid OLE Automation date range.
			item.Date = DateTime.FromOADate(item.DateVal);
			this.dailyStateList.Add(item);
		}
	}
}
