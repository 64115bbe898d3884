/*
 * Reads sender, sId, zId, asset, toId and tasset as ints, then an int count and that many int
 * ranks.
 */
using System.Collections.Generic;
public class GC_UseSpellDonationNoti : SCPacket
{
	public int sId;
	public int zId;
	public int asset;
	public int toId;
	public int tasset;
	public List<int> ranks;
	public GC_UseSpellDonationNoti()
	{
		base.proto = 1207;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.sender);
		pkt.Read<int>(ref this.sId);
		pkt.Read<int>(ref this.zId);
		pkt.Read<int>(ref this.asset);
		pkt.Read<int>(ref this.toId);
		// Here asset comes before toId, the reverse of the toId-then-asset order in
		// GC_UseSpellBeautyNoti.
		pkt.Read<int>(ref this.tasset);
		int num = 0;
		pkt.Read<int>(ref num);
		this.ranks = new List<int>();
		for (int i = 0; i < num; i++)
		{
			int item = 0;
			pkt.Read<int>(ref item);
			this.ranks.Add(item);
		}
	}
}
