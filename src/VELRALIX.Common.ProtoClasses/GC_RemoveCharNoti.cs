/*
 * Decodes a character removal notice: sender, then a 64-bit user id.
 */
using System;

public class GC_RemoveCharNoti : SCPacket
{
    public long userId;

    public GC_RemoveCharNoti()
    {
        proto = (int)enPROTOCOL.GC_REMOVECHAR_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        // Int64 and long are the same type, so the local only stages the read.
        Int64 val = 0;
        pkt.Read(ref val);
        userId = val;
    }
}
