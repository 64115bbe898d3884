/*
 * A list row that shows an inventory item in whichever of four views matches its item id,
 * activating those views and hiding the rest. The item is kept for GetItem.
 */
using UnityEngine;

public class CardListItem : cUIScrollListBase
{
	public CardThumbnail genThumb;
	public LordThumbnail lordThumb;
	public SocketThumbnail socketThumb;
	public SpecialCard specialCard;
	public UITweener twGenSelected;
	public bool userExperience = false;

	private InventoryItem invItem;

	public void SetInfo(int index, InventoryItem item)
	{
		invItem = item;

		bool isGen = ItemInfo.IsGenCardItem(item.nItemId);
		bool isLord = ItemInfo.IsLordCardItem(item.nItemId);
		bool isSocket = ItemInfo.IsSocketItem(item.nItemId);
		bool isSpecial = ItemInfo.IsGenSpecialCardItem(item.nItemId);

		NGUITools.SetActive(genThumb.gameObject, isGen);
		NGUITools.SetActive(lordThumb.gameObject, isLord);
		NGUITools.SetActive(socketThumb.gameObject, isSocket);
		NGUITools.SetActive(specialCard.gameObject, isSpecial);

		// Checked in order gen, lord, socket, special, so an id matching several fills only the
		// first while all matching views stay active; an id matching none hides all four.
		if (isGen)
		{
			genThumb.SetInventoryItem(item, null);
		}
		else if (isLord)
		{
			lordThumb.SetInventoryItem(item);
		}
		else if (isSocket)
		{
			socketThumb.SetInventoryItem(item);
		}
		else if (isSpecial)
		{
			specialCard.item = item;
			specialCard.Reload();
		}
	}

	public InventoryItem GetItem()
	{
		return invItem;
	}
}
