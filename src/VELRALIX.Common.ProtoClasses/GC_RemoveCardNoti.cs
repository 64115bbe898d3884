/// <summary>
/// Decodes a card removal notice: sender, then the removed card's id.
/// </summary>
public class GC_RemoveCardNoti : SCPacket
{
    public int cardOid;
    public GC_RemoveCardNoti()
    {
        proto = (int)enPROTOCOL.GC_REMOVECARD_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref cardOid);
    }
}
