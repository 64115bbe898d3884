/*
 * Decodes one monthly state update into a new CharacterMonthlyState: type, state, value and part
 * key as ints, then an OLE Automation date. Only the converted Date is kept, not the raw double.
 */
using System;
public class GC_UpdateMonthlyStateNoti : SCPacket
{
	public CharacterMonthlyState monthlyState;
	public GC_UpdateMonthlyStateNoti()
	{
		base.proto = (ushort)GCProtocol.GC_UPDATE_MONTHLY_STATE_NOTI;
	}
	public override void FromStream(NxPacket pkt)
	{
		this.monthlyState = new CharacterMonthlyState();
		pkt.Read<int>(ref this.monthlyState.nType);
		pkt.Read<int>(ref this.monthlyState.nState);
		pkt.Read<int>(ref this.monthlyState.nValue);
		pkt.Read<int>(ref this.monthlyState.nPartKey);
		double oADate = 0.0;
		pkt.Read<double>(ref oADate);
		this.monthlyState.Date = DateTime.FromOADate(oADate);
	}
}
