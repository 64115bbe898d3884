/*
 * Reads a ushort count, then that many GameRewardItem records into rewardItems, each made of a
 * ushort nType and a ushort nValue.
 */
using System.Collections.Generic;
public class GC_ExtraRewardNoti : SCPacket
{
	public List<GameRewardItem> rewardItems;
	public GC_ExtraRewardNoti()
	{
		base.proto = 1310;
	}
	public override void FromStream(NxPacket pkt)
	{
		ushort obj = (ushort)0;
		pkt.Read<ushort>(ref obj);
		this.rewardItems = new List<GameRewardItem>();
		for (int i = 0; i < (int)obj; i++)
		{
			GameRewardItem gameRewardItem = new GameRewardItem();
			// Each record is read as type, then value; swapping the two reads would mislabel every
			// reward.
			pkt.Read<ushort>(ref gameRewardItem.nType);
			pkt.Read<ushort>(ref gameRewardItem.nValue);
			this.rewardItems.Add(gameRewardItem);
		}
	}
}
