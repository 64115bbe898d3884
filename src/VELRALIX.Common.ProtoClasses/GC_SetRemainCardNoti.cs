/// <summary>
/// Decodes a card remain update: sender, an instant flag, card id and a ushort remain count, in
/// that order.
/// </summary>
public class GC_SetRemainCardNoti : SCPacket
{
    public bool bInstant;
    public int cardOid;
    public ushort remain;

    public GC_SetRemainCardNoti()
    {
        proto = (int)enPROTOCOL.GC_SETREMAINCARD_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref bInstant);
        pkt.Read(ref cardOid);
        pkt.Read(ref remain);
    }
}
