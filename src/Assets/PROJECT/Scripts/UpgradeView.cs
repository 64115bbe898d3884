/*
 * Runs the card upgrade screen for three kinds of items: general cards, lord cards and socket
 * items. The player picks one target card and then source cards into a fixed set of slots. A
 * predicted level, exp gauge and gold cost are shown, and a levelup request is sent. SelectSlot
 * reacts to slot clicks and sets the sub-state. ShowCardListPopup fills cardListPopup, and a pick
 * comes back through AddCard, which may detour through a confirm popup that holds the card in
 * tempCard. ValidateBtn and UpdateInfo refresh the button and preview from the shared targetCard,
 * targetCardLevup, targetLevups and sourceCards. OnSuccessLevelup then starts
 * SuccessEffect_Coroutine, which animates the gauge and clears the sources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Finds its UpgradeController among the parent objects. It uses that controller to open and close
/// the source card list and to dim the screen during the success animation.
/// </summary>
public class UpgradeView : MonoBehaviour
{
    /// <summary>
    /// Chooses which inventory list, levelup table, background, apply button sprite and request
    /// packet are used. None is only the starting value; SetReinforceState with None changes no
    /// background.
    /// </summary>
    public enum ReinforceState
    {
        None,
        General,
        Lord,
        Socket
    }

    /// <summary>
    /// Records which kind of slot the card list popup is currently filling, so AddCard knows
    /// whether a picked card becomes the target or a source.
    /// </summary>
    public enum SubState
    {
        None,
        Target,
        Source
    }

    public CardListPopup cardListPopup;

    public CardSlot targetCardSlot;
    /// <summary>
    /// The array length is the maximum number of sources. SourceIsMax and the auto-close checks in
    /// AddCard and the confirm handlers compare sourceCards.Count against it.
    /// </summary>
    public CardSlot[] sourceCardSlot;

    private ReinforceState reinforceState = ReinforceState.None;
    private SubState subState = SubState.None;

    public UIButton applyBtn;

    public UISprite sprApplyBtn;

    public UISprite attUpAmount;   // Att가 올라간 수치
    public UISprite defUpAmount;   // Def가 올라간 수치

    public UISprite expGauge;
    public UISprite expectedExpGauge;
    public UILabel expectedLev;
    public UILabel expectedGold;

    public GameObject genBG;
    public GameObject lordBG;
    public GameObject socketBG;

    public GameObject levelupEff; // 군주, 장수 공유
    public GameObject gaugeEff;
    public GameObject levelEff;   // 군주, 장수 공유
    public GameObject levelSocketEff;

    public GameObject attEff;
    public GameObject defEff;

    public GameObject objDiscountEff;

    [Header("[ Share ]")]
    public GameObject goShareButton;

    /// <summary>
    /// Looked up once in Awake and used by many methods below, so the view must sit under an
    /// UpgradeController in the hierarchy.
    /// </summary>
    private UpgradeController upgradeController = null;
    private CardSlot selectedCardSlot = null;
    private InventoryItem targetCard = null;
    private CardLevelup targetCardLevup = null;
    /// <summary>
    /// Holds a picked source card while a confirm popup is open. The Apply handlers move it into
    /// sourceCards, and the Cancel handlers hand it back to cardListPopup.
    /// </summary>
    private InventoryItem tempCard;
    /// <summary>
    /// Total gold cost computed by UpdateInfo; OnApplyButtonPressed compares it against the user's
    /// coins.
    /// </summary>
    private int sumPrice = 0;
    /// <summary>
    /// These NGUI delegates are bound by method name in Start, so renaming any handler method
    /// breaks the binding without a compile error.
    /// </summary>
    private EventDelegate pressSlot = new EventDelegate();
    private EventDelegate closeBtnPressed = new EventDelegate();
    private EventDelegate confirmHighGradeApply = new EventDelegate();
    private EventDelegate confirmHighGradeCancel = new EventDelegate();
    private EventDelegate confirmUpgradedApply = new EventDelegate();
    private EventDelegate confirmUpgradedCancel = new EventDelegate();
    private EventDelegate confirmEquipedApply = new EventDelegate();
    private EventDelegate confirmEquipedCancel = new EventDelegate();

    /// <summary>
    /// Levelup table entries for the target, walked in order by UpdateInfo to count how many levels
    /// the selected sources would add.
    /// </summary>
    private List<CardLevelup> targetLevups = new List<CardLevelup>();
    private List<InventoryItem> sourceCards = new List<InventoryItem>();

    /// <summary>
    /// A stat gain is appended to these to form a sprite name, e.g. an attack gain of 3 gives
    /// "no_upgrade_r3".
    /// </summary>
    private string attUpPrefix = "no_upgrade_r";
    private string defUpPrefix = "no_upgrade_b";

    /// <summary>
    /// True once every source slot has a card in it.
    /// </summary>
    public bool SourceIsMax
    {
        get { return sourceCards.Count == sourceCardSlot.Length; }
    }

    void Awake()
    {
        // Looked up in Awake so it is ready before OnEnable and Start use it.
        upgradeController = NGUITools.FindInParents<UpgradeController>(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        // Unity runs OnEnable before the first Start, so the first RemoveAll in OnEnable happens
        // before these delegates are bound. RemoveAll does not use them.
        pressSlot.Set(this, "SelectSlot");
        closeBtnPressed.Set(this, "OnCloseBtnPressed");
        confirmHighGradeApply.Set(this, "ConfirmHighGradeApply");
        confirmHighGradeCancel.Set(this, "ConfirmHighGradeCancel");
        confirmUpgradedApply.Set(this, "ConfirmUpgradedApply");
        confirmUpgradedCancel.Set(this, "ConfirmUpgradedCancel");
        confirmEquipedApply.Set(this, "ConfirmEquipedApply");
        confirmEquipedCancel.Set(this, "ConfirmEquipedCancel");

        // The target slot's button sits on the slot object itself, while source slot buttons are
        // children. SelectSlot tells them apart through the parent CardSlot of UIButton.current.
        targetCardSlot.GetComponent<UIButton>().onClick.Add(pressSlot);

        for (int i = 0; i < sourceCardSlot.Length; i++)
            sourceCardSlot[i].GetComponentInChildren<UIButton>().onClick.Add(pressSlot);

        selectedCardSlot = null;
        applyBtn.isEnabled = false;
    }

    /// <summary>
    /// Every time the screen is shown it returns to the General tab with nothing selected.
    /// SetReinforceState already calls RemoveAll, so RemoveAll runs twice here.
    /// </summary>
    void OnEnable()
    {
        SetReinforceState(ReinforceState.General);
        SetDiscountEvent();

        RemoveAll();
    }

    void OnDisable()
    {

    }

    //########################################################################
    // 레벨업 할인 
    void SetDiscountEvent()
    {
        // Shows the discount marker only while CardTable reports a levelup discount event.
        if (CardTable.IsLevelUpDiscountEvent())
        {
            NGUITools.SetActive(objDiscountEff, true);
        }
        else
        {
            NGUITools.SetActive(objDiscountEff, false);
        }
    }


    //########################################################################
    // get/set
    public ReinforceState GetReinforceState()
    {
        return reinforceState;
    }

    public SubState GetSubState()
    {
        return subState;
    }

    /// <summary>
    /// Clears the target, the sources and every slot, and resets the preview labels and gauges.
    /// With deactiveCardList false the popup is left open so the caller can close it through the
    /// controller.
    /// </summary>
    void RemoveAll(bool deactiveCardList = true)
    {
        targetCard = null;
        sourceCards.Clear();
        selectedCardSlot = null;

        targetCardSlot.Init();
        targetLevups.Clear();
        for (int i = 0; i < sourceCardSlot.Length; i++)
            sourceCardSlot[i].Init();
        // With targetCard now null, SetSubState highlights the target slot as the next thing to
        // click.
        SetSubState(SubState.None);
        applyBtn.isEnabled = false;

        if (deactiveCardList)
            cardListPopup.gameObject.SetActive(false);

        // Socket levels are displayed one higher than the stored level, the same offset UpdateInfo
        // and OnSuccessLevelup apply, so an empty socket preview reads 1.
        if (reinforceState == ReinforceState.Socket)
        {
            expectedLev.text = string.Format("{0}", 1);
        }
        else
        {
            expectedLev.text = string.Format("{0}", 0);
        }

        expectedGold.text = "0";
        expGauge.fillAmount = 0.0f;
        expGauge.enabled = true;
        expectedExpGauge.fillAmount = 0.0f;
    }

    public void RefreshList()
    {
    }


    //########################################################################
    // 업뎃 
    public void SetReinforceState(ReinforceState state)
    {
        // Switches tabs. Background and button sprite follow the state, and the trailing RemoveAll
        // drops any selection made on the previous tab.
        reinforceState = state;
        // Hidden on every tab change; only the end of SuccessEffect_Coroutine shows it again.
        goShareButton.SetActive(false);
        if (reinforceState == ReinforceState.General)
        {
            genBG.SetActive(true);
            lordBG.SetActive(false);
            socketBG.SetActive(false);
            applyBtn.normalSprite = "btn_blue_m";
            sprApplyBtn.spriteName = "btn_blue_m";
        }
        else if (reinforceState == ReinforceState.Lord)
        {
            genBG.SetActive(false);
            lordBG.SetActive(true);
            socketBG.SetActive(false);
            applyBtn.normalSprite = "btn_red_m";
            sprApplyBtn.spriteName = "btn_red_m";

        }
        else if (reinforceState == ReinforceState.Socket)
        {
            genBG.SetActive(false);
            lordBG.SetActive(false);
            socketBG.SetActive(true);
            applyBtn.normalSprite = "btn_violet_m";
            sprApplyBtn.spriteName = "btn_violet_m";
        }

        RemoveAll();
    }
    /// <summary>
    /// The highlight depends on the selection, not on the state passed in. With no target, the
    /// target slot glows. With a target but no sources, all source slots glow. Otherwise none glow.
    /// </summary>
    void SetSubState(SubState state)
    {
        subState = state;
        DeactiveSlotEff();

        if (targetCard == null)
        {
            targetCardSlot.SetSelectEffect(true);
        }
        else if (targetCard != null && sourceCards.Count == 0)
        {
            foreach (var slot in sourceCardSlot)
                slot.SetSelectEffect(true);
        }
    }

    void DeactiveSlotEff()
    {
        targetCardSlot.SetSelectEffect(false);
        foreach (var slot in sourceCardSlot)
            slot.SetSelectEffect(false);
    }

    /// <summary>
    /// Builds the list the popup should offer for the current sub-state. When nothing qualifies it
    /// shows a notice and returns without opening the popup.
    /// </summary>
    void ShowCardListPopup()
    {
        List<InventoryItem> list = new List<InventoryItem>();
        if (subState == SubState.Target)
        {
            if (reinforceState == ReinforceState.General)
                list = GetAvailableTargetCards(AccountSystem.User.GetInventoryCards(true));
            else if (reinforceState == ReinforceState.Lord)
                list = GetAvailableTargetCards(AccountSystem.User.GetInventoryLordCards(true));
            else if (reinforceState == ReinforceState.Socket)
                list = GetAvailableTargetCards(AccountSystem.User.GetInventorySocketCards(true));

            if (list.Count == 0)
            {
                LobbyStage.Instance.ShowNotiPopup("oui_noti_popup_upgrade_nolevuptarget");
                return;
            }
        }
        else if (subState == SubState.Source)
        {
            // A second click on an empty source slot while the source list is already open does
            // nothing.
            if (cardListPopup.gameObject.activeInHierarchy)
                return;

            if (reinforceState == ReinforceState.General)
                list = GetAvailableSourceCards(AccountSystem.User.GetInventoryCards(false));
            else if (reinforceState == ReinforceState.Lord)
                list = GetAvailableSourceCards(AccountSystem.User.GetInventoryLordCards(false));
            else if (reinforceState == ReinforceState.Socket)
                list = GetAvailableSourceCards(AccountSystem.User.GetInventorySocketCards(false));

            // 이미 선택한 장수는 제외
            for (int i = 0; i < sourceCards.Count; ++i)
            {
                if (list.Contains(sourceCards[i]))
                    list.Remove(sourceCards[i]);
            }
            // 타켓장수는 제외한다. (선택여부는 상관없이 일단 타겟이 무조건 소스에 들어가있기 때문)
            foreach (InventoryItem card in list)
            {
                if (card.nUid == targetCard.nUid)
                {
                    list.Remove(card);
                    break;
                }
            }

            if (list.Count == 0)
            {
                LobbyStage.Instance.ShowNotiPopup("oui_noti_popup_upgrade_nolevupsource");
                return;
            }
        }

        // Both branches open the same popup. The source path also goes through
        // upgradeController.OpenSourceCardList and passes true to SetCards.
        if (subState == SubState.Source)
        {
            upgradeController.OpenSourceCardList();

            DeactiveSlotEff();
            cardListPopup.gameObject.SetActive(true);
            cardListPopup.closeBtn.onClick.Clear();
            cardListPopup.closeBtn.onClick.Add(closeBtnPressed);
            cardListPopup.SetCards(list, true);
        }
        else
        {
            DeactiveSlotEff();

            cardListPopup.gameObject.SetActive(true);
            cardListPopup.closeBtn.onClick.Clear();
            cardListPopup.closeBtn.onClick.Add(closeBtnPressed);
            cardListPopup.SetCards(list, false);
        }
    }

    public void AddCard(InventoryItem item)
    {
        // First pick: the card becomes the target, and its levelup data comes from SocketTable for
        // sockets or from CardTable otherwise. That data must be set here because UpdateInfo,
        // SelectSlot and the success animation all read targetCardLevup.
        if (targetCard == null && subState == SubState.Target)
        {
            targetCard = item;
            targetCardSlot.SetSlot(targetCard);
            if (reinforceState == ReinforceState.Socket)
            {
                targetCardLevup = SocketTable.GetSocketLevup(targetCard);
                targetLevups = SocketTable.GetSocketLevupList(targetCard);
            }
            else
            {
                targetCardLevup = CardTable.GetCardLevup(targetCard);
                targetLevups = CardTable.GetCardLevupList(targetCard);
            }
            SetSubState(SubState.None);

            // Current progress within this level, e.g. 30 exp against a levup_exp of 100 fills the
            // gauge to 0.3.
            expGauge.fillAmount = ((float)targetCard.nItemExp / targetCardLevup.levup_exp);
            expectedExpGauge.fillAmount = 0.0f;

            cardListPopup.gameObject.SetActive(false);

            // ValidateBtn at the end of this method re-evaluates this from the source count.
            applyBtn.isEnabled = true;

            if (SceneSingleton<MetaGameAudioController>.Instance != null)
            {
                SceneSingleton<MetaGameAudioController>.Instance.CardSelect();
            }
        }
        else if (targetCard != null && subState == SubState.Source)
        {
            // The grade comes from SocketTable when the target is a socket item and from CardTable
            // otherwise. The enum values are compared numerically.
            enCardGrade targetGrade;
            enCardGrade sourceGrade;

            if (ItemInfo.IsSocketItem(targetCard.nItemId))
            {
                targetGrade = SocketTable.Get(targetCard.nItemId).socketGrade;
                sourceGrade = SocketTable.Get(item.nItemId).socketGrade;
            }
            else
            {
                targetGrade = CardTable.Get(targetCard.nItemId).grade;
                sourceGrade = CardTable.Get(item.nItemId).grade;
            }

            // A source of a higher grade than the target is not added directly. It waits in
            // tempCard until the player answers the confirm popup.
            if (targetGrade < sourceGrade)
            {
                tempCard = item;

                if (ItemInfo.IsSocketItem(item.nItemId))
                    LobbyStage.Instance.ShowConfirmPopup(confirmHighGradeApply, confirmHighGradeCancel, "oui_confirm_popup_upgrade_highsocket");
                else
                    LobbyStage.Instance.ShowConfirmPopup(confirmHighGradeApply, confirmHighGradeCancel, "oui_confirm_popup_upgrade_highgrade");
            }
            else if (item.nItemExp != 0 || item.nItemLev != 0 || item.nSocketUid > 0)
            {
                tempCard = item;

                if (ItemInfo.IsGenCardItem(item.nItemId))
                {
                    // For general cards, exp or level takes precedence; the equipped-socket popup
                    // shows only for a card that has no exp or level but has a socket.
                    if (item.nItemExp != 0 || item.nItemLev != 0)
                    {
                        LobbyStage.Instance.ShowConfirmPopup(confirmUpgradedApply, confirmUpgradedCancel, "oui_confirm_popup_upgrade_upgraded");
                    }
                    else if (item.nSocketUid > 0)
                    {
                        LobbyStage.Instance.ShowConfirmPopup(confirmEquipedApply, confirmEquipedCancel, "oui_confirm_popup_upgrade_equiped");
                    }
                }
                else if (ItemInfo.IsLordCardItem(item.nItemId))
                {
                    LobbyStage.Instance.ShowConfirmPopup(confirmUpgradedApply, confirmUpgradedCancel, "oui_confirm_popup_upgrade_lordsource");
                }
                else if (ItemInfo.IsSocketItem(item.nItemId))
                {
                    LobbyStage.Instance.ShowConfirmPopup(confirmUpgradedApply, confirmUpgradedCancel, "oui_confirm_popup_upgrade_socket");
                }
            }
            else
            {
                // Plain source: it goes into sourceCards and the first empty slot.
                sourceCards.Add(item);
                foreach (var slot in sourceCardSlot)
                {
                    if (slot.GetItem() == null)
                    {
                        slot.SetSlot(item);
                        break;
                    }
                }
                if (SceneSingleton<MetaGameAudioController>.Instance != null)
                {
                    SceneSingleton<MetaGameAudioController>.Instance.CardSelect();
                }
            }
            // On the confirm paths the count has not grown yet, so the Apply handlers repeat this
            // check after adding.
            if (sourceCards.Count == sourceCardSlot.Length)
                upgradeController.CloseSourceCardList();
        }
        ValidateBtn();
        UpdateInfo();
    }

    /// <summary>
    /// Sums the exp of every source onto the target's current exp and walks targetLevups to count
    /// levels gained. For example, with 30 exp, sources worth 50 and 40, and thresholds 100 then
    /// 200: 120 ≥ 100 gives one level with 20 left, 20 &lt; 200 gives none, so the gauge shows
    /// 20/100 = 0.2.
    /// </summary>
    void UpdateInfo()
    {
        if (targetCard == null)
            return;

        int levUp = 0;
        int targetCardCurExp = targetCard.nItemExp;
        // Starts as the current level's requirement and becomes the requirement of the last
        // threshold crossed; it is the gauge's divisor.
        int str = targetCardLevup.levup_exp;
		sumPrice = 0;

		for (int index = 0; index < sourceCards.Count; index++)
		{
            CardLevelup _cardLevup = null;
            if (reinforceState == ReinforceState.Socket)
            {
                _cardLevup = SocketTable.GetSocketLevup(sourceCards[index]);
            }
            else
            {
                _cardLevup = CardTable.GetCardLevup(sourceCards[index]);
            }

			// The target's LevUpCoin is charged once per source, e.g. three sources at 500 cost
			// 1,500.
			sumPrice += targetCardLevup.LevUpCoin;
			targetCardCurExp += _cardLevup.exp;
        }

        // Every entry is checked in list order; exp left after one threshold can still cross later
        // ones.
        foreach (var levup in targetLevups)
        {
            if (targetCardCurExp >= levup.levup_exp)
            {
                levUp++;
                targetCardCurExp -= levup.levup_exp;
                str = levup.levup_exp;
            }
        }

        int expectLev = 0;

        if (ItemInfo.IsGenCardItem(targetCard.nItemId))
        {
            // General cards are capped at 4, shown as "Max".
            expectLev = targetCard.nItemLev + levUp > 4 ? 4 : targetCard.nItemLev + levUp;

            if (expectLev == 4)
                expectedLev.text = "Max";
            else
                expectedLev.text = string.Format("{0}", expectLev);

            if (levUp == 0)
            {
                expectedExpGauge.fillAmount = ((float)targetCardCurExp / str);
            }
            else
            {
                // Once a level is predicted, the current-exp gauge is hidden so only the predicted
                // gauge shows.
                expGauge.enabled = false;
                if(expectLev == 4)
                {
                    expectedExpGauge.fillAmount = 1.0f;
                }
                else
                {
                    expectedExpGauge.fillAmount = ((float)targetCardCurExp / str);
                }
            }
        }
        else if (ItemInfo.IsLordCardItem(targetCard.nItemId))
        {
            // Lord cards are capped at 1, shown as "Max".
            expectLev = targetCard.nItemLev + levUp > 1 ? 1 : targetCard.nItemLev + levUp;

            if (expectLev == 1)
                expectedLev.text = "Max";
            else
                expectedLev.text = string.Format("{0}", expectLev);

            if (levUp == 0)
            {
                expectedExpGauge.fillAmount = ((float)targetCardCurExp / str);
            }
            else
            {
                expGauge.enabled = false;
                if (expectLev == 1)
                {
                    expectedExpGauge.fillAmount = 1.0f;
                }
                else
                {
                    expectedExpGauge.fillAmount = ((float)targetCardCurExp / str);
                }
            }
        }
        else if (ItemInfo.IsSocketItem(targetCard.nItemId))
        {
            // Sockets are capped at stored level 2, shown as "Max"; lower levels display one
            // higher.
            expectLev = targetCard.nItemLev + levUp > 2 ? 2 : targetCard.nItemLev + levUp;

            if (expectLev == 2)
                expectedLev.text = "Max";
            else
                expectedLev.text = string.Format("{0}", expectLev + 1);

            if (levUp == 0)
            {
                expectedExpGauge.fillAmount = ((float)targetCardCurExp / str);
            }
            else
            {
                expGauge.enabled = false;
                if (expectLev == 2)
                {
                    expectedExpGauge.fillAmount = 1.0f;
                }
                else
                {
                    expectedExpGauge.fillAmount = ((float)targetCardCurExp / str);
                }
            }
        }
        

        // The cost is formatted with thousands separators, e.g. 1500 shows as "1,500".
        expectedGold.text = string.Format("{0:#,###}", sumPrice);
        // The cost turns red when the user cannot afford it, and the Apply press then shows the
        // no-money popup.
        expectedGold.color = (AccountSystem.User.Coin < sumPrice) ? Color.red : Color.white;
    }

    /// <summary>
    /// With too few coins, the controller's no-money confirm delegates handle the answer.
    /// Otherwise, an open source list is closed first and the request is delayed until its close
    /// tween ends.
    /// </summary>
    public void OnApplyButtonPressed()
    {
        if (AccountSystem.User.Coin < sumPrice)
        {
            LobbyStage.Instance.ShowConfirmPopup
                (upgradeController.confirmNoMoneyApply, upgradeController.confirmNoMoneyCancel, "oui_confirm_popup_upgrade_nomoney");
        }
        else
        {
            if (subState == SubState.Source && cardListPopup.gameObject.activeInHierarchy)
            {
                upgradeController.CloseSourceCardList();
                StartCoroutine(WaitCloseCardList());
            }
            else
            {
                DoApplyButtonPressed();
            }
        }
    }

    IEnumerator WaitCloseCardList()
    {
        // Waits 1.1 times the popup's TweenPosition duration so the close animation finishes
        // before the request and the success animation start.
        yield return new WaitForSeconds(cardListPopup.GetComponent<TweenPosition>().duration * 1.1f);

        DoApplyButtonPressed();
    }

    /// <summary>
    /// Records analytics for the target and each source, then sends one levelup request with the
    /// target uid and all source uids. The packet type follows reinforceState, not the target's
    /// item type.
    /// </summary>
    void DoApplyButtonPressed()
    {
        if (ItemInfo.IsLordCardItem(targetCard.nItemId))
        {
            TapjoyUnity.Tapjoy.TrackEvent("Card", "타겟 카드", LordCardTable.Get(targetCard.nItemId, 0).Grade.ToString(), "군주 강화", 0);
        }
        else if (ItemInfo.IsGenCardItem(targetCard.nItemId))
        {
            TapjoyUnity.Tapjoy.TrackEvent("Card", "타겟 카드", CardTable.Get(targetCard.nItemId).grade.ToString(), "장수 강화", 0);
        }
        else if (ItemInfo.IsSocketItem(targetCard.nItemId))
        {
            TapjoyUnity.Tapjoy.TrackEvent("Card", "타겟 카드", SocketTable.Get(targetCard.nItemId).socketGrade.ToString(), "장비 강화", 0);
        }

        List<long> sources = new List<long>();
        foreach (var card in sourceCards)
        {
            sources.Add(card.nUid);

            if (ItemInfo.IsLordCardItem(card.nItemId))
            {
                TapjoyUnity.Tapjoy.TrackEvent("Card", "소스 카드", LordCardTable.Get(card.nItemId, 0).Grade.ToString(), "군주 강화", 0);
                TapjoyUnity.Tapjoy.TrackEvent("Card", "카드 사용", "군주 강화", null, 0);
            }
            else if (ItemInfo.IsGenCardItem(card.nItemId))
            {
                TapjoyUnity.Tapjoy.TrackEvent("Card", "소스 카드", CardTable.Get(card.nItemId).grade.ToString(), "장수 강화", 0);
                TapjoyUnity.Tapjoy.TrackEvent("Card", "카드 사용", "장수 강화", null, 0);
            }
            else if (ItemInfo.IsSocketItem(card.nItemId))
            {
                TapjoyUnity.Tapjoy.TrackEvent("Card", "소스 카드", SocketTable.Get(card.nItemId).socketGrade.ToString(), "장비 강화", 0);
                TapjoyUnity.Tapjoy.TrackEvent("Card", "카드 사용", "장비 강화", null, 0);
            }
        }

        if (reinforceState == ReinforceState.General)
        {
            TapjoyUnity.Tapjoy.TrackEvent("Economy-Use", "UseCoin", "Upgrade", "LevelUpGeneral", 0);
            TapjoyUnity.Tapjoy.TrackEvent("Action", "Upgrade", "LevelUp", "General", 0);

            CG_GenCardLevupReq req = new CG_GenCardLevupReq();
            req.nDestCardUid = targetCard.nUid;
            req.nSrcCardUids = sources;
            req.SendPacket();
        }
        else if (reinforceState == ReinforceState.Lord)
        {
            TapjoyUnity.Tapjoy.TrackEvent("Economy-Use", "UseCoin", "Upgrade", "LevelUpLord", 0);
            TapjoyUnity.Tapjoy.TrackEvent("Action", "Upgrade", "LevelUp", "Lord", 0);

            CG_LordCardLevupReq req = new CG_LordCardLevupReq();
            req.nDestCardUid = targetCard.nUid;
            req.nSrcCardUids = sources;
            req.SendPacket();
        }
        else if (reinforceState == ReinforceState.Socket)
        {
            TapjoyUnity.Tapjoy.TrackEvent("Economy-Use", "UseCoin", "Upgrade", "LevelUpSocket", 0);
            TapjoyUnity.Tapjoy.TrackEvent("Action", "Upgrade", "LevelUp", "Socket", 0);

            CG_SocketLevupReq req = new CG_SocketLevupReq();
            req.nDestCardUid = targetCard.nUid;
            req.nSrcCardUids = sources;
            req.SendPacket();
        }
    }

    /// <summary>
    /// Adds the held card exactly as AddCard's plain path does, then closes the confirm popup; the
    /// other two Apply handlers do the same.
    /// </summary>
    void ConfirmHighGradeApply()
    {
        if (SceneSingleton<MetaGameAudioController>.Instance != null)
        {
            SceneSingleton<MetaGameAudioController>.Instance.CardSelect();
        }

        sourceCards.Add(tempCard);
        foreach (var slot in sourceCardSlot)
        {
            if (slot.GetItem() == null)
            {
                slot.SetSlot(tempCard);
                break;
            }
        }
        if (sourceCards.Count == sourceCardSlot.Length)
            upgradeController.CloseSourceCardList();

        ValidateBtn();
        UpdateInfo();

        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hands the held card to cardListPopup.AddCard, the same call SelectSlot makes when a card
    /// leaves a slot, and closes the confirm popup.
    /// </summary>
    void ConfirmHighGradeCancel()
    {
        cardListPopup.AddCard(tempCard);

        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    void ConfirmUpgradedApply()
    {
        if (SceneSingleton<MetaGameAudioController>.Instance != null)
        {
            SceneSingleton<MetaGameAudioController>.Instance.CardSelect();
        }

        sourceCards.Add(tempCard);
        foreach (var slot in sourceCardSlot)
        {
            if (slot.GetItem() == null)
            {
                slot.SetSlot(tempCard);
                break;
            }
        }
        if (sourceCards.Count == sourceCardSlot.Length)
            upgradeController.CloseSourceCardList();

        ValidateBtn();
        UpdateInfo();

        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    void ConfirmUpgradedCancel()
    {
        cardListPopup.AddCard(tempCard);

        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    void ConfirmEquipedApply()
    {
        if (SceneSingleton<MetaGameAudioController>.Instance != null)
        {
            SceneSingleton<MetaGameAudioController>.Instance.CardSelect();
        }

        sourceCards.Add(tempCard);
        foreach (var slot in sourceCardSlot)
        {
            if (slot.GetItem() == null)
            {
                slot.SetSlot(tempCard);
                break;
            }
        }
        if (sourceCards.Count == sourceCardSlot.Length)
            upgradeController.CloseSourceCardList();

        ValidateBtn();
        UpdateInfo();

        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    void ConfirmEquipedCancel()
    {
        cardListPopup.AddCard(tempCard);

        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    //########################################################################
    // 레벨업 성공 
    public void OnSuccessLevelup(int lev, int exp, InventoryItem item)
    {
        bool bMax = false;
        string max = string.Format("Max");
        if (expectedLev.text == max)
        {
            bMax = true;
        }
        applyBtn.isEnabled = false;
        expectedGold.text = "0";

        // Turned back off at the end of SuccessEffect_Coroutine.
        upgradeController.ActiveScreenOut(true);

        StartCoroutine(SuccessEffect_Coroutine(lev, exp, bMax));

        targetCard = item;
        if (ItemInfo.IsSocketItem(item.nItemId))
        {
            targetCardLevup = SocketTable.GetSocketLevup(item);
            targetLevups = SocketTable.GetSocketLevupList(item);

            // Socket labels show stored level + 1; general and lord labels show the stored level.
            // Any item that is not a socket or a general card takes the lord branch with a cap of
            // 1.
            if (item.nItemLev == 2)
                expectedLev.text = string.Format("{0}", "Max");
            else
                expectedLev.text = string.Format("{0}", item.nItemLev + 1);
        }
        else if (ItemInfo.IsGenCardItem(item.nItemId))
        {
            targetCardLevup = CardTable.GetCardLevup(item);
            targetLevups = CardTable.GetCardLevupList(item);

            if (item.nItemLev == 4)
                expectedLev.text = string.Format("{0}", "Max");
            else
                expectedLev.text = string.Format("{0}", item.nItemLev);
        }
        else
        {
            targetCardLevup = CardTable.GetCardLevup(item);
            targetLevups = CardTable.GetCardLevupList(item);

            if (item.nItemLev == 1)
                expectedLev.text = string.Format("{0}", "Max");
            else
                expectedLev.text = string.Format("{0}", item.nItemLev);
        }
    }

    IEnumerator SuccessEffect_Coroutine(int lev, int exp, bool bMax)
    {
        // Both ratios use the pre-upgrade levelup requirement. destRatio is the exp reported after
        // the upgrade divided by that requirement.
        float currentRatio = ((float)targetCard.nItemExp / targetCardLevup.levup_exp);
        float destRatio = ((float)exp / targetCardLevup.levup_exp);

        InventoryItem tempCard = targetCard;

        // Each filled source slot plays its tween and sound, and the slots are spaced 0.5 seconds
        // apart.
        foreach (CardSlot slot in sourceCardSlot)
        {
            if(slot.GetItem() != null)
            {
                slot.ActiveTween();
                if (SceneSingleton<MetaGameAudioController>.Instance != null)
                {
                    SceneSingleton<MetaGameAudioController>.Instance.CardUpgradeTarget();
                }
                yield return new WaitForSeconds(0.5f);
            }
        }

        yield return new WaitForSeconds(1.0f);

        // A lev of 0 means no level was gained; the gauge just slides from the old ratio to the
        // new one.
        if (lev == 0)  //레벨업 실패
        {
            yield return StartCoroutine(UpgradeEffect_Coroutine(currentRatio, destRatio));
        }
        else
        {
            // Stats are captured once before the level loop, so the floating numbers shown later
            // are the total gain across all levels.
            float initAtt = 0;
            float initDef = 0;
            if (ItemInfo.IsGenCardItem(targetCard.nItemId))
            {
                initAtt = targetCardSlot.genCard.GetST();
                initDef = targetCardSlot.genCard.GetHP();
            }
            else if (ItemInfo.IsLordCardItem(targetCard.nItemId))
            {
                LordCardInfo initialLord = LordCardTable.Get(targetCard.nItemId, targetCard.nItemLev);
            }
            // Each gained level fills the gauge to full, hides the previous level's effects, and
            // restarts the gauge from empty. For general cards it also raises the card's level and
            // shows the att or def effect when that stat changed.
            while (lev > 0)
            {
                if (SceneSingleton<MetaGameAudioController>.Instance != null)
                {
                    SceneSingleton<MetaGameAudioController>.Instance.CardLevupExp();
                }
                yield return StartCoroutine(UpgradeEffect_Coroutine(currentRatio, 1.0f));
                if (ItemInfo.IsSocketItem(targetCard.nItemId))
                    levelSocketEff.SetActive(false);
                else
                    levelEff.SetActive(false);
                gaugeEff.SetActive(false);
                if (attEff.activeInHierarchy)   attEff.SetActive(false);
                if (defEff.activeInHierarchy)   defEff.SetActive(false);
                if (attUpAmount.enabled)   attUpAmount.gameObject.SetActive(false);
                if (defUpAmount.enabled)   defUpAmount.gameObject.SetActive(false);

                currentRatio = 0.0f;
                lev--;

                if(ItemInfo.IsGenCardItem(targetCard.nItemId))
                {
                    // The card object may be null, in which case the static cardInfo stats serve
                    // as the before value.
                    float initAtt2 = targetCardSlot.genCard.card != null ? targetCardSlot.genCard.card.GetST() : targetCardSlot.genCard.cardInfo.st;
                    float initDef2 = targetCardSlot.genCard.card != null ? targetCardSlot.genCard.card.GetHP() : targetCardSlot.genCard.cardInfo.hp;

                    targetCardSlot.genCard.SetLevelUp();

                    float curAtt = targetCardSlot.genCard.card.GetST();
                    float curDef = targetCardSlot.genCard.card.GetHP();

                    if (initAtt2 != curAtt)
                        attEff.SetActive(true);
                    if (initDef2 != curDef)
                        defEff.SetActive(true);

                    if (ItemInfo.IsSocketItem(targetCard.nItemId))
                        levelSocketEff.SetActive(true);
                    else
                        levelEff.SetActive(true);
                }
                if (SceneSingleton<MetaGameAudioController>.Instance != null) 
                {
                    SceneSingleton<MetaGameAudioController>.Instance.CardLevupLev();
                }
                // The render queue is raised on the level effect's particles each iteration, after
                // it is activated.
                if (ItemInfo.IsSocketItem(targetCard.nItemId))
                    SetEffectRQ(levelSocketEff);
                else
                    SetEffectRQ(levelEff);
                gaugeEff.SetActive(true);
            }

            levelupEff.SetActive(true);
            SetEffectRQ(levelupEff);

            // targetCardLevup is the post-upgrade entry by now; at max level the gauge ends empty
            // instead of at the leftover exp.
            if (targetCardLevup.isMax == 1)
            {
                destRatio = 0.0f;
            }
            if (SceneSingleton<MetaGameAudioController>.Instance != null) 
            {
                SceneSingleton<MetaGameAudioController>.Instance.CardLevupExp();
            }
            yield return StartCoroutine(UpgradeEffect_Coroutine(currentRatio, destRatio));

            yield return new WaitForSeconds(1.5f);

			if (ItemInfo.IsGenCardItem(targetCard.nItemId))    //장수
			{
				attUpAmount.gameObject.SetActive(true);
				// The sprite name is the prefix plus the total gain, e.g. ST 120 → 125 gives
				// "no_upgrade_r5".
				attUpAmount.spriteName = string.Format(attUpPrefix + "{0}", targetCardSlot.genCard.card.GetST() - initAtt);
				attUpAmount.GetComponent<TweenAlpha>().ResetToBeginning();
				attUpAmount.GetComponent<TweenPosition>().ResetToBeginning();
				attUpAmount.GetComponent<TweenAlpha>().PlayForward();
				attUpAmount.GetComponent<TweenPosition>().PlayForward();

				defUpAmount.gameObject.SetActive(true);
				defUpAmount.spriteName = string.Format(defUpPrefix + "{0}", targetCardSlot.genCard.card.GetHP() - initDef);
				defUpAmount.GetComponent<TweenAlpha>().ResetToBeginning();
				defUpAmount.GetComponent<TweenPosition>().ResetToBeginning();
				defUpAmount.GetComponent<TweenAlpha>().PlayForward();
				defUpAmount.GetComponent<TweenPosition>().PlayForward();
			}
			else if (ItemInfo.IsLordCardItem(targetCard.nItemId))  //군주
			{
				// Lord cards receive their level-up visual once here, whatever the number of
				// levels gained.
				targetCardSlot.lordCard.SetLevelUp();
				levelEff.SetActive(true);
			}
			else if (ItemInfo.IsSocketItem(targetCard.nItemId))  //장비
			{
				// The socket slot is refreshed from the inventory by uid so it shows the upgraded
				// item.
				InventoryItem item = AccountSystem.User.GetInventorySocketItem(targetCard.nUid);
				targetCardSlot.SetSlot(item);
				levelSocketEff.SetActive(true);
			}
		}

        yield return new WaitForSeconds(1.0f);

        // Only the sources are cleared; the target stays selected so it can be upgraded again.
        for (int i = 0; i < sourceCardSlot.Length; i++)
            sourceCardSlot[i].Init();
        sourceCards.Clear();

        levelupEff.SetActive(false);
        gaugeEff.SetActive(false);
        levelEff.SetActive(false);
        levelSocketEff.SetActive(false);

        yield return new WaitForSeconds(1.0f);

        attUpAmount.gameObject.SetActive(false);
        defUpAmount.gameObject.SetActive(false);

        upgradeController.ActiveScreenOut(false);

        // bMax reflects the preview captured in OnSuccessLevelup before the upgrade.
        if (bMax)
        {
            AppSingleton<AccountSystem>.Instance.RequestPlacement("MaxCard");
        }
        goShareButton.SetActive(true);
    }

    /// <summary>
    /// Interpolates the exp gauge over one second. Mathf.Lerp clamps t to 1, so the last frame
    /// lands exactly on the to value.
    /// </summary>
    IEnumerator UpgradeEffect_Coroutine(float from, float to)
    {
        expGauge.enabled = true;

        float accumTime = 0;

        while (accumTime < 1.0f)
        {
            accumTime += Time.deltaTime;
            float t = (float)accumTime / 1.0f;
            float currentAmount = Mathf.Lerp(from, to, t);

            expGauge.fillAmount = currentAmount;
            yield return 0;
        }
    }

    /// <summary>
    /// Sets the render queue to 4500 on every particle renderer under the object. Renderer.material
    /// gives each renderer its own material instance, so shared materials are left unchanged.
    /// </summary>
    void SetEffectRQ(GameObject obj)
    {
        ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            particle.GetComponent<Renderer>().material.renderQueue = 4500;
        }
    }

    /// <summary>
    /// Click handler for every slot. An empty slot sets the sub-state and opens the card list. A
    /// filled target slot resets the whole selection, and a filled source slot removes just that
    /// card.
    /// </summary>
    public void SelectSlot()
    {
        CardSlot slot = UIButton.current.GetComponentInParent<CardSlot>();
        // Source slots are ignored until a target exists; targetCardLevup is only valid after
        // that.
        if (slot.GetSlotType() == CardSlot.SlotType.Source && targetCard == null)
        {
            return;
        }

        if (slot.GetItem() == null)
        {
            if (slot.GetSlotType() == CardSlot.SlotType.Target)
            {
                SetSubState(SubState.Target);
            }
            else if (slot.GetSlotType() == CardSlot.SlotType.Source)
            {
                // No sources can be added to a target already at max level.
                if (targetCardLevup.isMax == 1)
                {
                    LobbyStage.Instance.ShowNotiPopup("oui_noti_popup_upgrade_unavailable");
                    return;
                }
                SetSubState(SubState.Source);
            }

            selectedCardSlot = slot;
            ShowCardListPopup();
            cardListPopup.SetButtonActive();
        }
        else
        {
            // The clicked slot's card is handed back to cardListPopup before the slot is cleared.
            cardListPopup.AddCard(slot.GetItem());
            if (slot.GetSlotType() == CardSlot.SlotType.Target)
            {
                if (cardListPopup.gameObject.activeInHierarchy)
                    upgradeController.CloseSourceCardList();

                // Passing false keeps RemoveAll from deactivating the popup directly, since the
                // controller closes the source list on the line above.
                RemoveAll(false);
            }
            else if (slot.GetSlotType() == CardSlot.SlotType.Source)
            {
                // At max level a filled source slot stays filled, and the method returns before
                // ValidateBtn and UpdateInfo.
                if (targetCardLevup.isMax == 1)
                    return;

                sourceCards.Remove(slot.GetItem());
                slot.Init();
                selectedCardSlot = null;
            }
        }

        ValidateBtn();
        // UpdateInfo also returns early on a null target; the check here mirrors that.
        if (targetCard != null)
            UpdateInfo();
    }

    /// <summary>
    /// Apply needs a target and at least one source.
    /// </summary>
    void ValidateBtn()
    {
        if (targetCard == null || sourceCards.Count == 0)
        {
            applyBtn.isEnabled = false;
        }
        else
        {
            applyBtn.isEnabled = true;
        }
    }

    /// <summary>
    /// The source list closes through the controller, while the target list is simply deactivated.
    /// </summary>
    public void OnCloseBtnPressed()
    {
        if (subState == SubState.Source)
        {
            upgradeController.CloseSourceCardList();
        }
        else
        {
            cardListPopup.gameObject.SetActive(false);
        }

        ValidateBtn();
    }

    /// <summary>
    /// Offers only cards below max level. While the TranscendenceStone event is at its LevelUpList
    /// step, cards with nSlotId 0 are skipped as well.
    /// </summary>
    List<InventoryItem> GetAvailableTargetCards(List<InventoryItem> invCards)
    {
        List<InventoryItem> ret = new List<InventoryItem>();
        List<InventoryItem> temp = new List<InventoryItem>();

        temp = GetSortedList(invCards);

        foreach (var card in temp)
        {
            if(AccountSystem.User.GetEventValue(EventConditionType.Type.TranscendenceStone) == (int)TranscendenceStoneEventUpdate.Step.LevelUpList)
            {
                if (card.nSlotId == 0)
                    continue;
            }

            if (card.IsMaxLevel() == false)
                ret.Add(card);
        }

        return ret;
    }

    /// <summary>
    /// Only cards with nSlotId 0 may be used as sources.
    /// </summary>
    List<InventoryItem> GetAvailableSourceCards(List<InventoryItem> cards)
    {
        List<InventoryItem> ret = new List<InventoryItem>();
        List<InventoryItem> temp = new List<InventoryItem>();

        temp = GetSortedList(cards);

        foreach (var card in temp)
        {
            if (card.nSlotId != 0)
                continue;

            ret.Add(card);
        }

        return ret;
    }

    /// <summary>
    /// Sorts the list passed in, not a copy, so the caller's inventory list is reordered. List.Sort
    /// is not stable, so cards with equal keys keep no fixed order.
    /// </summary>
    List<InventoryItem> GetSortedList(List<InventoryItem> cards)
    {
        List<InventoryItem> ret = cards;
        ret.Sort(delegate (InventoryItem x, InventoryItem y)
        {
            // The key is the digit in the hundred-thousands place, e.g. 2305001 % 1000000 =
            // 305001, / 100000 = 3. Sorting ascending and then reversing leaves higher digits
            // first.
            return ((x.nItemId % 1000000) / 100000).CompareTo((y.nItemId % 1000000) / 100000);
        });

        ret.Reverse();

        return ret;
    }

}
