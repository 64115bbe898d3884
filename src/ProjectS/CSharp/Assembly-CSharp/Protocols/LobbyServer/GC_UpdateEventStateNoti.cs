/*
 * Decodes one event state update into a new CharacterEventState: three ints, then an OLE
 * Automation date double kept in DateVal and converted into Date.
 */
using System;
public class GC_UpdateEventStateNoti : SCPacket
{
	public CharacterEventState eventState;
	public GC_UpdateEventStateNoti()
	{
		base.proto = (ushort)GCProtocol.GC_UPDATE_EVENT_STATE_NOTI;
	}
	public override void FromStream(NxPacket pkt)
	{
		this.eventState = new CharacterEventState();
		pkt.Read<int>(ref this.eventState.nType);
		pkt.Read<int>(ref this.eventState.nState);
		pkt.Read<int>(ref this.eventState.nValue);
		pkt.Read<double>(ref this.eventState.DateVal);
		this.eventState.Date = DateTime.FromOADate(this.eventState.DateVal);
	}
}
