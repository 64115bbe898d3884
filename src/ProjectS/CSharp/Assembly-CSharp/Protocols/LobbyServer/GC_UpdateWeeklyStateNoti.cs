/*
 * Decodes one weekly state update into a new CharacterWeeklyState, replacing the previous object:
 * four ints, then an OLE Automation date converted into Date.
 */
using System;
public class GC_UpdateWeeklyStateNoti : SCPacket
{
	public CharacterWeeklyState weeklyState;
	public GC_UpdateWeeklyStateNoti()
	{
		base.proto = (ushort)GCProtocol.GC_UPDATE_WEEKLY_STATE_NOTI;
	}
	public override void FromStream(NxPacket pkt)
	{
		this.weeklyState = new CharacterWeeklyState();
		pkt.Read<int>(ref this.weeklyState.nType);
		pkt.Read<int>(ref this.weeklyState.nState);
		pkt.Read<int>(ref this.weeklyState.nValue);
		pkt.Read<int>(ref this.weeklyState.nPartKey);
		double oADate = 0.0;
		pkt.Read<double>(ref oADate);
		this.weeklyState.Date = DateTime.FromOADate(oADate);
	}
}
