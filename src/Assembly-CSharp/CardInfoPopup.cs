/*
 * Popup that shows one inventory card and its story. The card view is created on first use, the
 * button label depends on the item's slot id, and pressing apply only hides the popup.
 */
using UnityEngine;

public class CardInfoPopup : MonoBehaviour {

	public CardBehaviour		card;
	public UILabel				desc;
	public GameObject			objCardDock;
	public UILabel				buttonLabel;

	InventoryItem invItem = null;

	void InitCard()
	{
		GameObject cardItem = Util.AddChildLocal(objCardDock, Resources.Load("card/Card") as GameObject);
		card = cardItem.GetComponent<CardBehaviour>();
	}

	public void SetInventoryItem (InventoryItem item)
	{		
		invItem = item;

		if (card == null)
			InitCard ();

		// Set Card
		card.SetCard (item, true);	

		// Set Text
		CardInfo cardInfo = CardTable.Get(invItem.nItemId);
		desc.text = cardInfo.story;

		// A slot id of 0 gets the first label; any other slot id gets the second.
		if (invItem.nSlotId == 0)
		{
			//출전
			buttonLabel.text = "출전";
		}
		else
		{
			//출전취소
			buttonLabel.text = "출전취소";
		}
	}

	public void OnApplyButtonPressed()
	{
		gameObject.SetActive(false);
	}
}
