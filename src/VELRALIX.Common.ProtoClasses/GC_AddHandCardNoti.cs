/// <summary>
/// Decodes a notice that a card went to a hand: sender, card id, a show flag and a ushort remain
/// count, read in that order.
/// </summary>
public class GC_AddHandCardNoti : SCPacket
{
    public int cardOid;
    public bool show;
    public ushort remain;

    public GC_AddHandCardNoti()
    {
        proto = (int)enPROTOCOL.GC_ADDHANDCARD_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref cardOid);
        pkt.Read(ref show);
        pkt.Read(ref remain);
    }
}
