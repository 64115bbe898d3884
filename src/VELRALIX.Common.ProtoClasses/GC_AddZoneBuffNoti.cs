/// <summary>
/// Decodes a notice that a buff was put on a zone, reading sender first and then the buff fields in
/// fixed order. The buff type comes as an int and is cast to enBuffType with no check that it names
/// a defined member.
/// </summary>
public class GC_AddZoneBuffNoti : SCPacket
{
    public int id;
    public enBuffType bufftype;
    public int targetvalue;
    public int targetzone;
    public int remainturn;
    public bool creature;
    public int spellId; //conditionvalue
    public bool sync;

    public GC_AddZoneBuffNoti()
    {
        proto = (int)enPROTOCOL.GC_ADDZONEBUFF_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref id);
        int bt = 0;
        pkt.Read(ref bt);
        bufftype = (enBuffType)bt;

        pkt.Read(ref targetvalue);
        pkt.Read(ref targetzone);
        pkt.Read(ref remainturn);
        pkt.Read(ref creature);
        pkt.Read(ref spellId);
        pkt.Read(ref sync);
    }
}
