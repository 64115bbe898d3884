/*
 * Decodes spell targeting data: sender, spell id, then available, noselectuse and replace flags,
 * followed by two lists of zone ids, each sent as an int count and its items. The layout matches
 * GC_GetRestSpellNoti except for the extra replace flag read before the lists.
 */
using System.Collections.Generic;


/// <summary>
///   use_spell 파트에서 스펠 사용할 때 필요한 타겟 정보를 내려준다.
/// </summary>
public class GC_StartSpellNoti : SCPacket
{
    public int spellId;
    public bool available;
    public bool noselectuse;
    public bool replace;
    public List<int> zones;
    public List<int> zones2;
    public GC_StartSpellNoti()
    {
        proto = (int)enPROTOCOL.GC_STARTSPELL_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref spellId);
        pkt.Read(ref available);
        pkt.Read(ref noselectuse);
        pkt.Read(ref replace);
        int x = 0;
        pkt.Read(ref x);
        zones = new List<int>();
        for (int i = 0; i < x; i++)
        {
            int val = 0;
            pkt.Read(ref val);
            zones.Add(val);
        }

        // x is overwritten by this read, so the second count does not depend on the first.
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
