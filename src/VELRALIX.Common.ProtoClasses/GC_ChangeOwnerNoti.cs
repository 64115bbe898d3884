/// <summary>
/// Decodes a zone owner change: after sender and zone id it reads toId with the zCnt and asset that
/// follow it, then fromId with zCnt2 and asset2, so each id is grouped with the two values read
/// right after it.
/// </summary>
public class GC_ChangeOwnerNoti : SCPacket
{
    public int zId;
    public int toId;
    public int zCnt;
    public int asset;
    public int fromId;
    public int zCnt2;
    public int asset2;
    public GC_ChangeOwnerNoti()
    {
        proto = (int)enPROTOCOL.GC_CHANGEOWNER_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref zId);
        pkt.Read(ref toId);
        pkt.Read(ref zCnt);
        pkt.Read(ref asset);
        pkt.Read(ref fromId);
        pkt.Read(ref zCnt2);
        pkt.Read(ref asset2);
    }
}
