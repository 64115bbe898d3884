/*
 * Decodes the ready notice: a return code, then a counted list of character ids that replaces any
 * earlier list.
 */
using System.Collections.Generic;

public class GC_ReadyGameNoti : SCPacket
{
    public int nGReturnCode; // 0 : 로딩대기, -1 정상 게임 시작
    public List<int> charIds;

    public GC_ReadyGameNoti()
    {
        proto = (int)enPROTOCOL.GC_READYGAME_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref nGReturnCode);
        int cnt = 0;
        pkt.Read(ref cnt);
        charIds = new List<int>();
        // A zero or negative count leaves charIds empty but not null.
        for (int i = 0; i < cnt; i++)
        {
            int val = 0;
            pkt.Read(ref val);
            charIds.Add(val);
        }
    }
}
