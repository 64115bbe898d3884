/*
 * Decodes a server notice holding an int count followed by that many int values into handcards.
 */
using System.Collections.Generic;
public class GC_AddExtraDecksNoti : SCPacket
{
	public List<int> handcards;
	public GC_AddExtraDecksNoti()
	{
		base.proto = 1019;
	}
	public override void FromStream(NxPacket pkt)
	{
		int num = 0;
		pkt.Read<int>(ref num);
		this.handcards = new List<int>();
		// A count of zero or less skips the loop and leaves handcards empty.
		for (int i = 0; i < num; i++)
		{
			int item = 0;
			pkt.Read<int>(ref item);
			this.handcards.Add(item);
		}
	}
}
