/// <summary>
/// Decodes a turn start notice: sender, then a double dice flag.
/// </summary>
public class GC_StartTurnNoti : SCPacket
{
    public bool doubledice;
    public GC_StartTurnNoti()
    {
        proto = (int)enPROTOCOL.GC_STARTTURN_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref doubledice);
    }
}
