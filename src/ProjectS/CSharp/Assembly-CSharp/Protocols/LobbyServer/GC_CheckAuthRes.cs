/// <summary>
/// Reads an int return code, three strings (msg, account and name), then a long nCharacterIdx. All
/// five are read whatever the code is.
/// </summary>
public class GC_CheckAuthRes : SCPacket
{
	public int nGReturnCode;
	public string msg;
	public string account;
	public string name;
	public long nCharacterIdx;
	public GC_CheckAuthRes()
	{
		base.proto = 1403;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.nGReturnCode);
		pkt.Read(ref this.msg);
		pkt.Read(ref this.account);
		pkt.Read(ref this.name);
		pkt.Read<long>(ref this.nCharacterIdx);
	}
}
