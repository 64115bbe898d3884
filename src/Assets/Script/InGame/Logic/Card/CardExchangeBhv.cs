/*
 * Animates a card flying from its owner to a zone while a replacement card flies back, then
 * applies the exchange to the zone. SetInfo stores the cards, zone and spell id and picks the
 * transforms to follow. Reload docks a card view, tints the trail and joins the UI sequence queue.
 * OnActivation plays the tweens and schedules OnEndPhase after SendTime. OnEndPhase fires the
 * spell's late effect, spawns a CardReturnBhv for the returned card and schedules _Hide, which
 * releases the view, changes the card and leaves the queue.
 */
using UnityEngine;

public class CardExchangeBhv : UISeqControl
{
    public Transform tfPlayer;
    public Transform tfCenter;

    public Transform tfZone;
    public GameObject objCardDeck;

    [Header("Docking CardBehaviour")]
    public GameObject objCardDock;
    public float SendTime = 0.9f;
    Character mOwner;
    Card mUseCard;
    Card mGetCard;
    ZoneInfo mZoneInfo;
    /// <summary>
    /// Stays Spell.INVALID_ID until SetInfo. PlayChangeEff runs a late effect only when this id
    /// resolves in SpellTable, and ChangeCard picks its mode the same way.
    /// </summary>
    int mSpellId = Spell.INVALID_ID; // 증감량 정보를 얻기 위해

    Transform mTargetPlayer;
    Transform mTargetZone;
    
    CardBehaviour mCard;

    TweenTransform[] mTwTransforms;

    TrailRenderer mTrail;

    bool mInitialized;

    /// <summary>
    /// Set by OnEndPhase and never cleared here. OnDeActivation reads it to decide whether it must
    /// apply the card change itself.
    /// </summary>
    bool mEnterEndPhase;

    int mUISeq;
    GameObject mReceiveObj;

	void Start()
    {
        if (mInitialized == false)
        {
            _Init();
        }
        gameObject.SetActive( false );
    }

    private void _Init()
    {
        tfCenter = GameUIContext.center.transform;
        Util.AddChildInstantiate(GameUIContext.center, gameObject);

        mTrail = objCardDeck.GetComponentInChildren<TrailRenderer>();

        // Caches every TweenTransform on the deck object so they can be played and reset together.
        mTwTransforms = objCardDeck.GetComponents<TweenTransform>();

        mInitialized = true;
    }

    public void SetInfo(Character chr, Card card, Card cardReturn, ZoneInfo zoneInfo, int nSpellId)
    {
        mOwner = chr;
        mUseCard = card;
        mGetCard = cardReturn;
        mZoneInfo = zoneInfo;
        mSpellId = nSpellId;
        // Starts from the lord's transform. For the local player, if the used card is still in
        // hand (index not -1), it follows that hand slot instead.
        var playerTF = mOwner.GetLordTF();
        if (mOwner.LocalCharacter)
        {
            var cardIndex = GameContext.localPlayer.GetHandCardIndex(mUseCard.OID);
            if (cardIndex != -1)
            {
                playerTF = GameContext.localPlayer.GetCurrentCardTF(cardIndex);
            }
        }
        mTargetPlayer = playerTF;
        mTargetZone = zoneInfo.GetOccupyTF();
    }

    public void Reload()
    {
        if (mInitialized == false)
        {
            _Init();
        }

        // The card view taken here is released in _Hide.
        mCard = SceneSingleton<UIController>.Instance.AddCard(objCardDock);
        mCard.SetCard(mUseCard);
        mCard.SetResistance(GameContext.gameStage.GetZoneResistance(mZoneInfo.Race, mUseCard.Race));

        if (mTrail != null)
        {
            mTrail.material.SetColor("_TintColor", mOwner.PlayerColor);
        }

        // The returned id is kept so _Hide can remove this entry from the queue.
        mUISeq = GameUIContext.AddUISequence(this, false);
    }

    public override void OnActivation()
    {
        base.OnActivation();

        foreach (var twTransform in mTwTransforms)
            twTransform.PlayForward();

        objCardDeck.SetActive(true);
        // Invoke by name runs OnEndPhase SendTime seconds later, 0.9 by default.
        Invoke("OnEndPhase", SendTime);
    }
    
    public override void OnDeActivation()
    {
        // If the sequence ends before OnEndPhase, the zone still gets its card change and the
        // change sound.
        if ( mEnterEndPhase == false )
        {
            ChangeCard();
            if ( SceneSingleton<AudioController>.Instance != null )
            {
                SceneSingleton<AudioController>.Instance.CardChange();
            }
        }

        gameObject.SetActive(false);
    }

	void Update()
    {
        // The zone transform is in world space, so it is converted to a GUI position. OnEndPhase
        // nulls both targets, which stops this tracking.
        if ( mTargetPlayer != null )
            tfPlayer.position = mTargetPlayer.position;
        if (mTargetZone != null)
            tfZone.position = Util.GuiPosFromWorldPos(mTargetZone.position);
    }

    void PlayChangeEff()
    {
        Spell spell = SpellTable.Get(mSpellId);
        if (spell != null)
        {
            spell.OnLateUse(mZoneInfo, null);
        }
    }
    void ChangeCard()
    {
        Spell spell = SpellTable.Get(mSpellId);
        if (spell != null)
        {
            mZoneInfo.ChangeCard(mUseCard, true); // 증감량을 지원하는 카드교환 스펠입니다. (얼터비스)
        }
        else
        {
            mZoneInfo.ChangeCard(mUseCard, false); // 각각의 스펠에서 효과처리 합니다.
        }
    }

    void OnEndPhase()
    {
        // Set first, so a deactivation from here on leaves the card change to _Hide.
        mEnterEndPhase = true;

        PlayChangeEff();

        foreach (var twTransform in mTwTransforms)
            twTransform.ResetToBeginning();

        objCardDeck.SetActive(false);

        // Local and enemy owners get different return prefabs from Resources.
        if (mOwner.LocalCharacter == true)
            mReceiveObj = NGUITools.AddChild(GameUIContext.center, Resources.Load("IngameUI/card/Card_return") as GameObject);
        else
            mReceiveObj = NGUITools.AddChild(GameUIContext.center, Resources.Load("IngameUI/card/Card_return_enemy") as GameObject);
        CardReturnBhv returnBhv = mReceiveObj.GetComponent<CardReturnBhv>();
        returnBhv.getCard = mGetCard;

        var playerTF = mOwner.GetLordTF();
        if (mOwner.LocalCharacter)
        {
            // For the local player, the returning card always aims at hand slot 3, not at the slot
            // the used card left.
            playerTF = GameContext.localPlayer.GetCurrentCardTF(3);
        }
        returnBhv.SetTarget(playerTF, mTargetZone, mOwner.LocalCharacter);
        returnBhv.Reload();

        mTargetPlayer = null;
        mTargetZone = null;

        // _Hide waits for the return animation's playTime, so the card change lands when the
        // returned card arrives.
        Invoke("_Hide", returnBhv.playTime);
    }

    void _Hide()
    {
        SceneSingleton<UIController>.Instance.ReleaseCard(mCard);
        ChangeCard();
        if (SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.CardChange();
        }
        gameObject.SetActive(false);

        GameUIContext.RemoveUISequence(mUISeq);
    }
}
