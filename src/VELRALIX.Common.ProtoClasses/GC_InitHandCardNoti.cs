/*
 * Decodes a character's starting hand as charId, an int count and that many card ids.
 */
using System.Collections.Generic;

public class GC_InitHandCardNoti : SCPacket
{
    public int charId;
    public List<int> handcards = new List<int>();

    public GC_InitHandCardNoti()
    {
        proto = (int)enPROTOCOL.GC_INITHANDCARD_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref charId);
        int cnt = 0;
        pkt.Read(ref cnt);
        // Cards are appended to the list built with the object, so a second FromStream on the same
        // instance adds to the earlier cards.
        for (int i = 0; i < cnt; i++)
        {
            int val = 0;
            pkt.Read(ref val);
            handcards.Add(val);
        }
    }
}
