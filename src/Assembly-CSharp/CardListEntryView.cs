/*
 * Rebuilds the scrollable list of inventory cards each time the object is enabled. Old entries are
 * destroyed, the account's inventory cards are ordered from highest grade, and each card gets an
 * item that carries its uid and holds a scaled card view. The grid is then flagged to reposition
 * and the scroll view is reset. CardDeckView sets deckIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CardListEntryView : MonoBehaviour 
{
	public Transform parent;
	public UIScrollView scrollView;
	public List<GameObject> cards = new List<GameObject>();

	public int deckIndex = 0;
	void OnEnable () 
	{
		CreateCards();
	}

	public void CreateCards()
	{
		if(cards != null)
		{
			foreach(var card in cards)
			{
				Destroy(card);
			}

			cards.Clear();
		}

		List<InventoryItem> inventoryCards = AccountSystem.User.GetInventoryCards();
		List<CardInfo> cardInfoList = new List<CardInfo>();

		// Keyed by the inventory item object, and each value is that card's grade as an int.
		Dictionary<InventoryItem, int> gradeCards = new Dictionary<InventoryItem, int>();
		foreach(var iter in inventoryCards)
		{
			cardInfoList.Add(CardTable.Get(iter.nItemId));
			gradeCards.Add(iter, (int)CardTable.Get(iter.nItemId).grade);
		}


		// OrderByDescending is a stable sort, so cards of equal grade keep their inventory order
		// before being copied into a new dictionary.
		gradeCards = gradeCards.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);

		int i = 0;
		foreach (var kv in gradeCards.Keys)
		{
			// X positions step by 175 per card, so the third card starts at 350 before the grid
			// repositions the items.
			AddCardAtPosition(175f * i, kv.nItemId, kv.nItemLev, long.Parse(kv.nUid.ToString()));
			i++;
		}

		// Set after all children are added, so the grid lays out the full new set.
		GetComponentInChildren<UIGrid>().repositionNow = true;
		scrollView.ResetPosition();
	}

	/// <summary>
	/// Unlike AddCardAtPosition, this sets no uid, uses level 0, leaves the position alone and
	/// names the item after the card id.
	/// </summary>
	public void AddCard(int cardId)
	{
		GameObject itemObj = Instantiate(Resources.Load("item")as GameObject) as GameObject;
		itemObj.transform.parent = parent;
		itemObj.transform.localScale = Vector3.one;

		GameObject cardObj = Instantiate(Resources.Load("card/Card") as GameObject) as GameObject;
		cardObj.GetComponent<CardBehaviour>().SetCardId(cardId, 0);
		cardObj.transform.parent = itemObj.transform;
		cardObj.transform.localScale = Vector3.one * 0.8f;

		itemObj.name = cardId.ToString();
		cards.Add(itemObj);
	}

	public void AddCardAtPosition(float posX, int cardId, int cardLevel, long cardUid)
	{
		GameObject itemObj = Instantiate(Resources.Load("item")as GameObject) as GameObject;
		itemObj.transform.parent = parent;
		// The uid goes on the outer item, not on the card view inside it.
		itemObj.GetComponent<DragDropCard>().cardUid = cardUid;
		itemObj.transform.localScale = Vector3.one;
		itemObj.transform.localPosition = new Vector3(posX, 0, 0);
		
		GameObject cardObj = Instantiate(Resources.Load("card/Card") as GameObject) as GameObject;
		cardObj.GetComponent<CardBehaviour>().SetCardId(cardId, cardLevel);
		cardObj.transform.parent = itemObj.transform;
		cardObj.transform.localPosition = Vector3.zero;
		// Cards are drawn at 80% size inside their item.
		cardObj.transform.localScale = Vector3.one * 0.8f;	

		cards.Add(itemObj);
	}
}
