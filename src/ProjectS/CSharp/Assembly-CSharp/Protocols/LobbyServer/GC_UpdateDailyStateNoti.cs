/*
 * Decodes one daily state update into a new CharacterDailyState: three ints and a double date. The
 * raw double stays in DateVal and is also converted by DateTime.FromOADate into Date.
 */
using System;
public class GC_UpdateDailyStateNoti : SCPacket
{
	public CharacterDailyState dailyState;
	public GC_UpdateDailyStateNoti()
	{
		base.proto = (ushort)GCProtocol.GC_UPDATE_DAILY_STATE_NOTI;
	}
	public override void FromStream(NxPacket pkt)
	{
		this.dailyState = new CharacterDailyState();
		pkt.Read<int>(ref this.dailyState.nType);
		pkt.Read<int>(ref this.dailyState.nState);
		pkt.Read<int>(ref this.dailyState.nValue);
		pkt.Read<double>(ref this.dailyState.DateVal);
		this.dailyState.Date = DateTime.FromOADate(this.dailyState.DateVal);
	}
}
