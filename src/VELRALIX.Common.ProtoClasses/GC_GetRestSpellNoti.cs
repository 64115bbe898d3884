/*
 * Decodes spell targeting data: sender, spell id, available and noselectuse flags, then two
 * counted lists of zone ids, each an int count followed by that many ints. A zero or negative
 * count yields an empty list.
 */
using System.Collections.Generic;

public class GC_GetRestSpellNoti : SCPacket
{
    public int spellId;
    public bool available;
    public bool noselectuse;
    public List<int> zones;
    public List<int> zones2;
    public GC_GetRestSpellNoti()
    {
        proto = (int)enPROTOCOL.GC_GETRESTSPELL_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref spellId);
        pkt.Read(ref available);
        pkt.Read(ref noselectuse);
        int x = 0;
        pkt.Read(ref x);
        zones = new List<int>();
        for (int i = 0; i < x; i++)
        {
            int val = 0;
            pkt.Read(ref val);
            zones.Add(val);
        }

        // The first count variable is reused; this read overwrites it before the second loop runs.
        pkt.Read(ref x);
        zones2 = new List<int>();
        for (int i = 0; i < x; i++)
        {
            int val = 0;
            pkt.Read(ref val);
            zones2.Add(val);
        }
    }
}
