/*
 * Decodes an arena end notice: winner id, a counted list of loser ids, then ushort win count and
 * score read after the list, so the count must be exact for the trailing fields to line up.
 */
using System.Collections.Generic;

public class GC_EndEventArenaNoti : SCPacket
{
    public int winner;
    public List<int> losers;
    public ushort wincount;
    public ushort score; //종료 체크용 점수

    public GC_EndEventArenaNoti()
    {
        proto = (int)enPROTOCOL.GC_ENDEVENTARENA_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref winner);
        int x = 0;
        pkt.Read(ref x);
        losers = new List<int>();
        for (int i = 0; i < x; i++)
        {
            int val = 0;
            pkt.Read(ref val);
            losers.Add(val);
        }
        pkt.Read(ref wincount);
        pkt.Read(ref score);
    }
}
