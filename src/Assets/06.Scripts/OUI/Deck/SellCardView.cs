/*
 * Lets the player pick inventory cards of one kind (general, lord or socket) into a fixed row of
 * sell slots, shows the summed refund and sends a refund request for them. cardsToSell mirrors the
 * filled slots: AddCard puts an item into the first empty slot, and SelectSlot takes it back out
 * and returns it to the card list. Every change ends in UpdateCost. Switching the type through
 * SetSellCardType always empties the selection first. OnSuccess plays the sell effects and clears
 * everything.
 */
using UnityEngine;
using System.Collections.Generic;
using TapjoyUnity;

public class SellCardView : MonoBehaviour
{
	public SellCardSlot[] slots;
	public UILabel refundCost;

	public UIButton tabGenCard;
	public UIButton tabLordCard;
	public UIButton tabSocket;

	public CardListView cardListView;

	DeckController deckController;

	SellCardType currentSellType;
	/// <summary>
	/// Items in the order they were placed; each one also occupies exactly one slot.
	/// </summary>
	List<InventoryItem> cardsToSell = new List<InventoryItem>();

	EventDelegate selectSlot = new EventDelegate();

	private Color highlightColor = new Color(0.8509804f, 0.7372549f, 0.40392157f, 1f);
	private Color normalColor	 = new Color(0.1254902f, 0.09411765f, 0.07058824f);

	string selectSpriteName = "tab_left_a";
	string normalSpriteName = "tab_left_n";

	void Start()
	{
		// One shared delegate serves every slot; SelectSlot tells the slots apart through
		// UIButton.current.
		selectSlot.Set(this, "SelectSlot");

		for (int i = 0; i < slots.Length; ++i)
		{
			slots[i].GetComponent<UIButton>().onClick.Add(selectSlot);
		}

		// parent들 검색해서 찾아주자
		deckController = NGUITools.FindInParents<DeckController>(gameObject);
	}

	/// <summary>
	/// On the first activation Unity runs OnEnable before Start, so deckController is still null
	/// here and UpdateCost skips the card count refresh.
	/// </summary>
	void OnEnable()
	{
		refundCost.text = "0";
		ResetSellSlots();

		// SetSellCardType resets the slots again and loads the general card list, so the view
		// always reopens on that tab.
		SetSellCardType(SellCardType.GenCard);
	}

	void ResetSellSlots()
	{
		cardsToSell.Clear();

		foreach (SellCardSlot slot in slots)
		{
			slot.Init();
		}

		UpdateCost();
	}

	/// <summary>
	/// Refund values come from SocketTable for sockets and from CardTable otherwise. For example,
	/// two cards with refunds 100 and 50 show "150".
	/// </summary>
	void UpdateCost()
	{
		// 판매할 카드가 없을 경우 0을 표시한다.
		if (cardsToSell.Count == 0)
		{
			refundCost.text = "0";
			// Returning here also skips the card count refresh below when the selection is empty.
			return;
		}
		// 판매할 카드가 있을 경우 판매하려는 카드들의 Cost를 모두 더한 후 표시한다.
		else
		{
			int cost = 0;
			for (int i = 0; i < cardsToSell.Count; ++i)
			{
				if (currentSellType == SellCardType.Socket)
				{
					CardLevelup info = SocketTable.GetSocketLevup(cardsToSell[i]);
					cost += info.refund;
				}
				else
				{
					CardLevelup info = CardTable.GetCardLevup(cardsToSell[i]);
					cost += info.refund;
				}
			}

			refundCost.text = cost.ToString();
		}

		if (deckController != null)
		{
			deckController.cardListView.UpdateCardCount();
		}
	}

	/// <summary>
	/// If every slot is already filled, the item is neither shown nor recorded, but the cost is
	/// still recomputed.
	/// </summary>
	public void AddCard(InventoryItem item)
	{
		foreach (SellCardSlot slot in slots)
		{
			if (slot.GetItem() == null)
			{
				slot.SetSlot(item);
				cardsToSell.Add(item);
				break;
			}
		}

		UpdateCost();
	}

