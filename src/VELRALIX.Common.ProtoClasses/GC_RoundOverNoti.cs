/// <summary>
/// Decodes a round-over notice: sender, the next character id and the new round number.
/// </summary>
public class GC_RoundOverNoti : SCPacket
{
    public int nextChar;
    public int newRound;
    public GC_RoundOverNoti()
    {
        proto = (int)enPROTOCOL.GC_ROUNDOVER_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref nextChar);
        pkt.Read(ref newRound);
    }
}
