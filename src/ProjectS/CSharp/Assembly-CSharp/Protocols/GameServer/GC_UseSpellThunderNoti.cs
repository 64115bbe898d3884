/*
 * Reads sender, sId, zId, tChr and asset as ints, then an int-counted list of int ranks.
 */
using System.Collections.Generic;
public class GC_UseSpellThunderNoti : SCPacket
{
	public int sId;
	public int zId;
	public int tChr;
	public int asset;
	public List<int> ranks;
	public GC_UseSpellThunderNoti()
	{
		base.proto = 1208;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.sender);
		pkt.Read<int>(ref this.sId);
		pkt.Read<int>(ref this.zId);
		pkt.Read<int>(ref this.tChr);
		pkt.Read<int>(ref this.asset);
		int num = 0;
		pkt.Read<int>(ref num);
		// ranks is rebuilt on each decode; with a count of 0 it is empty rather than null.
		this.ranks = new List<int>();
		for (int i = 0; i < num; i++)
		{
			int item = 0;
			pkt.Read<int>(ref item);
			this.ranks.Add(item);
		}
	}
}
