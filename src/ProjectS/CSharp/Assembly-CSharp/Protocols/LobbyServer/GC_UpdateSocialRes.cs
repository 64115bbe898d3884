/// <summary>
/// Decodes packet 1572 by reading an int result code, then the account name, in that order.
/// </summary>
public class GC_UpdateSocialRes : SCPacket
{
	public int resultCode;
	public string accountName;
	public GC_UpdateSocialRes()
	{
		base.proto = 1572;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.resultCode);
		pkt.Read(ref this.accountName);
	}
}
