/*
 * Drives the in-game hand of four cards. It keeps the card slots laid out, zooms the board between
 * a small view and a large view with tweens, and sets up each action mode. For a mode it fills the
 * highlights, the recommended card and a zone popup, then turns a card click into the matching
 * server request. A caller first picks the mode through SetCardDeckActType, which resets popups
 * and opens or shrinks the board; clicks then go through OnButtonClicked1-4 into Use, which sends
 * a packet and shrinks the board again. The methods share actType, the zoom flags mIsNormalView
 * and mAutoShrink, and the static instance, which is set in Awake and cleared in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements ITutorialHelp through ShowTutorial and HideTutorial, which add focus markers to card
/// slots or suppress attack focus during tutorial steps.
/// </summary>
public class CardDecksBhv : MonoBehaviour, ITutorialHelp {
	/// <summary>
	/// Horizontal distance between neighbouring card slots, used as the step for every Move offset
	/// in PlayRemove and Sort.
	/// </summary>
	public const int CARD_WIDTH = 194;
	
	/// <summary>
	/// Current action mode; every click, pass and drag handler branches on it, and Act_View is the
	/// only mode where the board can be toggled by the user.
	/// </summary>
	public enCardDeckActType actType = enCardDeckActType.Act_View;
	/// <summary>
	/// Seconds the board stays open in Act_View before OnAutoShrinkView closes it again.
	/// </summary>
	public float cardshowtime = 2.0f;
		
	public UILabel title;
	
	public TweenPosition twBoardPos;
	public TweenScale twBoardScale;
	public TweenPosition twBackgroundPos;
	/// <summary>
	/// Card slots in hand order; InitDecks and SetCard use indices 0 to 3, so at least four entries
	/// are expected.
	/// </summary>
	public List<CardDeckUnitBhv> objCardDecks = new List<CardDeckUnitBhv>();
	public GameObject passBtn;
	public GameObject objTitle;
	public UIButton btnOpen;
	
	/// <summary>
	/// Tutorial step codes passed to ShowTutorial and stored in mTurotialType; only HideFocus
	/// changes later behaviour, by stopping the attack focus in the battle branches of
	/// SetCardDeckActType.
	/// </summary>
	public const int DeckTutorial_Default = 0;
	public const int DeckTutorial_AttackAll = 1;
	public const int DeckTutorial_RecommDef = 2;
	public const int DeckTutorial_RecommAtt = 3;
	public const int DeckTutorial_HideFocus = 4;

	private static CardDecksBhv _instance = null;
	int mTurotialType;
	/// <summary>
	/// Focus markers created by ShowTutorial, kept so HideTutorial can destroy them.
	/// </summary>
	List<GameObject> mTutorialStuff = new List<GameObject>();
	
	public static CardDecksBhv Instance { get { return _instance; } }
	
	/// <summary>
	/// Registers this component as the global instance; a later Awake on another copy replaces it.
	/// </summary>
	void Awake() {
		_instance = this;
	}

	/// <summary>
	/// Clears the static reference so Instance returns null after this object is gone.
	/// </summary>
	void OnDestroy() {
		_instance = null;
	}

	/// <summary>
	/// Receive-card animation component and its object, used by ReceiveCard and
	/// GetReceiveCardPlayTime.
	/// </summary>
	public CardRecvBhv lastCardReceive = null;
	public GameObject objLastCardReceive = null;
	public bool IsNormalView {
		get {return mIsNormalView;}
	}

	/// <summary>
	/// Popup spawned for the current mode (zone, attack, defense or sudden panel); destroyed at the
	/// start of every SetCardDeckActType call.
	/// </summary>
	private GameObject mObjDefender = null;
	/// <summary>
	/// Occupy popup, held apart from mObjDefender because its two sub-panels are switched between
	/// Act_Occupy and Act_OccupyOnlyZone.
	/// </summary>
	private CardDeckOccupyBhv mOccupyZone = null;
	/// <summary>
	/// Slot holding the recommended card in the last mode that records it; ShowTutorial anchors the
	/// recommendation marker to it.
	/// </summary>
	private CardDeckUnitBhv mCurrentDDabong = null;
	private bool mIsNormalView = false; // 패가 크게 보이는지 여부
	/// <summary>
	/// Set when Act_View opens the board, so the delayed OnAutoShrinkView only closes a board that
	/// no ShrinkView has closed in the meantime.
	/// </summary>
	private bool mAutoShrink = false;
	/// <summary>
	/// Lazy-init guard so the slot indices are assigned and InitCard runs once, on the first
	/// SetCard.
	/// </summary>
	private bool mInitDeck = false;
	void Start() {
		// Passes the object found by the name "Bottom" and this object to
		// Util.AddChildInstantiate, then resets the mode so the deck starts zoomed out.
		GameObject objBottom = GameObject.Find("Bottom");
		Util.AddChildInstantiate(objBottom, this.gameObject);
		
		this.actType = enCardDeckActType.Act_View; // 시작할때는 줌아웃
	}

	/// <summary>
	/// Gives each of the first four slots its index and prepares its card view; called only from
	/// SetCard.
	/// </summary>
	void InitDecks() {
		for (int i = 0; i < 4; ++i) {
			objCardDecks[i].index = i;
			objCardDecks[i].InitCard();
		}
		mInitDeck = true;
	}
	
	public Vector3 GetCurrentCardPos(int index) {
		return objCardDecks[index].transform.position;
	}

	public Transform GetCurrentCardTF(int index) {
		return objCardDecks[index].transform;
	}
	
	/// <summary>
	/// Init runs before the range check, so any call, even with a bad index, prepares the slots. A
	/// null card empties the slot, and any other card reloads the slot's stats from it.
	/// </summary>
	public void SetCard(int index, Card card) {
		if (!mInitDeck) InitDecks();
		if (index < 0 || index >= 4) return;
		if (card == null)
			objCardDecks[index].SetEmpty();
		else
			objCardDecks[index].ReloadCardStat(card);
	}
	
	/// <summary>
	/// Reloads the slot from the given card without the lazy init that SetCard does.
	/// </summary>
	public void AddCard(int index, Card card) {
		if (index >= 4) return;
		objCardDecks[index].ReloadCardStat(card);
	}
	
	/// <summary>
	/// Runs the removal as a coroutine so it starts after a short delay instead of at once.
	/// </summary>
	public void RemoveCard(int index) {
		StartCoroutine(PlayRemove(index));
	}
	
	/// <summary>
	/// Waits 0.2 seconds, empties the slot, then moves it and every later slot one CARD_WIDTH to
	/// the left. For example, removing index 1 of four shifts slots 1, 2 and 3 by -194 on x.
	/// </summary>
	IEnumerator PlayRemove(int index) {
		yield return new WaitForSeconds(0.2f);
		// 삭제 되고 모든 카드 재배치 해야 함
		if (index >= 0 && index < objCardDecks.Count) {
			objCardDecks[index].SetEmpty();
			
			for (int i = index; i < objCardDecks.Count; ++i) {
                objCardDecks[i].Move(new Vector3(-CARD_WIDTH, 0.0f, 0.0f));
			}	
		}
	}
	
	/// <summary>
	/// For each card in prevCards, finds the entry with the same OID in sortedCards and slides that
	/// slot by the index difference. Example: a card at old index 0 found at new index 2 moves by
	/// (2-0)*194 = 388 to the right; cards already in place and cards not found are not moved.
	/// </summary>
	public void Sort(List<Card> prevCards, List<Card> sortedCards) {
		for (int i = 0; i < prevCards.Count; ++i) {
			for (int j = 0; j < sortedCards.Count; ++j) {
				if (prevCards[i].OID == sortedCards[j].OID) {
					if (i != j) {
						objCardDecks[i].Move(new Vector3((j - i) * CARD_WIDTH, 0.0f, 0.0f));
					}
					break;
				}
			}	
		}
	}
	
	/// <summary>
	/// Refreshes every slot's stats from its current card data without changing the card.
	/// </summary>
	public void ReloadCardStats() {
		for (int i = 0; i < objCardDecks.Count; ++i) {
			objCardDecks[i].ReloadCardStat();
		}
	}
	
	/// <summary>
	/// Length of the receive animation; callers can wait this long before going on.
	/// </summary>
	public float GetReceiveCardPlayTime() {
		return this.lastCardReceive.PlayTime;
	}
	
	/// <summary>
	/// Coroutine that loads the card into the receive animation, shows it, restarts every UITweener
	/// on that object from its start, and hides it after PlayTime seconds.
	/// </summary>
	public IEnumerator ReceiveCard(Card card) {
		lastCardReceive.SetCard(card);
		objLastCardReceive.SetActive(true);

        UITweener[] tweens =  objLastCardReceive.GetComponents<UITweener>();
		foreach (UITweener tween in tweens) {
			tween.ResetToBeginning();
			tween.PlayForward();
		}

        yield return new WaitForSeconds(lastCardReceive.PlayTime);
		objLastCardReceive.SetActive(false);
	}
	
	/// <summary>
	/// Turns off the UIButton on every slot; both zoom methods call this, so clicks stay blocked
	/// while the board tween runs.
	/// </summary>
	private void DisableClickCard() {
		for (int i = 0; i < objCardDecks.Count; ++i) {
			objCardDecks[i].GetComponent<UIButton>().enabled = false;		
		}
	}
	
	/// <summary>
	/// Turns on the UIButton on every slot; used by SetCardDeckActType in active modes and by
	/// OnFinishMoved once the board is open.
	/// </summary>
	public void EnableClickCard() {
		for (int i = 0; i < objCardDecks.Count; ++i) {
			objCardDecks[i].GetComponent<UIButton>().enabled = true;
		}
	}
	
	/// <summary>
	/// Closes the large view by playing the board and background tweens in reverse. Returns false
	/// and does nothing if the board is already small. It also clears mAutoShrink, so a pending
	/// auto-close no longer applies.
	/// </summary>
	private bool ShrinkView() {
		if (!mIsNormalView) return false;
		mIsNormalView = false;
		mAutoShrink = false;
		DisableClickCard();
		
		// Enables the tweens in case they stopped themselves after finishing, so PlayReverse can
		// run them again.
		twBoardPos.enabled = true;
		twBoardPos.enabled = true;
		twBackgroundPos.enabled = true;
		twBoardPos.PlayReverse();
		twBoardScale.PlayReverse();
		twBackgroundPos.PlayReverse();
		
		return true;
	}
	
	/// <summary>
	/// Opens the large view by playing the tweens forward; returns false if already open. In
	/// Act_View it schedules an auto-close after cardshowtime. In any other mode it sets DoModal,
	/// which OnFinishMoved releases once the board is small again, and plays the selection voice
	/// unless tutorial voice is on.
	/// </summary>
	private bool NormalView() {
		if (mIsNormalView) return false;
		if (SceneSingleton<AudioController>.Instance != null) {
			SceneSingleton<AudioController>.Instance.CardDeckOpen();
		}
		mIsNormalView = true;
		DisableClickCard();
		
		twBoardPos.PlayForward();
		twBoardScale.PlayForward();
		twBackgroundPos.PlayForward();
		
		if (actType == enCardDeckActType.Act_View) {
			mAutoShrink = true;
			Invoke("OnAutoShrinkView", cardshowtime);
		}
		else {
			GameUIContext.DoModal = true;
			if (GameContext.gameStage.IsTutorialVoiceTurnOn == false)
			{
				if (SceneSingleton<VoiceAudioController>.Instance != null)
				{
					SceneSingleton<VoiceAudioController>.Instance.SelectCardVoice(actType);
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Called through Invoke by NormalView; closes the board only if the mode is still Act_View and
	/// mAutoShrink has not been cleared.
	/// </summary>
	void OnAutoShrinkView() {
		if (actType == enCardDeckActType.Act_View && mAutoShrink) {
			ShrinkView();
		}
	}
	
	/// <summary>
	/// Switches the deck into a mode. It first updates the title, pass button and timer, and
	/// removes the previous popups and the gamble message. Act_View closes the board and clears all
	/// card highlights. Act_OccupyOnlyZone shows only a popup and returns without opening the board
	/// or enabling clicks. Every other mode opens the board, enables clicks, builds its popup and
	/// marks the recommended card. nZoneId is read only by the sudden attack, defense and sudden
	/// defense branches.
	/// </summary>
	public void SetCardDeckActType(enCardDeckActType type, int nZoneId, bool passbtn) {
		this.actType = type;
		ChangeBackgroundByType(this.actType, passbtn);	// 타입에 따라서 카드덱 표시를 변경함.
		if(mOccupyZone != null) {
			GameObject.Destroy(mOccupyZone.gameObject);
			mOccupyZone = null;
		}
		if(mObjDefender != null) {
			GameObject.Destroy(mObjDefender);
			mObjDefender = null;
		}
		GambleMessage.UnLoad();
		if (actType == enCardDeckActType.Act_View) {
			HideTutorial();
			// When the board is already small, ShrinkView returns false and does not block clicks,
			// so they are disabled here instead.
			if (ShrinkView()==false) {
				DisableClickCard();
			}
			if(GameUIContext.bgWarnBhv != null)  {
				GameUIContext.bgWarnBhv.Stop();
			}
			if(NewTutorialMsgBhv.Instance != null) {
				NewTutorialMsgBhv.Instance.Close();
			}
			
			// Clears the recommendation marker, focus and stat overlay on every filled slot.
			for (int i = 0; i < objCardDecks.Count; ++i) {
				Card card = GameContext.localPlayer.GetHandCard(i);
				if (card != null) {
					CardBehaviour cardbhv = objCardDecks[i].cardbhv;
					cardbhv.SetDDabong(false);
					cardbhv.SetFocusType(CardFocusType.None);
					cardbhv.SetStatVisible(CardFocusType.None, 0.0f);
				}
			}
		}
		else if(actType == enCardDeckActType.Act_OccupyOnlyZone) {
			// Creates the occupy popup under the center UI when none is held, then shows only its
			// zone-only panel.
			if(mOccupyZone == null) {
				GameObject objOccupyZone = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/card/CardDecks_occupy") as GameObject);
				mOccupyZone = objOccupyZone.GetComponent<CardDeckOccupyBhv>();
			}
			
			mOccupyZone.objOccupy.SetActive(false);
			mOccupyZone.objOccupyOnlyZone.SetActive(true);
			// Zone info comes from the local character's current board position; labels are filled
			// only when a zone is found.
			ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(GameContext.localCharacter.GetCurrentPos());
			if(zoneInfo != null) {
				mOccupyZone.lbCity.text = zoneInfo.Name;
				mOccupyZone.lbMoneyOnlyZone.text = Util.DisplayMoneyPlayerDeck(zoneInfo.ConstructMoney());
			}
			
			// Shows this tip through ShowOnceGameTip with a 2 second duration.
			GameUIContext.tipController.ShowOnceGameTip("deck_occupy_onlyzone", 2.0f);
			return;
		}
		else {
			NormalView();
			EnableClickCard();
			// Change-spell mode needs the card selector for the target zone; without it no popup
			// or highlights are set up.
			if (actType == enCardDeckActType.Act_ChangeSpell) {
				if (GameUIContext.cardSelector != null) {
					GameObject objCenter = GameObject.Find("Center");
					mObjDefender = Util.AddChildLocal(objCenter, Resources.Load("IngameUI/card/CardDecks_zone") as GameObject);
					
					ZonePopUpBhv zoneBhv = mObjDefender.GetComponent<ZonePopUpBhv>();
					
					// The target zone comes from the card selector instead of the character's
					// position.
					ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(GameUIContext.cardSelector.GetZoneId());
					if (zoneBhv != null){
						zoneBhv.SetCard(zoneInfo.Card, CardFocusType.None, CardFocusType.None);
						zoneBhv.lbZoneName.text = zoneInfo.Name;	
						zoneBhv.lbPlayerName.text = zoneInfo.OwnerName;
                        zoneBhv.sprNation.spriteName = GameDefine.GetCreatureRaceName(zoneInfo.Race);
                        zoneBhv.lbPriceWinValue.text = Util.DisplayMoney(zoneInfo.TollWinMoney(null));
                        zoneBhv.lbPriceLoseValue.text = Util.DisplayMoney(zoneInfo.TollMoney(null));	
					}
					
					// 토지에 대한 추천카드 설정
					Card recommendCard = LocalPlayer.Instance.RecommendHandCard(zoneInfo.Card, RecommendType.Recommend_ChangeSpell);

			        for (int i = 0; i < objCardDecks.Count; ++i) {
				        Card card = GameContext.localPlayer.GetHandCard(i);
				        if (card != null) {
					        CardBehaviour cardbhv = objCardDecks[i].cardbhv;
					        // Resistance depends on the zone race and the card race, so it is set
					        // per card.
					        cardbhv.SetResistance(GameContext.gameStage.GetZoneResistance(zoneInfo.Race, card.Race));
					        
					        cardbhv.SetFocusType(CardFocusType.Defense);
					        cardbhv.SetStatVisible(CardFocusType.Defense, 0.7f);
					        if(card == recommendCard) {
						        cardbhv.SetDDabong(true);
					        }
					        else {
					            cardbhv.SetDDabong(false);
					        }
				        }
			        }
				}
			}
			else if (actType == enCardDeckActType.Act_Change) {
				// Plain change mode uses the zone under the local character. It shows defense
				// focus but sets no recommendation or stat overlay.
				mObjDefender = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/card/CardDecks_zone") as GameObject);
				
				ZonePopUpBhv zoneBhv = mObjDefender.GetComponent<ZonePopUpBhv>();
					
				ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(GameContext.localCharacter.GetCurrentPos());
				if (zoneBhv != null){
					zoneBhv.SetCard(zoneInfo.Card, CardFocusType.Defense, CardFocusType.None);
					zoneBhv.lbZoneName.text = zoneInfo.Name;	
					zoneBhv.lbPlayerName.text = zoneInfo.OwnerName;
                    zoneBhv.sprNation.spriteName = GameDefine.GetCreatureRaceName(zoneInfo.Race);
                    zoneBhv.lbPriceLoseValue.text = Util.DisplayMoney(zoneInfo.TollMoney(null));
                    zoneBhv.lbPriceWinValue.text = Util.DisplayMoney(zoneInfo.TollWinMoney(null));
				}
				
				for (int i = 0; i < objCardDecks.Count; ++i) {
					Card card = GameContext.localPlayer.GetHandCard(i);
					if (card != null) {
					    CardBehaviour cardbhv = objCardDecks[i].cardbhv;
					    cardbhv.SetResistance(GameContext.gameStage.GetZoneResistance(zoneInfo.Race, card.Race));
						cardbhv.SetFocusType(CardFocusType.Defense);
					}
				}
			}
			else if (actType == enCardDeckActType.Act_Battle) {
				// Starts the warning background, which the Act_View branch stops again.
				if(GameUIContext.bgWarnBhv != null) {
					GameUIContext.bgWarnBhv.Play();
				}
				ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(GameContext.localCharacter.GetCurrentPos());
				Card rec = null;
				// Chooses the recommendation rule: a tribe zone in a tutorial game uses the normal
				// attack rule with no target card, and other tribe or fortress zones use the
				// fortress/tribe rule against the zone card. Every remaining zone uses the normal
				// attack rule against the zone card.
				if(GameContext.gameStage.IsTutorial && zoneInfo.IsTribe()) {
					rec = LocalPlayer.Instance.RecommendHandCard(null, RecommendType.Recommend_NormalAtt);
				}
				else if (zoneInfo.IsTribe() || zoneInfo.IsFortress()) {
					rec = LocalPlayer.Instance.RecommendHandCard(zoneInfo.Card, RecommendType.Recommend_FotressTribeAtt);
				}
				else {
					rec = LocalPlayer.Instance.RecommendHandCard(zoneInfo.Card, RecommendType.Recommend_NormalAtt);
				}
				
				// An empty zone gets the attack panel and a zone holding a card gets the zone
				// panel. In both, the win and loss tolls are computed for the local character.
				if (zoneInfo.Card == null) {
					mObjDefender = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/card/CardDecks_attack") as GameObject);
					CardDeckAttack attack = mObjDefender.GetComponent<CardDeckAttack>();
					if (attack != null){
						attack.lbCityName.text = zoneInfo.Name;
						attack.lbWinMoney.text = Util.DisplayMoneyPlayerDeck(zoneInfo.TollWinMoney(GameContext.localCharacter));
						attack.lbLoseMoney.text = Util.DisplayMoneyPlayerDeck(zoneInfo.TollMoney(GameContext.localCharacter));
					}
				}
				else {
					mObjDefender = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/card/CardDecks_zone") as GameObject);
					ZonePopUpBhv zoneBhv = mObjDefender.GetComponent<ZonePopUpBhv>();
					if (zoneBhv != null){
						zoneBhv.SetCard(zoneInfo.Card, CardFocusType.Defense, CardFocusType.Defense);
						
						zoneBhv.lbZoneName.text = zoneInfo.Name;	
						zoneBhv.lbPlayerName.text = zoneInfo.OwnerName;
                        zoneBhv.sprNation.spriteName = GameDefine.GetCreatureRaceName(zoneInfo.Race);
                        zoneBhv.lbPriceLoseValue.text = Util.DisplayMoney(zoneInfo.TollMoney(GameContext.localCharacter));	
						zoneBhv.lbPriceWinValue.text = Util.DisplayMoney(zoneInfo.TollWinMoney(GameContext.localCharacter));
					}
				}
				
				for (int i = 0; i < objCardDecks.Count; ++i) {
					Card card = GameContext.localPlayer.GetHandCard(i);
					if (card != null) {
						CardBehaviour cardbhv = objCardDecks[i].cardbhv;
						cardbhv.SetResistance(GameContext.gameStage.GetZoneResistance(zoneInfo.Race, card.Race));
						
						// The HideFocus tutorial step keeps cards unfocused, but the stat overlay
						// and recommendation are still applied.
						if(mTurotialType != DeckTutorial_HideFocus) {
							cardbhv.SetFocusType(CardFocusType.Attack);
						}
						cardbhv.SetStatVisible(CardFocusType.Attack, 0.7f);
						if(card == rec) {
							cardbhv.SetDDabong(true);
							// Remembered so a later recommendation tutorial can place its marker
							// on this slot.
							mCurrentDDabong = objCardDecks[i];
						}
						else {
							cardbhv.SetDDabong(false);
						}
					}
				}
			} 
			else if (actType == enCardDeckActType.Act_Sudden_Attack) {
				if(GameUIContext.bgWarnBhv != null) {
					GameUIContext.bgWarnBhv.Play();
				}
				// Sudden attack targets the zone passed in nZoneId instead of the character's
				// position; the panel receives the zone's race and level.
				ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(nZoneId);
				mObjDefender = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/card/CardDecks_suddenattack") as GameObject);
			
				CardDeckSuddenAttack attack = mObjDefender.GetComponent<CardDeckSuddenAttack>();
				if (attack != null){
					attack.lbZoneName.text = zoneInfo.Name;
					attack.race = zoneInfo.Race;
					attack.level = zoneInfo.Level;
				}
				
				Card rec = null;
				// Same choice as in battle mode, minus the tutorial case: tribe or fortress zones
				// use their own rule.
				if (zoneInfo.IsTribe() || zoneInfo.IsFortress()) {
					rec = LocalPlayer.Instance.RecommendHandCard(zoneInfo.Card, RecommendType.Recommend_FotressTribeAtt);
				}
				else {
					rec = LocalPlayer.Instance.RecommendHandCard(zoneInfo.Card, RecommendType.Recommend_NormalAtt);
				}

				for (int i = 0; i < objCardDecks.Count; ++i) {
					Card card = GameContext.localPlayer.GetHandCard(i);
					if (card != null) {
						CardBehaviour cardbhv = objCardDecks[i].cardbhv;
						cardbhv.SetResistance(GameContext.gameStage.GetZoneResistance(zoneInfo.Race, card.Race));
						if(mTurotialType != DeckTutorial_HideFocus) {
							cardbhv.SetFocusType(CardFocusType.Attack);
						}
						cardbhv.SetStatVisible(CardFocusType.Attack, 0.7f);
						if(card == rec) {
							cardbhv.SetDDabong(true);
							mCurrentDDabong = objCardDecks[i];
						}
						else {
							cardbhv.SetDDabong(false);
						}
					}
				}
			}
			else if (actType == enCardDeckActType.Act_Occupy) {
				// Occupy mode shows the full occupy panel and hides the zone-only one; the labels
				// show the zone's construction cost.
				if(mOccupyZone == null) {
					GameObject objOccupyZone = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/card/CardDecks_occupy") as GameObject);
					mOccupyZone = objOccupyZone.GetComponent<CardDeckOccupyBhv>();
				}
				
				mOccupyZone.objOccupy.SetActive(true);
				mOccupyZone.objOccupyOnlyZone.SetActive(false);
				ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(GameContext.localCharacter.GetCurrentPos());
				if(zoneInfo != null) {
					mOccupyZone.lbCity.text = zoneInfo.Name;
					mOccupyZone.lbMoney.text = Util.DisplayMoneyPlayerDeck(zoneInfo.ConstructMoney());
				}
				
				// Recommendation made against the zone's card; a missing result is only logged,
				// and then no slot gets the marker.
				Card rec = LocalPlayer.Instance.RecommendHandCard(zoneInfo.Card, RecommendType.Recommend_NormalFortressOccupy);	// 땅카드에 대한 추천 카드
				
				if(rec == null)
					Debug.LogWarning("Occupy Recommend Card is null");
				
				for (int i = 0; i < objCardDecks.Count; ++i) {
					Card card = GameContext.localPlayer.GetHandCard(i);
					if (card != null) {
					    CardBehaviour cardbhv = objCardDecks[i].cardbhv;
					    cardbhv.SetResistance(GameContext.gameStage.GetZoneResistance(zoneInfo.Race, card.Race));
						cardbhv.SetFocusType(CardFocusType.Defense);
						cardbhv.SetStatVisible(CardFocusType.Defense, 0.7f);
						if(card == rec) {
							cardbhv.SetDDabong(true);
							mCurrentDDabong = objCardDecks[i];
						}
						else {
							cardbhv.SetDDabong(false);
						}
					}
				}
			}
			else if (actType == enCardDeckActType.Act_Arena) {	// 아레나
				// Arena mode recommends by the arena first-turn rule with no target card and shows
				// attack focus without resistance.
				Card recommendCard = LocalPlayer.Instance.RecommendHandCard(null, RecommendType.Recommend_ArenaFirstTurn);
				
			    for (int i = 0; i < objCardDecks.Count; ++i) {
				    Card card = GameContext.localPlayer.GetHandCard(i);

					if (card != null) {
					    CardBehaviour cardbhv = objCardDecks[i].cardbhv;
		
				        cardbhv.SetFocusType(CardFocusType.Attack);
				        cardbhv.SetStatVisible(CardFocusType.Attack, 0.7f);
					    if(card == recommendCard) {
						    cardbhv.SetDDabong(true);
						    mCurrentDDabong = objCardDecks[i];
					    }
				    }
			    }
			}
			else if (actType == enCardDeckActType.Act_Arena_Defense) {			// 이벤트 - 아레나(수비)
				// Arena defense uses the normal defense rule with no target card and no zone
				// popup.
				Card recommendCard = LocalPlayer.Instance.RecommendHandCard(null, RecommendType.Recommend_NormalDef);
				
			    for (int i = 0; i < objCardDecks.Count; ++i) {
				    Card card = GameContext.localPlayer.GetHandCard(i);
				    if (card != null) {
					    CardBehaviour cardbhv = objCardDecks[i].cardbhv;
					    
					    cardbhv.SetFocusType(CardFocusType.Defense);
					    cardbhv.SetStatVisible(CardFocusType.Defense, 0.7f);
					    if(card == recommendCard) {
						    cardbhv.SetDDabong(true);
						    mCurrentDDabong = objCardDecks[i];
					    }
					    else {
					        cardbhv.SetDDabong(false);
					    }
				    }
			    }
				
				// Picks one of two arena defense tips by appending a random number to the key.
				GameUIContext.tipController.ShowOnceGameTip(string.Format("deck_arena_defense{0}", Util.RandInt(1,2)), 2.0f);
			}
			else if (actType == enCardDeckActType.Act_Gamble) {
				// Gamble mode loads the gamble message, which the next SetCardDeckActType call or
				// a gamble card click unloads.
				GambleMessage.Load();
				Card recommendCard = LocalPlayer.Instance.RecommendHandCard(null, RecommendType.Recommend_Gamble);
				
				for (int i = 0; i < objCardDecks.Count; ++i) {
					Card card = GameContext.localPlayer.GetHandCard(i);
					if (card != null) {
						CardBehaviour cardbhv = objCardDecks[i].cardbhv;
						cardbhv.SetFocusType(CardFocusType.None);
						if(card == recommendCard) {
							cardbhv.SetDDabong(true);
						}
						else {
							cardbhv.SetDDabong(false);
						}
					}
				}
				
				if(SceneSingleton<AudioController>.Instance != null) {
		  	  		SceneSingleton<AudioController>.Instance.RecruitArrived();
		  	  	}
			}
			else if (actType == enCardDeckActType.Act_Defense) {
				// Defense mode reads the zone from nZoneId and computes the tolls against
				// GameContext.lastAttacker rather than the local character.
				ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(nZoneId);
				mObjDefender = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/card/CardDecks_defense") as GameObject);
			
				CardDeckDefense defense = mObjDefender.GetComponent<CardDeckDefense>();
				if (defense != null){
					defense.lbCityName.text = zoneInfo.Name;
					defense.lbWinMoney.text = Util.DisplayMoneyPlayerDeck(zoneInfo.TollWinMoney(GameContext.lastAttacker));
					defense.lbLoseMoney.text = Util.DisplayMoneyPlayerDeck(zoneInfo.TollMoney(GameContext.lastAttacker));
				}
				
				Card recommendCard = LocalPlayer.Instance.RecommendHandCard(null, RecommendType.Recommend_NormalDef);
				
				for (int i = 0; i < objCardDecks.Count; ++i) {
					Card card = GameContext.localPlayer.GetHandCard(i);
					if (card != null) {
						CardBehaviour cardbhv = objCardDecks[i].cardbhv;
						cardbhv.SetFocusType(CardFocusType.Defense);
						cardbhv.SetStatVisible(CardFocusType.Defense, 0.7f);
						if(card == recommendCard) {
							cardbhv.SetDDabong(true);
						}
						else {
							cardbhv.SetDDabong(false);
						}
					}
				}
				
				GameUIContext.tipController.ShowOnceGameTip("deck_battle_defense", 2.0f);
			}
			else if (actType == enCardDeckActType.Act_Sudden_Defense) {
				// Sudden defense reuses the CardDeckSuddenAttack component on its own prefab to
				// show the zone name, race and level.
				ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(nZoneId);
				mObjDefender = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/card/CardDecks_suddendefense") as GameObject);
			
				CardDeckSuddenAttack defense = mObjDefender.GetComponent<CardDeckSuddenAttack>();
				if (defense != null){
					defense.lbZoneName.text = zoneInfo.Name;
					defense.race = zoneInfo.Race;
					defense.level = zoneInfo.Level;
				}
				
				Card recommendCard = LocalPlayer.Instance.RecommendHandCard(null, RecommendType.Recommend_NormalDef);
				
				for (int i = 0; i < objCardDecks.Count; ++i) {
					Card card = GameContext.localPlayer.GetHandCard(i);
					if (card != null) {
						CardBehaviour cardbhv = objCardDecks[i].cardbhv;
						cardbhv.SetFocusType(CardFocusType.Defense);
						cardbhv.SetStatVisible(CardFocusType.Defense, 0.7f);
						if(card == recommendCard) {
							cardbhv.SetDDabong(true);
						}
						else {
							cardbhv.SetDDabong(false);
						}
					}
				}		
			}
		}
	}
	
	/// <summary>
	/// 스킬변경시 카드덱에서 패스버튼 클릭함수.
	/// </summary>
	public void OnButtonClickedPass(){
		// Occupy and change modes pass the turn. Change-spell asks the card selector to use no
		// skill, or passes when there is no selector. Other modes ignore the button.
		if (actType == enCardDeckActType.Act_Occupy) {
			GameContext.localCharacter.Pass();
		}
		else if (actType == enCardDeckActType.Act_ChangeSpell) {
			// 카드 사용 대화상자
			if (GameUIContext.cardSelector != null) {
				GameUIContext.cardSelector.UseSkill(null);
			} 
			else {
				GameContext.localCharacter.Pass();
			}
		}
		else if (actType == enCardDeckActType.Act_Change) {
			GameContext.localCharacter.Pass();
		}
	}
	
	/// <summary>
	/// 덱 활성화 함수.
	/// </summary>
	void Use(int index) {
		// Does nothing without a local character or when the clicked slot has no card. In a play
		// mode it sends the request for that card's OID and shrinks the board; in Act_View it
		// toggles the zoom.
		if (GameContext.localCharacter != null) {
			if (GameContext.localPlayer.GetHandCardByIndex(index) == null)
				return;
			
			if (SceneSingleton<AudioController>.Instance != null) {
		  	  	SceneSingleton<AudioController>.Instance.SelectCard();
		  	}

			// Occupy and change requests also carry the current zone id; battle does the same,
			// while the event, sudden and defense requests send only the card.
			if (actType == enCardDeckActType.Act_Occupy) {
				CG_OccupyZoneReq p = new CG_OccupyZoneReq();
				p.zId = GameContext.localCharacter.GetCurrentPos();
				Card occupyCard = GameContext.localPlayer.GetHandCardByIndex(index);
				p.cardOid = occupyCard.OID;
				p.SendPacket();
				objCardDecks[index].cardbhv.SetSelectEff(false, 1.0f);
				// 작아짐.
				ShrinkView();
			}
			else if (actType == enCardDeckActType.Act_ChangeSpell) {
				// 카드 사용 대화상자
				if (GameUIContext.cardSelector != null) {
					GameUIContext.cardSelector.UseSkill(GameContext.localPlayer.GetHandCardByIndex(index));
				}
				objCardDecks[index].cardbhv.SetSelectEff(false, 1.0f);
				// 작아짐.
				ShrinkView();
			}
			else if (actType == enCardDeckActType.Act_Change) {
				CG_ChangeCardReq p = new CG_ChangeCardReq();
				p.zId = GameContext.localCharacter.GetCurrentPos();
				Card changeCard = GameContext.localPlayer.GetHandCardByIndex(index);
				p.cardOid = changeCard.OID;
				p.SendPacket();
				objCardDecks[index].cardbhv.SetSelectEff(false, 1.0f);
				// 작아짐.
				ShrinkView();
			}
			else if (actType == enCardDeckActType.Act_Battle) {
				int zid = GameContext.localCharacter.GetCurrentPos();
					
				CG_StartBattleReq pBattle = new CG_StartBattleReq();
				Card battleCard = GameContext.localPlayer.GetHandCardByIndex(index);
				pBattle.cardOid = battleCard.OID;
				pBattle.zId = zid;
				pBattle.SendPacket();

				objCardDecks[index].cardbhv.SetSelectEff(false, 1.0f);
				// 작아짐.
				ShrinkView();
			}
			else if (actType == enCardDeckActType.Act_Sudden_Attack) {
				
				CG_StartSuddenAttackReq pBattle = new CG_StartSuddenAttackReq();
				Card battleCard = GameContext.localPlayer.GetHandCardByIndex(index);
				pBattle.cardOid = battleCard.OID;
				pBattle.SendPacket();

				objCardDecks[index].cardbhv.SetSelectEff(false, 1.0f);
				// 작아짐.
				ShrinkView();
			}
			else if (actType == enCardDeckActType.Act_Arena) {	// 아레나
				CG_UseEventArenaReq pBattle = new CG_UseEventArenaReq();
				Card battleCard = GameContext.localPlayer.GetHandCardByIndex(index);
				pBattle.cardOid = battleCard.OID;
				pBattle.SendPacket();

				objCardDecks[index].cardbhv.SetSelectEff(false, 1.0f);
				// 작아짐.
				ShrinkView();
			}
			else if (actType == enCardDeckActType.Act_Arena_Defense) {			// 이벤트 - 아레나(수비)
				CG_UseEventArenaReq pBattle = new CG_UseEventArenaReq();
				Card battleCard = GameContext.localPlayer.GetHandCardByIndex(index);
				pBattle.cardOid = battleCard.OID;
				pBattle.SendPacket();

				objCardDecks[index].cardbhv.SetSelectEff(false, 1.0f);
				// 작아짐.
				ShrinkView();
			}
			else if (actType == enCardDeckActType.Act_Gamble) {
				CG_UseEventGambleReq pBattle = new CG_UseEventGambleReq();
				Card battleCard = GameContext.localPlayer.GetHandCardByIndex(index);
				pBattle.cardOid = battleCard.OID;
				pBattle.SendPacket();

				objCardDecks[index].cardbhv.SetSelectEff(false, 1.0f);
				// The gamble message is unloaded right after the request.
				GambleMessage.UnLoad();
				if (SceneSingleton<AudioController>.Instance != null) {
		  	  		SceneSingleton<AudioController>.Instance.SelectCardDeck();
		  	  	}
				// 작아짐.
				ShrinkView();
			}
			else if (actType == enCardDeckActType.Act_Defense) {
				CG_StartBattleDefenseReq p = new CG_StartBattleDefenseReq();
				Card defenseCard = GameContext.localPlayer.GetHandCardByIndex(index);
				p.cardOid = defenseCard.OID;
				p.SendPacket();
				objCardDecks[index].cardbhv.SetSelectEff(false, 1.0f);
				if (SceneSingleton<AudioController>.Instance != null) {
		  	  		SceneSingleton<AudioController>.Instance.SelectCardDeck();
		  	  	}
				// 작아짐.
				ShrinkView();
			}
			else if (actType == enCardDeckActType.Act_Sudden_Defense) {
				CG_StartSuddenDefenseReq p = new CG_StartSuddenDefenseReq();
				Card defenseCard = GameContext.localPlayer.GetHandCardByIndex(index);
				p.cardOid = defenseCard.OID;
				p.SendPacket();
				objCardDecks[index].cardbhv.SetSelectEff(false, 1.0f);
				// 작아짐.
				ShrinkView();
			}
			else if (actType == enCardDeckActType.Act_View) {
				// 작은 창일 때만 모달이 아니라서 들어오지만 혹시나...
				if (GameUIContext.TopModal) return;
				for (int i = 0; i < objCardDecks.Count; ++i) {
					CardBehaviour cardbhv = objCardDecks[i].cardbhv;
					cardbhv.Reload();
				}
				if (mIsNormalView) {
					ShrinkView();
				}
				else {
					NormalView();
				}
			}
		}
	}
	
	/// <summary>
	/// 덱에서 선택할 수 있는 카드인지 검사
	/// </summary>
	public void ValidateUsable() {
		// Greys out and disables every slot whose card cost exceeds the character's money.
		// Example: with 300 money, a card costing 500 is disabled and one costing 300 stays
		// enabled. Slots with no table entry keep their state.
		for (int i = 0; i < objCardDecks.Count; ++i) {
			CardBehaviour cardbhv = objCardDecks[i].cardbhv;
			CardInfo cardInfo = CardTable.Get(cardbhv.cardId);
			if (cardInfo == null) continue;
			
			if (GameContext.localCharacter.Money < cardInfo.cost) {
			    cardbhv.unusable.SetActive(true);
				objCardDecks[i].GetComponent<UIButton>().enabled = false;
			}
			else {
				cardbhv.unusable.SetActive(false);
				objCardDecks[i].GetComponent<UIButton>().enabled = true;
			}
		}
	}
	
	
	/// <summary>
	/// 타입(act type)에 따라서 카드덱에 어떤 배경에 보일지 설정하는 함수.
	/// </summary>
	/// <param name="type">
	/// The template <see cref="enCardDeckActType"/>
	/// </param>
	void ChangeBackgroundByType(enCardDeckActType type, bool passbtn){
		
		// Sets the open button, title, pass button and timer for a mode. Every listed mode
		// disables the open button, which also stops OnDrag. Only the default case, which covers
		// Act_View, enables it. The pass button shows only when passbtn is true, and it stays
		// hidden in battle, sudden attack and occupy-only-zone modes.
		switch(type){
		
		case enCardDeckActType.Act_Battle:
            btnOpen.enabled = false;
			objTitle.SetActive(true);
			title.text = Localization.Get("ui_decktitle1", true);
			passBtn.SetActive(false);
			if(GameUIContext.timer != null) {
				GameUIContext.timer.SetPosition(TimerPosition.CardDeck);
			}
			break;
		case enCardDeckActType.Act_Sudden_Attack:
            btnOpen.enabled = false;
			objTitle.SetActive(true);
			title.text = Localization.Get("ui_decktitle8", true);
			passBtn.SetActive(false);
			if(GameUIContext.timer != null) {
				GameUIContext.timer.SetPosition(TimerPosition.CardDeck);
			}
			break;
		case enCardDeckActType.Act_ChangeSpell:
		case enCardDeckActType.Act_Change:
            btnOpen.enabled = false;
			objTitle.SetActive(true);
			title.text = Localization.Get("ui_decktitle2", true);
			if(passbtn) {
				passBtn.SetActive(true);
			}
			else {
				passBtn.SetActive(false);
			}
			if(GameUIContext.timer != null) {
				GameUIContext.timer.SetPosition(TimerPosition.CardDeck);
			}
			break;
		case enCardDeckActType.Act_Occupy:
            btnOpen.enabled = false;
			objTitle.SetActive(true);
			title.text = Localization.Get("ui_decktitle3", true);
			if(passbtn) {
				passBtn.SetActive(true);
			}
			else {
				passBtn.SetActive(false);
			}
			if(GameUIContext.timer != null) {
				GameUIContext.timer.SetPosition(TimerPosition.CardDeck);
			}
			break;
		case enCardDeckActType.Act_Arena:
            btnOpen.enabled = false;
			objTitle.SetActive(true);
			title.text = Localization.Get("ui_decktitle4", true);
			if(passbtn) {
				passBtn.SetActive(true);
			}
			else {
				passBtn.SetActive(false);
			}
			if(GameUIContext.timer != null) {
				GameUIContext.timer.SetPosition(TimerPosition.CardDeck);
			}
			break;
		case enCardDeckActType.Act_Arena_Defense:
            btnOpen.enabled = false;
			objTitle.SetActive(true);
			title.text = Localization.Get("ui_decktitle7", true);
			if(passbtn) {
				passBtn.SetActive(true);
			}
			else {
				passBtn.SetActive(false);
			}
			if(GameUIContext.timer != null) {
				GameUIContext.timer.SetPosition(TimerPosition.CardDeck);
			}
			break;
		case enCardDeckActType.Act_Gamble:
            btnOpen.enabled = false;
			objTitle.SetActive(true);
			title.text = Localization.Get("ui_decktitle5", true);
			if(passbtn) {
				passBtn.SetActive(true);
			}
			else {
				passBtn.SetActive(false);
			}
			if(GameUIContext.timer != null) {
				GameUIContext.timer.SetPosition(TimerPosition.CardDeck);
			}
			break;
		case enCardDeckActType.Act_OccupyOnlyZone:
            btnOpen.enabled = false;
			objTitle.SetActive(false);
			passBtn.SetActive(false);
			if(GameUIContext.timer != null) {
				GameUIContext.timer.SetPosition(TimerPosition.CardDeck);
			}
			break;
		// Defense and sudden defense share one title key, as do change-spell and change.
		case enCardDeckActType.Act_Defense:
            btnOpen.enabled = false;
			objTitle.SetActive(true);
			title.text = Localization.Get("ui_decktitle6", true);
			if(passbtn) {
				passBtn.SetActive(true);
			}
			else {
				passBtn.SetActive(false);
			}
			if(GameUIContext.timer != null) {
				GameUIContext.timer.SetPosition(TimerPosition.CardDeck);
			}
			break;
		case enCardDeckActType.Act_Sudden_Defense:
            btnOpen.enabled = false;
			objTitle.SetActive(true);
			title.text = Localization.Get("ui_decktitle6", true);
			if(passbtn) {
				passBtn.SetActive(true);
			}
			else {
				passBtn.SetActive(false);
			}
			if(GameUIContext.timer != null) {
				GameUIContext.timer.SetPosition(TimerPosition.CardDeck);
			}
			break;
		default:
            btnOpen.enabled = true;
			objTitle.SetActive(false);
			passBtn.SetActive(false);
			break;
		
		}
		
	}
	
	/// <summary>
	/// 이동이 끝낫을 때 호출됨
	/// </summary>
	public void OnFinishMoved() {
		// Runs when a board move ends. In an active mode an opened board gets clicks back, since
		// the zoom methods disabled them. A closed board releases the modal flag set by
		// NormalView.
		if (actType == enCardDeckActType.Act_View) return;
		if (mIsNormalView && actType != enCardDeckActType.Act_View) {
			EnableClickCard();
		}
		if (!mIsNormalView) {
			GameUIContext.DoModal = false;
		}
	}

	/// <summary>
	/// 카드덱을 열고, 닫는 회전판에 해당하는 버튼이 클래될 경우 호출됨
	/// </summary>
	public void OnMainButtonClicked() {
		// Only Act_View lets the user toggle the board; in other modes the board opens and closes
		// through the mode and card use.
		if (actType == enCardDeckActType.Act_View) {
			if (mIsNormalView) {
				ShrinkView();
			}
			else {
				NormalView();
			}
		}
	}

	/// <summary>
	/// 첫번째 카드가 클릭됨
	/// </summary>
	public void OnButtonClicked1() {
		Use(0);
	}
	
	/// <summary>
	/// 두번째 카드가 클릭됨
	/// </summary>
	public void OnButtonClicked2() {
		Use(1);
	}
	
	/// <summary>
	/// 세번째 카드가 클릭됨
	/// </summary>
	public void OnButtonClicked3() {
		Use(2);
	}
	
	/// <summary>
	/// 네번째 카드가 클릭됨
	/// </summary>
	public void OnButtonClicked4() {
		Use(3);
	}
	
	/// <summary>
	/// 전체 카드덱 드레그 함수
	/// </summary>
	/// <param name='delta'>
	/// Drag amount in pixels.
	/// </param>
	public void OnDrag(Vector2 delta){
		// Follows the drag direction. Example: delta.y of -3 on an open board closes it, and +3 on
		// a closed board opens it. Values between -1 and 1 do nothing.
		if(btnOpen.enabled == false)
			return;	//비활성화 상태면 카드덱 드래그 작동 x
		
		if(IsNormalView){	//카드덱이 보여지는 상태라면
			if(delta.y < -1.0f){//드래그 하강하는 속도가 기준속도이상. 하강명령시 카드덱 닫힘.
				OnMainButtonClicked();
			}
		}	
		else{	//아니면
			if(delta.y > 1.0f){//드래그 상승하는 속도가 기준속도 이상. 카드덱이 보여짐 명령 발생.
				OnMainButtonClicked();
			}
		}		
	}
	
	/// <summary>
	/// Records the step, then either attaches focus markers or clears focus. AttackAll marks every
	/// slot; the two recommendation steps mark only mCurrentDDabong, on opposite sides (x 63 or
	/// -63), and add nothing when no slot is recorded. HideFocus clears focus on all slots.
	/// </summary>
	public void ShowTutorial(int type) {
		mTurotialType = type;
		if(type == DeckTutorial_AttackAll) {
			foreach(CardDeckUnitBhv unit in objCardDecks) {
		  		GameObject objFocus = Util.AddChildLocal(unit.gameObject, Resources.Load("IngameUI/tutorial/tutorial_focus") as GameObject);
				objFocus.transform.localPosition = new Vector3(63, -28, 0.0f);
				mTutorialStuff.Add(objFocus);
			}
		}
		else if(type == DeckTutorial_RecommDef) {
			if(mCurrentDDabong != null) {
		  		GameObject objFocus = Util.AddChildLocal(mCurrentDDabong.gameObject, Resources.Load("IngameUI/tutorial/tutorial_focus") as GameObject);
				objFocus.transform.localPosition = new Vector3(63, -28, 0.0f);
				mTutorialStuff.Add(objFocus);
			}
		}
		else if(type == DeckTutorial_RecommAtt) {
			if(mCurrentDDabong != null) {
		  		GameObject objFocus = Util.AddChildLocal(mCurrentDDabong.gameObject, Resources.Load("IngameUI/tutorial/tutorial_focus") as GameObject);
				objFocus.transform.localPosition = new Vector3(-63, -28, 0.0f);
				mTutorialStuff.Add(objFocus);
			}
		}
		else if(type == DeckTutorial_HideFocus) {
			foreach(CardDeckUnitBhv unit in objCardDecks) {
				unit.cardbhv.SetFocusType(CardFocusType.None);
			}
		}
	}
	
	/// <summary>
	/// Destroys all markers, and if focus was hidden, restores attack focus on every slot and
	/// returns the step to the default. Called whenever the deck returns to Act_View.
	/// </summary>
	public void HideTutorial() {
		if(mTutorialStuff.Count > 0) {
			foreach(GameObject obj in mTutorialStuff) {
				GameObject.Destroy(obj);
			}
			mTutorialStuff.Clear();
		}
		if(mTurotialType == DeckTutorial_HideFocus) {
			foreach(CardDeckUnitBhv unit in objCardDecks) {
				unit.cardbhv.SetFocusType(CardFocusType.Attack);
			}
			mTurotialType = DeckTutorial_Default;
		}
	}
}