	public void SelectSlot()
	{
		// UIButton.current is the button whose onClick is running, so this must only be called
		// from a slot's click handler.
		SellCardSlot slot = UIButton.current.GetComponent<SellCardSlot>();

		if (slot.GetItem() == null)
		{
			return;
		}

		// The item goes back into the visible card list before the slot is cleared, because Init
		// drops the slot's reference to it.
		deckController.cardListView.AddCardToList(slot.GetItem());
		cardsToSell.Remove(slot.GetItem());

		slot.Init();

		UpdateCost();
	}

	public int GetSellCardCount()
	{
		return cardsToSell.Count;
	}

	public void OnSuccess()
	{
		if(SceneSingleton<MetaGameAudioController>.Instance != null)
			SceneSingleton<MetaGameAudioController>.Instance.SellCards();

		foreach (SellCardSlot slot in slots)
		{
			if (slot.GetItem() != null)
			{
				slot.sellEff.SetActive(true);
			}

			slot.Init();
		}

		// Runs Init on the slots a second time and empties cardsToSell so the refund shows 0.
		ResetSellSlots();
	}

	public void OnGenCardTabPressed()
	{
		// Pressing the tab that is already active returns early, so the current selection is not
		// thrown away.
		if (this.currentSellType == SellCardType.GenCard)
		{
			return;
		}

		SetSellCardType(SellCardType.GenCard);
	}

	public void OnLordCardTabPressed()
	{
		if (this.currentSellType == SellCardType.LordCard)
		{
			return;
		}

		SetSellCardType(SellCardType.LordCard);
	}

	public void OnSocketCardTabPressed()
	{
		if (this.currentSellType == SellCardType.Socket)
		{
			return;
		}
		
		SetSellCardType(SellCardType.Socket);
	}

	public void SetSellCardType(SellCardType type)
	{
		this.currentSellType = type;
		// Selections are cleared on every switch, because the refund lookup in UpdateCost depends
		// on the current type.
		this.ResetSellSlots();

		if (this.currentSellType == SellCardType.GenCard)
		{
			// Tabs hidden in the hierarchy are skipped, so their label colour and sprite stay as
			// they were.
			if (tabGenCard.gameObject.activeInHierarchy)
				tabGenCard.GetComponentInChildren<UILabel>().color	= this.highlightColor;
			if (tabLordCard.gameObject.activeInHierarchy)
				tabLordCard.GetComponentInChildren<UILabel>().color	= this.normalColor;
			if (tabSocket.gameObject.activeInHierarchy)
				tabSocket.GetComponentInChildren<UILabel>().color	= this.normalColor;

			if (tabGenCard.gameObject.activeInHierarchy)
				tabGenCard.normalSprite = selectSpriteName;
			if (tabLordCard.gameObject.activeInHierarchy)
				tabLordCard.normalSprite = normalSpriteName;
			if (tabSocket.gameObject.activeInHierarchy)
				tabSocket.normalSprite = normalSpriteName;

			cardListView.SetCardList(AccountSystem.User.GetInventoryCards(false, (ushort) 0));
			cardListView.SetButtonActive(currentSellType);
		}
		else if (this.currentSellType == SellCardType.LordCard)
		{
			if (tabGenCard.gameObject.activeInHierarchy)
				tabGenCard.GetComponentInChildren<UILabel>().color	= this.normalColor;
			if (tabLordCard.gameObject.activeInHierarchy)
				tabLordCard.GetComponentInChildren<UILabel>().color	= this.highlightColor;
			if (tabSocket.gameObject.activeInHierarchy)
				tabSocket.GetComponentInChildren<UILabel>().color	= this.normalColor;

			if (tabGenCard.gameObject.activeInHierarchy)
				tabGenCard.normalSprite = normalSpriteName;
			if (tabLordCard.gameObject.activeInHierarchy)
				tabLordCard.normalSprite = selectSpriteName;
			if (tabSocket.gameObject.activeInHierarchy)
				tabSocket.normalSprite = normalSpriteName;

			cardListView.SetCardList(AccountSystem.User.GetInventoryLordCards(false));
			cardListView.SetButtonActive(currentSellType);
		}
		else if (this.currentSellType == SellCardType.Socket)
		{
			if (tabGenCard.gameObject.activeInHierarchy)
				tabGenCard.GetComponentInChildren<UILabel>().color	= this.normalColor;
			if (tabLordCard.gameObject.activeInHierarchy)
				tabLordCard.GetComponentInChildren<UILabel>().color	= this.normalColor;
			if (tabSocket.gameObject.activeInHierarchy)
				tabSocket.GetComponentInChildren<UILabel>().color	= this.highlightColor;

			if (tabGenCard.gameObject.activeInHierarchy)
				tabGenCard.normalSprite = normalSpriteName;
			if (tabLordCard.gameObject.activeInHierarchy)
				tabLordCard.normalSprite = normalSpriteName;
			if (tabSocket.gameObject.activeInHierarchy)
				tabSocket.normalSprite = selectSpriteName;

			cardListView.SetCardList(AccountSystem.User.GetInventorySocketCards(false));
			cardListView.SetButtonActive(currentSellType);
		}

		// Slots learn the type only after the list is loaded, for items added later.
		foreach (SellCardSlot slot in slots)
		{
			slot.SetSlotType(this.currentSellType);
		}
	}

