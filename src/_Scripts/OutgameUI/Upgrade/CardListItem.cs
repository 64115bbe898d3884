// A card row of the card lists (upgrade, training, deck): shows a general, lord or equipment thumbnail.
using UnityEngine;

public class CardListItem : cUIScrollListBase
{
	public CardThumbnail genThumb;
	public LordThumbnail lordThumb;
	public SocketThumbnail socketThumb;
	public UITweener twGenSelected;
	public bool userExperience = false;

	private InventoryItem invItem;

	public void SetInfo(int index, InventoryItem item)
	{
		invItem = item;

		bool isGen = ItemInfo.IsGenCardItem(item.nItemId);
		bool isLord = ItemInfo.IsLordCardItem(item.nItemId);
		bool isSocket = ItemInfo.IsSocketItem(item.nItemId);

		NGUITools.SetActive(genThumb.gameObject, isGen);
		NGUITools.SetActive(lordThumb.gameObject, isLord);
		NGUITools.SetActive(socketThumb.gameObject, isSocket);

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
	}

	public InventoryItem GetItem()
	{
		return invItem;
	}
}
