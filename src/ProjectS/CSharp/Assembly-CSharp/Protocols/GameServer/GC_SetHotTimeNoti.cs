/// <summary>
/// Reads one bool, turnon, as the entire payload.
/// </summary>
public class GC_SetHotTimeNoti : SCPacket
{
	public bool turnon;
	public GC_SetHotTimeNoti()
	{
		base.proto = 1605;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<bool>(ref this.turnon);
	}
}
