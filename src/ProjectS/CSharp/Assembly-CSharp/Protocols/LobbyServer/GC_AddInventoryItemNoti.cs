/*
 * Decodes one inventory item into addInvenItem field by field. It then converts the raw OLE
 * Automation expiry double into ExpiredTime.
 */
using System;
public class GC_AddInventoryItemNoti : SCPacket
{
	public InventoryItem addInvenItem = new InventoryItem();
	public GC_AddInventoryItemNoti()
	{
		base.proto = 1565;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<long>(ref this.addInvenItem.nUid);
		pkt.Read<ushort>(ref this.addInvenItem.nSlotId);
		pkt.Read<int>(ref this.addInvenItem.nItemId);
		pkt.Read<ushort>(ref this.addInvenItem.nItemLev);
		pkt.Read<int>(ref this.addInvenItem.nItemExp);
		pkt.Read<ushort>(ref this.addInvenItem.nQuantity);
		pkt.Read<double>(ref this.addInvenItem.ExpiredTimeVal);
		pkt.Read<int>(ref this.addInvenItem.nSocketCard);
		pkt.Read<ushort>(ref this.addInvenItem.nSocketLv);
		// nDeckNums is not part of this layout, unlike in GC_UpdateInventoryItemNoti.
		pkt.Read<long>(ref this.addInvenItem.nSocketUid);
		// The conversion must come after ExpiredTimeVal is read. DateTime.FromOADate throws
		// ArgumentException for values outside its supported range.
		this.addInvenItem.ExpiredTime = DateTime.FromOADate(this.addInvenItem.ExpiredTimeVal);
	}
}
