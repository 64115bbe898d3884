/// <summary>
/// Decodes a notice that a buff was put on a card, reading nine fields in fixed order with no
/// leading sender. The buff type arrives as an int and is cast to enBuffType without a check, so
/// undefined values pass through.
/// </summary>
public class GC_AddCardBuffNoti : SCPacket
{
    public int cardOid;
    public int buffId;
    public enBuffType bufftype;
    public int targetvalue;
    public int remainturn;
    public int targertchar;
    public int targetzone;
    public int spellid; //conditionvalue
    public bool sync;

    public GC_AddCardBuffNoti()
    {
        proto = (int)enPROTOCOL.GC_ADDCARDBUFF_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref cardOid);
        pkt.Read(ref buffId);
        int bt = 0;
        pkt.Read(ref bt);
        bufftype = (enBuffType)bt;
        pkt.Read(ref targetvalue);
        pkt.Read(ref remainturn);
        pkt.Read(ref targertchar);
        pkt.Read(ref targetzone);
        pkt.Read(ref spellid);
        pkt.Read(ref sync);
    }
}
