/*
 * Shows one four-card deck page. deckIndex picks which slot ids belong to it, ReloadCardDeck fills
 * each card view from the account's deck cards, and SetSlotNum tags the drop targets and
 * grade-limit labels. Closing this page reactivates the total deck view.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardDeckView : MonoBehaviour 
{
	public int deckIndex = 0;
	public UILabel deckNum;
	public GameObject[] cardDeck;
	public UILabel[] gradeLimits;

	public CardListEntryView entryView;
	public DeckController totalDeckView;

	// Use this for initialization
	void Start () {
		ReloadCardDeck();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnCloseButton()
	{
		totalDeckView.gameObject.SetActive(true);
		this.gameObject.SetActive(false);
	}

	public void RefreshCardList()
	{
		ReloadCardDeck();
	}

	private void GetTempDeck()
	{
	}

	public void ReloadCardDeck()
	{
		// Gives the entry list the same deck index, so both views work on the same deck.
		entryView.deckIndex = deckIndex; 
		deckNum.text = (deckIndex + 1).ToString();

		// Setting every slot to id -1 first stops a slot with no matching card from keeping an
		// earlier card.
		ClearCardDeck();

		List<InventoryItem> cards = AccountSystem.User.GetDeckCards();
		for(int i = 0 ; i < 4 ; i++)
		{
			for (int j = 0; j < cards.Count; j++)
			{
				// Slot ids run four per deck starting at 1, so deck 1 uses ids 5 to 8 and its
				// first view takes slot 5.
				if(cards[j].nSlotId == 4 * deckIndex + i + 1)
				{
					cardDeck[i].GetComponentInChildren<CardBehaviour>().SetCardId(cards[j].nItemId, cards[j].nItemLev);
					cardDeck[i].GetComponentInChildren<DragDropCard>().cardUid = cards[j].nUid;
				}
			}
		}
	}
	
	public void SetSlotNum()
	{
		for(int i = 0 ; i < 4 ; ++i)
		{
			cardDeck[i].GetComponentInChildren<DragDropCard>().cardSlotId =  4 * deckIndex + i + 1;
		}

		for(int i = 0 ; i < 4 ; ++i)
		{
			if(deckIndex == 0)
			{
				// Deck 0 has the same grade range in all four slots.
				gradeLimits[i].text = "S ~ D";
			}
			else
			{
				// Slot i shows the name of enCardGrade value 4 - i, so the first slot uses value 4
				// and the last uses value 1.
				gradeLimits[i].text = ((enCardGrade)(4 - i)).ToString() + " ~ D";
			}
		}
	}

	private void ClearCardDeck()
	{
		for(int i = 0 ; i < 4 ; i++)
		{
			if(cardDeck[i].GetComponentInChildren<CardBehaviour>() != null)
			{
				cardDeck[i].GetComponentInChildren<CardBehaviour>().SetCardId(-1, 0);
			}
		}
	}
}
