/// <summary>
/// Decodes a gamble reply: sender, zone id, the card id spent and the card id received, in that
/// order.
/// </summary>
public class GC_UseEventGambleRes : SCPacket
{
    public int zoneId;
    public int useCardOid;
    public int getCardOid;
    public GC_UseEventGambleRes()
    {
        proto = (int)enPROTOCOL.GC_USEEVENTGAMBLE_RES;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref zoneId);
        pkt.Read(ref useCardOid);
        pkt.Read(ref getCardOid);
    }
}
