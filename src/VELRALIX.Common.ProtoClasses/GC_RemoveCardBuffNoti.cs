/*
 * Decodes the removal of a buff from a card as card id and buff id, with no sender.
 */
using System;

public class GC_RemoveCardBuffNoti : SCPacket
{
    public int cardOid;
    public Int32 buffId;

    public GC_RemoveCardBuffNoti()
    {
        proto = (int)enPROTOCOL.GC_REMOVECARDBUFF_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref cardOid);
        pkt.Read(ref buffId);
    }
}
