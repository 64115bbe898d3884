/*
 * Decodes a zone swap spell result with no sender: charId with myZone and asset, then otherId with
 * otherZone and otherAsset, then a counted list of ranks. The two three-int groups must stay in
 * this order, since the rank count is read right after otherAsset and an empty list results from a
 * zero or negative count.
 */
using System.Collections.Generic;

public class GC_UseSpellZoneChangeNoti : SCPacket
{
    public int charId;
    public int myZone;
    public int asset;
    public int otherId;//상대가 불시착일 때 못받아서 추가
    public int otherZone;
    public int otherAsset;//상대가 불시착일 때 못받아서 추가
    public List<int> ranks;

    public GC_UseSpellZoneChangeNoti()
    {
        proto = (int)enPROTOCOL.GC_USESPELLZONECHANGE_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref charId);
        pkt.Read(ref myZone);
        pkt.Read(ref asset);
        pkt.Read(ref otherId);
        pkt.Read(ref otherZone);
        pkt.Read(ref otherAsset);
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