	/// <summary>
	/// Only uids are sent. The slots stay filled here, and OnSuccess clears them. With nothing
	/// selected, the request still goes out with an empty uid list.
	/// </summary>
	public void OnSellButtonPressed()
	{
		if (this.currentSellType == SellCardType.GenCard)
		{
			// 재화 획득 - 코인(카드판매)
			Tapjoy.TrackEvent("Economy-Get", "GetCoin", "Deck", "Sell General", 0);
			Tapjoy.TrackEvent("Action", "Deck", "Sell", "General", 0);

			// General and lord cards share the card refund request and differ only in their
			// analytics events.
			CG_CardRefundReq reqPacket = new CG_CardRefundReq();
			foreach (InventoryItem item in cardsToSell)
			{
				reqPacket.ItemUids.Add(item.nUid);
				Tapjoy.TrackEvent("Card", "카드 사용", "장수카드 판매");
			}

			reqPacket.SendPacket();
		}
		else if (this.currentSellType == SellCardType.LordCard)
		{
			// 재화 획득 - 코인(카드판매)
			Tapjoy.TrackEvent("Economy-Get", "GetCoin", "Deck", "Sell Lord", 0);
			Tapjoy.TrackEvent("Action", "Deck", "Sell", "Lord", 0);

			CG_CardRefundReq reqPacket = new CG_CardRefundReq();
			foreach (InventoryItem item in cardsToSell)
			{
				reqPacket.ItemUids.Add(item.nUid);
				Tapjoy.TrackEvent("Card", "카드 사용", "군주카드 판매");
			}

			reqPacket.SendPacket();
		}
		else if (this.currentSellType == SellCardType.Socket)
		{
			// 재화 획득 - 코인(카드판매)
			Tapjoy.TrackEvent("Economy-Get", "GetCoin", "Deck", "Sell Equip", 0);
			Tapjoy.TrackEvent("Action", "Deck", "Sell", "Equip", 0);
			
			// Sockets use their own refund request type.
			CG_SocketRefundReq reqPacket = new CG_SocketRefundReq();
			foreach (InventoryItem item in cardsToSell)
			{
				reqPacket.ItemUids.Add(item.nUid);
				Tapjoy.TrackEvent("Card", "카드 사용", "장비카드 판매");
			}
			
			reqPacket.SendPacket();
		}
	}
}
