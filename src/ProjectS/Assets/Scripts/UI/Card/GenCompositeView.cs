/*
 * Drives a two-slot card combination screen: the player picks a target card, then a source card of
 * the same grade, and the apply button sends a composite request with both cards' uids. Clicks on
 * either slot go to SelectSlot, which sets subState and opens cardListPopup with candidates from
 * GetAvailableTargetCards or GetAvailableSourceCards, and AddCard places the item that comes back
 * into the slot that subState names. Cards with a socket uid wait in tempCard behind a confirm
 * popup until ConfirmEquipedApply or ConfirmEquipedCancel runs. OnSuccess receives the resulting
 * item, plays the effects, shows the result and clears both inputs. ValidateBtn is re-run after
 * each change so the apply button is enabled only with both cards set and the list popup hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TapjoyUnity;

public class GenCompositeView : MonoBehaviour
{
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

    /// <summary>
    /// Records which slot the open list popup is filling; None means no pick is pending.
    /// </summary>
    public enum SubState
    {
        None = 0,
        Target,
        Source
    }

    private SubState subState;

    /// <summary>
    /// These delegates are bound by method name in Start, so renaming SelectSlot or the other
    /// handlers silently breaks them.
    /// </summary>
    private EventDelegate pressSlot = new EventDelegate();
    private EventDelegate closeBtnPressed = new EventDelegate();
    /// <summary>
    /// Cost row for the target's grade, set whenever a target is placed and read by UpdatePrice and
    /// OnApplyButtonPressed.
    /// </summary>
    private CardGradeup targetCardGradeup;

    private EventDelegate confirmEquipedApply = new EventDelegate();
    private EventDelegate confirmEquipedCancel = new EventDelegate();
    private UpgradeController upgradeController;

    private InventoryItem targetCard;
    private InventoryItem sourceCard;
    /// <summary>
    /// Holds a socketed card while the confirm popup is open; it is not cleared after apply or
    /// cancel.
    /// </summary>
    private InventoryItem tempCard;

    private void Awake()
    {
        // Found once here because OnSuccess and the no-money popup in OnApplyButtonPressed both
        // need it.
        upgradeController = NGUITools.FindInParents<UpgradeController>(gameObject);
    }

    private void Start()
    {
        // Both card slots share pressSlot, so SelectSlot must find out from UIButton.current which
        // slot fired.
        pressSlot.Set(this, "SelectSlot");
        closeBtnPressed.Set(this, "OnCloseBtnPressed");
        confirmEquipedApply.Set(this, "ConfirmEquipedApply");
        confirmEquipedCancel.Set(this, "ConfirmEquipedCancel");

        targetCardSlot.GetComponent<UIButton>().onClick.Add(pressSlot);
        sourceCardSlot.GetComponent<UIButton>().onClick.Add(pressSlot);

        ValidateBtn();
	}

    private void OnEnable()
    {
        SetDiscountEvent();
        // Resets the slots every time the screen is shown; the share button stays hidden until a
        // composite succeeds.
        RemoveAll();
		goShareButton.SetActive (false);
    }

    private void SetDiscountEvent()
    {
        if(CardTable.IsGradeUpDiscountEvent())  
        {
            NGUITools.SetActive(objDiscountEff, true);
        }
        else
        {
            NGUITools.SetActive(objDiscountEff, false);
        }
    }
    public SubState GetSubState()
    {
        return subState;
    }

    private void RemoveAll()
    {
        targetCard = null;
        sourceCard = null;

        targetCardSlot.Init();
        sourceCardSlot.Init();
        resultCardSlot.Init();

        SetSubState(SubState.None);
        applyBtn.isEnabled = false;

        cardListPopup.gameObject.SetActive(false);
        price.text = "0";
    }

    public void RefreshList()
    {
    }

    public void OnSuccess(InventoryItem item)
    {
        // Tracks the grade of the card that was produced, looked up from CardTable.
        Tapjoy.TrackEvent("Card", "카드 획득", CardTable.Get(item.nItemId).grade.ToString(), "승급/합성", 0);

        price.text = "0";
        // Paired with ActiveScreenOut(false) at the end of the coroutine, so the screen-out state
        // covers the whole three-second sequence.
        upgradeController.ActiveScreenOut(true);

        StartCoroutine(OnSuccess_Coroutine(item));
    }

    IEnumerator OnSuccess_Coroutine(InventoryItem item)
    {
        if (SceneSingleton<MetaGameAudioController>.Instance != null)
            SceneSingleton<MetaGameAudioController>.Instance.CardComposite();

        targetCardSlot.ActiveTween();
        sourceCardSlot.ActiveTween();

        gradeupEff.SetActive(true);

        // Effects play for two seconds before the result appears and the inputs are cleared.
        yield return new WaitForSeconds(2);

        resultCardSlot.SetSlot(item);

        targetCardSlot.Init();
        sourceCardSlot.Init();

        // SetSubState runs before the two fields are nulled, so it sees both cards still set and
        // highlights neither slot.
        SetSubState(SubState.None);

        targetCard = null;
        sourceCard = null;

        yield return new WaitForSeconds(1);

        gradeupEff.SetActive(false);
        ValidateBtn();
        upgradeController.ActiveScreenOut(false);
		goShareButton.SetActive(true);

        // An S-grade result requests the "GetSFromGacha" placement; lord cards read their grade
        // from LordCardTable by id and level, other gen cards from CardTable.
        if (ItemInfo.IsLordCardItem(item.nItemId) == true)
        {
            LordCardInfo info = LordCardTable.Get(item.nItemId, item.nItemLev);
            if (info.Grade == enCardGrade.S)
            {
                AppSingleton<AccountSystem>.Instance.RequestPlacement("GetSFromGacha");
            }
        }
        else if (ItemInfo.IsGenCardItem(item.nItemId) == true)
        {
            CardInfo info = CardTable.Get(item.nItemId);
            if (info.grade == enCardGrade.S)
            {
                AppSingleton<AccountSystem>.Instance.RequestPlacement("GetSFromGacha");
            }
        }
    }

    /// <summary>
    /// Clears both highlights, then highlights the first empty slot: the target if none is set,
    /// else the source if none is set; with both set, nothing is highlighted.
    /// </summary>
    private void SetSubState(SubState state)
    {
        subState = state;

        DeactiveSlotEff();

        if(targetCard == null)
        {
            targetCardSlot.SetSelectEffect(true);                    
        }
        else if(targetCard != null && sourceCard == null)
        {
            sourceCardSlot.SetSelectEffect(true);
        }
    }

    private void DeactiveSlotEff()
    {
        targetCardSlot.SetSelectEffect(false);
        sourceCardSlot.SetSelectEffect(false);
    }

    private void ShowCardListPopup()
    {
        List<InventoryItem> availableCards = new List<InventoryItem>();

        // With no candidates a notice is shown and the popup stays closed, leaving subState as it
        // is.
        if (subState == SubState.Target)
        {
            availableCards = GetAvailableTargetCards();
            
            if (availableCards.Count == 0)
            {
				LobbyStage.Instance.ShowNotiPopup("oui_noti_popup_upgrade_nogentarget");
                return;
            }
        }
        else if (subState == SubState.Source)
        {
            availableCards = GetAvailableSourceCards();
            
            if (availableCards.Count == 0)
            {
				LobbyStage.Instance.ShowNotiPopup("oui_noti_popup_upgrade_nogensource");
                return;
            }
        }

        DeactiveSlotEff();
            
        cardListPopup.gameObject.SetActive(true);
        // Clearing before adding keeps repeated opens from registering the close handler more than
        // once.
        cardListPopup.closeBtn.onClick.Clear();
        cardListPopup.closeBtn.onClick.Add(closeBtnPressed);

        cardListPopup.SetCards(availableCards, false);
    }

	public void AddCard(InventoryItem item)
	{
		// The popup is hidden first, so ValidateBtn at the end can enable apply once both cards
		// are set.
		cardListPopup.gameObject.SetActive (false);

        if (targetCard == null && subState == SubState.Target)
		{
			// A card with a socket uid above zero is not placed yet; it goes through the confirm
			// popup, whose apply handler finishes the placement.
			if (item.nSocketUid > 0) 
			{
                tempCard = item;
			    LobbyStage.Instance.ShowConfirmPopup(confirmEquipedApply, confirmEquipedCancel, "oui_confirm_popup_composite_socketed");
			} 
			else 
			{
                targetCard = item;
                targetCardSlot.SetSlot(targetCard);
                targetCardGradeup = GetCardGradeup(targetCard);
                SetSubState(SubState.None);
			}
        }
        else if (targetCard == null && subState == SubState.Source)
        {
            // Picking a source before any target only shows a message; other combinations, such as
            // a target pick when a target is already set, change nothing.
            LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_noti_popup_upgrade_target_first", true), "oui_noti_popup_default_ok", 2);
        }
        else if (targetCard != null && subState == SubState.Source)
        {
			if (item.nSocketUid > 0) 
			{
                tempCard = item;
				LobbyStage.Instance.ShowConfirmPopup(confirmEquipedApply, confirmEquipedCancel, "oui_confirm_popup_composite_socketed");
			} 
			else 
			{
                sourceCard = item;
                sourceCardSlot.SetSlot(sourceCard);
                SetSubState(SubState.None);

                // The price is shown only once the source is in place, although it depends only on
                // the target's grade row.
                UpdatePrice();
			}         
        }

		ValidateBtn();
	}

    private void UpdatePrice()
    {
        if (targetCard != null)
        {
            // The format groups thousands, so a GradeUpCoin of 12500 shows as "12,500".
            price.text = string.Format("{0:#,###}", targetCardGradeup.GradeUpCoin);
        }
    }

	public void RemoveCard(InventoryItem item)
	{
		
	}

    private void ConfirmEquipedApply()
    {
        if (SceneSingleton<MetaGameAudioController>.Instance != null)
            SceneSingleton<MetaGameAudioController>.Instance.CardSelect();

        // Any state other than Source is handled as a target pick.
        if (subState == SubState.Source)
        {
            sourceCard = tempCard;
            sourceCardSlot.SetSlot(sourceCard);

            SetSubState(SubState.None);

            UpdatePrice();
        }
        else
        {
            targetCard = tempCard;
            targetCardSlot.SetSlot(targetCard);

            targetCardGradeup = GetCardGradeup(targetCard);
            SetSubState(SubState.None);
        }

        ValidateBtn();
        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    void ConfirmEquipedCancel()
    {
        // Hands the held card back to cardListPopup instead of placing it.
        cardListPopup.AddCard(tempCard);
        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    public void OnApplyButtonPressed()
    {
        // Without enough coin, a confirm popup using upgradeController's handlers is shown and no
        // request is sent.
        if (AccountSystem.User.Coin < targetCardGradeup.GradeUpCoin)
        {
            LobbyStage.Instance.ShowConfirmPopup(upgradeController.confirmNoMoneyApply, upgradeController.confirmNoMoneyCancel, "oui_confirm_popup_upgrade_nomoney");
            return;
        }

        TapjoyUnity.Tapjoy.TrackEvent("Economy-Use", "UseCoin", "Upgrade", "ComositeGeneral", 0);

        TapjoyUnity.Tapjoy.TrackEvent("Card", "타겟 카드", CardTable.Get(targetCard.nItemId).grade.ToString(), "장수 합성/승급", 0);
        // A composite-material source takes its grade from GetSpecialCardGrade, the same value
        // GetAvailableSourceCards compares; other sources use CardTable.
        if (ItemInfo.IsGenCompositeCardItem(sourceCard.nItemId))
        {
            TapjoyUnity.Tapjoy.TrackEvent("Card", "소스 카드", sourceCard.GetSpecialCardGrade().ToString(), "장수 합성/승급", 0);
        }
        else
        {
            TapjoyUnity.Tapjoy.TrackEvent("Card", "소스 카드", CardTable.Get(sourceCard.nItemId).grade.ToString(), "장수 합성/승급", 0);
        }

        TapjoyUnity.Tapjoy.TrackEvent("Card", "카드 사용", "장수 합성/승급", null, 0);
        TapjoyUnity.Tapjoy.TrackEvent("Action", "Upgrade", "Composite/GradeUp", "General", 0);        

        // Only the two uids are sent; the result is delivered later through OnSuccess.
        CG_GenCardCompositeReq req = new CG_GenCardCompositeReq();
        req.nDestCardUid = targetCard.nUid;
        req.nSrcCardUid = sourceCard.nUid;
        req.SendPacket();
    }

    public void SelectSlot()
    {
        CardSlot button = UIButton.current.GetComponent<CardSlot>();

        // The source slot ignores clicks until a target has been chosen.
        if (button.GetSlotType() == CardSlot.SlotType.Source && targetCard == null)
        {           
            return;
        }

        // Any result left from the last composite is cleared as soon as a slot is touched.
        if (resultCardSlot.GetItem() != null)
        {
            resultCardSlot.SetSlot(null);
        }

        if (button.GetItem() == null)
        {
            if (button.GetSlotType() == CardSlot.SlotType.Target)
            {
                SetSubState(SubState.Target);
            }
            else if (button.GetSlotType() == CardSlot.SlotType.Source)
            {
                SetSubState(SubState.Source);
            }
            ShowCardListPopup();
            cardListPopup.SetButtonActive();        
        }
        else
        {
            // A filled slot gives its card back to the list; clearing the target resets everything
            // through RemoveAll because the source was filtered by the target's grade.
            cardListPopup.AddCard(button.GetItem());

            if (button.GetSlotType() == CardSlot.SlotType.Target)
            {
                RemoveAll();
            }
            else if (button.GetSlotType() == CardSlot.SlotType.Source)
            {
                button.Init();
                sourceCard = null;
            }

            SetSubState(SubState.None);
            cardListPopup.gameObject.SetActive(false);
        }

        ValidateBtn();
    }

    private void ValidateBtn()
    {
        // Apply stays disabled while the list popup is open, even if both cards are set.
        if (targetCard == null || sourceCard == null || cardListPopup.gameObject.activeInHierarchy == true)
        {
            applyBtn.isEnabled = false;
        }
        else
        {
            applyBtn.isEnabled = true;
        }
    }

    public void OnCloseBtnPressed()
    {
        cardListPopup.gameObject.SetActive(false);
        ValidateBtn();
    }

    private List<InventoryItem> GetAvailableTargetCards()
    {
        List<InventoryItem> cards = AccountSystem.User.GetInventoryCards();
        List<InventoryItem> availableCards = new List<InventoryItem>();

        foreach(InventoryItem item in cards)
        {
            // A target must be at max level and not SSS grade.
            if (item.IsMaxLevel() == true && CardTable.Get(item.nItemId).grade != enCardGrade.SSS)
            {
                availableCards.Add(item);
            }
        }

        return availableCards;
    }

    private List<InventoryItem> GetAvailableSourceCards()
    {
        List<InventoryItem> cards = AccountSystem.User.GetInventoryCards();
        List<InventoryItem> genCompositCards = AccountSystem.User.GetGenCompositeCards(); 
        List<InventoryItem> avaiableCards = new List<InventoryItem>();     

        // Requires targetCard to be set; SelectSlot ensures this before the source list can open.
        CardInfo targetCardInfo = CardTable.Get(targetCard.nItemId);

        foreach (InventoryItem item in cards)
        {
            CardInfo sourceCardInfo = CardTable.Get(item.nItemId);

            // Inventory cards qualify when they match the target's grade and are at max level;
            // composite cards only need a matching special grade.
            if(targetCardInfo.grade == sourceCardInfo.grade && item.IsMaxLevel() == true)
            {
                avaiableCards.Add(item);
            }
        }
            
        foreach (InventoryItem item in genCompositCards)
        {
            if(targetCardInfo.grade == item.GetSpecialCardGrade())
            {
                avaiableCards.Add(item);
            }
        }
        

        // The target itself would pass the grade filter, so it is removed to stop a card being
        // combined with itself.
        if (avaiableCards.Contains(targetCard))
        {
            avaiableCards.Remove(targetCard);
        }
            
        return avaiableCards;
    }

    private List<InventoryItem> GetSortedList(List<InventoryItem> cards)
    {
        // Sorts the passed list in place and returns the same list.
        List<InventoryItem> list = cards;
        // The key is the hundred-thousands digit of the item id: 2345678 % 1000000 = 345678, /
        // 100000 = 3. It sorts ascending and Reverse then flips it to descending.
        list.Sort((InventoryItem x, InventoryItem y) => (x.nItemId % 1000000 / 100000).CompareTo(y.nItemId % 1000000 / 100000));
        list.Reverse();

        return list;
    }

    private CardGradeup GetCardGradeup(InventoryItem item)
    {
        CardInfo info = CardTable.Get(item.nItemId);
        // The lookup key is "1" followed by the grade's integer value; a grade that casts to 3
        // gives "13".
        string gradeUp = string.Format("{0}{1}", 1, (int)info.grade);
        return CardTable.GetCardGradeup (gradeUp);
    }
}
