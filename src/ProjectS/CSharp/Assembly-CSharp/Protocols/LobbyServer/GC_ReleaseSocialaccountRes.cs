/// <summary>
/// Reads an int returnCode, then a token string; the token is read whatever the code is.
/// </summary>
public class GC_ReleaseSocialaccountRes : SCPacket
{
	public int returnCode;
	public string token;
	public GC_ReleaseSocialaccountRes()
	{
		base.proto = 1407;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.returnCode);
		pkt.Read(ref this.token);
	}
}
