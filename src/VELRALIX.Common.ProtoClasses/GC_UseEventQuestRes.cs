/// <summary>
/// Decodes a quest use reply: sender, a use flag, then an int type.
/// </summary>
public class GC_UseEventQuestRes : SCPacket
{
    public bool use;
    public int type;

    public GC_UseEventQuestRes()
    {
        proto = (int)enPROTOCOL.GC_USEEVENTQUEST_RES;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref use);
        pkt.Read(ref type);
    }
}
