/*
 * Decodes removal of a zone buff: sender, buff id and zone id, read in that order.
 */
using System;

public class GC_RemoveZoneBuffNoti : SCPacket
{
    public Int32 buffId;
    public int zId; //주인 

    public GC_RemoveZoneBuffNoti()
    {
        proto = (int)enPROTOCOL.GC_REMOVEZONEBUFF_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref buffId);
        pkt.Read(ref zId);
    }
}
