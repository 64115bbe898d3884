/// <summary>
/// Reads one int returnCode as the whole response.
/// </summary>
public class GC_BindSocialaccountRes : SCPacket
{
	public int returnCode;
	public GC_BindSocialaccountRes()
	{
		base.proto = 1405;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.returnCode);
	}
}
