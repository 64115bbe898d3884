/// <summary>
/// Decodes a skip turn notice carrying only the sender.
/// </summary>
public class GC_SkipTurnNoti : SCPacket
{
    public GC_SkipTurnNoti()
    {
        proto = (int)enPROTOCOL.GC_SKIPTURN_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
    }
}
