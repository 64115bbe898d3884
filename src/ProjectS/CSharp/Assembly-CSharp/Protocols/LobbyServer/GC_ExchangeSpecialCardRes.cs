/// <summary>
/// Reads three ints, nGReturnCode, nType and nGetCardId, and always reads all three whatever the
/// return code is.
/// </summary>
public class GC_ExchangeSpecialCardRes : SCPacket
{
	public int nGReturnCode;
	public int nType;
	public int nGetCardId;
	public GC_ExchangeSpecialCardRes()
	{
		base.proto = 1564;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.nGReturnCode);
		pkt.Read<int>(ref this.nType);
		pkt.Read<int>(ref this.nGetCardId);
	}
}
