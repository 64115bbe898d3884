/*
 * Drives the deck-editing screen of the lobby, where the player browses six decks and edits
 * general cards, the lord card, socket equipment and card sales. Deck 0 is the active deck and is
 * saved through CG_UpdateCardSlotReq; the other decks are saved through CG_UpdateDeckNumberReq.
 * The controller keeps a working copy of the deck in deckCards and lordCard, shows it in the
 * thumbnail slots and prices it through GetCost. DeckState decides which panels are visible, what
 * a thumbnail click does and what save, back and revert send or restore. Opening and closing are
 * driven by a TweenPosition whose finish callback branches on toActive.
 */
using UnityEngine;

/// <summary>
/// 덱 편집 화면의 UI와 동작을 control하는 스크립트
/// </summary>
public class DeckController : MonoBehaviour, ILobbyControl
{
    #region Instance
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable and OnDestroy, so it is non-null only while the
    /// screen is enabled.
    /// </summary>
    private static DeckController _instance;
    public static DeckController Instance { get { return _instance; } set { _instance = value; } }
    #endregion

    /// <summary>
    /// ApplyGenDeck and ApplyLordDeck are transient states used while applying a secondary deck as
    /// the current deck. Refresh advances through them, and SetDeckState does not handle them in
    /// its switch.
    /// </summary>
    public enum DeckState { None, General, Lord, SellCards, SocketEquip, ApplyGenDeck, ApplyLordDeck }
    public DeckState deckState;

    /// <summary>
    /// Decks are indexed 0 to DeckCount - 1; index 0 is the current deck, and the deck label shows
    /// a 1-based page out of this count.
    /// </summary>
    private const int DeckCount = 6;

    #region UI Components

    public CardListView cardListView;
    public BottomView bottomView;
    public LordDetailView lordDetailView;
    public SellCardView sellCardView;
    public SocketEquipView socketEquipView;
    public InfoView infoView;

    public Transform[] thumbObjs;
    /// <summary>
    /// Start fills one entry per thumbObjs slot. Every loop in this class then walks
    /// thumbnails.Length, so the two arrays are expected to have the same length.
    /// </summary>
    public CardThumbnail[] thumbnails = new CardThumbnail[20];
    public GameObject thumbnailObjs;

    public GameObject selectEff;
    public GameObject costUpEff;

    public UIButton[] buttons;

    public UILabel costLabel;
    public UILabel helpLabel;

    public GameObject objHelp;
    public GameObject objHelpSocket;

    public GameObject objRoof;

    public UIButton btnBack;

    public UIButton prevDeckButton;
    public UIButton nextDeckButton;

    public UILabel deckNumber;
    public GameObject currentDeck;

    public UIButton deckApplyButton;
    #endregion

    #region EventDelegate
    private EventDelegate confirmChangeApply = new EventDelegate();
    private EventDelegate confirmChangeCancel = new EventDelegate();

    private EventDelegate confirmRollbackApply = new EventDelegate();
    private EventDelegate confirmRollbackCancel = new EventDelegate();

    private EventDelegate pressThumbnail = new EventDelegate();
    #endregion

    /// <summary>
    /// True while the screen is opening. OnTweenFinished reads it to decide between finishing the
    /// open and deactivating the object.
    /// </summary>
    private bool toActive = true;

    private ushort previousLeague;
    public ushort PreviousLeague { get { return previousLeague; } set { previousLeague = value; } }

    public System.Collections.Generic.List<InventoryItem> deckCards = new System.Collections.Generic.List<InventoryItem>();
    /// <summary>
    /// Holds the lord being edited at index 0. For decks other than 0, AddCard keeps the lord the
    /// deck started with at index 1, so OnSaveButtonPressed can tell whether it changed.
    /// </summary>
    private System.Collections.Generic.List<InventoryItem> lordCard = new System.Collections.Generic.List<InventoryItem>();
    private System.Collections.Generic.List<InventoryItem> socketCards = new System.Collections.Generic.List<InventoryItem>();
    private ComparerByGradeAsc comparerGrade = new ComparerByGradeAsc();

    private int cost;
    private TweenPosition tp;

    /// <summary>
    /// Written only by CheckValidDeck; true when the last check found an empty general slot. The
    /// confirm popup handlers read it.
    /// </summary>
    private bool notEnough;

    /// <summary>
    /// Set at the end of Start, so the first OnEnable, which runs before Start, skips
    /// SetDeckState(None).
    /// </summary>
    private bool isInit;

    /// <summary>
    /// Guards SortThumbnails so deckCards is sorted once per load. Any code that changes deckCards
    /// clears it so the next refresh sorts again.
    /// </summary>
    public bool isSorted;

    /// <summary>
    /// False until the opening tween has finished; InitThumbnails only highlights updated cards
    /// after that.
    /// </summary>
    private bool isDeckOpened;

    public ushort currentDeckNumber;

    private void Awake()
    {
        tp = GetComponent<TweenPosition>();
    }

    /// <summary>
    /// Each time the screen opens it resets to deck 0, reloads that deck's generals and lord from
    /// the account, and starts the opening tween. The dimming sprite shown here is hidden again in
    /// OnTweenFinished.
    /// </summary>
    private void OnEnable()
    {
        _instance = this;
        LobbyStage.SetState(LobbyState.Lobby_Deck);

        NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, true);
        toActive = true;
        tp.PlayForward();

