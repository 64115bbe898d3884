/*
 * Runs the deck change screen, which has three modes: viewing the current deck and lord, editing
 * general cards, or swapping the lord card. Edits are made on a local copy of deck 0 and the
 * current lord. Items move between the thumbnails and a CardList: choosing one in the list calls
 * AddCard, and clicking a thumbnail removes it again. On Apply, the chosen item uids are sent in a
 * CG_UpdateCardSlotReq packet. On Cancel, the local copy is reloaded from AccountSystem.User.
 * SetThumbState shows or hides the panels and buttons for each mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChangeView : MonoBehaviour 
{
	public enum ThumbnailState
	{
		None,
		General,
		Lord
	}
	[Header("Contents")]
	public CardThumbnail[] thumbnails;
	public CardList cardList;
	public LordInfoView lordInfoView;
	public LordDetailView lordDetailView;
	[Header("Refresh Target")]
	public GameObject thumbsObj;
	public GameObject changeBtns;
	public GameObject confirmBtns;
	[Header("Card Count")]
	public UILabel count;

	/// <summary>
	/// Sets which mode AddCard, RemoveThumbnail and OnApplyButtonPressed act in. In None, thumbnail
	/// clicks do nothing.
	/// </summary>
	private ThumbnailState thumbState = ThumbnailState.None;
	private List<InventoryItem> deckCards = new List<InventoryItem>();
	/// <summary>
	/// Holds at most one item, the lord chosen while editing. Apply reads index 0.
	/// </summary>
	private List<InventoryItem> lordCard = new List<InventoryItem>();
	private EventDelegate pressThumbnail = new EventDelegate();

	void Start()
	{
		// One shared delegate is added to every thumbnail button. RemoveThumbnail uses
		// UIButton.current to find which thumbnail was pressed.
		pressThumbnail.Set(this, "RemoveThumbnail");
		deckCards = AccountSystem.User.GetDeckCards(0);
		lordCard.Add(AccountSystem.User.GetCurrentLordCard(0));
		RefreshThumbnails();
		for (int i = 0; i < thumbnails.Length; ++i)
		{
			thumbnails[i].mainButton.onClick.Add(pressThumbnail);
		}
	}

	/// <summary>
	/// Each time the screen opens it returns to view mode and redraws from the current lord and the
	/// local deck copy.
	/// </summary>
	void OnEnable()
	{
		if (cardList.gameObject.activeInHierarchy == true)
		{
			cardList.gameObject.SetActive(false);
		}
		SetThumbState(ThumbnailState.None);
		RefreshLord();
		RefreshThumbnails();
	}

	void ClearThumbnails()
	{
		for (int i = 0; i < thumbnails.Length; ++i)
		{
			thumbnails[i].SetInventoryItem(null, null);
		}
	}

	public void RefreshThumbnails()
	{
		// An empty deck list returns early and leaves the thumbnails as they were. Otherwise,
		// slots past the deck count are cleared.
		if (deckCards.Count < 1)
		{
			return;
		}
			
		LordCardInfo lord = AccountSystem.User.GetCurrentLordCard(0).lordInfo;
		for (int i = 0; i < thumbnails.Length; ++i)
		{
			if (i < deckCards.Count)
			{
				thumbnails[i].SetInventoryItem(deckCards[i], lord);
			}
			else
			{
				thumbnails[i].SetInventoryItem(null, null);
			}
		}
	}

	public void RefreshLord()
	{
		lordInfoView.SetLordInfo(AccountSystem.User.GetCurrentLordCard(0));
	}

	public void RollbackThumbnails()
	{
		deckCards = AccountSystem.User.GetDeckCards(0);
		RefreshThumbnails();
	}

	public void AddCard(InventoryItem item)
	{
		if (thumbState == ThumbnailState.General)
		{
			AddThumbnail(item);
		}
		else if (thumbState == ThumbnailState.Lord)
		{
			lordCard.Clear();
			lordCard.Add(item);
			cardList.AddCard(lordDetailView.GetCurrentLord());
			lordDetailView.SetLord(item);
		}
	}

	void AddThumbnail(InventoryItem item)
	{
		// Skips an item already in the deck, so the same inventory item cannot fill two slots.
		if (deckCards.Contains(item))
		{
			return;
		}
		deckCards.Add(item);
		RefreshThumbnails();
		RefreshCardCount();
	}

	void RemoveThumbnail()
	{
		if (thumbState == ThumbnailState.None)
		{
			return;
		}
		CardThumbnail thumbnail = UIButton.current.transform.GetComponent<CardThumbnail>();
		// The pressed slot's item is returned to the list and removed from the deck. The
		// thumbnails are then redrawn so later items shift forward one slot.
		if (deckCards.Contains(thumbnail.GetItem()))
		{
			cardList.AddCard(thumbnail.GetItem());
			deckCards.Remove(thumbnail.GetItem());
			RefreshThumbnails();
		}
		RefreshCardCount();
	}
	
	void RefreshCardCount()
	{
		count.text = string.Format("{0} / 200", cardList.GetCardCount());
	}

	public void OnChangeGeneralButtonPressed()
	{
		SetThumbState(ThumbnailState.General);
		cardList.SetCards(AccountSystem.User.GetInventoryCards());
		RefreshCardCount();
	}

	public void OnChangeLordButtonPressed()
	{
		SetThumbState(ThumbnailState.Lord);
		cardList.SetCards(AccountSystem.User.GetInventoryLordCards());
		RefreshCardCount();
	}

	public void OnApplyButtonPressed()
	{
		if (thumbState == ThumbnailState.General)
		{
			// Every thumbnail must hold an item. Uids are then sent in thumbnail order, which is
			// why the check comes before GetItem is called on each slot.
			if (CheckValidDeck() == false)
			{
				LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_noti_popup_deck_notfull"));
				return;
			}
			List<long> list = new List<long>();
			for (int i = 0; i < thumbnails.Length; ++i)
			{
				list.Add(thumbnails[i].GetComponent<CardThumbnail>().GetItem().nUid);
			}
			CG_UpdateCardSlotReq frame = new CG_UpdateCardSlotReq();
			frame.nDeckIdx = 1;
			frame.deck_cards = list;
			frame.SendPacket();
		}
		else if (thumbState == ThumbnailState.Lord)
		{
			List<long> list = new List<long>();
			list.Add(lordCard[0].nUid);
			CG_UpdateCardSlotReq frame = new CG_UpdateCardSlotReq();
			frame.nDeckIdx = 10000;
			frame.deck_cards = list;
			frame.SendPacket();
		}
		SetThumbState(ThumbnailState.None);
	}

	public void OnCancelButtonPressed()
	{
		RollbackThumbnails();
		lordCard.Clear();
		lordCard.Add(AccountSystem.User.GetCurrentLordCard(0));
		SetThumbState(ThumbnailState.None);
	}

	void SetThumbState(ThumbnailState state)
	{
		thumbState = state;
		switch (thumbState)
		{
		case ThumbnailState.None:
		default:
			cardList.gameObject.SetActive(false);
			lordInfoView.gameObject.SetActive(true);
			lordDetailView.gameObject.SetActive(false);
			changeBtns.SetActive(true);
			confirmBtns.SetActive(false);
			thumbsObj.SetActive(true);
			count.enabled = false;
			break;
		case ThumbnailState.General:
			cardList.gameObject.SetActive(true);
			lordInfoView.gameObject.SetActive(false);
			lordDetailView.gameObject.SetActive(false);
			changeBtns.SetActive(false);
			confirmBtns.SetActive(true);
			thumbsObj.SetActive(true);
			count.enabled = true;
			break;
		case ThumbnailState.Lord:
			cardList.gameObject.SetActive(true);
			lordInfoView.gameObject.SetActive(false);
			lordDetailView.gameObject.SetActive(true);
			changeBtns.SetActive(false);
			confirmBtns.SetActive(true);
			thumbsObj.SetActive(false);
			count.enabled = true;
			break;
		}
	}

	public bool CheckValidDeck()
	{
		// Always false in lord mode, so this check only applies to general editing.
		if (thumbState == ThumbnailState.Lord)
		{
			return false;
		}

		bool result = true;
		for (int i = 0; i < thumbnails.Length; ++i)
		{
			if (thumbnails[i].GetItem() == null)
			{
				result = false;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Compares card ids, not item instances, so a different copy of a card already on a thumbnail
	/// still counts as a repeat.
	/// </summary>
	public bool CheckRepetition(InventoryItem item)
	{
		bool isRep = false;

		for (int i = 0; i < thumbnails.Length; ++i)
		{
			if (thumbnails[i].cardId == item.nItemId)
			{
				isRep = true;
				break;
			}
		}

		return isRep;
	}
}
