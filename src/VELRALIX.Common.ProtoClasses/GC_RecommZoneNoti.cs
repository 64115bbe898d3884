/// <summary>
/// Decodes a recommended zone notice: sender followed by the zone id.
/// </summary>
public class GC_RecommZoneNoti : SCPacket
{
    public int zoneId;

    public GC_RecommZoneNoti()
    {
        proto = (int)enPROTOCOL.GC_RECOMMZONE_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref zoneId);
    }
}
