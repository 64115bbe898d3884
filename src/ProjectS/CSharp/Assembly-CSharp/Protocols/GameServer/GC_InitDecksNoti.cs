/*
 * Uses the same int-counted int list layout as GC_AddExtraDecksNoti but stores the values in
 * playcards. A count of zero or less gives an empty list.
 */
using System.Collections.Generic;
public class GC_InitDecksNoti : SCPacket
{
	public List<int> playcards;
	public GC_InitDecksNoti()
	{
		base.proto = 1018;
	}
	public override void FromStream(NxPacket pkt)
	{
		int num = 0;
		pkt.Read<int>(ref num);
		this.playcards = new List<int>();
		for (int i = 0; i < num; i++)
		{
			int item = 0;
			pkt.Read<int>(ref item);
			this.playcards.Add(item);
		}
	}
}
