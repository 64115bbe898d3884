/*
 * Plays an ambush animation: a card flies from the owner's hand slot or lord toward a zone, the
 * ambush effect fires, and a return object carries the card to the ambushing character. Call
 * SetInfo before Reload, which builds the card view and registers a UI sequence. OnActivation
 * plays the tweens and schedules OnEndPhase after SendTime seconds; OnEndPhase then schedules
 * _Hide after the return object's playTime. Until OnEndPhase clears the targets, Update keeps the
 * player and zone anchors following them.
 */
using UnityEngine;

public class CardAmbushBhv : UISeqControl {
	public Transform tfPlayer;
	public Transform tfCenter;
	public Transform tfZone;
   
	public GameObject objCardDeck;	
	public GameObject objCardDock;
	
	public float SendTime = 0.9f;
	
	Character mOwner;
	Card mGetCard;
	ZoneInfo mZoneInfo;
	Character mAmbush;

	Transform mTargetPlayer;
	Transform mTargetZone;
	CardBehaviour mCard;
	TweenTransform[] mTwTransforms;
	TrailRenderer mTrail;
	
	bool mInitialized = false;
	/// <summary>
	/// Set once OnEndPhase runs; it tells OnDeActivation whether the zone's ambush owner was
	/// already cleared.
	/// </summary>
	bool mEnterEndPhase = false;
	int mUISeq;
	GameObject mReceiveObj;
	
	void Start() {
		if(!mInitialized)
			_Init();
		
		// Stays hidden until the UI sequence activates it.
		gameObject.SetActive(false);
	}

	void _Init () {
		tfCenter = GameUIContext.center.transform;

		Util.AddChildInstantiate(GameUIContext.center, gameObject);

		mTrail = objCardDeck.GetComponentInChildren<TrailRenderer>();
		mTwTransforms = objCardDeck.GetComponents<TweenTransform>();
		
		mInitialized = true;
	}
	
	public void SetInfo(Character chr, Card card, ZoneInfo zoneInfo, Character ambush) {
		mOwner = chr;
		mGetCard = card;
		mZoneInfo = zoneInfo;
		mAmbush = ambush;

		Transform lordTF = mOwner.GetLordTF();
		if (mOwner.LocalCharacter) {
			// An index of -1 means the card is not in hand, so the lord transform is kept as the
			// start point.
			int index = GameContext.localPlayer.GetHandCardIndex(mGetCard.OID);
			if (index != -1) {
				lordTF = GameContext.localPlayer.GetCurrentCardTF(index);
			}
		}

		mTargetPlayer = lordTF;
		mTargetZone = zoneInfo.GetOccupyTF();
	}
	
	public void Reload() {
		if(!mInitialized)
			_Init();

		mCard = SceneSingleton<UIController>.Instance.AddCard(objCardDock);
		mCard.SetCard(mGetCard);
		// The resistance shown depends on both the zone's race and the card's race.
		mCard.SetResistance( GameContext.gameStage.GetZoneResistance( mZoneInfo.Race, mGetCard.Race ) );
	
		if (mTrail != null) {
  			mTrail.material.SetColor("_TintColor", mOwner.PlayerColor );
		}
		
		// The id is kept so _Hide can remove this sequence.
		mUISeq = GameUIContext.AddUISequence(this, false);
	}
	
	public override void OnActivation () {
		base.OnActivation ();
	
		foreach(TweenTransform t in mTwTransforms) {
			t.PlayForward();
		}

		objCardDeck.SetActive(true);
		
		// Invoked by name, so renaming OnEndPhase would stop it being called, with no compile
		// error.
		Invoke("OnEndPhase", SendTime);
	}
	
	public override void OnDeActivation () {
		if (!mEnterEndPhase)
			mZoneInfo.AmbushOwner = null;
		gameObject.SetActive(false);
	}
	
	void Update() {
		if (mTargetPlayer != null) {
			tfPlayer.position = mTargetPlayer.position;	
		}
		
		if (mTargetZone != null) {
			// The zone target is in world space and needs converting, while the player target is
			// used as is.
			tfZone.position = Util.GuiPosFromWorldPos(mTargetZone.position);
		}
	}
	
	void PlayAmbushEff() {
		Spell ambushSpell = SpellTable.Get(411); // 매복 발동 이펙트
		if (ambushSpell != null) {
			ambushSpell.OnLateUse(mZoneInfo, null);
		}

		if (mOwner.LocalCharacter) {
			if(SceneSingleton<VoiceAudioController>.Instance != null)
				SceneSingleton<VoiceAudioController>.Instance.SpellAmbush();	
		}

		StartCoroutine(mOwner.OnBattleLose());
		if (mZoneInfo != null) {
			// Read before the owner is cleared below, so the win coroutine gets the right
			// character.
			Character defenseOwner = mZoneInfo.AmbushOwner;
			if (defenseOwner != null) {
				StartCoroutine(defenseOwner.OnBattleWin());
			}
		}

		mZoneInfo.AmbushOwner = null;
	}
	
	void OnEndPhase() {
		mEnterEndPhase = true;
		
		PlayAmbushEff();
		
		foreach(TweenTransform t in mTwTransforms) {
			t.ResetToBeginning();
		}

		objCardDeck.SetActive(false);

		mReceiveObj = NGUITools.AddChild(GameUIContext.center, Resources.Load("IngameUI/card/Card_return_enemy") as GameObject);
		CardReturnBhv retBhv = mReceiveObj.GetComponent<CardReturnBhv>();
		retBhv.getCard = mGetCard;

		Transform mAmbushLord = mAmbush.GetLordTF();
		retBhv.SetTarget(mAmbushLord, mTargetZone, false);
		retBhv.Reload();

		// Clearing the targets stops Update from moving the anchors once the return animation
		// takes over.
		mTargetPlayer = null;
		mTargetZone = null;
		
		// Waits for the return animation before releasing the card and ending the sequence.
		Invoke("_Hide", retBhv.playTime);
	}
	
	void _Hide () {
		SceneSingleton<UIController>.Instance.ReleaseCard(mCard);
		gameObject.SetActive(false);
		GameUIContext.RemoveUISequence(mUISeq);
	}
}
