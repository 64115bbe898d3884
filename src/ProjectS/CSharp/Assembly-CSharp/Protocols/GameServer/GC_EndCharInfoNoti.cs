/*
 * Decodes end-of-game character info as a ushort count of characters. Each character has identity,
 * league and lord card fields, followed by exactly 20 inventory entries. An entry builds a
 * SocketCard only when ItemInfo.IsSocketItem accepts its socket card id.
 */
using System.Collections.Generic;
public class GC_EndCharInfoNoti : SCPacket
{
	/// <summary>
	/// Created once and only appended to by FromStream, so decoding into the same instance twice
	/// accumulates entries.
	/// </summary>
	public List<ResultCharInfo> resultCharInfos = new List<ResultCharInfo>();
	public GC_EndCharInfoNoti()
	{
		base.proto = 1312;
	}
	public override void FromStream(NxPacket pkt)
	{
		ushort obj = (ushort)0;
		pkt.Read<ushort>(ref obj);
		for (int i = 0; i < (int)obj; i++)
		{
			ResultCharInfo resultCharInfo = new ResultCharInfo();
			pkt.Read<ushort>(ref resultCharInfo.charId);
			pkt.Read(ref resultCharInfo.charName);
			pkt.Read(ref resultCharInfo.country);
			pkt.Read<long>(ref resultCharInfo.characterIdx);
			pkt.Read<ushort>(ref resultCharInfo.league);
			pkt.Read<int>(ref resultCharInfo.lordCardId);
			pkt.Read<ushort>(ref resultCharInfo.lordCardLv);
			resultCharInfo.invens = new List<InventoryItem>();
			// The entry count is fixed at 20 and is not sent on the wire. The sender must write
			// exactly 20 entries, or every later field shifts.
			for (int j = 0; j < 20; j++)
			{
				InventoryItem inventoryItem = new InventoryItem();
				pkt.Read<int>(ref inventoryItem.nItemId);
				pkt.Read<ushort>(ref inventoryItem.nItemLev);
				pkt.Read<int>(ref inventoryItem.nSocketCard);
				pkt.Read<ushort>(ref inventoryItem.nSocketLv);
				// Otherwise socketCard keeps whatever value InventoryItem gives it.
				if (ItemInfo.IsSocketItem(inventoryItem.nSocketCard))
				{
					inventoryItem.socketCard = new SocketCard(inventoryItem.nSocketCard, inventoryItem.nSocketLv);
				}
				resultCharInfo.invens.Add(inventoryItem);
			}
			this.resultCharInfos.Add(resultCharInfo);
		}
	}
}
