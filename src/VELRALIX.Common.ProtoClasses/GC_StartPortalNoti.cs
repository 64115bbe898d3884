/*
 * Decodes a portal start notice: sender, then an int count and that many zone ids; a zero or
 * negative count leaves an empty, non-null list.
 */
using System.Collections.Generic;

public class GC_StartPortalNoti : SCPacket
{
    public List<int> zones;
    public GC_StartPortalNoti()
    {
        proto = (int)enPROTOCOL.GC_STARTPORTAL_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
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
