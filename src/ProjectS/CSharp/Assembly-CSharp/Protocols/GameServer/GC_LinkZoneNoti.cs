/*
 * Reads two flags, add and notify, then an int count and that many int values into links.
 */
using System.Collections.Generic;
public class GC_LinkZoneNoti : SCPacket
{
	public bool add;
	public bool notify;
	public List<int> links;
	public GC_LinkZoneNoti()
	{
		base.proto = 1149;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<bool>(ref this.add);
		pkt.Read<bool>(ref this.notify);
		int num = 0;
		pkt.Read<int>(ref num);
		// links is recreated on each decode; a count of zero or less leaves it empty.
		this.links = new List<int>();
		for (int i = 0; i < num; i++)
		{
			int item = 0;
			pkt.Read<int>(ref item);
			this.links.Add(item);
		}
	}
}