        costUpEff.SetActive(false);

        previousLeague = AccountSystem.User.League;

        deckCards = AccountSystem.User.GetDeckCards(0);
        lordCard = AccountSystem.User.GetCurrentLordCardAsList(0);
        currentDeckNumber = 0;

        SetDeckEditUI();

        if(isInit) SetDeckState(DeckState.None);

        isDeckOpened = false;

        if(SceneSingleton<MetaGameAudioController>.Instance != null)
            SceneSingleton<MetaGameAudioController>.Instance.PageDown();

        LobbyStage.Instance.MoveToMonthlySalePage(MonthlySaleType.Type1, 10f, 1f);

        // Only asks for the "EnterDeck" placement when no UserExperience is running.
        if( UserExperience.Current == null )
        {
            AccountSystem.Instance.RequestPlacement( "EnterDeck" );
        }
    }

    /// <summary>
    /// On close it requests ranks 1 to 2 of the player's current league. This step is skipped when
    /// the account system is not awake.
    /// </summary>
    private void OnDisable()
    {
        _instance = null;

        if (!AccountSystem.IsAwake) return;
        
        isSorted = false;
        CG_GetRankingReq packet = new CG_GetRankingReq();
        packet.nLeague = AccountSystem.User.League;
        packet.nBeginRank = 1;
        packet.nEndRank = 2;
        packet.SendPacket();
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Creates a thumbnail from the prefab in any slot that lacks one, and routes every slot's
    /// button click to SelectThumbnail. The confirm callbacks are bound by method name here, before
    /// any popup can use them.
    /// </summary>
    private void Start()
    {
        pressThumbnail.Set(this, "SelectThumbnail");
        confirmChangeApply.Set(this, "ConfirmChangeApply");
        confirmChangeCancel.Set(this, "ConfirmChangeCancel");

        confirmRollbackApply.Set(this, "ConfirmRollbackApply");
        confirmRollbackCancel.Set(this, "ConfirmRollbackCancel");

        for (int i = 0; i < thumbObjs.Length; i++)
        {
            if (thumbObjs[i].GetComponentInChildren<CardThumbnail>() == null)
            {
                GameObject newThumb = Util.AddChildLocal(thumbObjs[i].gameObject, Resources.Load("OutgameUI/cardthumbnail") as GameObject);
                thumbnails[i] = newThumb.GetComponentInChildren<CardThumbnail>();
            }
            thumbnails[i].GetComponentInChildren<UIButton>().onClick.Add(pressThumbnail);

            // Only the last slot is flagged for userExperience.
            if (i == thumbObjs.Length - 1) thumbnails[i].userExperience = true;
        }
        InitThumbnails();
        isInit = true;
    }

    /// <summary>
    /// Empties every slot's display without touching deckCards.
    /// </summary>
    private void ClearThumbnails()
    {
        for (int i = 0; i < thumbnails.Length; i++)
        {
            thumbnails[i].SetInventoryItem(null);
        }
    }

    /// <summary>
    /// Sorts in place with ComparerByGradeAsc, so after a load the slot order follows grade.
    /// </summary>
    private void SortThumbnails()
    {
        if (isSorted) return;

        deckCards.Sort(comparerGrade);
        isSorted = true;
    }

    /// <summary>
    /// Throws away unsaved edits and reloads generals and the lord for currentDeckNumber from the
    /// account. It then sorts and fills one slot per card, leaving later slots empty, and reloads
    /// the account cost before drawing the label. For example, with 18 cards, slots 0 to 17 show
    /// cards and slots 18 and 19 are cleared.
    /// </summary>
    public void InitThumbnails()
    {
        deckCards = AccountSystem.User.GetDeckCards(currentDeckNumber);
        lordCard = AccountSystem.User.GetCurrentLordCardAsList(currentDeckNumber);
        isSorted = false;

        SortThumbnails();

        System.Collections.Generic.List<long> l = AccountSystem.User.invUpdatedGenCards;
        LordCardInfo lInfo = AccountSystem.User.GetCurrentLordCard(currentDeckNumber).lordInfo;
        for (int i = 0; i < thumbnails.Length; i++)
        {
            if (i < deckCards.Count)
                thumbnails[i].SetInventoryItem(deckCards[i], lInfo);
            else
                thumbnails[i].SetInventoryItem(null);

            // Cards whose uid is in invUpdatedGenCards get the select effect, but only in the None
            // state once the opening tween has finished. Before that, OnTweenFinished does the
            // highlighting itself.
            if (deckState == DeckState.None && isDeckOpened && i < deckCards.Count)
            {
                foreach (long uid in l)
                {
                    if (deckCards[i].nUid == uid)
                    {
                        thumbnails[i].ActiveSelectEffect();
                        break;
                    }
                }
            }
        }
        RefreshCostLabel(true);
    }

    /// <summary>
    /// Redraws the slots from the working deckCards without reloading from the account. Unlike
    /// InitThumbnails, it also leaves the account cost uncached when updating the label.
    /// </summary>
    public void RefreshThumbnails()
    {
        if (deckCards.Count < 0) return;

        LordCardInfo lInfo = AccountSystem.User.GetCurrentLordCard(currentDeckNumber).lordInfo;
        for (int i = 0; i < thumbnails.Length; i++)
        {
            if (i < deckCards.Count)
                thumbnails[i].SetInventoryItem(deckCards[i], lInfo);
            else
                thumbnails[i].SetInventoryItem(null);
        }

        RefreshCostLabel(false);
    }

    /// <summary>
    /// The label reads as the cost followed by MaxCost; the cost part is wrapped in an NGUI color
    /// tag. The label text turns red when GetCost exceeds MaxCost. reload asks the account to
    /// recompute cost and count for the current deck first.
    /// </summary>
    private void RefreshCostLabel(bool reload = false)
    {
        if (reload) AccountSystem.User.RefreshCostAndCount( currentDeckNumber );

        costLabel.text = string.Format("[FFDB71]{0}[-]/{1}", GetCost().ToString(), AccountSystem.User.MaxCost.ToString());
        if (GetCost() > AccountSystem.User.MaxCost)
        {
            costLabel.color = Color.red;
        }
        else
        {
            costLabel.color = Color.white;
        }
    }

    /// <summary>
    /// Runs once after a level-up while in the deck screen. If the max cost grew, it plays the
    /// cost-up effect and animates the number, then clears the flag so it does not run again.
    /// </summary>
    private void CheckLevelUpCost()
    {
        if (!AccountSystem.User.LevelUpInDeck) return;

        int prevMaxCost = CharLevUpTable.GetMaxCost(AccountSystem.User.Level - 1);
        int currentMaxCost = AccountSystem.User.MaxCost;

        if (prevMaxCost < currentMaxCost)
        {
            costUpEff.SetActive(true);
            this.StartCoroutine( UpdateCost_Coroutine( prevMaxCost, currentMaxCost ) );
        }
        AccountSystem.User.LevelUpInDeck = false;
    }

    /// <summary>
    /// Animates only the max-cost part of the label over one second, keeping the deck cost fixed.
    /// For example, going from 40 to 45, it shows 42 at t = 0.4. Mathf.Lerp clamps t, so the last
    /// frame with t ≥ 1 shows 45.
    /// </summary>
    private System.Collections.IEnumerator UpdateCost_Coroutine( int prevMaxCost, int currentMaxCost )
    {
        string currentCost = GetCost().ToString();

        float accumTime = 0f;
        float effTime = 1.0f;

        while( accumTime < effTime )
        {
            accumTime += Time.deltaTime;

            float t = accumTime / effTime;

            int nMaxCost = Mathf.RoundToInt( Mathf.Lerp( prevMaxCost, currentMaxCost, t ) );

            // Checked every frame because the label may be destroyed while the coroutine is still
            // running.
            if ( costLabel )
            {
                costLabel.text = string.Format("[FFDB71]{0}[-]/{1}", currentCost, nMaxCost);
            }

            yield return 0;
        }
    }

    public void RollbackThumbnails()
    {
        InitThumbnails();
    }

    /// <summary>
    /// Rejects an item already in deckCards, compared by reference through List.Contains, and shows
    /// a popup instead. On success it redraws the slots and highlights the slot the item landed in.
    /// </summary>
    private void AddThumbnail(InventoryItem item)
    {
        if (deckCards.Contains(item))
        {
            LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_noti_popup_deck_already", true), "oui_noti_popup_default_ok", 2.0f);
            return;
        }
        deckCards.Add(item);
        RefreshThumbnails();

        ActiveSelectEffect(item);

        if (SceneSingleton<MetaGameAudioController>.Instance != null)
            SceneSingleton<MetaGameAudioController>.Instance.GenSet();
    }

    /// <summary>
    /// Stops at the first slot holding the same InventoryItem reference.
    /// </summary>
    private void ActiveSelectEffect(InventoryItem item)
    {
        for (int i = 0; i < thumbnails.Length; i++)
        {
            if (thumbnails[i].GetItem() == item)
            {
                thumbnails[i].ActiveSelectEffect();
                break;
            }
        }
    }

    /// <summary>
    /// Click handler for every slot, found through UIButton.current. In the None state it opens the
    /// info view for a filled slot. In the General state it moves the card from the deck back to
    /// the card list and clears isSorted. The other states ignore the click.
    /// </summary>
    private void SelectThumbnail()
    {
        CardThumbnail thumbnail = UIButton.current.GetComponent<CardThumbnail>();
        if (deckState == DeckState.None)
        {
            InventoryItem item = thumbnail.GetItem();
            if (item != null)
            {
                infoView.gameObject.SetActive(true);
                infoView.SetInfo(item);
            }
            return;
        }

        if (deckState == DeckState.General && deckCards.Contains(thumbnail.GetItem()))
        {
            if (SceneSingleton<MetaGameAudioController>.Instance != null)
                SceneSingleton<MetaGameAudioController>.Instance.GenCancel();

            deckCards.Remove(thumbnail.GetItem());
            cardListView.AddCardToList(thumbnail.GetItem());
            isSorted = false;

            RefreshThumbnails();
        }
    }

    /// <summary>
    /// Called when the position tween ends in either direction. A forward finish hides the main
    /// lobby, highlights cards listed in invUpdatedGenCards and clears that list, picks the roof
    /// layout for the resolution, and checks the level-up cost. A reverse finish, started by
    /// SetDefaultState, deactivates the screen.
    /// </summary>
    public void OnTweenFinished()
    {
        if (toActive)
        {
            LobbyStage.SetMainActive(false);

            AccountSystem.Instance.TrackUserFunnel( "OpenDeck" );

            System.Collections.Generic.List<long> l = AccountSystem.User.invUpdatedGenCards;
            for (int i = 0; i < thumbnails.Length && i < deckCards.Count; i++)
            {
                foreach (long uid in l)
                {
                    if (deckCards[i].nUid == uid)
                    {
                        thumbnails[i].ActiveSelectEffect();
                        break;
                    }
                }
            }
			AccountSystem.User.invUpdatedGenCards.Clear();
            isDeckOpened = true;

            if (CameraResolution.Instance.isDefaultResolution == true)
            {
                objRoof.SetActive(false);
            }
            else
            {
                objRoof.SetActive(true);
            }

            CheckLevelUpCost();
        }
        else
        {
            gameObject.SetActive(false);
        }

		NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, false);
    }

    /// <summary>
    /// A press is ignored while the back button is disabled, and an open info view is closed first.
    /// In the General or Lord state on deck 0, the order of checks is over-cost notice, then
    /// incomplete-deck rollback prompt (General only), then unsaved-change prompt, then a plain
    /// return to None. On other decks, editing is saved directly.
    /// </summary>
    public void OnBackButtonPressed()
    {
        if (btnBack.isEnabled == false)
            return;

        if (infoView.gameObject.activeInHierarchy)
        {
            infoView.gameObject.SetActive(false);
            return;
        }

        objRoof.SetActive(true);

        if (deckState == DeckState.None)
        {
            LobbyStage.SetMainActive(true, this);
        }
        else if (deckState == DeckState.General || deckState == DeckState.Lord)
        {
            if (currentDeckNumber == 0)
            {
                if (GetCost() > AccountSystem.User.MaxCost)
                {
                    LobbyStage.Instance.ShowNotiPopup("oui_noti_popup_deck_overcost");
                }
                else if (deckState == DeckState.General && !CheckValidDeck())
                {
                    LobbyStage.Instance.ShowConfirmPopup(confirmRollbackApply, confirmRollbackCancel, "oui_confirm_popup_deck_notenough");
                }
                else if (CheckDeckChanged())
                {
                    LobbyStage.Instance.ShowConfirmPopup(confirmChangeApply, confirmChangeCancel, "oui_confirm_popup_deck_rollback");
                }
                else
                    SetDeckState(DeckState.None);
            }
            else
            {
                OnSaveButtonPressed();
            }
        }
        else
            SetDeckState(DeckState.None);
    }

    /// <summary>
    /// The socket state gets its own scaled help panel; every other listed state shows the general
    /// help.
    /// </summary>
    public void OnHelpButtonPressed()
    {
        switch (deckState)
        {
            case DeckState.None:
            case DeckState.General:
            case DeckState.Lord:
            case DeckState.SellCards:
                objHelp.SetActive(true);
                objHelpSocket.SetActive(false);
                break;
            case DeckState.SocketEquip:
                objHelp.SetActive(false);
                objHelpSocket.SetActive(true);
                objHelpSocket.GetComponent<TweenScale>().PlayForward();
                break;
        }
    }

    public void OnHelpClosePressed()
    {
        objHelpSocket.GetComponent<TweenScale>().PlayReverse();
    }

    /// <summary>
    /// Starts the closing tween. OnTweenFinished then sees toActive false and deactivates the
    /// object.
    /// </summary>
    public void SetDefaultState()
    {
        toActive = false;
        if (tp != null)
            tp.PlayReverse();

        if (SceneSingleton<MetaGameAudioController>.Instance != null)
            SceneSingleton<MetaGameAudioController>.Instance.PageUp();
    }

    /// <summary>
    /// Switches panels for the given state. Deck navigation is visible only in None, General and
    /// Lord, and the apply button appears only for decks above 0 and is clickable only in None.
    /// Previous and next are enabled in None within the 0 to 5 range, and disabled while editing
    /// generals or the lord. With bRefresh false the thumbnails are left as they are, which save
    /// paths use while waiting on a sent request.
    /// </summary>
    public void SetDeckState(DeckState state, bool bRefresh = true)
    {
        deckState = state;
        helpLabel.text = Localization.Get("oui_deck_help", true);

        if (state == DeckState.None || state == DeckState.General || state == DeckState.Lord)
        {
            prevDeckButton.gameObject.SetActive(true);
            nextDeckButton.gameObject.SetActive(true);
            deckNumber.transform.gameObject.SetActive(true);
            currentDeck.SetActive(currentDeckNumber == 0);
            deckApplyButton.gameObject.SetActive(currentDeckNumber > 0);
        }
        else
        {
            prevDeckButton.gameObject.SetActive(false);
            nextDeckButton.gameObject.SetActive(false);
            deckNumber.transform.gameObject.SetActive(false);
            currentDeck.SetActive(false);
            deckApplyButton.gameObject.SetActive(false);
        }
        deckApplyButton.isEnabled = (deckState == DeckState.None);

        switch (deckState)
        {
            case DeckState.None:
                thumbnailObjs.SetActive(true);
                bottomView.gameObject.SetActive(true);

                cardListView.gameObject.SetActive(false);
                lordDetailView.gameObject.SetActive(false);
                sellCardView.gameObject.SetActive(false);
                socketEquipView.gameObject.SetActive(false);

                prevDeckButton.isEnabled = currentDeckNumber > 0;
                nextDeckButton.isEnabled = currentDeckNumber < DeckCount - 1;
                break;

            case DeckState.General:
                thumbnailObjs.SetActive(true);
                bottomView.gameObject.SetActive(false);

                cardListView.gameObject.SetActive(true);
                lordDetailView.gameObject.SetActive(false);
                sellCardView.gameObject.SetActive(false);
                socketEquipView.gameObject.SetActive(false);
                cardListView.SetButtonActive(deckState);

                prevDeckButton.isEnabled = false;
                nextDeckButton.isEnabled = false;
                break;

            case DeckState.Lord:
                thumbnailObjs.SetActive(false);
                bottomView.gameObject.SetActive(false);

                cardListView.gameObject.SetActive(true);
                lordDetailView.gameObject.SetActive(true);
                sellCardView.gameObject.SetActive(false);
                socketEquipView.gameObject.SetActive(false);
                cardListView.SetButtonActive(deckState);

                prevDeckButton.isEnabled = false;
                nextDeckButton.isEnabled = false;
                break;

            case DeckState.SellCards:
                thumbnailObjs.SetActive(false);
                bottomView.gameObject.SetActive(false);

                cardListView.gameObject.SetActive(true);
                lordDetailView.gameObject.SetActive(false);
                sellCardView.gameObject.SetActive(true);
                socketEquipView.gameObject.SetActive(false);
                cardListView.SetButtonActive(deckState);
                break;

            case DeckState.SocketEquip:
                thumbnailObjs.SetActive(false);
                bottomView.gameObject.SetActive(false);

                cardListView.gameObject.SetActive(true);
                lordDetailView.gameObject.SetActive(false);
                sellCardView.gameObject.SetActive(false);
                socketEquipView.gameObject.SetActive(true);
                cardListView.SetButtonActive(deckState);

                helpLabel.text = Localization.Get("oui_deck_help_equip_socket", true);
                break;
        }

        if (bRefresh)
            Refresh();
    }

    /// <summary>
    /// Reloads what the current state shows. In ApplyGenDeck it sends the deck-0 lord request for
    /// the current lord, moves to ApplyLordDeck and returns. When Refresh next runs in
    /// ApplyLordDeck, it returns to deck 0 in the None state and reloads that deck. None reloads
    /// from the account, General redraws the working deck, and Lord refreshes the lord panel.
    /// </summary>
    public void Refresh()
    {
        if (deckState == DeckState.ApplyGenDeck)
        {
            System.Collections.Generic.List<long> lordDeck = new System.Collections.Generic.List<long>();
            lordDeck.Add(lordCard[0].nUid);

            TapjoyUnity.Tapjoy.TrackEvent("Action", "Deck", "Change", "Lord", 0L);
            deckState = DeckState.ApplyLordDeck;
            CG_UpdateCardSlotReq req = new CG_UpdateCardSlotReq();
            req.nDeckIdx = 10000;
            req.deck_cards = lordDeck;
            req.SendPacket();
            return;
        }
        else if (deckState == DeckState.ApplyLordDeck)
        {
            currentDeckNumber = 0;
            deckState = DeckState.None;
            SetDeckEditUI();
        }

        if (deckState == DeckState.None)
        {
            InitThumbnails();
            bottomView.RefreshInfo();
        }
        else if (deckState == DeckState.General)
        {
            SortThumbnails();
            RefreshThumbnails();
        }
        else if (deckState == DeckState.Lord)
        {
            lordDetailView.Refresh( currentDeckNumber );
        }
    }

    /// <summary>
    /// The state is set before the list is filled, so the list's buttons match the state. Clearing
    /// invUpdatedGenCards stops those highlights from reappearing.
    /// </summary>
    public void OnChangeGeneralButtonPressed()
    {
        SetDeckState(DeckState.General);
        cardListView.SetCardList(AccountSystem.User.GetInventoryCards(false, currentDeckNumber));

		AccountSystem.User.invUpdatedGenCards.Clear();
    }

    public void OnChangeLordButtonPressed()
    {
        SetDeckState(DeckState.Lord);
        cardListView.SetCardList(AccountSystem.User.GetInventoryLordCards(false, currentDeckNumber));

		AccountSystem.User.invUpdatedGenCards.Clear();
    }

    public void OnEquipSocketButtonPressed()
    {
        SetDeckState(DeckState.SocketEquip);
        // Socket candidates come from the overload that takes a flag and a grade, here B.
        cardListView.SetCardList(AccountSystem.User.GetInventoryCards(true, enCardGrade.B));

        AccountSystem.User.invUpdatedGenCards.Clear();
    }

    public void OnSellCardsButtonPressed()
    {
        SetDeckState(DeckState.SellCards);
        // The (ushort) cast selects the deck-number overload that the other buttons call with
        // currentDeckNumber.
        cardListView.SetCardList(AccountSystem.User.GetInventoryCards(false, (ushort) 0));

        AccountSystem.User.invUpdatedGenCards.Clear();
    }

    /// <summary>
    /// Deck 0 saves through CG_UpdateCardSlotReq: generals must be within MaxCost and fill every
    /// slot, and the lord must be within MaxCost. Other decks save through CG_UpdateDeckNumberReq
    /// with the deck number. Whenever a request is sent, bRefresh becomes false, so
    /// SetDeckState(None) does not reload before the server answers.
    /// </summary>
    public void OnSaveButtonPressed()
    {
        bool bRefresh = true;
        if (currentDeckNumber == 0)
        {
            if (deckState == DeckState.General)
            {
                if (GetCost() > AccountSystem.User.MaxCost)
                {
                    LobbyStage.Instance.ShowNotiPopup("oui_noti_popup_deck_overcost");
                    return;
                }

                if (!CheckValidDeck()) {
                    LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_noti_popup_deck_notfull", true), "oui_noti_popup_default_ok", 2.0f);
                    return;
                }

                // CheckValidDeck has just confirmed that every slot holds an item, so GetItem() is
                // non-null in this loop.
                System.Collections.Generic.List<long> general = new System.Collections.Generic.List<long>();
                for (int i = 0; i < thumbnails.Length; i++)
                {
                    general.Add(thumbnails[i].GetComponent<CardThumbnail>().GetItem().nUid);
                }

                TapjoyUnity.Tapjoy.TrackEvent("Action", "Deck", "Change", "General", 0L);

                CG_UpdateCardSlotReq req = new CG_UpdateCardSlotReq();
                req.nDeckIdx = 1;
                req.deck_cards = general;
                req.SendPacket();

                bRefresh = false;
            }
            else if (deckState == DeckState.Lord)
            {
                if (GetCost() > AccountSystem.User.MaxCost)
                {
                    LobbyStage.Instance.ShowNotiPopup("oui_noti_popup_deck_overcost");
                    return;
                }

                System.Collections.Generic.List<long> lordDeck = new System.Collections.Generic.List<long>();
                lordDeck.Add(lordCard[0].nUid);

                TapjoyUnity.Tapjoy.TrackEvent("Action", "Deck", "Change", "Lord", 0L);
                CG_UpdateCardSlotReq req = new CG_UpdateCardSlotReq();
                req.nDeckIdx = 10000;
                req.deck_cards = lordDeck;
                req.SendPacket();

                bRefresh = false;
            }
            else if (deckState == DeckState.SocketEquip)
            {
                socketEquipView.Save();
            }
        }
        else if (deckState == DeckState.Lord)
        {
            // lordCard holds either [lord] or [new, original]. It is sent only when there is a
            // single entry or when the two uids differ, and it is trimmed to one entry either way.
            // With two equal uids nothing is sent, and the None state reloads normally.
            bool b = false;
            if (lordCard.Count > 1)
            {
                if (lordCard[0].nUid != lordCard[1].nUid) b = true;
                lordCard.RemoveRange(1, lordCard.Count - 1);
            }
            else
                b = true;

            if (b)
            {
                CG_UpdateDeckNumberReq packet = new CG_UpdateDeckNumberReq();
                packet.bLord = true;
                packet.nDeckNum = currentDeckNumber;
                packet.nCardUids.Add(lordCard[0].nUid);
                packet.SendPacket();

                bRefresh = false;
            }
        }
        else if (deckState == DeckState.General)
        {
            // Empty slots are skipped, so a partly filled deck can be saved for decks other than
            // 0.
            CG_UpdateDeckNumberReq packet = new CG_UpdateDeckNumberReq();
            packet.bLord = false;
            packet.nDeckNum = currentDeckNumber;
            for (int i = 0; i < thumbnails.Length; i++)
            {
                InventoryItem item = thumbnails[i].GetComponent<CardThumbnail>().GetItem();
                if (item == null)
                    continue;
                packet.nCardUids.Add(item.nUid);
            }
            packet.SendPacket();

            bRefresh = false;
        }

        isSorted = false;
        SetDeckState(DeckState.None, bRefresh);
    }

    /// <summary>
    /// Restores the General or Lord edit from the account and resets the card list to match. The
    /// state is not changed here; ConfirmRollbackApply switches to None afterwards.
    /// </summary>
    public void OnRevertButtonPressed()
    {
        if (SceneSingleton<MetaGameAudioController>.Instance != null)
            SceneSingleton<MetaGameAudioController>.Instance.RollBack();

        if (deckState == DeckState.General)
        {
            InitThumbnails();
            cardListView.SetCardList(AccountSystem.User.GetInventoryCards(false, currentDeckNumber));

            TapjoyUnity.Tapjoy.TrackEvent("Action", "Deck", "Rollback", "General", 0L);
        }
        else if (deckState == DeckState.Lord)
        {
            lordCard = AccountSystem.User.GetCurrentLordCardAsList(currentDeckNumber);
            lordDetailView.SetLord(lordCard[0]);
            cardListView.SetCardList(AccountSystem.User.GetInventoryLordCards(false, currentDeckNumber));
            RefreshCostLabel();

            TapjoyUnity.Tapjoy.TrackEvent("Action", "Deck", "Rollback", "Lord", 0L);
        }
    }

    /// <summary>
    /// Makes the deck being viewed the current deck. It must be within MaxCost, fill every slot,
    /// and contain no card whose nSlotId is 1000 or 1001, which instead shows the "deck_training"
    /// message. It then sends the slot list with the same request as a deck-0 general save and
    /// enters ApplyGenDeck, which Refresh continues.
    /// </summary>
    public void OnApplyDeckButtonPressed()
    {
        if (GetCost() > AccountSystem.User.MaxCost)
        {
            LobbyStage.Instance.ShowNotiPopup("oui_noti_popup_deck_overcost");
            return;
        }

        bool b = false;
        for (int i = 0; i < thumbnails.Length; i++)
        {
            InventoryItem item = thumbnails[i].GetItem();
            if (item == null)
            {
                LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_noti_popup_deck_notfull", true), "oui_noti_popup_default_ok", 2.0f);
                return;
            }

            if (item.nSlotId == 1000 || item.nSlotId == 1001)
                b = true;
        }

        if (b)
        {
            LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_noti_popup_deck_training", true), "oui_noti_popup_default_ok", 2.0f);
            return;
        }

        System.Collections.Generic.List<long> general = new System.Collections.Generic.List<long>();
        for (int i = 0; i < thumbnails.Length; i++)
        {
            general.Add(thumbnails[i].GetComponent<CardThumbnail>().GetItem().nUid);
        }

        TapjoyUnity.Tapjoy.TrackEvent("Action", "Deck", "Change", "General", 0L);
        deckState = DeckState.ApplyGenDeck;

        CG_UpdateCardSlotReq req = new CG_UpdateCardSlotReq();
        req.nDeckIdx = 1;
        req.deck_cards = general;
        req.SendPacket();
    }

    /// <summary>
    /// Moves one deck back, stopping at 0, then updates the labels and reloads for the current
    /// state.
    /// </summary>
    public void OnPrevDeckButtonPressed()
    {
        if (currentDeckNumber <= 0)
            return;
        currentDeckNumber--;
        SetDeckEditUI();
        Refresh();
    }

    /// <summary>
    /// Moves one deck forward, stopping at DeckCount - 1, which is 5.
    /// </summary>
    public void OnNextDeckButtonPressed()
    {
        if (currentDeckNumber >= DeckCount - 1)
            return;
        currentDeckNumber++;
        SetDeckEditUI();
        Refresh();
    }

    /// <summary>
    /// The current-deck marker and the apply button are shown for opposite cases. The page label is
    /// 1-based, so deck 2 is shown as page 3 of 6.
    /// </summary>
    private void SetDeckEditUI()
    {
        if (currentDeckNumber == 0)
        {
            currentDeck.SetActive(true);
            deckApplyButton.gameObject.SetActive(false);
        }
        else
        {
            currentDeck.SetActive(false);
            deckApplyButton.gameObject.SetActive(true);
        }
        deckNumber.text = string.Format(Localization.Get("oui_deck_general_page", true), currentDeckNumber + 1, DeckCount);
        prevDeckButton.isEnabled = currentDeckNumber > 0;
        nextDeckButton.isEnabled = currentDeckNumber < DeckCount - 1;
    }

    /// <summary>
    /// Entry point for a card picked from the card list; the current state decides where it goes.
    /// In the Lord state, deck 0 simply replaces the lord. Other decks keep the starting lord at
    /// the end: [orig] becomes [A, orig] after adding A, then [B, orig] after adding B.
    /// </summary>
    public void AddCard(InventoryItem item)
    {
        if (deckState == DeckState.General)
        {
            AddThumbnail(item);
        }
        else if (deckState == DeckState.Lord)
        {
            if (currentDeckNumber == 0)
            {
                lordCard.Clear();
                lordCard.Add(item);
            }
            else
            {
                if (lordCard.Count > 1)
                {
                    lordCard.RemoveAt(0);
                }
                lordCard.Insert(0, item);
            }
            // GetCurrentLord is read before SetLord, so the lord being replaced goes back into the
            // list.
            cardListView.AddCardToList(lordDetailView.GetCurrentLord());
            lordDetailView.SetLord(item);
            RefreshCostLabel();
        }
        else if (deckState == DeckState.SellCards)
        {
            sellCardView.AddCard(item);
        }
        else if (deckState == DeckState.SocketEquip)
        {
            socketEquipView.AddCard(item);
        }
    }

    /// <summary>
    /// Yes-handler for the unsaved-change prompt. If the last validity check found empty slots, it
    /// discards the edit. Otherwise it sends the edited generals, lord or sockets for deck 0,
    /// returns to None and closes the popup.
    /// </summary>
    private void ConfirmChangeApply()
    {
        if (deckState == DeckState.General)
        {
            if (notEnough)
            {
                RollbackThumbnails();
                SetDeckState(DeckState.None);
                return;
            }

            System.Collections.Generic.List<long> general = new System.Collections.Generic.List<long>();
            for (int i = 0; i < thumbnails.Length; i++)
            {
                general.Add(thumbnails[i].GetComponent<CardThumbnail>().GetItem().nUid);
            }

            TapjoyUnity.Tapjoy.TrackEvent("Action", "Deck", "Change", "General", 0L);
            CG_UpdateCardSlotReq req = new CG_UpdateCardSlotReq();
            req.nDeckIdx = 1;
            req.deck_cards = general;
            req.SendPacket();
        }
        else if (deckState == DeckState.Lord)
        {
            System.Collections.Generic.List<long> lordDeck = new System.Collections.Generic.List<long>();
            lordDeck.Add(lordCard[0].nUid);

            TapjoyUnity.Tapjoy.TrackEvent("Action", "Deck", "Change", "Lord", 0L);
            CG_UpdateCardSlotReq req = new CG_UpdateCardSlotReq();
            req.nDeckIdx = 10000;
            req.deck_cards = lordDeck;
            req.SendPacket();
        }
        else if (deckState == DeckState.SocketEquip)
        {
            socketEquipView.Save();
        }

        isSorted = false;
        SetDeckState(DeckState.None);
        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// No-handler for the unsaved-change prompt. It discards the edit only when the deck was
    /// incomplete; otherwise the player stays in the edit state. The popup is closed in both cases.
    /// </summary>
    private void ConfirmChangeCancel()
    {
        if (notEnough)
        {
            RollbackThumbnails();
            SetDeckState(DeckState.None);
        }
        TapjoyUnity.Tapjoy.TrackEvent("Action", "Deck", "Rollback", "General", 0L);
        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Yes-handler for the incomplete-deck prompt: reverts the edit, returns to None and closes the
    /// popup.
    /// </summary>
    private void ConfirmRollbackApply()
    {
        isSorted = false;
        OnRevertButtonPressed();
        SetDeckState(DeckState.None);
        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    private void ConfirmRollbackCancel()
    {
        LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// The General state sums the grade cost of each filled slot and subtracts the MAX_COST option
    /// of the lord saved for this deck. For example, slots costing 30 in total with an option of 5
    /// give 25. The Lord state subtracts the displayed lord's option from the account's base card
    /// cost, and any other state uses the account's stored deck cost.
    /// </summary>
    public int GetCost()
    {
        int cost = 0;
        if (deckState == DeckState.General)
        {
            for (int i = 0; i < thumbnails.Length; i++)
            {
                if (thumbnails[i].GetItem() == null)
                    continue;
                CardInfo info = CardTable.Get(thumbnails[i].GetItem().nItemId);
                cost += GameDefine.GetCardCost(info.grade);
            }
            LordCardInfo lord = AccountSystem.User.GetCurrentLordCard(currentDeckNumber).lordInfo;
            cost -= lord.GetLordOption(enLordOptionType.MAX_COST);
        }
        else if (deckState == DeckState.Lord)
        {
            cost = AccountSystem.User.GetDeckBaseCardCost();
            InventoryItem currentLord = lordDetailView.GetCurrentLord();
            if (currentLord != null)
            {
                LordCardInfo lordInfo = LordCardTable.Get(currentLord.nItemId, currentLord.nItemLev);
                cost -= lordInfo.GetLordOption(enLordOptionType.MAX_COST);
            }
        }
        else
        {
            cost = AccountSystem.User.GetDeckCardCost(currentDeckNumber);
        }
        return cost;
    }

    /// <summary>
    /// Returns false in any state other than General. A deck counts as valid only when every slot
    /// is filled, and the result is also stored in notEnough.
    /// </summary>
    public bool CheckValidDeck()
    {
        if (deckState != DeckState.General)
            return false;

        bool b = true;
        for (int i = 0; i < thumbnails.Length; i++)
        {
            if (thumbnails[i].GetItem() == null)
                b = false;
        }
        notEnough = !b;

        return b;
    }

    /// <summary>
    /// True when any slot's cardId equals the item's nItemId. This matches by card kind rather than
    /// by inventory uid.
    /// </summary>
    public bool CheckRepetition(InventoryItem item)
    {
        bool b = false;
        for (int i = 0; i < thumbnails.Length; i++)
        {
            if (thumbnails[i].cardId == item.nItemId)
                b = true;
        }
        return b;
    }

    /// <summary>
    /// Returns false once 14 or more cards are queued for sale.
    /// </summary>
    public bool CheckSellSlot()
    {
        if (sellCardView.GetSellCardCount() >= 14)
            return false;

        return true;
    }

    /// <summary>
    /// Compares the working edit with the account's deck 0, whatever deck is shown. For generals,
    /// it counts the saved cards whose uid is still in deckCards, and reports no change only if all
    /// are found. For example, 19 of 20 found means changed. For the lord, it compares the uid at
    /// index 0. Any other state always reports a change.
    /// </summary>
    public bool CheckDeckChanged()
    {
        if (deckState == DeckState.General)
        {
            System.Collections.Generic.List<InventoryItem> prevDeck = AccountSystem.User.GetDeckCards(0);
            int countSameUUID = 0;
            for (int i = 0; i < prevDeck.Count; i++)
            {
                foreach (InventoryItem deckCard in deckCards)
                {
                    if (deckCard.nUid == prevDeck[i].nUid)
                    {
                        countSameUUID++;
                        break;
                    }
                }
            }
            if (countSameUUID == prevDeck.Count)
                return false;
            else
                return true;
        }
        else if (deckState == DeckState.Lord)
        {
            if (AccountSystem.User.GetCurrentLordCard(0).nUid == lordCard[0].nUid)
                return false;
            else
                return true;
        }

        return true;
    }

	/// <summary>
	/// Lets other views close the grade-sort submenu of the card list.
	/// </summary>
	public void CloseCardViewGradeSortSubMenu()
	{
		cardListView.CloseGradeSubMenu();
	}
}
