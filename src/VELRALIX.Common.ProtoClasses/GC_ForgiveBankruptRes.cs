/// <summary>
/// Decodes the answer to a forgiveness offer: sender, attacker id and whether it was forgiven.
/// </summary>
public class GC_ForgiveBankruptRes : SCPacket
{
    public int attacker;
    public bool forgive;

    public GC_ForgiveBankruptRes()
    {
        proto = (int)enPROTOCOL.GC_FORGIVEBANKRUPT_RES;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref attacker);
        pkt.Read(ref forgive);
    }
}
