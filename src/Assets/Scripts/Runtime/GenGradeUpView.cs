/*
 * Runs the general-card grade-up screen: the user fills a target slot and then a source slot from
 * a card list popup, sees a preview of the resulting card and the coin price, and presses apply to
 * send a grade-up request. The fields targetCard, sourceCard, tempCard and subState are the shared
 * state. subState records which slot the list is filling, and tempCard holds a card waiting on a
 * confirm popup. A target must be set before any source can be picked. OnSuccess plays the effect
 * sequence, shows the result and clears both slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GenGradeUpView : MonoBehaviour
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

    /// <summary>
    /// Set by SelectSlot before the list opens and still read when a confirm callback runs, so it
    /// decides which slot the confirmed card goes into.
    /// </summary>
    private SubState subState;
    private CardGradeup targetCardGradeup;
    private UpgradeController upgradeController;
    InventoryItem targetCard;
    InventoryItem sourceCard;
    /// <summary>
    /// Holds the picked card while a confirm popup is open; the confirm and cancel handlers read it
    /// instead of taking an argument.
    /// </summary>
    InventoryItem tempCard;

    #region Modal EventDelegate
    /// <summary>
    /// Bound by method name in Start through EventDelegate.Set, so renaming a handler method
    /// silently breaks its binding.
    /// </summary>
    EventDelegate pressSlot = new EventDelegate();
    EventDelegate closeBtnPressed = new EventDelegate();

    EventDelegate confirmEquipedApply = new EventDelegate();
    EventDelegate confirmEquipedCancel = new EventDelegate();

    EventDelegate confirmGenSourceApply = new EventDelegate();
    EventDelegate confirmGenSourceCancel = new EventDelegate();
    #endregion

    void Awake()
    {
        // The parent controller supplies the screen-out toggle and the no-money confirm delegates
        // used later.
        upgradeController = NGUITools.FindInParents<UpgradeController>(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        pressSlot.Set(this, "SelectSlot");
        closeBtnPressed.Set(this, "OnCloseBtnPressed");

        confirmEquipedApply.Set(this, "ConfirmEquipedApply");
        confirmEquipedCancel.Set(this, "ConfirmEquipedCancel");
        confirmGenSourceApply.Set(this, "ConfirmGenSourceApply");
        confirmGenSourceCancel.Set(this, "ConfirmGenSourceCancel");

        // Both slots share one delegate; SelectSlot tells them apart through UIButton.current.
        targetCardSlot.GetComponent<UIButton>().onClick.Add(pressSlot);
        sourceCardSlot.GetComponent<UIButton>().onClick.Add(pressSlot);
        ValidateBtn();
    }

    void OnEnable()
    {
        SetDiscountEvent();
        // Each enable starts from empty slots and a zero price, and the share button stays hidden
        // until a grade-up succeeds.
        RemoveAll();

        goShareButton.SetActive(false);
    }

    void SetDiscountEvent()
    {
        if (CardTable.IsGradeUpDiscountEvent())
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

    void RemoveAll()
    {
        targetCard = null;
        sourceCard = null;
        targetCardSlot.Init();
        sourceCardSlot.Init();
        resultCardSlot.Init();
        // With both cards now null, SetSubState highlights the target slot as the next one to
        // fill.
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
        TapjoyUnity.Tapjoy.TrackEvent("Card", "카드 획득", CardTable.Get(item.nItemId).grade.ToString(), "승급/합성");

        price.text = "0";
        // Turned on here and off only at the end of the coroutine, about 7.1 seconds later (4.1 +
        // 3.0).
        upgradeController.ActiveScreenOut(true);
        StartCoroutine(OnSuccess_Coroutine(item));
    }

    IEnumerator OnSuccess_Coroutine(InventoryItem item)
    {
        if (SceneSingleton<MetaGameAudioController>.Instance != null) { SceneSingleton<MetaGameAudioController>.Instance.CardGradeUp(); }
        targetCardSlot.ActiveTween();
        sourceCardSlot.ActiveTween();
        gradeupEff.SetActive(true);

        // The result card appears only after the first wait, and the input slots are cleared at
        // the same moment.
        yield return new WaitForSeconds(4.1f);
        resultCardSlot.SetSlot(item);
        targetCardSlot.Init();
        sourceCardSlot.Init();

        // Runs while both cards are still set, so no slot gets the select highlight; the cards are
        // nulled just after.
        SetSubState(SubState.None);
        targetCard = null;
        sourceCard = null;

        yield return new WaitForSeconds(3.0f);
        gradeupEff.SetActive(false);

        // Both cards are null here, so this disables apply.
        ValidateBtn();
        upgradeController.ActiveScreenOut(false);

        // set share button
        goShareButton.SetActive(true);
    }

    /// <summary>
    /// The highlight follows which slots are filled, not the state passed in: an empty target comes
    /// first, then an empty source, and nothing is highlighted when both are set.
    /// </summary>
    void SetSubState(SubState state)
    {
        subState = state;

        DeactiveSlotEff();

        if (targetCard == null)
        {
            targetCardSlot.SetSelectEffect(true);
        }
        else if (targetCard != null && sourceCard == null)
        {
            sourceCardSlot.SetSelectEffect(true);
        }
    }

    void DeactiveSlotEff()
    {
        targetCardSlot.SetSelectEffect(false);
        sourceCardSlot.SetSelectEffect(false);
    }

    /// <summary>
    /// Chooses the candidate list from subState; if that list is empty it shows a notice and
    /// returns without opening the popup.
    /// </summary>
    void ShowCardListPopup()
    {
        List<InventoryItem> cards = new List<InventoryItem>();

        if (subState == SubState.Target)
        {
            cards = GetAvailableTargetCards();
            if (cards.Count == 0)
            {
                LobbyStage.Instance.ShowNotiPopup("oui_noti_popup_gradeup_gen_notarget");
                return;
            }
        }
        else if (subState == SubState.Source)
        {
            cards = GetAvailableSourceCards();
            if (cards.Count == 0)
            {
                LobbyStage.Instance.ShowNotiPopup("oui_noti_popup_gradeup_gen_nosource");
                return;
            }
        }

        DeactiveSlotEff();
        cardListPopup.gameObject.SetActive(true);
        // Cleared first so that reopening the popup never stacks the close handler.
        cardListPopup.closeBtn.onClick.Clear();
        cardListPopup.closeBtn.onClick.Add(closeBtnPressed);
        cardListPopup.SetCards(cards, false);
    }

    /// <summary>
    /// Closes the list before branching. A socketed card always gets the equipped-card confirm,
    /// even when it is also levelled. A source with a level or exp above zero gets its own confirm.
    /// Other cards are placed at once. subState is left unchanged in the confirm branches so the
    /// callback can still see it.
    /// </summary>
    public void AddCard(InventoryItem item)
    {
        cardListPopup.gameObject.SetActive(false);

        if (targetCard == null && subState == SubState.Target)
        {
            if (item.nSocketUid > 0)
            {
                tempCard = item;
                LobbyStage.Instance.ShowConfirmPopup(confirmEquipedApply, confirmEquipedCancel, "oui_confirm_popup_gradeup_gen_socketed");
            }
            else
            {
                targetCard = item;
                targetCardSlot.SetSlot(targetCard);
                targetCardGradeup = GetCardGradeup(targetCard);
                SetSubState(SubState.None);
                int gradeUpCard = CardTable.GetGradeUpCard(targetCard.cardInfo);
                if (gradeUpCard != -1)
                {
                    resultCardSlot.SetCardId(gradeUpCard);
                    // The result preview fades in only to 0.4 alpha, and it reaches 1.0 once a
                    // source is placed.
                    PlayTweenAlpha(0.0f, 0.4f);
                }
            }
        }
        else if (targetCard == null && subState == SubState.Source)
        {
            LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_noti_popup_upgrade_target_first"), "oui_noti_popup_default_ok");
        }
        else if (targetCard != null && subState == SubState.Source)
        {
            if (item.nSocketUid > 0)
            {
                tempCard = item;
                LobbyStage.Instance.ShowConfirmPopup(confirmEquipedApply, confirmEquipedCancel, "oui_confirm_popup_gradeup_gen_socketed");
            }
            else if (item.nItemLev != 0 || item.nItemExp != 0)
            {
                tempCard = item;
                LobbyStage.Instance.ShowConfirmPopup(confirmGenSourceApply, confirmGenSourceCancel, "oui_confirm_popup_gradeup_gensource");
            }
            else
            {
                sourceCard = item;
                sourceCardSlot.SetSlot(sourceCard);
                SetSubState(SubState.None);
                UpdatePrice();
                PlayTweenAlpha(0.4f, 1.0f);
            }
        }

        ValidateBtn();
    }

    void PlayTweenAlpha(float from, float to)
    {
        // Uses the first TweenAlpha under the result slot; ResetToBeginning makes each call replay
        // from the new from value.
        TweenAlpha tween = resultCardSlot.GetComponentInChildren<TweenAlpha>();
        tween.from = from;
        tween.to = to;
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    void UpdatePrice()
    {
        if (targetCard != null)
        {
            // Uses the target's grade-up cost, for example 12500 shown as "12,500" under a
            // comma-grouping culture.
            price.text = string.Format("{0:#,###}", targetCardGradeup.GradeUpCoin);
        }
    }


    public void RemoveCard(InventoryItem item)
    {
    }


    /// <summary>
    /// Places the confirmed levelled source the same way as the direct source path in AddCard, then
    /// closes the shared confirm popup.
    /// </summary>
    void ConfirmGenSourceApply()
    {
        sourceCard = tempCard;
        sourceCardSlot.SetSlot(sourceCard);
        SetSubState(SubState.None);
        UpdatePrice();
        PlayTweenAlpha(0.4f, 1.0f);
        ValidateBtn();
        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    void ConfirmGenSourceCancel()
    {
        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shared by target and source picks; subState, still Target or Source from SelectSlot, decides
    /// which slot receives tempCard.
    /// </summary>
    void ConfirmEquipedApply()
    {
        if (SceneSingleton<MetaGameAudioController>.Instance != null) { SceneSingleton<MetaGameAudioController>.Instance.CardSelect(); }
        if (subState == SubState.Source)
        {
            sourceCard = tempCard;
            sourceCardSlot.SetSlot(sourceCard);
            SetSubState(SubState.None);
            UpdatePrice();
            PlayTweenAlpha(0.4f, 1.0f);
        }
        else
        {
            targetCard = tempCard;
            targetCardSlot.SetSlot(targetCard);
            targetCardGradeup = GetCardGradeup(targetCard);

            SetSubState(SubState.None);
            int gradeUpCard = CardTable.GetGradeUpCard(targetCard.cardInfo);
            if (gradeUpCard != -1)
            {
                resultCardSlot.SetCardId(gradeUpCard);
                PlayTweenAlpha(0.0f, 0.4f);
            }
        }
        ValidateBtn();
        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    void ConfirmEquipedCancel()
    {
        // Returns the declined card to the list popup before closing the confirm.
        cardListPopup.AddCard(tempCard);
        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    public void OnApplyButtonPressed()
    {
        // If coins are short, it shows the controller's no-money confirm and sends nothing.
        if (AccountSystem.User.Coin < targetCardGradeup.GradeUpCoin)
        {
            LobbyStage.Instance.ShowConfirmPopup(upgradeController.confirmNoMoneyApply, upgradeController.confirmNoMoneyCancel, "oui_confirm_popup_upgrade_nomoney");
            return;
        }
        TapjoyUnity.Tapjoy.TrackEvent("Economy-Use", "UseCoin", "Upgrade", "GradeUpGeneral");
        TapjoyUnity.Tapjoy.TrackEvent("Card", "타겟 카드", CardTable.Get(targetCard.nItemId).grade.ToString(), "장수 합성/승급");

        // Special grade-up items take their grade from the item itself; regular cards take theirs
        // from the card table.
        if (ItemInfo.IsGenGradeUpCardItem(sourceCard.nItemId))
        {
            TapjoyUnity.Tapjoy.TrackEvent("Card", "소스 카드", sourceCard.GetSpecialCardGrade().ToString(), "장수 합성/승급");
        }
        else
        {
            TapjoyUnity.Tapjoy.TrackEvent("Card", "소스 카드", CardTable.Get(sourceCard.nItemId).grade.ToString(), "장수 합성/승급");
        }

        TapjoyUnity.Tapjoy.TrackEvent("Card", "카드 사용", "장수 합성/승급");
        TapjoyUnity.Tapjoy.TrackEvent("Action", "Upgrade", "Composite/GradeUp", "General");


        CG_GenCardGradeUpReq req = new CG_GenCardGradeUpReq();
        // The request carries only the two inventory uids, target as destination and source as
        // source.
        req.nDestCardUid = targetCard.nUid;
        req.nSrcCardUid = sourceCard.nUid;
        req.SendPacket();
    }

    public void SelectSlot()
    {
        CardSlot slot = UIButton.current.GetComponent<CardSlot>();

        // Clicks on the source slot are ignored until a target exists.
        if (slot.GetSlotType() == CardSlot.SlotType.Source
            && targetCard == null)
        {
            return;
        }

        // Any result shown from a previous grade-up is cleared once the user starts a new
        // selection.
        if (resultCardSlot.GetItem() != null)
        {
            resultCardSlot.SetSlot(null);
        }

        if (slot.GetItem() == null)
        {
            if (CardSlot.SlotType.Target == slot.GetSlotType())
                SetSubState(SubState.Target);
            else if (slot.GetSlotType() == CardSlot.SlotType.Source)
                SetSubState(SubState.Source);

            ShowCardListPopup();
            cardListPopup.SetButtonActive();
        }
        else
        {
            // Clicking a filled slot puts its card back in the list. Removing the target resets
            // everything, including the source and the price, while removing the source clears
            // only that slot.
            cardListPopup.AddCard(slot.GetItem());

            if (CardSlot.SlotType.Target == slot.GetSlotType())
            {
                RemoveAll();
            }
            else if (slot.GetSlotType() == CardSlot.SlotType.Source)
            {
                slot.Init();
                sourceCard = null;
            }

            SetSubState(SubState.None);
            cardListPopup.gameObject.SetActive(false);
        }

        ValidateBtn();
    }

    void ValidateBtn()
    {
        // Apply is enabled only when both cards are set and the list popup is not showing.
        if (targetCard == null || sourceCard == null || cardListPopup.gameObject.activeInHierarchy)
            applyBtn.isEnabled = false;
        else
            applyBtn.isEnabled = true;
    }

    public void OnCloseBtnPressed()
    {
        cardListPopup.gameObject.SetActive(false);
        ValidateBtn();
    }

    /// <summary>
    /// Keeps inventory cards that are at max level, exist in the card table, have grade 3 or higher
    /// and have a grade-up card.
    /// </summary>
    List<InventoryItem> GetAvailableTargetCards()
    {
        List<InventoryItem> cards = AccountSystem.User.GetInventoryCards();
        List<InventoryItem> resultCards = new List<InventoryItem>();

        foreach (InventoryItem invItem in cards)
        {
            if (!invItem.IsMaxLevel()) continue;

            CardInfo cardInfo = CardTable.Get(invItem.nItemId);

            if (cardInfo == null) continue;

            // grade 3 이상
            if ((int)cardInfo.grade < 3) continue;

            // 승급 카드가 없는 장수는 대상에서 제외
            if (CardTable.GetGradeUpCard(cardInfo) == -1) continue;

            resultCards.Add(invItem);
        }

        return resultCards;
    }

    /// <summary>
    /// Needs targetCard to be set. It collects other copies with the same item id plus special
    /// grade-up items whose grade equals the target's grade, then drops the target itself.
    /// </summary>
    List<InventoryItem> GetAvailableSourceCards()
    {
        List<InventoryItem> cards = AccountSystem.User.GetInventoryCards();
        List<InventoryItem> genCards = AccountSystem.User.GetGenGradeUpCards();
        List<InventoryItem> resultCards = new List<InventoryItem>();

        CardInfo targetCardInfo = CardTable.Get(targetCard.nItemId);

        foreach (InventoryItem invItem in cards)
        {
            if (targetCard.nItemId == invItem.nItemId)
            {
                resultCards.Add(invItem);
            }
        }

        foreach (InventoryItem invItem in genCards)
        {
            if (targetCardInfo.grade == invItem.GetSpecialCardGrade())
            {
                resultCards.Add(invItem);
            }
        }


        if (resultCards.Contains(targetCard))
        {
            resultCards.Remove(targetCard);
        }

        return resultCards;
    }

    CardGradeup GetCardGradeup(InventoryItem item)
    {
        CardInfo card = CardTable.Get(item.nItemId);
        // The group id is the digit 3 followed by the grade number, so grade 4 gives "34".
        string groupId = string.Format("{0}{1}", 3, (int)card.grade);
        return CardTable.GetCardGradeup(groupId);
    }
}
