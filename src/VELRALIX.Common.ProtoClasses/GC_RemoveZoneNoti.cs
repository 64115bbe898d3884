/// <summary>
/// Decodes a zone removal notice of sender, zone id and a sell flag, read in that order.
/// </summary>
public class GC_RemoveZoneNoti : SCPacket
{
    public int zId;
    public bool sell; //포로 별장으로 변환 : false, 회수(탈취) : true

    public GC_RemoveZoneNoti()
    {
        proto = (int)enPROTOCOL.GC_REMOVEZONE_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref zId);
        pkt.Read(ref sell);
    }
}
