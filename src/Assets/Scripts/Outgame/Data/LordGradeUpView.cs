/*
 * Drives the lord card grade-up screen: the player picks a target card, then a source card with
 * the same id, and pays coins to send a grade-up request. Slot clicks go through SelectSlot, which
 * sets subState and opens the card list popup. The popup's choice comes back through AddCard,
 * which fills the slot named by subState. ValidateBtn enables apply only when both cards are set
 * and the list is hidden, and OnSuccess plays a timed effect and then resets the slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TapjoyUnity;
using UnityEngine;

public class LordGradeUpView : MonoBehaviour
{
	public enum SubState
	{
		None,
		Target,
		Source
	}

	public CardListPopup cardListPopup;

	public CardSlot targetCardSlot;

	public CardSlot sourceCardSlot;

	public CardSlot resultCardSlot;

	public UIButton applyBtn;

	public UILabel price;

	public GameObject gradeupEff;

	public GameObject objDiscountEff;

	[Header("[ Share ]")]
	public GameObject goShareButton;

	private EventDelegate pressSlot = new EventDelegate();

	private EventDelegate closeBtnPressed = new EventDelegate();

	private EventDelegate confirmLordSourceApply = new EventDelegate();

	private EventDelegate confirmLordSourceCancel = new EventDelegate();

	private CardGradeup targetCardGradeup;

	/// <summary>
	/// Which slot the card list popup is filling; AddCard acts only when this matches an empty
	/// slot.
	/// </summary>
	private LordGradeUpView.SubState subState;

	private UpgradeController upgradeController;

	private InventoryItem targetCard;

	private InventoryItem sourceCard;

	private InventoryItem resultCard;

	/// <summary>
	/// Holds a source card with level or experience while the confirm popup is open;
	/// ConfirmLordSourceApply moves it into sourceCard.
	/// </summary>
	private InventoryItem tempCard;

	private void Awake()
	{
		this.upgradeController = NGUITools.FindInParents<UpgradeController>(base.gameObject);
	}

	/// <summary>
	/// Delegates are bound by method name and attached once to both slot buttons, so SelectSlot
	/// serves both and reads the clicked slot from UIButton.current.
	/// </summary>
	private void Start()
	{
		this.pressSlot.Set(this, "SelectSlot");
		this.closeBtnPressed.Set(this, "OnCloseBtnPressed");
		this.confirmLordSourceApply.Set(this, "ConfirmLordSourceApply");
		this.confirmLordSourceCancel.Set(this, "ConfirmLordSourceCancel");
		this.targetCardSlot.GetComponent<UIButton>().onClick.Add(this.pressSlot);
		this.sourceCardSlot.GetComponent<UIButton>().onClick.Add(this.pressSlot);
		this.ValidateBtn();
	}

	/// <summary>
	/// Runs each time the view is shown, clearing any half-built selection and hiding a share
	/// button left on by an earlier success.
	/// </summary>
	private void OnEnable()
	{
		this.SetDiscountEvent();
		this.RemoveAll();
		this.goShareButton.SetActive(false);
	}

	private void SetDiscountEvent()
	{
		if (CardTable.IsGradeUpDiscountEvent())
		{
			NGUITools.SetActive(this.objDiscountEff, true);
		}
		else
		{
			NGUITools.SetActive(this.objDiscountEff, false);
		}
	}

	public LordGradeUpView.SubState GetSubState()
	{
		return this.subState;
	}

	/// <summary>
	/// SetSubState runs after both cards are nulled, so the target slot gets the highlight.
	/// </summary>
	private void RemoveAll()
	{
		this.targetCard = null;
		this.sourceCard = null;
		this.targetCardSlot.Init();
		this.sourceCardSlot.Init();
		this.resultCardSlot.Init();
		this.SetSubState(LordGradeUpView.SubState.None);
		this.applyBtn.isEnabled = false;
		this.cardListPopup.gameObject.SetActive(false);
		this.price.text = "0";
	}

	public void RefreshList()
	{
	}

	/// <summary>
	/// Locks the screen with ActiveScreenOut(true) until the coroutine releases it.
	/// </summary>
	public void OnSuccess(InventoryItem item)
	{
		Tapjoy.TrackEvent("Card", "카드 획득", LordCardTable.Get(item.nItemId, item.nItemLev).Grade.ToString(), "승급/합성", 0L);
		this.price.text = "0";
		this.upgradeController.ActiveScreenOut(true);
		base.StartCoroutine(this.OnSuccess_Coroutine(item));
	}

	/// <summary>
	/// Effects start at once; after 4.1 seconds the result is shown and both inputs are cleared;
	/// after 3 more seconds the effect hides, input unlocks and sharing is offered, about 7.1
	/// seconds in all.
	/// </summary>
	private IEnumerator OnSuccess_Coroutine(InventoryItem item)
	{
		if (SceneSingleton<MetaGameAudioController>.Instance != null)
		{
			SceneSingleton<MetaGameAudioController>.Instance.CardGradeUp();
		}
		this.targetCardSlot.ActiveTween();
		this.sourceCardSlot.ActiveTween();
		this.gradeupEff.SetActive(true);
		yield return new WaitForSeconds(4.1f);
		this.resultCardSlot.SetSlot(item);
		this.targetCardSlot.Init();
		this.sourceCardSlot.Init();
		this.SetSubState(LordGradeUpView.SubState.None);
		this.targetCard = null;
		this.sourceCard = null;
		yield return new WaitForSeconds(3f);
		this.gradeupEff.SetActive(false);
		this.ValidateBtn();
		this.upgradeController.ActiveScreenOut(false);
		this.goShareButton.SetActive(true);
		yield break;
	}

	/// <summary>
	/// The highlight depends only on which cards are set, not on the state passed: no target lights
	/// the target slot, a target without a source lights the source slot, and both set lights
	/// neither.
	/// </summary>
	private void SetSubState(LordGradeUpView.SubState state)
	{
		this.subState = state;
		this.DeactiveSlotEff();
		if (this.targetCard == null)
		{
			this.targetCardSlot.SetSelectEffect(true);
		}
		else if (this.targetCard != null && this.sourceCard == null)
		{
			this.sourceCardSlot.SetSelectEffect(true);
		}
	}

	private void DeactiveSlotEff()
	{
		this.targetCardSlot.SetSelectEffect(false);
		this.sourceCardSlot.SetSelectEffect(false);
	}

	/// <summary>
	/// If no card qualifies for the slot, a notification is shown and the popup stays closed. Close
	/// handlers are cleared before ours is added, so repeated opens don't stack them.
	/// </summary>
	private void ShowCardListPopup()
	{
		List<InventoryItem> cards = new List<InventoryItem>();
		if (this.subState == LordGradeUpView.SubState.Target)
		{
			cards = this.GetAvailableTargetCards(AccountSystem.User.GetInventoryLordCards(false, 0));
			if (cards.Count == 0)
			{
				LobbyStage.Instance.ShowNotiPopup("oui_noti_popup_upgrade_nolordtarget");
				return;
			}
		}
		else if (this.subState == LordGradeUpView.SubState.Source)
		{
			cards = this.GetAvailableSourceCards(AccountSystem.User.GetInventoryLordCards(false, 0));
			if (cards.Count == 0)
			{
				LobbyStage.Instance.ShowNotiPopup("oui_noti_popup_upgrade_nolordsource");
				return;
			}
		}
		this.DeactiveSlotEff();
		this.cardListPopup.gameObject.SetActive(true);
		this.cardListPopup.closeBtn.onClick.Clear();
		this.cardListPopup.closeBtn.onClick.Add(this.closeBtnPressed);
		this.cardListPopup.SetCards(cards, false);
	}

	/// <summary>
	/// Picking a target also looks up its grade-up cost row and fades in a preview in the result
	/// slot. A source with any level or experience must be confirmed first.
	/// </summary>
	public void AddCard(InventoryItem item)
	{
		this.cardListPopup.gameObject.SetActive(false);
		if (this.targetCard == null && this.subState == LordGradeUpView.SubState.Target)
		{
			this.targetCard = item;
			this.targetCardSlot.SetSlot(this.targetCard);
			this.targetCardGradeup = this.GetCardGradeup(this.targetCard);
			this.SetSubState(LordGradeUpView.SubState.None);
			this.resultCardSlot.SetCardId(this.targetCard.nItemId + 100000);
			this.PlayTweenAlpha(0f, 0.4f);
		}
		else if (this.targetCard != null && this.subState == LordGradeUpView.SubState.Source)
		{
			if (item.nItemLev != 0 || item.nItemExp != 0)
			{
				this.tempCard = item;
				LobbyStage.Instance.ShowConfirmPopup(this.confirmLordSourceApply, this.confirmLordSourceCancel, "oui_confirm_popup_upgrade_lordsource");
			}
			else
			{
				this.sourceCard = item;
				this.sourceCardSlot.SetSlot(this.sourceCard);
				this.SetSubState(LordGradeUpView.SubState.None);
				this.UpdatePrice();
				this.PlayTweenAlpha(0.4f, 1f);
			}
		}
		this.ValidateBtn();
	}

	private void UpdatePrice()
	{
		if (this.targetCard != null)
		{
			this.price.text = string.Format("{0:#,###}", this.targetCardGradeup.GradeUpCoin);
		}
	}

	/// <summary>
	/// Restarts the result slot's alpha tween: 0 to 0.4 gives a dim preview after the target is
	/// picked, and 0.4 to 1 brightens it once a source is set.
	/// </summary>
	private void PlayTweenAlpha(float from, float to)
	{
		TweenAlpha componentInChildren = this.resultCardSlot.GetComponentInChildren<TweenAlpha>();
		componentInChildren.from = from;
		componentInChildren.to = to;
		componentInChildren.ResetToBeginning();
		componentInChildren.PlayForward();
	}

	public void RemoveCard(InventoryItem item)
	{
	}

	/// <summary>
	/// If coins are short, the controller's no-money confirm popup is shown and nothing is sent;
	/// otherwise analytics events are tracked and a request carrying both card uids is sent.
	/// </summary>
	public void OnApplyButtonPressed()
	{
		if (AccountSystem.User.Coin < this.targetCardGradeup.GradeUpCoin)
		{
			LobbyStage.Instance.ShowConfirmPopup(this.upgradeController.confirmNoMoneyApply, this.upgradeController.confirmNoMoneyCancel, "oui_confirm_popup_upgrade_nomoney");
			return;
		}
		Tapjoy.TrackEvent("Economy-Use", "UseCoin", "Upgrade", "GradeUpLord", 0L);
		Tapjoy.TrackEvent("Card", "타겟 카드", CardTable.Get(this.targetCard.nItemId).grade.ToString(), "군주 승급", 0L);
		Tapjoy.TrackEvent("Card", "소스 카드", CardTable.Get(this.sourceCard.nItemId).grade.ToString(), "군주 승급", 0L);
		Tapjoy.TrackEvent("Card", "카드 사용", "군주 승급", null, 0L);
		Tapjoy.TrackEvent("Action", "Upgrade", "GradeUp", "Lord", 0L);
		new CG_LordCardGradeupReq
		{
			nDestCardUid = this.targetCard.nUid,
			nSrcCardUid = this.sourceCard.nUid
		}.SendPacket();
	}

	private void ConfirmLordSourceApply()
	{
		this.sourceCard = this.tempCard;
		this.sourceCardSlot.SetSlot(this.sourceCard);
		this.SetSubState(LordGradeUpView.SubState.None);
		this.UpdatePrice();
		this.PlayTweenAlpha(0.4f, 1f);
		this.ValidateBtn();
		LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
	}

	/// <summary>
	/// Leaves tempCard as it is and the source slot empty.
	/// </summary>
	private void ConfirmLordSourceCancel()
	{
		LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
	}

	/// <summary>
	/// Clicking the source slot before a target is chosen does nothing. An empty slot opens the
	/// list for that slot. A filled slot hands its card back to the list popup and empties;
	/// clearing the target clears everything, since the source depends on it.
	/// </summary>
	public void SelectSlot()
	{
		CardSlot component = UIButton.current.GetComponent<CardSlot>();
		if (component.GetSlotType() == CardSlot.SlotType.Source && this.targetCard == null)
		{
			return;
		}
		if (this.resultCardSlot.GetItem() != null)
		{
			this.resultCardSlot.SetSlot(null);
		}
		if (component.GetItem() == null)
		{
			if (component.GetSlotType() == CardSlot.SlotType.Target)
			{
				this.SetSubState(LordGradeUpView.SubState.Target);
			}
			else if (component.GetSlotType() == CardSlot.SlotType.Source)
			{
				this.SetSubState(LordGradeUpView.SubState.Source);
			}
			this.ShowCardListPopup();
			this.cardListPopup.SetButtonActive();
		}
		else
		{
			this.cardListPopup.AddCard(component.GetItem());
			if (component.GetSlotType() == CardSlot.SlotType.Target)
			{
				this.RemoveAll();
			}
			else if (component.GetSlotType() == CardSlot.SlotType.Source)
			{
				component.Init();
				this.sourceCard = null;
			}
			this.SetSubState(LordGradeUpView.SubState.None);
			this.cardListPopup.gameObject.SetActive(false);
		}
		this.ValidateBtn();
	}

	private void ValidateBtn()
	{
		if (this.targetCard == null || this.sourceCard == null || this.cardListPopup.gameObject.activeInHierarchy)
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

	/// <summary>
	/// Targets must be at max level and below grade _C4, kept in GetSortedList order.
	/// </summary>
	private List<InventoryItem> GetAvailableTargetCards(List<InventoryItem> invCards)
	{
		List<InventoryItem> list = new List<InventoryItem>();
		List<InventoryItem> sortedList = this.GetSortedList(invCards);
		foreach (InventoryItem invCard in sortedList)
		{
			if (invCard.IsMaxLevel() && CardTable.Get(invCard.nItemId).grade < enCardGrade._C4)
			{
				list.Add(invCard);
			}
		}
		return list;
	}

	/// <summary>
	/// Sources share the target's item id, and the target itself is removed from the list.
	/// </summary>
	private List<InventoryItem> GetAvailableSourceCards(List<InventoryItem> cards)
	{
		List<InventoryItem> list = new List<InventoryItem>();
		List<InventoryItem> sortedList = this.GetSortedList(cards);
		foreach (InventoryItem item in sortedList)
		{
			if (this.targetCard.nItemId == item.nItemId)
			{
				list.Add(item);
			}
		}
		if (list.Contains(this.targetCard))
		{
			list.Remove(this.targetCard);
		}
		return list;
	}

	/// <summary>
	/// Sorts the passed list in place by the hundred-thousands digit of the id, then reverses it to
	/// descending order: id 1234567 gives 234567, then 2. List.Sort is unstable, so ties have no
	/// set order.
	/// </summary>
	private List<InventoryItem> GetSortedList(List<InventoryItem> cards)
	{
		List<InventoryItem> list = cards;
		list.Sort((InventoryItem x, InventoryItem y) => (x.nItemId % 1000000 / 100000).CompareTo(y.nItemId % 1000000 / 100000));
		list.Reverse();
		return list;
	}

	/// <summary>
	/// The key is "2" followed by the grade's integer value, so a grade of 3 gives "23".
	/// </summary>
	private CardGradeup GetCardGradeup(InventoryItem item)
	{
		CardInfo cardInfo = CardTable.Get(item.nItemId);
		string index = string.Format("{0}{1}", 2, (int)cardInfo.grade);
		return CardTable.GetCardGradeup(index);
	}
}
