/*
 * Runs the local player's in-game UI. It holds the hand of cards in mHandCards and mirrors each
 * change into the CardDecksBhv singleton deck. Button handlers build and send request packets for
 * rolling dice, answering equip-spell prompts and leaving the room. Handlers that take GC_ packets
 * fill dialogs, selectors and the equip-spell prompt. Equip-spell prompts work in two steps: an
 * OnEquip...Use handler records equipSpellType and loads equipSpellBhv, then OnEquipSpllUseOk or
 * OnEquipSpllUseCancel sends the matching packet and hides the prompt. OnCancelTimer closes
 * whichever dialog belongs to the timer that was cancelled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LocalPlayer : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance. Awake overwrites it with the newest component, and OnDestroy
    /// sets it to null without checking that it still points to this one.
    /// </summary>
    static LocalPlayer _instance;
    public static LocalPlayer Instance
    {
        get { return _instance; }
        set { _instance = value; }
    }

    /// <summary>
    /// Must be assigned in the inspector, because OnRollDice, OnRollDiceReq, OnSetAutoPlay and
    /// OnCancelTimer use it without a null check.
    /// </summary>
    public RollDiceButton rollDiceButton = null;
	/// <summary>
	/// The equip-spell prompt. The OnEquip...Use handlers reload it, and EquipSpellDisableUse hides
	/// it.
	/// </summary>
	public EquipSpellUseBhv equipSpellBhv;
    /// <summary>
    /// Alert, notice and exit dialogs are shown with SetActive(true). The first two get their text
    /// written into a child UILabel.
    /// </summary>
    public GameObject alertDlg;
	public GameObject notiDlg;
    public GameObject exitDlg;

    /// <summary>
    /// Read and written only through UserId; nothing in this class uses the value.
    /// </summary>
    private long mUserId;
    public long UserId
    {
        get { return mUserId; }
        set { mUserId = value; }
    }
	
	/// <summary>
	/// Optional; Share does nothing when it is left unassigned.
	/// </summary>
	[Header("[ Sharing ]")]
	public GeneralSharing shareGame;

    // 파워 플레이어 정보.
    List<Card> mHandCards = new List<Card>(); // 현재 가지고 있는 카드 리스트.

    void Awake()
    {
        // Set in Awake so the instance is available by the time Start methods run on other
        // components loaded with it.
        _instance = this;
    }

    void Start()
    {
        GameUIContext.InitUISequence();
    }

    void OnDestroy()
    {
        // Clearing the static reference keeps other code from reaching a destroyed component
        // through Instance.
        _instance = null;

        // The card deck object lives outside this component, so it is destroyed here. The next
        // CreateCardDeck then instantiates a fresh deck from Resources.
        if (CardDecksBhv.Instance != null)
        {
            Destroy(CardDecksBhv.Instance.gameObject);
        }
    }

    /// <summary>
    /// Builds CG_RollDiceReq from the local character's id and the gauge value. When the simulator
    /// is on, its forced dice and spell card are sent; otherwise spellId stays Spell.INVALID_ID.
    /// </summary>
    void RollDiceWithAnimation(int nFillAmount)
    {
        int nDice1 = 0;
        int nDice2 = 0;
        int nSpellCard = Spell.INVALID_ID;
        if (SimulatorBhv.Instance != null && SimulatorBhv.Instance.SimulatorOn)
        {
            nDice1 = SimulatorBhv.Instance.LocalDice1;
            nDice2 = SimulatorBhv.Instance.LocalDice2;
            nSpellCard = SimulatorBhv.Instance.SpellCard;
        }

        // Roll Dice Request Packet
        CG_RollDiceReq reqDice = new CG_RollDiceReq();
        reqDice.sender = GameContext.localCharacter.Id;

        // Forced dice are sent only as a full pair. For example, if the simulator gives 3 and 0,
        // neither rVal nor bVal is set, but the simulator's spell card is still sent.
        if (nDice1 != 0 && nDice2 != 0)
        {
            reqDice.rVal = nDice1;
            reqDice.bVal = nDice2;
        }
        reqDice.spellId = nSpellCard;
        reqDice.fillamount = nFillAmount;

        reqDice.SendPacket();
    }

    public void OnRollDice()
    {
        // 주사위 게이지 값 계산.
        int nFillAmount = (int)rollDiceButton.GetFillGuage();
        // The gauge reading taken at press time is passed through as the request's fillamount.
        RollDiceWithAnimation(nFillAmount);
    }

	public void Share( string msg ) //텍스트와 이미지를 첨부하여 공유하기
	{
		if( shareGame != null )
		{
			shareGame.OnShareTextWithImage(msg); 
		}
	}
	
	/// <summary>
	/// Set by OnEquipRestUse, OnEquipDefenseUse or OnEquipTollFreeUse and read by the Ok and Cancel
	/// handlers. If it matches none of the three types, those handlers send nothing and only hide
	/// the prompt.
	/// </summary>
	enSpellType equipSpellType;
	
	/// <summary>
	/// Accepts the pending equip-spell prompt by sending use = true on the packet type that matches
	/// equipSpellType. The defense packet names the local character as both defender and sender.
	/// </summary>
	public void OnEquipSpllUseOk()
	{
		if(  equipSpellType ==  enSpellType.SpellDefense )
		{
			CG_UseEquipDefenseReq pkt = new CG_UseEquipDefenseReq();
			pkt.defender = GameContext.localCharacter.Id;
			pkt.sender = GameContext.localCharacter.Id;
			pkt.use = true;
			pkt.SendPacket();
		}
		else if(  equipSpellType == enSpellType.TollFree )
		{
			CG_UseEquipTollFreeReq pkt = new CG_UseEquipTollFreeReq();
			pkt.use = true;
			pkt.SendPacket();
		}
		else if(  equipSpellType == enSpellType.ExitRestZone )
		{
			CG_UseEquipRestZoneReq pkt = new CG_UseEquipRestZoneReq();
			pkt.use = true;
			pkt.SendPacket();
		}
		
		// The prompt is hidden in every case, including when no branch matched and no packet was
		// sent.
		EquipSpellDisableUse();
	}
	
	/// <summary>
	/// Mirrors OnEquipSpllUseOk with use = false, so a decline is sent as an explicit packet rather
	/// than by silence.
	/// </summary>
	public void OnEquipSpllUseCancel()
	{
		if(  equipSpellType ==  enSpellType.SpellDefense )
		{
			CG_UseEquipDefenseReq pkt = new CG_UseEquipDefenseReq();
			pkt.defender = GameContext.localCharacter.Id;
			pkt.sender = GameContext.localCharacter.Id;
			pkt.use = false;
			pkt.SendPacket();
		}
		else if(  equipSpellType == enSpellType.TollFree )
		{
			CG_UseEquipTollFreeReq pkt = new CG_UseEquipTollFreeReq();
			pkt.use = false;
			pkt.SendPacket();
		}
		else if(  equipSpellType == enSpellType.ExitRestZone )
		{
			CG_UseEquipRestZoneReq pkt = new CG_UseEquipRestZoneReq();
			pkt.use = false;
			pkt.SendPacket();
		}
		
		EquipSpellDisableUse();
	}
	
	public void EquipSpellEnableUse()
	{
    }
	
	/// <summary>
	/// Shared by the Ok and Cancel handlers and by the EQUIP_USE_DEFENSE and EQUIP_USE_TOLLFREE
	/// cases of OnCancelTimer.
	/// </summary>
	public void EquipSpellDisableUse()
	{
        equipSpellBhv.Hide();
	}

    void OnAlertMessage(string msg)
    {
        // The dialog is activated first because GetComponentInChildren skips components on
        // inactive objects by default, so the label lookup on the next line depends on this order.
        alertDlg.SetActive(true);
        alertDlg.GetComponentInChildren<UILabel>().text = msg;
    }

	void OnNotiMessage(string msg)
	{
		// Same order as OnAlertMessage: activate first, then find the label and set its text.
		notiDlg.SetActive(true);
		notiDlg.GetComponentInChildren<UILabel>().text = msg;
	}
	
	/// <summary>
	/// Creates a new HandOverSelector under GameUIContext.center on every call and stores it in
	/// GameUIContext.handoverSelector, where the SELL_ZONE timer cancel destroys it.
	/// </summary>
	void OnCharSellZone( GC_SellZoneNoti pkt )
	{
		// 땅 판매하기.
        GameObject dlgObj = NGUITools.AddChild(GameUIContext.center, Resources.Load("game/HandOverSelector") as GameObject);
        GameUIContext.handoverSelector = dlgObj;
        HandOverSelector handover = dlgObj.GetComponent<HandOverSelector>();
		// The price is passed negated. For example, a sumPay of 500 becomes SetPrice(-500, 0).
		handover.SetPrice(-pkt.sumPay, 0);
		handover.TargetChar = pkt.toId;
	}
	
	/// <summary>
	/// Resets the timer position and enables the dice button. The later press reaches OnRollDice,
	/// which reads the gauge.
	/// </summary>
	void OnRollDiceReq(GC_StartDiceNoti pkt)
	{
        if (GameUIContext.timer != null)
        {
            GameUIContext.timer.SetPosition(TimerPosition.Default);
        }

		// UI Button Setting
		rollDiceButton.SetEnable();
	}
	
	public void OnEquipRestUse(GC_StartEquipRestZoneNoti pkt)
	{
        if (GameUIContext.timer != null)
        {
            GameUIContext.timer.SetPosition(TimerPosition.Default);
        }
		
		// The prompt type is recorded before the prompt is shown, so that Ok or Cancel sends the
		// rest-zone packet.
		equipSpellType = enSpellType.ExitRestZone;
        equipSpellBhv.Reload(Localization.Get("ui_equipspell7"), Localization.Get("ui_equipspell8"));
	}
	
	public void OnEquipDefenseUse( GC_StartEquipDefenseNoti pkt )
	{
        if (GameUIContext.timer != null)
        {
            GameUIContext.timer.SetPosition(TimerPosition.Default);
        }
		
		equipSpellType = enSpellType.SpellDefense;
		
		// Both lookups feed the message format: the zone name fills {0} and the spell name fills
		// {1} of the localized string.
		ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(pkt.targetZone);
		Spell spell = SpellTable.Get(pkt.spellId);
		
		string msg = string.Format(Localization.Get("ui_equipspell4"), zoneInfo.Name, spell.mSpellName);
		
		string header = Localization.Get("ui_equipspell3");
		
		equipSpellBhv.Reload(header, msg);		
	}
	
	public void OnEquipTollFreeUse( GC_StartEquipTollFreeNoti pkt )
	{
        if (GameUIContext.timer != null)
        {
            GameUIContext.timer.SetPosition(TimerPosition.Default);
        }
		
		equipSpellType = enSpellType.TollFree;
		
		// Only a rate of exactly 100 uses the ui_equipspell5/6 texts. Any other value, for example
		// 50, uses ui_equipspell9/10. Both show tollMoney formatted by Util.DisplayMoney.
		if( pkt.nRate == 100 )
		{
			string msg = string.Format(Localization.Get("ui_equipspell6"), Util.DisplayMoney(pkt.tollMoney));
			equipSpellBhv.Reload(Localization.Get("ui_equipspell5"), msg);	
		}
		else
		{
			string msg = string.Format(Localization.Get("ui_equipspell10"), Util.DisplayMoney(pkt.tollMoney));
			equipSpellBhv.Reload(Localization.Get("ui_equipspell9"), msg);	
		}
		
	}
	
	public void OnGetEquipSpellNoti( GC_GetEquipSpellNoti pkt )
	{
		// Spell ids that SpellTable does not resolve are ignored, so the player's equip list is
		// left unchanged.
		Spell spell = SpellTable.Get(pkt.spellid);
		if( spell == null )
			return;
		
		GameContext.localCharacter.PlayerInfo.AddEquipSpell(spell);
	}
	
	public void OnRemoveEquipSpellNoti( GC_RemoveEquipSpellNoti pkt )
	{
		// Same guard as OnGetEquipSpellNoti: an unknown id removes nothing.
		Spell spell = SpellTable.Get(pkt.spellId);
		if( spell == null )
			return;
		
		GameContext.localCharacter.PlayerInfo.RemoveEquipSpell(spell);
	}
	
	public void OnSetAutoPlay( GC_SetAutoPlayNoti pkt )
	{
		// The auto marker is inverted against the flag: bAuto true hides objAuto, and false shows
		// it.
		if( pkt.bAuto )
		{
			rollDiceButton.objAuto.SetActive(false);
		}
		else
		{
			rollDiceButton.objAuto.SetActive(true);	
		}
	}

    public void OpenZoneSelector(int spellId, List<int> targetzones)
    {
        // The zone selector is created once under GameUIContext.center and reused. Each call
        // overwrites spellId and selectableZones, then calls Reload.
        if (GameUIContext.zoneSelector == null)
        {
            GameObject dlgObj = NGUITools.AddChild(GameUIContext.center, Resources.Load("game/ZoneSelector") as GameObject);
            GameUIContext.zoneSelector = dlgObj.GetComponent<ZoneSelector>();
        }

        GameUIContext.zoneSelector.spellId = spellId;
        GameUIContext.zoneSelector.selectableZones = targetzones;
        GameUIContext.zoneSelector.Reload();
    }

    public void OpenCharSelector(Spell spell)
    {

        // Only spells scoped Other or OneInAll open a player selector; any other scope returns
        // without creating anything.
        if (spell.mUserScope != enSpellScope.Other && spell.mUserScope != enSpellScope.OneInAll)
            return;

        // Unlike the other selectors, this one is instantiated fresh on every call and not
        // parented under GameUIContext.center. This is why the SPELL_USE cancel destroys it
        // instead of hiding it.
        GameObject dlgObj = GameObject.Instantiate(Resources.Load("game/PlayerSelector") as GameObject) as GameObject;
        PlayerSelector playerSelector = dlgObj.GetComponent<PlayerSelector>();
        playerSelector.SpellId = spell.mSpellId;

        // OneInAll lets the local player be chosen; Other leaves the local player out.
        if (spell.mUserScope ==enSpellScope.OneInAll)
        {
            playerSelector.IncludeLocalPlayer = true;
        }
        else if (spell.mUserScope == enSpellScope.Other)
        {
            playerSelector.IncludeLocalPlayer = false;
        }

        GameUIContext.charSelector = dlgObj;
    }

    public void OpenCardNZoneSelector(int spellId, List<int> targetzones)
    {
        // Created lazily and reused like the zone selector. The spell id and zones are overwritten
        // before Reload.
        if (GameUIContext.cardSelector == null)
        {
            GameObject dlgObj = NGUITools.AddChild(GameUIContext.center, Resources.Load("game/CardChangeSelector") as GameObject);
            GameUIContext.cardSelector = dlgObj.GetComponent<CardChangeSelector>();
        }
        
        GameUIContext.cardSelector.spellId = spellId;
        GameUIContext.cardSelector.selectableZones = targetzones;
        GameUIContext.cardSelector.Reload();
    }

    public void OpenZoneChangeSelector(int spellId, List<int> otherzones, List<int> myzones)
    {
        // Takes two zone lists: other players' zones go into selectableZones and the local
        // player's zones into selectableZones2.
        if (GameUIContext.zoneChangeSelector == null)
        {
            GameObject dlgObj = NGUITools.AddChild(GameUIContext.center, Resources.Load("game/ZoneChangeSelector") as GameObject);
            GameUIContext.zoneChangeSelector = dlgObj.GetComponent<ZoneChangeSelector>();
        }

        GameUIContext.zoneChangeSelector.spellId = spellId;
        GameUIContext.zoneChangeSelector.selectableZones = otherzones;
        GameUIContext.zoneChangeSelector.selectableZones2 = myzones;
        GameUIContext.zoneChangeSelector.Reload();
    }

    public void HideBasicUI()
    {
        // The basic UI here consists only of the card deck, and it is toggled only once a local
        // character exists.
        if (GameContext.localCharacter != null)
        {
            HideDeck();
        }
    }

    public void ShowBasicUI()
    {
        if (GameContext.localCharacter != null)
        {
            ShowDeck();
        }
    }

    public void ShowDeck()
    {
        if (CardDecksBhv.Instance != null)
        {
            CardDecksBhv.Instance.gameObject.SetActive(true);
            // Card stats are reloaded right after the deck is shown, so it never appears with
            // stale values.
            ReloadCardStats();
        }
    }

    public void HideDeck()
    {
        if (CardDecksBhv.Instance != null)
        {
            CardDecksBhv.Instance.gameObject.SetActive(false);
        }
    }

    public void InitCardDeck(List<Card> playcards, bool instantcreate)
    {
        // Copies the cards element by element into the existing list, so later changes to the
        // caller's list do not affect the hand. The deck view is built only when instantcreate is
        // true.
        mHandCards.Clear();
        foreach (Card card in playcards)
        {
            mHandCards.Add(card);
        }

        if (instantcreate == true)
        {
            CreateCardDeck();
        }
    }

    public List<Card> GetPlayCardDecks()
    {
        // Returns the live list. Changing it alters the hand without updating the CardDecksBhv
        // view.
        return mHandCards;
    }

    public Card GetHandCard(int index)
    {
        // Indexes outside 0..Count-1 return null. For example, with 5 cards, index 5 or -1 gives
        // null.
        if (index < 0 || index >= mHandCards.Count)
            return null;

        return mHandCards[index];
    }
	
	public void ReloadCardStats()
	{
		CardDecksBhv.Instance.ReloadCardStats();
	}

    public int HandCardCount()
    {
        return mHandCards.Count;
    }

    // 핸드카드 리스트에서 인덱스번째 카드의 오브젝트 아이디를 가져온다. 
    public Card GetHandCardByIndex(int index)
    {
        if (index < 0 || index >= mHandCards.Count)
        {
            return null;
        }

        return mHandCards[index];
    }
	
	//핸드 카드 리스트에서 오브젝트 아이디로 인덱스를 가져온다.
	public int GetHandCardIndex( int nCardOid )
	{
		// Linear search that returns the first card whose OID matches, or -1 when none does.
		for( int i = 0; i < mHandCards.Count; i++ )
		{
			if( mHandCards[i].OID == nCardOid )
			{
				return i;
			}
		}
		return -1;
	}

    public void AddHandCard(Card card, bool show)
    {
        // With show set, the card goes through the receive animation in AddCardDeckPlay, which
        // adds it without checking for a duplicate. Without show, it is added straight away, but
        // only if its OID is not already in the hand.
        if (show == true)
        {
            StartCoroutine(AddCardDeckPlay(card));
        }
        else
        {
            bool bFound = false;
            // The loop keeps running after a match; only the flag decides the outcome.
            for (int i = 0; i < mHandCards.Count; i++)
            {
                if (mHandCards[i].OID == card.OID)
                {
                    bFound = true;
                }
            }
            if (!bFound)
            {
                mHandCards.Add(card);
                // The new card takes the last slot, Count - 1, in both the list and the deck, and
                // is moved to its sorted place after a delay.
                CardDecksBhv.Instance.AddCard(mHandCards.Count - 1, card);
                StartCoroutine(SortHandCard());
            }
        }
    }

    IEnumerator SortHandCard()
    {
        // The 0.3 second wait leaves the new card visible at the end of the hand before the hand
        // is reordered.
        yield return new WaitForSeconds(0.3f);

        // The old order is snapshotted before the in-place Sort, so the deck receives both orders
        // and can map each card from its old slot to its new one.
        List<Card> prevHandCards = new List<Card>(mHandCards);

        // 가지고 있는 카드 정렬.
        mHandCards.Sort(new CardSTComparer());
        CardDecksBhv.Instance.Sort(prevHandCards, mHandCards);
    }

    public Card RecommendHandCard(Card target, RecommendType type)
    {
        // Returns null when card recommendation is turned off (IsRecommendCard is 0), when the
        // hand is empty, when no card qualifies, or for a type with no case.
        if (AppSingleton<AccountSystem>.Instance.IsRecommendCard == 0)
        {
            return null;
        }

        Card recommendCard = null;

        switch (type)
        {
            case RecommendType.Recommend_NormalAtt:
                {
                    // 적합한 카드를 찾는다. 
                    if (target != null)
                    {
                        List<Card> candidateCards = new List<Card>();
                        
                        foreach (Card card in mHandCards)
                        {
                            // Candidates are cards whose ST is at least the target's HP. For
                            // example, with target HP 4 and cards of ST 3, 4 and 6, the last two
                            // qualify.
                            if (target != null && target.GetHP() <= card.GetST())
                            {
                                candidateCards.Add(card);
                            }
                        }

                        if (candidateCards.Count != 0)
                        {
                            candidateCards.Sort(new CardHPComparer());
                            // Candidates are sorted on a copy, never on mHandCards, so the order
                            // the deck relies on stays untouched.
                            recommendCard = candidateCards[0];
                        }
                    }
                    else
                    {
                        // Without a target, every card in the hand is a candidate and the first by
                        // CardSTHPLowComparer is chosen.
                        List<Card> candidateCards = new List<Card>(mHandCards);

                        if (candidateCards.Count != 0)
                        {
                            candidateCards.Sort(new CardSTHPLowComparer());
                            recommendCard = candidateCards[0];
                        }
                    }
                }
                break;

            case RecommendType.Recommend_FotressTribeAtt:
                {
                    if (target != null)
                    {
                        List<Card> candidateCards = new List<Card>();

                        foreach (Card card in mHandCards)
                        {
                            if (target != null && target.GetHP() <= card.GetST())
                            {
                                candidateCards.Add(card);
                            }
                        }

                        if (candidateCards.Count != 0)
                        {
                            candidateCards.Sort(new CardHPComparer());
                            // Uses the same filter and comparer as a normal attack but takes the
                            // last candidate, the opposite end of that ordering.
                            recommendCard = candidateCards[candidateCards.Count-1];
                        }
                    }
                    else
                    {
                        List<Card> candidateCards = new List<Card>(mHandCards);

                        if (candidateCards.Count != 0)
                        {
                            candidateCards.Sort(new CardSTComparer());
                            recommendCard = candidateCards[0];
                        }
                    }
                }
                break;

            case RecommendType.Recommend_NormalFortressOccupy:
                {
                    // Cases without a target filter all copy the whole hand and pick the first
                    // card under that case's comparer.
                    List<Card> candidateCards = new List<Card>(mHandCards);

                    if (candidateCards.Count != 0)
                    {
                        candidateCards.Sort(new CardHPSTLowComparer());
                        recommendCard = candidateCards[0];
                    }
                }
                break;

            case RecommendType.Recommend_ArenaFirstTurn:
                {
                    List<Card> candidateCards = new List<Card>(mHandCards);

                    if (candidateCards.Count != 0)
                    {
                        candidateCards.Sort(new CardSTHPLowComparer());
                        recommendCard = candidateCards[0];
                    }
                }
                break;

            case RecommendType.Recommend_Gamble:
                {
                    List<Card> candidateCards = new List<Card>(mHandCards);

                    if (candidateCards.Count != 0)
                    {
                        candidateCards.Sort(new CardGambleComparer());
                        recommendCard = candidateCards[0];
                    }
                }
                break;

            case RecommendType.Recommend_ChangeSpell:
                {
                    List<Card> candidateCards = new List<Card>(mHandCards);

                    if (candidateCards.Count != 0)
                    {
                        candidateCards.Sort(new CardHPLowSTLowComparer());
                        recommendCard = candidateCards[0];
                    }
                }
                break;

            case RecommendType.Recommend_NormalDef:
                {
                    List<Card> candidateCards = new List<Card>(mHandCards);

                    if (candidateCards.Count != 0)
                    {
                        candidateCards.Sort(new CardHPSTLowComparer());
                        recommendCard = candidateCards[0];
                    }
                }
                break;
        }

        return recommendCard;
    }


    public void RemoveFirstCard(int cardOid)
    {
        // Removes only the first card with a matching OID. The whole deck view is then rewritten
        // through CreateCardDeck, even when nothing matched.
        for (int i = 0; i < mHandCards.Count; i++)
        {
            if (mHandCards[i].OID == cardOid)
            {
                mHandCards.RemoveAt(i);
                break;
            }
        }
        CreateCardDeck();
    }

    // 핸드카드에서 지운다. 
    public void RemoveHandCard(int cardOid)
    {
        // The slot index is recorded before RemoveAt, so the deck removes the same slot. The deck
        // is left alone when the OID is absent or no deck exists.
        int nRemoveIndex = -1;
        for (int i = 0; i < mHandCards.Count; i++)
        {
            if (mHandCards[i].OID == cardOid)
            {
                nRemoveIndex = i;
                mHandCards.RemoveAt(i);
                break;
            }
        }

        if (nRemoveIndex != -1 && CardDecksBhv.Instance != null)
        {
            CardDecksBhv.Instance.RemoveCard(nRemoveIndex);
        }
    }

    // 핸드카드 리셋.
    public void AddExtraDecks(List<Card> handcards)
    {
        // Replaces the whole hand, rewrites deck slots 0 to Count-1 in the new order, then sorts
        // after the usual delay. CardDecksBhv.Instance is used without a check here.
        mHandCards.Clear();
        foreach (Card card in handcards)
        {
            mHandCards.Add(card);
        }

        for (int i = 0; i < mHandCards.Count; i++)
        {
            CardDecksBhv.Instance.SetCard(i, mHandCards[i]);
        }

        StartCoroutine(SortHandCard());
    }

    // 개인 카드덱 생성.
    void CreateCardDeck()
    {
        // The loop below reads CardDecksBhv.Instance right after instantiation, so it relies on
        // the Card_decks prefab setting that instance as it is created.
        if (CardDecksBhv.Instance == null)
        {
            GameObject.Instantiate(Resources.Load("IngameUI/card/Card_decks") as GameObject);
        }

        for (int i = 0; i < mHandCards.Count; i++)
        {
            CardDecksBhv.Instance.SetCard(i, mHandCards[i]);
        }
    }

    public Vector3 GetCurrentCardPos(int index)
    {
        // Returns Vector3.zero when there is no deck, so callers get the origin rather than an
        // error.
        if (CardDecksBhv.Instance != null)
        {
            return CardDecksBhv.Instance.GetCurrentCardPos(index);
        }
        return Vector3.zero;
    }

    public Transform GetCurrentCardTF(int index)
    {
        // Returns null when there is no deck.
        if (CardDecksBhv.Instance != null)
        {
            return CardDecksBhv.Instance.GetCurrentCardTF(index);
        }
        return null;
    }
    
    public void SetCardDeckActType(enCardDeckActType type, int nZoneId, bool passbtn = false)
    {
        if (CardDecksBhv.Instance != null)
        {
            CardDecksBhv.Instance.SetCardDeckActType(type, nZoneId, passbtn);
        }
    }

    IEnumerator AddCardDeckPlay(Card card)
    {
        // The sound is played only when an AudioController exists in the scene.
        if (SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.CardHandReceive();
        }
        // The card joins the list and the deck slot only after the receive animation has finished.
        yield return StartCoroutine(CardDecksBhv.Instance.ReceiveCard(card));

        mHandCards.Add(card);
        CardDecksBhv.Instance.AddCard(mHandCards.Count - 1, card);
        // The sort's 0.3 second delay is waited out before RemainDecksBhv.Instance.Return is
        // called.
        yield return StartCoroutine(SortHandCard());
        RemainDecksBhv.Instance.Return();
    }

    public void RefreshCardDeck()
    {
    }

    public void OnCancelTimer(enGameTimer type)
    {
        // Maps the cancelled timer to the dialog it opened. After the switch, the tutorial message
        // is closed for every timer type.
        switch (type)
        {
            // 주사위.
            case enGameTimer.ROLL_DICE:
                // The dice button is disabled through a coroutine, passing 0.3 seconds to
                // SetDisable.
                StartCoroutine(rollDiceButton.SetDisable(0.3f));
                break;
            // These four timers all use the shared zone selector, so each of them hides it.
            case enGameTimer.PORTAL:
            case enGameTimer.START_LEVUP:
            case enGameTimer.SUDDEN_SELECT:
            case enGameTimer.ARENA_BUFFUSE:
                if (GameUIContext.zoneSelector != null)
                {
                    GameUIContext.zoneSelector.Hide();
                }
                break;
            // 땅 렙업.
            case enGameTimer.LEVUP_ZONE:
                if (GameUIContext.upgradeBhv != null)
                {
                    GameUIContext.upgradeBhv.Hide();
                }
                break;
            // 포트.
            case enGameTimer.BUY_BATTLEZONE:
                // Choice dialogs are hidden only when active in the hierarchy.
                if (GameUIContext.battleChoiceBhv.gameObject.activeInHierarchy)
                {
                    GameUIContext.battleChoiceBhv.Hide();
                }
                break;
            // 용서.
            case enGameTimer.FORGIVE:
                if (GameUIContext.forgiveChoiceBhv.gameObject.activeInHierarchy)
                {
                    GameUIContext.forgiveChoiceBhv.Hide();
                }
                break;
            case enGameTimer.FORGIVE_DENY:
                BasePopup<ForgiveDenyPopup>.Close();
                break;

            // 고스탑.
            case enGameTimer.GOSTOP:
                {
                    if (GameUIContext.goStopBhv.gameObject.activeInHierarchy)
                    {
                        GameUIContext.goStopBhv.Hide();
                    }
                }
                break;

            case enGameTimer.ALTAR:
                {
                    if (GameUIContext.altarChoiceBhv.gameObject.activeInHierarchy)
                    {
                        GameUIContext.altarChoiceBhv.Hide();
                    }
                }
                break;
                
            // 스펠.
            case enGameTimer.SPELL_USE:
                // A spell-use timeout closes all four selectors. The player selector is destroyed
                // and its reference cleared because OpenCharSelector builds a new one each time;
                // the others are hidden and kept for reuse.
                if (GameUIContext.zoneSelector != null)
                {
                    GameUIContext.zoneSelector.Hide();
                }
                if (GameUIContext.charSelector != null)
                {
                    Destroy(GameUIContext.charSelector);
                    GameUIContext.charSelector = null;
                }
                if (GameUIContext.cardSelector != null)
                {
                    GameUIContext.cardSelector.Hide();
                }
                if (GameUIContext.zoneChangeSelector != null)
                {
                    GameUIContext.zoneChangeSelector.Hide();
                }
                break;

            // 스펠.
            case enGameTimer.SPELL_CHANGE:
                if (GameUIContext.openSpell.gameObject.activeInHierarchy)
                {
                    GameUIContext.openSpell.Hide();
                }
                break;

            // 게임블 타임.
            case enGameTimer.GAMEBLE:
                // The gamble message is unloaded outright rather than hidden.
                GambleMessage.UnLoad();
                break;

            // 핸드구버 셀렉터.
            case enGameTimer.SELL_ZONE:
                // Destroyed and cleared because OnCharSellZone creates a new selector on every
                // call.
                if (GameUIContext.handoverSelector != null)
                {
                    Destroy(GameUIContext.handoverSelector);
                    GameUIContext.handoverSelector = null;
                }
                break;
            case enGameTimer.SELECT_RESTZONE:
                {
                    if (GameUIContext.restChoiceBhv.gameObject.activeInHierarchy)
                    {
                        GameUIContext.restChoiceBhv.Hide();
                    }
                }
                break;
			case enGameTimer.EQUIP_USE_DEFENSE:
			case enGameTimer.EQUIP_USE_TOLLFREE:
				// Hiding the prompt here sends no packet, unlike pressing Ok or Cancel.
				EquipSpellDisableUse();
				break;
        }

        if (NewTutorialMsgBhv.Instance != null)
        {
            NewTutorialMsgBhv.Instance.Close();
        }
    }

	public void ShowExitPopup()
	{
		exitDlg.SetActive(true);
	}
	
	public void OnExitYes()
	{
		// Sends the leave request with sender 0, then moves to the lobby right away without
		// waiting for a reply.
		CG_LeaveGameRoomReq req = new CG_LeaveGameRoomReq();
		req.sender = 0;
        req.SendPacket();

        AppSingleton<AccountSystem>.Instance.MoveToLobby();
	}
	
	public void OnExitNo()
	{
		// Only hides the dialog; nothing is sent.
		exitDlg.SetActive(false);
	}
}
