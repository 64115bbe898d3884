/*
 * Lets the player pick one card and extract a socket from it, then shows the extracted socket.
 * Clicking the empty source slot puts the view in the Source sub-state and opens a card list
 * filtered and sorted by GetAvailableSourceCards. AddCard receives the pick: a card with a nonzero
 * nSocketUid waits in tempCard behind a confirm popup, and any other card goes straight into
 * sourceCard. ValidateBtn enables apply only while sourceCard is set and the list is closed, and
 * OnApplyButtonPressed sends the extract request. OnSuccess then plays a timed effect, fills the
 * result slot and clears the selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TapjoyUnity;
using UnityEngine;

public class SocketExtractView : MonoBehaviour
{
	public enum SubState
	{
		None,
		Target,
		Source
	}

	public CardListPopup cardListPopup;

	public CardSlot sourceCardSlot;

	public CardSlot resultCardSlot;

	public InfoViewSocket socketPopup;

	public UIButton applyBtn;

	public GameObject gradeupEff;

	[Header("[ Share ]")]
	public GameObject goShareButton;

	private SocketExtractView.SubState subState;

	private UpgradeController upgradeController;

	private InventoryItem sourceCard;

	private InventoryItem tempCard;

	/// <summary>
	/// Start binds these delegates to methods by name, so renaming one of those methods breaks its
	/// binding without a compile error.
	/// </summary>
	private EventDelegate resultSlot = new EventDelegate();

	private EventDelegate pressSlot = new EventDelegate();

	private EventDelegate closeBtnPressed = new EventDelegate();

	private EventDelegate confirmEquipedApply = new EventDelegate();

	private EventDelegate confirmEquipedCancel = new EventDelegate();

	private void Awake()
	{
		// The controller is found by walking up the hierarchy, so this view must sit under an
		// UpgradeController.
		this.upgradeController = NGUITools.FindInParents<UpgradeController>(base.gameObject);
	}

	private void Start()
	{
		this.resultSlot.Set(this, "SelectResultSlot");
		this.pressSlot.Set(this, "SelectSlot");
		this.closeBtnPressed.Set(this, "OnCloseBtnPressed");
		this.confirmEquipedApply.Set(this, "ConfirmEquipedApply");
		this.confirmEquipedCancel.Set(this, "ConfirmEquipedCancel");
		this.resultCardSlot.GetComponent<UIButton>().onClick.Add(this.resultSlot);
		this.sourceCardSlot.GetComponent<UIButton>().onClick.Add(this.pressSlot);
		this.ValidateBtn();
	}

	private void OnEnable()
	{
		// Each time the view is shown, any earlier selection and the share button from the last
		// result are cleared.
		this.RemoveAll();
		this.goShareButton.SetActive(false);
	}

	private void OnDisable()
	{
		if (this.socketPopup.gameObject.activeInHierarchy)
		{
			this.socketPopup.gameObject.SetActive(false);
		}
	}

	public SocketExtractView.SubState GetSubState()
	{
		return this.subState;
	}

	private void RemoveAll()
	{
		this.sourceCard = null;
		this.sourceCardSlot.Init();
		this.resultCardSlot.Init();
		this.SetSubState(SocketExtractView.SubState.None);
		this.applyBtn.isEnabled = false;
		this.cardListPopup.gameObject.SetActive(false);
	}

	public void RefreshList()
	{
	}

	public void OnSuccess(InventoryItem item)
	{
		Tapjoy.TrackEvent("Card", "장비 획득", SocketTable.Get(item.nItemId).socketGrade.ToString(), "장비 추출", 0L);
		// Input is blocked here and only unblocked at the end of the coroutine, five seconds
		// later.
		this.upgradeController.ActiveScreenOut(true);
		base.StartCoroutine(this.OnSuccess_Coroutine(item));
	}

	private IEnumerator OnSuccess_Coroutine(InventoryItem item)
	{
		if (SceneSingleton<MetaGameAudioController>.Instance != null)
		{
			SceneSingleton<MetaGameAudioController>.Instance.SocketExtract();
		}
		this.sourceCardSlot.ActiveTween();
		this.gradeupEff.SetActive(true);
		yield return new WaitForSeconds(2f);
		this.resultCardSlot.SetSlot(item);
		this.sourceCardSlot.Init();
		// sourceCard is still set at this point, so SetSubState leaves the source highlight off;
		// it is cleared on the next line.
		this.SetSubState(SocketExtractView.SubState.None);
		this.sourceCard = null;
		yield return new WaitForSeconds(3f);
		this.gradeupEff.SetActive(false);
		// With sourceCard now null, this disables the apply button until a new card is chosen.
		this.ValidateBtn();
		this.upgradeController.ActiveScreenOut(false);
		this.goShareButton.SetActive(true);
		yield break;
	}

	private void SetSubState(SocketExtractView.SubState state)
	{
		this.subState = state;
		this.DeactiveSlotEff();
		// The highlight only comes back while no source card is chosen, prompting the player to
		// pick one.
		if (this.sourceCard == null)
		{
			this.sourceCardSlot.SetSelectEffect(true);
		}
	}

	private void DeactiveSlotEff()
	{
		this.sourceCardSlot.SetSelectEffect(false);
	}

	private void ShowCardListPopup()
	{
		List<InventoryItem> list = new List<InventoryItem>();
		// Only the Source state fills the list; in any other state the popup opens empty. An empty
		// source list shows a notice and leaves the popup closed.
		if (this.subState == SocketExtractView.SubState.Source)
		{
			list = this.GetAvailableSourceCards(AccountSystem.User.GetInventoryCards(false, (ushort) 0));
			if (list.Count == 0)
			{
				LobbyStage.Instance.ShowNotiPopup("oui_noti_popup_socket_extract_nocard");
				return;
			}
		}
		this.DeactiveSlotEff();
		this.cardListPopup.gameObject.SetActive(true);
		// Clearing first keeps repeated openings from stacking copies of the close handler.
		this.cardListPopup.closeBtn.onClick.Clear();
		this.cardListPopup.closeBtn.onClick.Add(this.closeBtnPressed);
		this.cardListPopup.SetCards(list, false);
	}

	public void AddCard(InventoryItem item)
	{
		this.cardListPopup.gameObject.SetActive(false);
		// Outside the Source state the pick is dropped once the popup is hidden.
		if (this.subState == SocketExtractView.SubState.Source)
		{
			// The card is held in tempCard until the confirm popup answers, through
			// ConfirmEquipedApply or ConfirmEquipedCancel.
			if (item.nSocketUid > 0L)
			{
				this.tempCard = item;
				LobbyStage.Instance.ShowConfirmPopup(this.confirmEquipedApply, this.confirmEquipedCancel, "oui_confirm_popup_extract_equiped");
			}
			else
			{
				this.sourceCard = item;
				this.sourceCardSlot.SetSlot(this.sourceCard);
				this.SetSubState(SocketExtractView.SubState.None);
				if (SceneSingleton<MetaGameAudioController>.Instance != null)
				{
					SceneSingleton<MetaGameAudioController>.Instance.CardSelect();
				}
				this.ValidateBtn();
			}
		}
	}

	public void RemoveCard(InventoryItem item)
	{
	}

	public void OnApplyButtonPressed()
	{
		Tapjoy.TrackEvent("Card", "카드 사용", "장비 추출", null, 0L);
		new CG_SocketExtractReq
		{
			// Only the source card's uid is sent, and the apply button is enabled only while
			// sourceCard is set.
			nSrcCardUid = this.sourceCard.nUid
		}.SendPacket();
		Tapjoy.TrackEvent("Action", "Upgrade", "Extract", "Socket", 0L);
	}

	private void ConfirmEquipedApply()
	{
		if (SceneSingleton<MetaGameAudioController>.Instance != null)
		{
			SceneSingleton<MetaGameAudioController>.Instance.CardSelect();
		}
		this.sourceCard = this.tempCard;
		this.sourceCardSlot.SetSlot(this.sourceCard);
		this.SetSubState(SocketExtractView.SubState.None);
		this.ValidateBtn();
		LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
	}

	private void ConfirmEquipedCancel()
	{
		// On cancel the held card goes back into the card list so it can be picked again.
		this.cardListPopup.AddCard(this.tempCard);
		LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
	}

	public void SelectResultSlot()
	{
		if (this.resultCardSlot.GetItem() != null)
		{
			InventoryItem item = this.resultCardSlot.GetItem();
			SocketInfo socketInfo = SocketTable.Get(item.nItemId);
			if (socketInfo != null)
			{
				this.SocketDetailView(socketInfo);
			}
		}
	}

	public void SelectSlot()
	{
		CardSlot component = UIButton.current.GetComponent<CardSlot>();
		// Any new slot click clears the last result first.
		if (this.resultCardSlot.GetItem() != null)
		{
			this.resultCardSlot.SetSlot(null);
		}
		// An empty slot opens the picker; a filled one gives its card back to the list and empties
		// the slot.
		if (component.GetItem() == null)
		{
			if (component.GetSlotType() == CardSlot.SlotType.Source)
			{
				this.SetSubState(SocketExtractView.SubState.Source);
			}
			this.ShowCardListPopup();
			this.cardListPopup.SetButtonActive();
		}
		else
		{
			this.cardListPopup.AddCard(component.GetItem());
			if (component.GetSlotType() == CardSlot.SlotType.Source)
			{
				component.Init();
				this.sourceCard = null;
			}
			this.SetSubState(SocketExtractView.SubState.None);
			this.cardListPopup.gameObject.SetActive(false);
			this.ValidateBtn();
		}
	}

	private void ValidateBtn()
	{
		if (this.sourceCard == null || this.cardListPopup.gameObject.activeInHierarchy)
		{
			this.applyBtn.isEnabled = false;
		}
		else
		{
			this.applyBtn.isEnabled = true;
		}
	}

	public void OnCloseBtnPressed()
	{
		this.cardListPopup.gameObject.SetActive(false);
		this.ValidateBtn();
	}

	public void SocketDetailView(SocketInfo info)
	{
		this.socketPopup.gameObject.SetActive(true);
		this.socketPopup.SetInfo(info);
	}

	private List<InventoryItem> GetAvailableSourceCards(List<InventoryItem> cards)
	{
		List<InventoryItem> list = new List<InventoryItem>();
		List<InventoryItem> sortedList = this.GetSortedList(cards);
		foreach (InventoryItem current in sortedList)
		{
			CardInfo cardInfo = CardTable.Get(current.nItemId);
			// Only gen card items graded above C are offered as sources.
			if (ItemInfo.IsGenCardItem(current.nItemId) && cardInfo.grade > enCardGrade.C)
			{
				list.Add(current);
			}
		}
		return list;
	}

	private List<InventoryItem> GetSortedList(List<InventoryItem> cards)
	{
		// list is the same object as cards, so the caller's list is sorted in place.
		List<InventoryItem> list = cards;
		// The key is the hundred-thousands digit of nItemId: 2345678 % 1000000 = 345678, and
		// 345678 / 100000 = 3. Reverse then turns the ascending sort into descending order.
		list.Sort((InventoryItem x, InventoryItem y) => (x.nItemId % 1000000 / 100000).CompareTo(y.nItemId % 1000000 / 100000));
		list.Reverse();
		return list;
	}
}
