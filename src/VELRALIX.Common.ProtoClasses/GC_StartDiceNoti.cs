/// <summary>
/// Decodes a dice start notice carrying only the sender.
/// </summary>
public class GC_StartDiceNoti : SCPacket
{
    public GC_StartDiceNoti()
    {
        proto = (int)enPROTOCOL.GC_STARTDICE_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
    }
}
