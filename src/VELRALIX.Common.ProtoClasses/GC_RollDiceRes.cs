/// <summary>
/// Decodes a dice roll reply: sender, two int die values, then doubled and controlled flags, in
/// that order.
/// </summary>
public class GC_RollDiceRes : SCPacket
{
    public int rVal;
    public int bVal;
    public bool doubled;
    public bool controlled;
    public GC_RollDiceRes()
    {
        proto = (int)enPROTOCOL.GC_ROLLDICE_RES;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref rVal);
        pkt.Read(ref bVal);
        pkt.Read(ref doubled);
        pkt.Read(ref controlled);
    }
}
