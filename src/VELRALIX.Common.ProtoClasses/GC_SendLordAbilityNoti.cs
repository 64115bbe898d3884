/// <summary>
/// Decodes a lord ability notice: sender followed by a ushort option value.
/// </summary>
public class GC_SendLordAbilityNoti : SCPacket
{
    public ushort lordoption;

    public GC_SendLordAbilityNoti()
    {
        proto = (int)enPROTOCOL.GC_SENDLORDABILITY_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref lordoption);
    }
}
