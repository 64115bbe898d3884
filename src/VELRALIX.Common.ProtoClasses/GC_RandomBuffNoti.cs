/*
 * Decodes a random buff result as exactly three zone ints with no count prefix, followed by the
 * result string.
 */
using System.Collections.Generic;

public class GC_RandomBuffNoti : SCPacket
{
    public string msg;//결과 문자
    public List<int> zones = new List<int>();

    public GC_RandomBuffNoti()
    {
        proto = (int)enPROTOCOL.GC_RANDOMBUFF_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        // The fixed three reads must match the writer, and zones is appended to rather than
        // cleared.
        for (int i = 0; i < 3; i++)
        {
            int num = 0;
            pkt.Read(ref num);
            zones.Add(num);
        }
        pkt.Read(ref msg);
    }
}
