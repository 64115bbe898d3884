/*
 * Decodes an ambush spell notice of sender, zone id and an enable flag, read in that order.
 */
using UnityEngine;

public class GC_UseSpellAmbushNoti : SCPacket
{
    public int zId;
    public bool enable;//잠복 유지 : true, 잠복 해제 : false
    public GC_UseSpellAmbushNoti()
    {
        proto = (int)enPROTOCOL.GC_USESPELLAMBUSH_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref zId);
        pkt.Read(ref enable);
    }
}
