/*
 * Decodes two keyed cost tables with an incRatio value between them. Each entry is a ushort key,
 * then a ushort and an int stored together as a pair under that key.
 */
using System.Collections.Generic;
public class GC_SetWeeklyCostNoti : SCPacket
{
	public Dictionary<ushort, KeyValuePair<ushort, int>> costs;
	public ushort incRatio;
	public Dictionary<ushort, KeyValuePair<ushort, int>> reCosts;
	public GC_SetWeeklyCostNoti()
	{
		base.proto = 1614;
		// The tables are created only here, so a second FromStream merges entries into them
		// instead of replacing them.
		this.costs = new Dictionary<ushort, KeyValuePair<ushort, int>>();
		this.incRatio = 0;
		this.reCosts = new Dictionary<ushort, KeyValuePair<ushort, int>>();
	}
	public override void FromStream(NxPacket pkt)
	{
		ushort obj = (ushort)0;
		pkt.Read<ushort>(ref obj);
		for (ushort num = 0; num < obj; num += 1)
		{
			ushort num2 = 0;
			ushort num3 = 0;
			int value = 0;
			pkt.Read<ushort>(ref num2);
			pkt.Read<ushort>(ref num3);
			pkt.Read<int>(ref value);
			// Indexer assignment keeps the last entry for a repeated key. For example, two entries
			// with key 3 leave one entry holding the second pair.
			this.costs[num2] = new KeyValuePair<ushort, int>(num3, value);
		}
		pkt.Read<ushort>(ref this.incRatio);
		// obj is reused to hold the second table's count.
		pkt.Read<ushort>(ref obj);
		for (ushort num = 0; num < obj; num += 1)
		{
			ushort num4 = 0;
			ushort num5 = 0;
			int value = 0;
			pkt.Read<ushort>(ref num4);
			pkt.Read<ushort>(ref num5);
			pkt.Read<int>(ref value);
			this.reCosts[num4] = new KeyValuePair<ushort, int>(num5, value);
		}
	}
}
