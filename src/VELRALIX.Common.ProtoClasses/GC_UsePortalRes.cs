/// <summary>
/// Decodes a portal use reply: sender followed by the target zone id.
/// </summary>
public class GC_UsePortalRes : SCPacket
{
    public int targetzone;

    public GC_UsePortalRes()
    {
        proto = (int)enPROTOCOL.GC_USEPORTAL_RES;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref targetzone);
    }
}
