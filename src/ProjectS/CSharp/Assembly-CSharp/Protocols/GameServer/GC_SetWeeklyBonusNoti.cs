/// <summary>
/// Reads a single ushort rate as the entire payload.
/// </summary>
public class GC_SetWeeklyBonusNoti : SCPacket
{
	public ushort rate;
	public GC_SetWeeklyBonusNoti()
	{
		base.proto = 1610;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<ushort>(ref this.rate);
	}
}
