/*
 * Parses event states: an int count, then for each entry type, state and value as ints and a
 * double OLE Automation date. Both the raw double and the converted DateTime are kept. The list is
 * cleared first.
 */
using System;
using System.Collections.Generic;
public class GC_EventStateNoti : SCPacket
{
	public List<CharacterEventState> eventStateList = new List<CharacterEventState>();
	public GC_EventStateNoti()
	{
		base.proto = (ushort)GCProtocol.GC_EVENT_STATE_NOTI;
	}
	public override void FromStream(NxPacket pkt)
	{
		this.eventStateList.Clear();
		int num = 0;
		pkt.Read<int>(ref num);
		for (int i = 0; i < num; i++)
		{
			CharacterEventState item = new CharacterEventState();
			pkt.Read<int>(ref item.nType);
			pkt.Read<int>(ref item.nState);
			pkt.Read<int>(ref item.nValue);
			pkt.Read<double>(ref item.DateVal);
			// FromOADate throws if the double is outside the valid OLE Automation date range.
			item.Date = DateTime.FromOADate(item.DateVal);
			this.eventStateList.Add(item);
		}
	}
}
