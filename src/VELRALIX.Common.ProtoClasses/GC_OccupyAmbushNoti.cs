/*
 * Decodes an ambush occupation notice: sender, zone id, card id and ambush owner id, read in that
 * order.
 */
using UnityEngine;

public class GC_OccupyAmbushNoti : SCPacket
{
    public int zId;
    public int cardOid;
    public int ambushowner;
    public GC_OccupyAmbushNoti()
    {
        proto = (int)enPROTOCOL.GC_OCCUPYAMBUSH_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref zId);
        pkt.Read(ref cardOid);
        pkt.Read(ref ambushowner);
    }
}
