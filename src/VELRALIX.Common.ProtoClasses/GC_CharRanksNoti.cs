/*
 * Decodes a list of ranks sent as an int count followed by that many ints; a zero or negative
 * count leaves an empty list.
 */
using System.Collections.Generic;

public class GC_CharRanksNoti : SCPacket
{
    public List<int> ranks;
    public GC_CharRanksNoti()
    {
        proto = (int)enPROTOCOL.GC_CHARRANKS_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        int x = 0;
        pkt.Read(ref x);
        ranks = new List<int>();
        for (int i = 0; i < x; i++)
        {
            int val = 0;
            pkt.Read(ref val);
            ranks.Add(val);
        }
    }
}
