/// <summary>
/// Decodes a quest event start notice holding only the sender.
/// </summary>
public class GC_StartEventQuestNoti : SCPacket
{
    public GC_StartEventQuestNoti()
    {
        proto = (int)enPROTOCOL.GC_STARTEVENTQUEST_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
    }
}
