/*
 * Writes an inventory item's uid, item id and experience into three debug labels.
 */
using UnityEngine;

public class CardDebug : MonoBehaviour {

	public UILabel uId;
	public UILabel exp;
	public UILabel cardId;

	public void ShowInfo(InventoryItem item)
	{
		uId.text = string.Format ("UID    : {0}", item.nUid);
		cardId.text = string.Format ("ItemId : {0}", item.nItemId);
		exp.text = string.Format ("Exp    : {0}", item.nItemExp);
	}
}
