/*
 * Animates a card flying from a player to a zone, then makes that player the zone's owner. SetInfo
 * stores the card, zone, owner, level and the transforms to follow. Reload docks a defense-focused
 * card view, tints the trail and joins the UI sequence queue. OnActivation plays a sound and the
 * tweens and schedules _Hide after PlayTime. Complete applies the occupation and releases the
 * view; it is reached from _Hide or from OnDeActivation.
 */
using UnityEngine;

public class CardOccupy : UISeqControl
{
    public Transform tfPlayer;
    public Transform tfCenter;

    public Transform tfZone;
    public GameObject objCardDeck;

    public GameObject objCardDock;

    public Color color;

    public float PlayTime = 0.9f;
    Card mCard;
    ZoneInfo mZoneInfo;
    Character mOwner;

    int mLevel;

    Transform mTargetPlayer;
    Transform mTargetZone;

    CardBehaviour mCardBhv;
    TweenTransform[] mTwTransforms;

    TrailRenderer mTrail;

    bool mInitialized;

    int mUISeq;

	void Start()
    {
        if (mInitialized == false)
        {
            _Init();
        }

        gameObject.SetActive( false );
	}

    void OnDestroy()
    {
        SceneSingleton<UIController>.Instance.ReleaseCard(mCardBhv);
    }

    private void _Init()
    {
        tfCenter = GameUIContext.center.transform;
        
        Util.AddChildInstantiate(GameUIContext.center, gameObject);

        mTrail = objCardDeck.GetComponentInChildren<TrailRenderer>();

        mTwTransforms = objCardDeck.GetComponents<TweenTransform>();

        mInitialized = true;
    }

    public void SetInfo(Card card, ZoneInfo zoneInfo, Character chr, int nLevel, Transform tfTargetPlayer, Transform tfTargetZone)
    {
        mCard = card;
        mZoneInfo = zoneInfo;
        mOwner = chr;
        mLevel = nLevel;
        mTargetPlayer = tfTargetPlayer;
        mTargetZone = tfTargetZone;

        // Applied at once, so the start position is right before the first Update.
        UpdatePosition();
    }

    public bool Reload()
    {
        if (mInitialized == false)
        {
            _Init();
            // On the first call before Start, Reload only initializes and returns false. It
            // creates no card view and joins no queue, so the caller must call it again to get
            // true.
            return false;
        }

        mCardBhv = SceneSingleton<UIController>.Instance.AddCard(objCardDock);
        mCardBhv.SetCard(mCard);
        mCardBhv.SetResistance(GameContext.gameStage.GetZoneResistance(mZoneInfo.Race, mCard.Race));
        // The card view is set to show its defense stat.
        mCardBhv.SetFocusType(CardFocusType.Defense);
        mCardBhv.SetStatVisible(CardFocusType.Defense, 0.7f);
        if (mTrail != null)
        {
            mTrail.material.SetColor("_TintColor", mOwner.PlayerColor);
        }
        mUISeq = GameUIContext.AddUISequence(this, false);
        return true;
    }

    public override void OnActivation()
    {
        base.OnActivation();

        if (SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.CardOccupy();
        }

        foreach (var twTransform in mTwTransforms)
            twTransform.PlayForward();

        Invoke( "_Hide", PlayTime );
    }

    public override void OnDeActivation()
    {
        gameObject.SetActive(false);
        // Deactivation still runs Complete, so ending the sequence early does not drop the zone
        // change.
        Complete();
    }

    void UpdatePosition()
    {
        if (mTargetPlayer != null)
            tfPlayer.position = mTargetPlayer.position;
        if (mTargetZone != null)
            tfZone.position = Util.GuiPosFromWorldPos(mTargetZone.position);
    }

	void Update()
    {
        UpdatePosition();
    }

    void Complete()
    {
        // Applies the occupation in order: owner, level, the card, then the occupy label effect.
        mZoneInfo.SetOwner( mOwner );
        mZoneInfo.SetLevel( mLevel, false );
        mZoneInfo.AddCard( mCard, false );
        mZoneInfo.Add2DLabelEffect("bundle/Zone_occupy", string.Empty, enZoneHitSound.SoundBattleOccupy, enZoneEffectPos.Zone, 2.2f);
        // Both branches pass the owner's colour sequence. Only the local player goes through its
        // own world map call.
        if (mOwner.LocalCharacter)
        {
            mZoneInfo.AddWorldMapOfLocalPlayer(mOwner.ColorSeq);
        }
        else
        {
            mZoneInfo.AddWorldMap(mOwner.ColorSeq);
        }

        // Resetting the tweens lets the same object play again on a later Reload.
        foreach (var twTransform in mTwTransforms)
            twTransform.ResetToBeginning();

        mTargetPlayer = null;
        mTargetZone = null;

        GameContext.gameStage.ResetLastAddZone();

        SceneSingleton<UIController>.Instance.ReleaseCard(mCardBhv);
    }

    void _Hide()
    {
        // Complete runs before the sequence entry is removed and the object is hidden.
        Complete();

        GameUIContext.RemoveUISequence(mUISeq);
        gameObject.SetActive(false);
    }
}
