/// <summary>
/// Decodes the reply to a card change: sender, zone id, the card id and the returned card id, in
/// that order.
/// </summary>
public class GC_ChangeCardRes : SCPacket
{
    public int zId;
    public int cardOid;
    public int returnCardOid;

    public GC_ChangeCardRes()
    {
        proto = (int)enPROTOCOL.GC_CHANGECARD_RES;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref zId);
        pkt.Read(ref cardOid);
        pkt.Read(ref returnCardOid);
    }
}
