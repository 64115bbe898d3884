/*
 * Decodes a level up notice of ushort zone id and level, an int money amount, and a counted list
 * of fortress ids.
 */
using System.Collections.Generic;

public class GC_LevupFortSupportNoti : SCPacket
{
	public ushort zoneId;
	public ushort zoneLv;
	public int money;
	public List<int> fortress = new List<int>();
	public GC_LevupFortSupportNoti()
	{
		proto = (int)enPROTOCOL.GC_LEVUPFORTSUPPORT_NOTI;
	}

	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref zoneId);
		pkt.Read(ref zoneLv);
		pkt.Read(ref money);
		int sz = 0;
		pkt.Read(ref sz);
		// Ids are appended to the list created with the object; a count of zero or below adds
		// none.
		for (int i = 0; i < sz; i++)
        {
			int fortId = 0;
			pkt.Read(ref fortId);
			fortress.Add(fortId);
        }
	}
}
