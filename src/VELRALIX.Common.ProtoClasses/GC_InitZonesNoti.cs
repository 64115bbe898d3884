/*
 * Decodes the opening board setup: ushort max turn, map id, three mode flags, a model string and
 * position id, a counted int list, a counted list of zone resistances, and last the start bonus.
 * Each list is an int count then its items, so the start bonus only lines up when both counts
 * match what was written.
 */
using System.Collections.Generic;

public class GC_InitZonesNoti : SCPacket
{
    public ushort maxturn;
    public int mapId;
    public bool bPvp;
    public bool bTeamBattle;
    public bool bArenaBattle;
    public string model;
    public int posId;
    public List<int> infos; //z1, z2, z3, mul
    public List<ZoneResistance> zoneBuffs;
    public int startbonus;
    public GC_InitZonesNoti()
    {
        proto = (int)enPROTOCOL.GC_INITZONES_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref maxturn);
        pkt.Read(ref mapId);
        pkt.Read(ref bPvp);
        pkt.Read(ref bTeamBattle);
        pkt.Read(ref bArenaBattle);
        pkt.Read(ref model);
        pkt.Read(ref posId);
        int x = 0;
        pkt.Read(ref x);
        infos = new List<int>();
        for (int i = 0; i < x; i++)
        {
            int val = 0;
            pkt.Read(ref val);
            infos.Add(val);
        }
        x = 0;
        pkt.Read(ref x);
        zoneBuffs = new List<ZoneResistance>();
        for (int i = 0; i < x; i++)
        {
            // Each resistance is three ints in the order zone race, creature race and buff value;
            // the first two are cast to enRaceType unchecked.
            int val = 0;
            int val2 = 0;
            int val3 = 0;
            pkt.Read(ref val);
            pkt.Read(ref val2);
            pkt.Read(ref val3);
            ZoneResistance d = new ZoneResistance();
            d.zone = (enRaceType)val;
            d.creature = (enRaceType)val2;
            d.buffvalue = val3;
            zoneBuffs.Add(d);
        }
        pkt.Read(ref startbonus);
    }
}
