/// <summary>
/// Reads six ints in a fixed order: sender, sId, zId, tChr, cardOid and returnCardOid. No list
/// follows, unlike the other spell notices.
/// </summary>
public class GC_UseSpellChangeCardNoti : SCPacket
{
	public int sId;
	public int zId;
	public int tChr;
	public int cardOid;
	public int returnCardOid;
	public GC_UseSpellChangeCardNoti()
	{
		base.proto = 1206;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.sender);
		pkt.Read<int>(ref this.sId);
		pkt.Read<int>(ref this.zId);
		pkt.Read<int>(ref this.tChr);
		pkt.Read<int>(ref this.cardOid);
		pkt.Read<int>(ref this.returnCardOid);
	}
}
