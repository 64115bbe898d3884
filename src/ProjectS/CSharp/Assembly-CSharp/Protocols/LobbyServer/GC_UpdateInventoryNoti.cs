/*
 * Decodes one inventory page: nCurPage and nMaxPage ints, then an int-counted list of items in the
 * GC_UpdateInventoryItemNoti layout. Each item's ExpiredTime is converted from its OLE Automation
 * double.
 */
using System.Collections.Generic;
public class GC_UpdateInventoryNoti : SCPacket
{
	public int nCurPage;
	public int nMaxPage;
	public List<InventoryItem> invenItems = new List<InventoryItem>();
	public GC_UpdateInventoryNoti()
	{
		base.proto = 1419;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.nCurPage);
		pkt.Read<int>(ref this.nMaxPage);
		// The list is cleared before reading so it holds only this page; otherwise items from an
		// earlier decode of the same instance would remain.
		this.invenItems.Clear();
		int num = 0;
		pkt.Read<int>(ref num);
		for (int i = 0; i < num; i++)
		{
			// A new InventoryItem for each entry keeps the list elements independent of one
			// another.
			InventoryItem inventoryItem = new InventoryItem();
			pkt.Read<long>(ref inventoryItem.nUid);
			pkt.Read<ushort>(ref inventoryItem.nSlotId);
			pkt.Read<int>(ref inventoryItem.nItemId);
			pkt.Read<ushort>(ref inventoryItem.nItemLev);
			pkt.Read<int>(ref inventoryItem.nItemExp);
			pkt.Read<ushort>(ref inventoryItem.nQuantity);
			pkt.Read<double>(ref inventoryItem.ExpiredTimeVal);
			pkt.Read<int>(ref inventoryItem.nSocketCard);
			pkt.Read<ushort>(ref inventoryItem.nSocketLv);
			pkt.Read<long>(ref inventoryItem.nSocketUid);
			pkt.Read<ushort>(ref inventoryItem.nDeckNums);
			inventoryItem.ExpiredTime = System.DateTime.FromOADate(inventoryItem.ExpiredTimeVal);
			this.invenItems.Add(inventoryItem);
		}
	}
}
