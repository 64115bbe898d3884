/// <summary>
/// Decodes an arena use reply: sender, card id, total st and an option activation flag, in that
/// order.
/// </summary>
public class GC_UseEventArenaRes : SCPacket
{
    public int cardOid;
    public int totalSt;
    public bool attOptActivated;
    public GC_UseEventArenaRes()
    {
        proto = (int)enPROTOCOL.GC_USEEVENTARENA_RES;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref cardOid);
        pkt.Read(ref totalSt);
        pkt.Read(ref attOptActivated);
    }
}
