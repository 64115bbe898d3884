/*
 * Decodes a money spell result: sender, unit money, added money and money, then a counted list of
 * ranks. The ranks list is rebuilt on each call and is empty when the count is zero or negative.
 */
using System.Collections.Generic;

public class GC_UseSpellMoneyNoti : SCPacket
{
    public int unitmoney;
    public int addmoney;      //주사위*unitmoney
    public int money;
    public List<int> ranks;

    public GC_UseSpellMoneyNoti()
    {
        proto = (int)enPROTOCOL.GC_USESPELLMONEY_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref unitmoney);
        pkt.Read(ref addmoney);
        pkt.Read(ref money);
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
