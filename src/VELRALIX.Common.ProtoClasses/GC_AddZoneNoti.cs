public class GC_AddZoneNoti : SCPacket
{
    public int zId;
    public int zLevel;
    public int cardOid;
    public bool buy; //(별장 건설 : false,주인 있음 : true)
    public bool bCreature;

    public GC_AddZoneNoti()
    {
        proto = (int)enPROTOCOL.GC_ADDZONE_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref zId);
        pkt.Read(ref zLevel);
        pkt.Read(ref cardOid);
        pkt.Read(ref buy);
        pkt.Read(ref bCreature);
        // buy 변수가 false 이면 별장 건설 그외 주인있음  

    }
}
