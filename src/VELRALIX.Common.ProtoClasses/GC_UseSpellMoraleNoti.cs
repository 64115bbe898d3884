/*
 * Decodes a morale spell notice: sender, spell id, then an int count and that many zone ids into a
 * fresh list, empty when the count is zero or below.
 */
using System.Collections.Generic;

public class GC_UseSpellMoraleNoti : SCPacket
{
    public int spellId;
    public List<int> zones;

    public GC_UseSpellMoraleNoti()
    {
        proto = (int)enPROTOCOL.GC_USESPELLMORALE_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref spellId);
        int x = 0;
        pkt.Read(ref x);
        zones = new List<int>();
        for (int i = 0; i < x; i++)
        {
            int val = 0;
            pkt.Read(ref val);
            zones.Add(val);
        }
    }
}
