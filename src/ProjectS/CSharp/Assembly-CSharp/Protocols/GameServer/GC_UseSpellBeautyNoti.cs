/*
 * Decodes sender, then sId, zId, toId, asset, fromId and asset2 as ints. An int count and that
 * many int ranks follow.
 */
using System.Collections.Generic;
public class GC_UseSpellBeautyNoti : SCPacket
{
	public int sId;
	public int zId;
	public int toId;
	public int asset;
	public int fromId;
	public int asset2;
	public List<int> ranks;
	public GC_UseSpellBeautyNoti()
	{
		base.proto = 1205;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.sender);
		pkt.Read<int>(ref this.sId);
		pkt.Read<int>(ref this.zId);
		pkt.Read<int>(ref this.toId);
		pkt.Read<int>(ref this.asset);
		pkt.Read<int>(ref this.fromId);
		pkt.Read<int>(ref this.asset2);
		int num = 0;
		pkt.Read<int>(ref num);
		// ranks is replaced on each decode; a count of zero or less gives an empty list rather
		// than null.
		this.ranks = new List<int>();
		for (int i = 0; i < num; i++)
		{
			int item = 0;
			pkt.Read<int>(ref item);
			this.ranks.Add(item);
		}
	}
}
