/*
 * Decodes a gachapon result: an int return code, then, only when that code equals 1, one inventory
 * item and an int-counted list of LoseCards ints.
 */
using System.Collections.Generic;
public class GC_UseGachaponRes : SCPacket
{
	public int nGReturnCode;
	public InventoryItem item = new InventoryItem();
	public List<int> LoseCards = new List<int>();
	public GC_UseGachaponRes()
	{
		base.proto = 1409;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.nGReturnCode);
		// Any other code ends the decode here, leaving item in its initial state and LoseCards
		// unchanged.
		if (this.nGReturnCode == 1)
		{
			pkt.Read<long>(ref this.item.nUid);
			pkt.Read<ushort>(ref this.item.nSlotId);
			pkt.Read<int>(ref this.item.nItemId);
			pkt.Read<ushort>(ref this.item.nItemLev);
			pkt.Read<int>(ref this.item.nItemExp);
			pkt.Read<ushort>(ref this.item.nQuantity);
			pkt.Read<double>(ref this.item.ExpiredTimeVal);
			pkt.Read<int>(ref this.item.nSocketCard);
			pkt.Read<ushort>(ref this.item.nSocketLv);
			pkt.Read<long>(ref this.item.nSocketUid);
			this.item.ExpiredTime = System.DateTime.FromOADate(this.item.ExpiredTimeVal);
			int num = 0;
			pkt.Read<int>(ref num);
			for (int i = 0; i < num; i++)
			{
				// This local int named item hides the item field inside the loop, so the field is
				// not touched here.
				int item = 0;
				pkt.Read<int>(ref item);
				this.LoseCards.Add(item);
			}
		}
	}
}
