/*
 * Animates a recruit: a card goes from its owner to a zone and another card comes back. The result
 * sound is chosen from the two cards' grades. useCard and getCard must be set before SetTarget,
 * because SetTarget reads useCard.OID. Reload docks a card view, tints the trail with the
 * Inspector colour and joins the UI sequence queue. OnActivation plays the tweens and the select
 * sound and schedules OnEndPhase after SendTime. OnEndPhase spawns a CardReturnBhv for getCard and
 * schedules the result sound at half the return play time and _Hide at the full time.
 */
using UnityEngine;

public class CardRecruitBhv : UISeqControl
{
    public Transform tfPlayer;
    public Transform tfCenter;

    public Transform tfZone;
    public GameObject objCardDeck;

    public GameObject objCardDock;
    public int zoneId;
    /// <summary>
    /// useCard is the card sent out and getCard the one returned. Both are read in SetTarget,
    /// Reload, OnEndPhase and _PlayRecruitResultSound, so they must be assigned first.
    /// </summary>
    public Card useCard;
    public Card getCard;
    public float SendTime = 0.9f;

    public Color color;

    Character mOwner;

    Transform mTargetPlayer;
    Transform mTargetZone;

    CardBehaviour mCard;

    TweenTransform[] mTwTransforms;

    TrailRenderer mTrail;

    bool mInitialized;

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

        mTwTransforms = objCardDeck.GetComponents<TweenTransform>();

        mInitialized = true;
    }

    public void SetTarget(Character chr, Transform tfTargetZone)
    {
        mOwner = chr;
        var playerTF = mOwner.GetLordTF();
        // For the local player, the flight starts from the used card's hand slot while it is still
        // in hand (index not -1); otherwise it starts from the lord.
        if (mOwner.LocalCharacter)
        {
            var cardIndex = GameContext.localPlayer.GetHandCardIndex(useCard.OID);
            if (cardIndex != -1)
            {
                playerTF = GameContext.localPlayer.GetCurrentCardTF(cardIndex);
            }
        }
        mTargetPlayer = playerTF;
        mTargetZone = tfTargetZone;
    }

    public void Reload()
    {
        if (mInitialized == false)
        {
            _Init();
        }

        mCard = SceneSingleton<UIController>.Instance.AddCard(objCardDock);
        mCard.SetCard(useCard);
        
        if (mTrail != null)
        {
            // The trail uses the Inspector colour here, not the owner's player colour.
            mTrail.material.SetColor("_TintColor", color);
        }

        mUISeq = GameUIContext.AddUISequence(this, false);
    }


    public override void OnActivation()
    {
        base.OnActivation();

        foreach (var twTransform in mTwTransforms)
            twTransform.PlayForward();

        objCardDeck.SetActive(true);
        
        if ( SceneSingleton<AudioController>.Instance != null )
        {
            SceneSingleton<AudioController>.Instance.RecruitSelect();
        }

        // Invoke by name runs OnEndPhase SendTime seconds later, 0.9 by default.
        Invoke("OnEndPhase", SendTime);
    }

	void Update()
    {
        if ( mTargetPlayer != null )
            tfPlayer.position = mTargetPlayer.position;
        if (mTargetZone != null)
            tfZone.position = Util.GuiPosFromWorldPos(mTargetZone.position);
    }

    void OnEndPhase()
    {
        foreach (var twTransform in mTwTransforms)
            twTransform.ResetToBeginning();

        objCardDeck.SetActive(false);

        // Local and enemy owners get different return prefabs from Resources.
        if (mOwner.LocalCharacter == true)
            mReceiveObj = NGUITools.AddChild(GameUIContext.center, Resources.Load("IngameUI/card/Card_return") as GameObject);
        else
            mReceiveObj = NGUITools.AddChild(GameUIContext.center, Resources.Load("IngameUI/card/Card_return_enemy") as GameObject);
        CardReturnBhv returnBhv = mReceiveObj.GetComponent<CardReturnBhv>();
        returnBhv.getCard = getCard;
		
		var playerTF = mOwner.GetLordTF();
        if (mOwner.LocalCharacter)
        {
            // For the local player, the returning card always aims at hand slot 3.
            playerTF = GameContext.localPlayer.GetCurrentCardTF(3);
        }
        returnBhv.SetTarget(playerTF, mTargetZone, mOwner.LocalCharacter);
        returnBhv.Reload();

        // Nulling the targets stops Update from moving the anchors while the return animation
        // plays.
        mTargetPlayer = null;
        mTargetZone = null;

        // The result sound falls halfway through the return animation. For example, a playTime of
        // 1.0 plays it at 0.5 seconds and hides at 1.0.
        Invoke( "_PlayRecruitResultSound", returnBhv.playTime / 2 );
        Invoke("_Hide", returnBhv.playTime);
    }

    void _PlayRecruitResultSound()
    {
        // Counts as a failure when the returned grade is not above the used grade and the returned
        // card is not a system card. For example, used 3 and returned 3 fails, while returned 4
        // succeeds. A system card always takes the success branch. Voice lines play only for the
        // local owner.
        if (useCard.Grade >= getCard.Grade && getCard.SystemCard == false)
        {
            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.RecruitFailed();
            }
            if (SceneSingleton<VoiceAudioController>.Instance != null && mOwner.LocalCharacter)
            {
                SceneSingleton<VoiceAudioController>.Instance.RecruitFailed();
            }
        }
        else
        {
            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.RecruitSuccess();
            }            
            if (SceneSingleton<VoiceAudioController>.Instance != null && mOwner.LocalCharacter)
            {
                SceneSingleton<VoiceAudioController>.Instance.RecruitSuccess();
            }
        }
    }

    void _Hide()
    {
        SceneSingleton<UIController>.Instance.ReleaseCard(mCard);
        // Calls Return on the RemainDecksBhv singleton once the returned card has arrived, before
        // this object hides and leaves the queue.
        RemainDecksBhv.Instance.Return();
        gameObject.SetActive(false);

        GameUIContext.RemoveUISequence(mUISeq);
    }
}
