/*
 * Decodes an arena reward: winner id and available flag, then two counted lists, loser ids and
 * myzones, then a ushort arena type. Both lists are built fresh on each call, and the trailing
 * arena type lines up only if both counts are exact.
 */
using System.Collections.Generic;

public class GC_RewardEventArenaNoti : SCPacket
{
    public int winner;
    public bool available;  // 별자리 해당시 : true  , false : 처분할 포로는 없고 주인이 제일 돈이 많을 시
    public List<int> losers;
    public List<int> myzones;
    public ushort arenaType;

    public GC_RewardEventArenaNoti()
    {
        proto = (int)enPROTOCOL.GC_REWARDEVENTARENA_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref winner);
        pkt.Read(ref available);
        int x = 0;
        pkt.Read(ref x);
        losers = new List<int>();
        for (int i = 0; i < x; i++)
        {
            int val = 0;
            pkt.Read(ref val);
            losers.Add(val);
        }
        x = 0;
        pkt.Read(ref x);
        myzones = new List<int>();
        for (int i = 0; i < x; i++)
        {
            int val = 0;
            pkt.Read(ref val);
            myzones.Add(val);
        }
        pkt.Read(ref arenaType);
    }
}
