/// <summary>
/// Decodes a reply carrying sender, the forgiver's id and a deny flag, read in that order.
/// </summary>
public class GC_ForgiveDenyRes : SCPacket
{
    public int forgiver;
    public bool deny;

    public GC_ForgiveDenyRes()
    {
        proto = (int)enPROTOCOL.GC_FORGIVEDENY_RES;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref forgiver);
        pkt.Read(ref deny);
    }
}
