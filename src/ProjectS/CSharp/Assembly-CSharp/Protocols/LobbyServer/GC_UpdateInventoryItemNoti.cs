/*
 * Decodes one inventory item into updateInvenItem using the GC_AddInventoryItemNoti layout plus a
 * trailing ushort nDeckNums. It then derives ExpiredTime from the raw double.
 */
using System;
public class GC_UpdateInventoryItemNoti : SCPacket
{
	public InventoryItem updateInvenItem = new InventoryItem();
	public GC_UpdateInventoryItemNoti()
	{
		base.proto = 1567;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<long>(ref this.updateInvenItem.nUid);
		pkt.Read<ushort>(ref this.updateInvenItem.nSlotId);
		pkt.Read<int>(ref this.updateInvenItem.nItemId);
		pkt.Read<ushort>(ref this.updateInvenItem.nItemLev);
		pkt.Read<int>(ref this.updateInvenItem.nItemExp);
		pkt.Read<ushort>(ref this.updateInvenItem.nQuantity);
		pkt.Read<double>(ref this.updateInvenItem.ExpiredTimeVal);
		pkt.Read<int>(ref this.updateInvenItem.nSocketCard);
		pkt.Read<ushort>(ref this.updateInvenItem.nSocketLv);
		pkt.Read<long>(ref this.updateInvenItem.nSocketUid);
		// nDeckNums comes after nSocketUid as the last field of the item.
		pkt.Read<ushort>(ref this.updateInvenItem.nDeckNums);
		// FromOADate throws ArgumentException for out-of-range doubles, after every field has
		// already been read.
		this.updateInvenItem.ExpiredTime = DateTime.FromOADate(this.updateInvenItem.ExpiredTimeVal);
	}
}
