/*
 * Drives one player's in-game HUD panel: name, gold and total asset, rank, lord portrait, a turn
 * timer, chat bubbles, equipped spells, mini hand cards, arena buffs and tutorial highlights. Init
 * must run before InitLordCard, because InitLordCard reads the owner's PosIndex and hands the
 * owner to the honor view. Money changes go through UpdateMoney or UpdateMoneyInstantly into
 * _UpdateMoneyStart. That method shows an increase or decrease label, which UpdateMoney_Coroutine
 * counts over one second, and a second later _UpdateMoneyComplete rewrites the labels. Damaged
 * changes first play a damage clip. Update counts the timer down in milliseconds and refreshes the
 * chat text about every half second, dropping messages older than three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerInfo : MonoBehaviour, ITutorialHelp
{
	/// <summary>
	/// Step codes handled by ShowTutorial. CloseUp and HideFocus play the scale tween forward or
	/// backward, and the others turn on one highlight object.
	/// </summary>
	public const int PlayerInfoTutorial_CloseUp = 0;
	public const int PlayerInfoTutorial_FocusGold = 1;
	public const int PlayerInfoTutorial_FocusAsset = 2;
	public const int PlayerInfoTutorial_FocusRank = 3;
	public const int PlayerInfoTutorial_HideFocus = 4;
	public const int PlayerInfoTutorial_FocusOtherGold = 5;
	public const int PlayerInfoTutorial_Honor = 6;
		
	/// <summary>
	/// Display slots filled in order from mEquipSpells by UpdateEquipSpell. Spell types past the
	/// slot count are still tracked but are not drawn.
	/// </summary>
	public  UISprite[]		equipSpells = new UISprite[3];
	public  UILabel[]		equipSpellCount = new UILabel[3];
	public  UILabel[]		equipSpellName = new UILabel[3];

	public UILabel	nameLabel;
	public UILabel	assetLabel;
	public UILabel	goldLabel;
	public UILabel	chatLabel;

	public UISprite chatSpr;
	public UISprite bgRank;
	public UISprite frame;

	public UISprite	photo;
	public UISprite	sprLordGrade;
	public UISprite	rank;
	public UISprite timerSpr;

	public UILabel	troopIncLabel;
	public UILabel	troopDecLabel;

	public HonorBhv	honorBhv;

	public GameObject	objDamaged;
	public Animation	aniDamaged;

	public GameObject []	objArenaBuffs;

	public Transform	tfCenter;

	public GameObject	currentTurn;
	public GameObject	chatObject;
	public GameObject	chatButtonObject;
	public GameObject	lordStatus;
	public GameObject	timerObject;
	public GameObject	troopInc;
	public GameObject	troopDec;

	public GameObject objAutoPlay;
	public GameObject goAutoPlayButton;

	public CountryLoader countryLoader;

	public TweenScale twScale;

	public TweenPosition twCurrentTroops;

	public GameObject troopsInfo;
	public GameObject barracksInfo;
	public GameObject arenaInfo;
	public GameObject arena2Info;

	public GameObject tutorialMoney;
	public GameObject tutorialAsset;
	public GameObject tutorialRank;
	public GameObject tutorialChat;
	public GameObject tutorialHonor;

	public GameObject objHand;
	public GameObject[]	objHands;
	public TweenPosition twHandPos;
	public TweenScale twHandScale;

	/// <summary>
	/// Timer state in milliseconds. Update lowers mRemain and draws mRemain / mDuration as the
	/// fill. Because both start at 1000, the countdown also runs once after load and ends in
	/// CloseTimer(false), which hides the timer object.
	/// </summary>
	enGameTimer	mType = enGameTimer.NONE;
	int			mDuration = 1000;
	int			mRemain = 1000;
	
	Character	mOwner;

	bool		localCharacter;

	/// <summary>
	/// mMoney is the gold currently shown and mUpdateMoney is the pending target. They become equal
	/// when _UpdateMoneyStart or the damaged path runs.
	/// </summary>
	int 		mMoney;
	int			mUpdateMoney;
	int			mAsset;

	/// <summary>
	/// Lord card popup created by OnPlayerInfoClicked. While it is non-null, further clicks do
	/// nothing until _HideLordCard destroys it.
	/// </summary>
	GameObject	mObjLordCard;
	List<EquipSpellView> mEquipSpells = new List<EquipSpellView>();

	/// <summary>
	/// Highlight turned on by ShowTutorial, kept so HideTutorial knows which one to hide.
	/// </summary>
	GameObject mTutorialStuff;

	int			mRemainCardCount;

	bool		mAutoPlay;
	
	/// <summary>
	/// Five mini card slots created lazily by InitHandCard. AddHandCard and RemoveHandCard
	/// dereference them, so InitHandCard must have run first.
	/// </summary>
	MiniCardBhv[] miniHandCards = new MiniCardBhv[5];

	/// <summary>
	/// Pending chat lines with their creation times. UpdateChat joins them into the label and
	/// expires them.
	/// </summary>
	List<CharTalkInfo> m_talks = new List<CharTalkInfo>();
	/// <summary>
	/// Frame time gathered toward fInterval between chat refreshes.
	/// </summary>
	float			fAccumulate = 0.0f;
	float			fInterval = 0.5f;

	/// <summary>
	/// Stores the owner that later lord card, honor and click calls rely on. The asset label shows
	/// asset plus money, not asset alone.
	/// </summary>
	public void Init(Character character)
	{
		mOwner			= character;

		nameLabel.text	= character.Name;

		mMoney			= character.Money;
		mAsset			= character.Asset;

		assetLabel.text	= string.Format("{0}  {1}", Localization.Get("ui_playerinfo1"), Util.DisplayMoneyPlayerInfo(mAsset + mMoney));
		goldLabel.text	= Util.DisplayMoneyPlayerDeck(mMoney);

		bgRank.spriteName = string.Format("rank_{0}", GameDefine.GetPlayerInfoColorPostfix(character.ColorSeq));

		localCharacter  = character.LocalCharacter;
		
		if(countryLoader != null)
		{
			countryLoader.SetCountry(character.Country);
		}

		if(GameContext.IsObserver && chatButtonObject != null)
		{
			chatButtonObject.SetActive(false);
		}
	}
	
	public void InitLordCard(LordCardInfo lordInfo)
	{
		// The portrait loads asynchronously, so photo keeps its old atlas until LoadPortrait
		// finishes. The grade badge and the flip below apply at once.
		StartCoroutine(LoadPortrait(lordInfo.Race, lordInfo.Atlas, string.Format("{0}_s", lordInfo.Spr), photo));

		sprLordGrade.spriteName	= string.Format("lord_lv_{0}", GameDefine.GetNameByGrade(lordInfo.Grade));
		sprLordGrade.MakePixelPerfect();

		// Panels with PosIndex above 1 get a mirrored portrait; for example, PosIndex 2 sets the x
		// scale to -1. Sprite 239999 is reset to unflipped afterwards, overriding the mirror.
		if(mOwner.PosIndex > 1)
		{
			photo.transform.localScale = new Vector3(-1, 1, 1);
		}

		if(lordInfo.Spr.Equals("239999"))
		{
			photo.transform.localScale = Vector3.one;
		}

		honorBhv.Init(mOwner);
	}

	public int RemainCardCount
	{
		get
		{
			return mRemainCardCount;
		}

		set
		{
			mRemainCardCount = value;
		}
	}

	public Transform GetLordTF()
	{
		return photo.transform;
	}

	public Transform GetGoldTF()
	{
		return goldLabel.transform;
	}

	public Transform GetHonorTF()
	{
		return honorBhv.transform;
	}

	public Transform GetCenterTF()
	{
		return tfCenter;
	}

	/// <summary>
	/// talkId supplies a text line. A found chatId overrides it: text chats replace the string with
	/// their own talk text, while other chat types show a sprite and keep the earlier string, which
	/// may be empty. A chatId of -1 skips the table lookup.
	/// </summary>
	public void AddTalk(int chatId, int talkId)
	{
		string strChat = string.Empty;
		
		if(talkId > 0)
		{
			strChat = Localization.Get(string.Format("talk_{0}", talkId));
		}

		// Hiding the sprite first keeps an earlier emoticon from staying up on a text chat.
		chatSpr.gameObject.SetActive(false);
		
		if(chatId != -1)
		{
			ChatInfo chatInfo = ChatTable.Get(chatId);
					
			if(chatInfo != null)
			{
				if(chatInfo.type == enChatType.Text)
				{
					strChat = Localization.Get(string.Format("talk_{0}", chatInfo.talkId));
				}
				else
				{
					chatSpr.spriteName = chatInfo.spr;
					chatSpr.gameObject.SetActive(true);
				}
			}
		}
		
		CharTalkInfo talk = new CharTalkInfo();
		talk.strMsg = strChat;
		talk.timeCreated = Time.time;

		m_talks.Add(talk);
		
		// The bubble replaces the chat button while messages exist, and UpdateChat swaps them back
		// once the list is empty.
		chatObject.SetActive(true);

		if(!GameContext.IsObserver && chatButtonObject != null)
		{
			chatButtonObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same flow as the table-based overload, but with a ready-made string and never a sprite.
	/// </summary>
	public void AddTalk(string strChat)
	{
		chatSpr.gameObject.SetActive(false);

		CharTalkInfo talk = new CharTalkInfo();
		talk.strMsg = strChat;
		talk.timeCreated = Time.time;
		
		m_talks.Add(talk);
		
		chatObject.SetActive(true);
		
		if(!GameContext.IsObserver && chatButtonObject != null)
		{
			chatButtonObject.SetActive(false);
		}
	}
	
	public void ClearMessages()
	{
		m_talks.Clear();
	}

	/// <summary>
	/// nTime is in milliseconds, because Update subtracts deltaTime*1000 from mRemain.
	/// </summary>
	public void OpenTimer(enGameTimer type, int nTime)
	{
		mType = type;
		mDuration = nTime;
		mRemain = nTime;
		timerSpr.fillAmount = 1.0f;

		timerObject.SetActive(true);
	}

	/// <summary>
	/// Only a forced close on the local character's panel tells the local player to cancel the
	/// timer of type mType. A timeout from Update passes false.
	/// </summary>
	public void CloseTimer(bool bForce)
	{
		mDuration = 0;

		if(localCharacter && bForce)
		{
			GameContext.localPlayer.OnCancelTimer(mType);
		}

		timerObject.SetActive(false);
	}

	/// <summary>
	/// While autoplay is on, the portrait, grade and country are swapped for the autoplay marker,
	/// and the autoplay button is hidden.
	/// </summary>
	public void SetAutoPlay(bool bAutoPlay)
	{
		mAutoPlay = bAutoPlay;
		ShowAutoPlay(mAutoPlay);
		
		if(goAutoPlayButton != null)
		{
			goAutoPlayButton.SetActive(!mAutoPlay);
		}
	}

	void ShowAutoPlay(bool bAutoPlay)
	{
		if(bAutoPlay)
		{
			photo.enabled 			= false;
			sprLordGrade.enabled	= false;
			countryLoader.gameObject.SetActive(false);
			objAutoPlay.SetActive(true);
		}
		else
		{
			photo.enabled 			= true;
			sprLordGrade.enabled	= true;
			countryLoader.gameObject.SetActive(true);
			objAutoPlay.SetActive(false);
		}		
	}

	/// <summary>
	/// Updates are dropped, not queued, while the panel or the honor view is inactive.
	/// </summary>
	public void UpdateHonor(int honorpoint, int honorrate, int honorlv)
	{
		if(!gameObject.activeInHierarchy)
		{
			return;
		}

		if(!honorBhv.gameObject.activeInHierarchy)
		{
			return;
		}

		honorBhv.SetHonor(honorpoint, honorrate, honorlv);
	}

	public void InitHonor(int addmoney, int money, int asset, List<int> ranks)
	{
		honorBhv.InitHonor(mOwner, addmoney, money, asset, ranks);
	}

	/// <summary>
	/// Redraws the labels at once with no count animation and leaves mUpdateMoney as it was.
	/// </summary>
	public void SyncMoney(int money, int asset)
	{
		mMoney	= money;
		mAsset	= asset;

		_UpdateMoneyComplete();
	}

	/// <summary>
	/// The start is delayed by 0.3 s and mMoney keeps its old value until then, so the start can
	/// compare old and new amounts. A second call inside the delay overwrites the target and
	/// schedules another start.
	/// </summary>
	public void UpdateMoney(int money, int asset, bool damaged)
	{
		mUpdateMoney	= money;
		mAsset			= asset;

		if(damaged)
		{
			Invoke("_UpdateMoneyStartDamaged", 0.3f);
		}
		else
		{
			Invoke("_UpdateMoneyStart", 0.3f);
		}
	}

	/// <summary>
	/// Same as UpdateMoney without the delay or the damage clip.
	/// </summary>
	public void UpdateMoneyInstantly(int money, int asset)
	{
		mUpdateMoney	= money;
		mAsset			= asset;

		_UpdateMoneyStart();
	}

	/// <summary>
	/// The direction comes from comparing shown and target money; for example, 500 to 800 shows the
	/// increase label. If either label is already active, the count is skipped but mMoney still
	/// jumps to the target. Autoplay visuals are turned off during the count and restored by
	/// _UpdateMoneyComplete.
	/// </summary>
	void _UpdateMoneyStart()
	{
		if(!gameObject.activeInHierarchy)
		{
			return;
		}

		if(mMoney < mUpdateMoney)
		{
			if(!troopInc.activeInHierarchy && !troopDec.activeInHierarchy)
			{
				if(!photo.enabled)
				{
					ShowAutoPlay(false);
				}

				troopInc.SetActive(true);
				// StartCoroutine runs the body up to its first yield right away, so the coroutine
				// reads the old mMoney as its start before the assignment below.
				StartCoroutine(UpdateMoney_Coroutine(mUpdateMoney));
			}
		}
		else
		{
			if(mMoney > mUpdateMoney)
			{
				if(!troopInc.activeInHierarchy && !troopDec.activeInHierarchy)
				{
					if(!photo.enabled)
					{
						ShowAutoPlay(false);
					}

					troopDec.SetActive(true);
					StartCoroutine(UpdateMoney_Coroutine(mUpdateMoney));
				}
			}
		}

		// Equal amounts take neither branch but still get the redraw one second later.
		mMoney = mUpdateMoney;


		Invoke("_UpdateMoneyComplete", 1.0f);
	}

	void _UpdateMoneyStartDamaged()
	{
		objDamaged.SetActive(true);
		aniDamaged.Play("hud_damage");
		// The end callback is timed to the clip length, so the count starts only after the hit
		// animation.
		Invoke("_UpdateMoneyStartDamagedEnd", aniDamaged["hud_damage"].length);

		if(SceneSingleton<AudioController>.Instance != null)
		{
			SceneSingleton<AudioController>.Instance.TroopsDamaged();
		}
	}

	/// <summary>
	/// Entered after the damage clip. It activates the decrease indicator without comparing the old
	/// and new amounts.
	/// </summary>
	void _UpdateMoneyStartDamagedEnd()
	{
		if(!gameObject.activeInHierarchy)
		{
			return;
		}

		objDamaged.SetActive(false);
		aniDamaged.Stop("hud_damage");
		
		if(!troopInc.activeInHierarchy && !troopDec.activeInHierarchy)
		{
			troopDec.SetActive(true);
			StartCoroutine(UpdateMoney_Coroutine(mUpdateMoney));
		}

		mMoney = mUpdateMoney;
		Invoke("_UpdateMoneyComplete", 1.0f);
	}

	/// <summary>
	/// Final redraw. It writes asset plus money and money, replays the troops tween from its start,
	/// and restores the autoplay visuals that _UpdateMoneyStart may have hidden.
	/// </summary>
	void _UpdateMoneyComplete()
	{
		assetLabel.text = string.Format("{0}  {1}", Localization.Get("ui_playerinfo1"), Util.DisplayMoneyPlayerInfo(mAsset + mMoney));
		goldLabel.text = Util.DisplayMoneyPlayerDeck(mMoney);

		
		if(twCurrentTroops != null)
		{
			twCurrentTroops.enabled = true;
			twCurrentTroops.ResetToBeginning();
			twCurrentTroops.PlayForward();
		}

		ShowAutoPlay(mAutoPlay);
	}

	/// <summary>
	/// Counts the label from mMoney to the target over one second; for example, 1000 to 400 shows
	/// 700 at half a second. Lerp clamps t, so the last frame shows exactly the target. A missing
	/// label ends the coroutine after one frame.
	/// </summary>
	IEnumerator UpdateMoney_Coroutine(int to)
	{
        UILabel moneyLabel = (mMoney < to)? troopIncLabel : troopDecLabel;

        if (moneyLabel == null)
        {
            yield return null;
            yield break;
        }
		
		int startMoney	= mMoney;
		int endMoney	= to;

		float time			= 1.0f;
		float accumTime		= 0.0f;

		while(accumTime < time)
		{
			accumTime += Time.deltaTime;
			
			float t = accumTime / time;
			int currentMoney = Mathf.RoundToInt(Mathf.Lerp(startMoney, endMoney, t));

			if (moneyLabel) {
				moneyLabel.text = Util.DisplayMoneyPlayerDeck(currentMoney);
			}

			yield return 0;
		}
	}

	/// <summary>
	/// The number follows a literal 0: 3 gives rank_na_03, and 12 gives rank_na_012.
	/// </summary>
	public void UpdateRank(int rankNum)
	{
		rank.spriteName = string.Format("rank_na_0{0}", rankNum.ToString());
		rank.MakePixelPerfect();
	}

	/// <summary>
	/// Turns on the first hidden buff, one per call, and does nothing once all of them are shown.
	/// </summary>
	public void UpdateArenaBuff()
	{
		for(int i=0; i<objArenaBuffs.Length; i++)
		{
			if(!objArenaBuffs[i].activeInHierarchy)
			{
				objArenaBuffs[i].SetActive(true);
                objArenaBuffs[i].GetComponent<TweenScale>().PlayForward();

				break;
			}
		}
	}

    /// <summary>
    /// Shows the first nWinCount buffs and ignores counts beyond the array length. Buffs past the
    /// count are left as they are.
    /// </summary>
    public void UpdateSyncArenaBuff(int nWinCount)
    {
        for (int i = 0; i < nWinCount; i++)
        {
            if (i < objArenaBuffs.Length)
            {
                objArenaBuffs[i].SetActive(true);
                objArenaBuffs[i].GetComponent<TweenScale>().PlayForward();
            }
        }
    }

	/// <summary>
	/// Hides every buff and rewinds its tween so UpdateArenaBuff can play it again.
	/// </summary>
	public void InitArenaBuff()
	{
		for(int i=0; i<objArenaBuffs.Length; i++)
		{
			objArenaBuffs[i].SetActive(false);
            objArenaBuffs[i].GetComponent<TweenScale>().ResetToBeginning();
		}
	}

	public void DisplayCurrentTurn(bool flag)
	{
		currentTurn.SetActive(flag);
	}

	/// <summary>
	/// Acts only on the local player's panel. It moves the lobby button to a fixed spot, shows it
	/// with its BG child, and routes clicks to the exit popup. Each call adds one more click
	/// subscription.
	/// </summary>
	public void DisplayGiveupWeeklyDungeon()
	{
		if(localCharacter)
		{
			GameContext.tfLocalBankrupt = Util.FindChildTransform(transform, "btn_lobby");

			if(GameContext.tfLocalBankrupt != null)
			{
				Vector3 pos = GameContext.tfLocalBankrupt.localPosition;
				
				pos.x = -1185.0f;
				pos.y = 52;

				GameContext.tfLocalBankrupt.localPosition = pos;

				GameContext.tfLocalBankrupt.gameObject.SetActive(true);

				// ▲ 보이게 한다
				GameObject bg = GameContext.tfLocalBankrupt.Find("BG").gameObject; 
				if (bg != null)
					bg.gameObject.SetActive(true);

				UIEventListener.Get(GameContext.tfLocalBankrupt.gameObject).onClick += OnButtonClickedGiveup;
			}
		}
	}

	/// <summary>
	/// Blanks the panel by disabling every child widget, including inactive ones, except bg_frame
	/// and direct children of btn_lobby. It then re-enables the frame and rank sprites to show the
	/// exit rank.
	/// </summary>
	public void DisplayBankruptPlayer()
	{
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
		
		foreach(UIWidget widget in widgets)
		{
			if(widget.name == "bg_frame" || (widget.transform.parent != null && widget.transform.parent.name == "btn_lobby"))
			{
				continue;
			}

			widget.enabled = false;
		}

		currentTurn.SetActive(false);
		frame.enabled	= true;
		bgRank.enabled	= true;
		rank.enabled	= true;
		
		bgRank.spriteName	= "rank_x";
		rank.spriteName		= "rank_na_exit";
		
		honorBhv.gameObject.SetActive(false);

		// On the local panel, the lobby button leads to OnButtonClickedExit, which hides this
		// panel and asks the stage for the bankrupt reward.
		if(localCharacter)
		{
			GameContext.tfLocalBankrupt = Util.FindChildTransform(transform, "btn_lobby");

			if(GameContext.tfLocalBankrupt != null)
			{
				GameContext.tfLocalBankrupt.gameObject.SetActive(true);
				UIEventListener.Get(GameContext.tfLocalBankrupt.gameObject).onClick += OnButtonClickedExit;
			}
		}
	}

	public void DisplayBattleResult(bool isWin, int seq)
	{
	}

	public void OnButtonClickedGiveup(GameObject obj)
	{
		GameContext.localPlayer.ShowExitPopup();
	}

	public void OnButtonClickedExit(GameObject obj)
	{
		gameObject.SetActive(false);

		if(GameContext.gameStage != null)
		{
			GameContext.gameStage.ShowBankruptReward();
		}
	}

	/// <summary>
	/// Only sends the request. The visible autoplay state changes when SetAutoPlay is called.
	/// </summary>
	public void OnAutoPlayPressed()
	{
		CG_SetAutoPlayReq request 	= new CG_SetAutoPlayReq();
		request.SendPacket();
	}
    
    /// <summary>
    /// Groups spells by type: a repeated type raises its count instead of adding a row, so entries
    /// hold distinct types in first-seen order.
    /// </summary>
    public void AddEquipSpell(Spell spell)
	{
		if(!spell.IsEquipSpell())	return;
				
		bool alreadyExist = false;

		foreach(EquipSpellView each in mEquipSpells)
		{
			if(each.type == spell.mType)
			{
				alreadyExist = true;
				
				++each.count;

				break;
			}
		}
		
		if(!alreadyExist)
		{
			EquipSpellView view	= new EquipSpellView();

			view.type		= spell.mType;
			view.count		= 1;
			view.spellname	= spell.mSpellName;
			view.spr		= Spell.GetEquipSprName(spell.mType);
     
			mEquipSpells.Add(view);
		}
		
		UpdateEquipSpell();
	}

	/// <summary>
	/// Decrements the matching type and removes it at zero, which shifts later types into earlier
	/// slots. An unknown type changes nothing but still redraws.
	/// </summary>
	public void RemoveEquipSpell(Spell spell)
	{
		if(!spell.IsEquipSpell())	return;

		EquipSpellView itemPick = null;
		
		foreach(EquipSpellView each in mEquipSpells)
		{
			if(each.type == spell.mType)
			{
				itemPick = each;
				--itemPick.count;
				
				break;
			}
		}

		if(itemPick != null && itemPick.count == 0)
		{
			mEquipSpells.Remove(itemPick);
		}
		
		UpdateEquipSpell();
	}
 
	/// <summary>
	/// Filled slots end with the name visible, because it is enabled after the count branch. The
	/// count label appears only above 1; for example, two of a type shows 2.
	/// </summary>
	void UpdateEquipSpell()
	{
		for(int i=0; i<equipSpells.Length; i++)
		{
			if(i < mEquipSpells.Count)
			{
				equipSpells[i].spriteName = mEquipSpells[i].spr;
				equipSpellName[i].text = mEquipSpells[i].spellname;
				
				if(mEquipSpells[i].count > 1)
				{
					equipSpellCount[i].enabled = true;
					equipSpellCount[i].text = string.Format("{0}", mEquipSpells[i].count);
				}
				else
				{
					equipSpellCount[i].enabled = false;
					equipSpellName[i].enabled = false;
				}			
				
				equipSpells[i].enabled = true;
				equipSpellName[i].enabled = true;
			}
			else
			{
				equipSpells[i].enabled = false;
				equipSpellCount[i].enabled = false;
				equipSpellName[i].enabled = false;
			}
		}
	}

    /// <summary>
    /// Shows the owner's lord card for 1.5 s.
    /// </summary>
    public void OnPlayerInfoClicked()
    {
        if (mOwner != null)
        {
			if(mObjLordCard != null)
			{
				return;
			}

			mObjLordCard = Util.AddChildLocal(lordStatus, Resources.Load("card/LordCard") as GameObject);
            LordCardBhv lordCard = mObjLordCard.GetComponent<LordCardBhv>();
			lordCard.SetLordCard(mOwner.LordCard);
	
			Invoke("_HideLordCard", 1.5f);
        }
    }

	/// <summary>
	/// Plays the hand tweens out, holds for 1.5 s, then reverses them.
	/// </summary>
	IEnumerator PlayHandCard()
	{
		twHandPos.enabled	= true;
		twHandScale.enabled	= true;

		twHandPos.PlayForward();
		twHandScale.PlayForward();

		yield return new WaitForSeconds(1.5f);

		twHandPos.PlayReverse();
		twHandScale.PlayReverse();
	}

	/// <summary>
	/// Creates any missing mini card under the matching objHands slot, then fills the first
	/// handcards.Count slots and clears the rest. Cards past the fifth are not shown.
	/// </summary>
	public void InitHandCard(List<Card> handcards)
	{
		objHand.SetActive(true);

		StartCoroutine(PlayHandCard());

		for(int i=0; i<miniHandCards.Length; i++)
		{
			if(miniHandCards[i] == null)
			{
				GameObject miniCard = Util.AddChildLocal(objHands[i], Resources.Load("card/MiniCard") as GameObject);
				miniHandCards[i] = miniCard.GetComponent<MiniCardBhv>();
			}

			if(i < handcards.Count)
			{
				miniHandCards[i].SetCard(handcards[i]);
			}
			else
			{
				miniHandCards[i].SetCard(null);
			}
		}
	}

	/// <summary>
	/// Slots are kept packed, so a card with an OID already shown is met before any empty slot and
	/// is skipped. Otherwise the card goes into the first empty slot, and a full hand drops it.
	/// </summary>
	public void AddHandCard(Card addCard)
	{
		StartCoroutine(PlayHandCard());

		for(int i=0; i<miniHandCards.Length; i++)
		{
			if(miniHandCards[i].GetCard() != null)
			{
				if(miniHandCards[i].GetCard().OID == addCard.OID)
				{
					break;
				}
			}

			if(miniHandCards[i].GetCard() == null)
			{
				miniHandCards[i].SetCard(addCard);
				break;
			}
		}
	}

	/// <summary>
	/// Rebuilds the hand without cards whose OID matches the removed card, skipping slots whose
	/// GetOID() returns 999, and shifts the rest forward so the slots stay packed.
	/// </summary>
	public void RemoveHandCard(Card removeCard)
	{
		List<Card> cards = new List<Card>();

		for(int i=0; i<miniHandCards.Length; i++)
		{
			if(miniHandCards[i].GetOID() != 999)
			{
				if(miniHandCards[i].GetOID() != removeCard.OID)
				{
					cards.Add(miniHandCards[i].GetCard());
				}
			}
		}

		for(int i=0; i<miniHandCards.Length; i++)
		{
			if(i < cards.Count)
			{
				miniHandCards[i].SetCard(cards[i]);
			}
			else
			{
				miniHandCards[i].SetCard(null);
			}
		}
	}

	/// <summary>
	/// Observers cannot open these info popups, and a popup that is already open is not reopened.
	/// </summary>
	public void ShowTroopsInfo()
	{
		if(GameContext.IsObserver)
		{
			return;
		}

		if(troopsInfo.activeInHierarchy)
		{
			return;
		}

		troopsInfo.SetActive(true);
	}

	public void ShowBarracksInfo()
	{
		if(GameContext.IsObserver)
		{
			return;
		}

		if(barracksInfo.activeInHierarchy)
		{
			return;
		}

		barracksInfo.SetActive(true);
	}

	public void ShowArenaInfo()
	{
		if(GameContext.IsObserver)
		{
			return;
		}

		if(arenaInfo.activeInHierarchy || arena2Info.activeInHierarchy)
		{
			return;
		}

        // Arena defense uses the second arena panel.
        if (GameContext.isArenaDefense)
            arena2Info.SetActive(true);
        else arenaInfo.SetActive(true);
	}

	void _HideLordCard()
	{
		if(mObjLordCard != null)
		{
			Destroy(mObjLordCard);
			mObjLordCard = null;
		}
	}

	/// <summary>
	/// Hides the chat tutorial hint while a step is shown; HideTutorial restores it. FocusOtherGold
	/// and FocusGold share the money highlight. CloseUp and HideFocus only drive the scale tween
	/// and leave mTutorialStuff unchanged.
	/// </summary>
	public void ShowTutorial(int type)
	{
		if(tutorialChat != null)
		{
			tutorialChat.SetActive(false);
		}

		if(type == PlayerInfoTutorial_CloseUp)
		{
			if(twScale != null)
			{
				twScale.enabled = true;
				twScale.PlayForward();	
			}
		}
		else if(type == PlayerInfoTutorial_FocusOtherGold)
		{
			if(tutorialMoney != null)
			{
				tutorialMoney.SetActive(true);
				mTutorialStuff = tutorialMoney;
			}
		}
		else if(type == PlayerInfoTutorial_FocusGold)
		{
			if(tutorialMoney != null)
			{
				tutorialMoney.SetActive(true);
				mTutorialStuff = tutorialMoney;
			}
		}
		else if(type == PlayerInfoTutorial_FocusAsset)
		{
			if(tutorialAsset != null)
			{
				tutorialAsset.SetActive(true);
				mTutorialStuff = tutorialAsset;
			}
		}
		else if(type == PlayerInfoTutorial_FocusRank)
		{
			if(tutorialRank != null)
			{
				tutorialRank.SetActive(true);
				mTutorialStuff = tutorialRank;
			}
		}
		else if(type == PlayerInfoTutorial_Honor)
		{
			if(tutorialHonor != null)
			{
				tutorialHonor.SetActive(true);
				mTutorialStuff = tutorialHonor;
			}
		}
		else if(type == PlayerInfoTutorial_HideFocus)
		{
			if(twScale != null)
			{
				twScale.PlayReverse();
			}
		}
	}

	public void HideTutorial()
	{
		if(mTutorialStuff != null)
		{
			mTutorialStuff.SetActive(false);
			mTutorialStuff = null;
		}

		if(tutorialChat != null)
        { 
			tutorialChat.SetActive(true);
		}
	}

    /// <summary>
    /// The cast truncates each frame's milliseconds; for example, a 16.7 ms frame removes 16. Once
    /// mRemain goes negative, the timer closes. The chat refresh waits at least 0.5 s, or one
    /// frame's delta when frames are slower.
    /// </summary>
    void Update()
    {
		if(mRemain > 0)
		{
			mRemain -= (int)(Time.deltaTime * 1000);

			if(mRemain >= 0)
			{
				timerSpr.fillAmount = (float)mRemain / (float)mDuration;
			}
			else
			{
				CloseTimer(false);
			}
		}

		float interval = fInterval;

		if(Time.deltaTime > interval)
		{
			interval = Time.deltaTime;
		}

		// The frame that triggers a refresh does not add its own delta, so refreshes land slightly
		// more than an interval apart.
		if(fAccumulate >= interval)
		{
			UpdateChat();
			fAccumulate = 0;
		}
		else
		{
			fAccumulate += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Joins all messages with newlines, then removes only the first one older than 3 s. Several
	/// expired lines therefore leave one per refresh.
	/// </summary>
	void UpdateChat()
	{
		string labelText = string.Empty;
		
		foreach(CharTalkInfo each in m_talks)
		{
			if (labelText.Length == 0)
			{
				labelText += each.strMsg; 
			}
			else
			{
				labelText = labelText + "\n" + each.strMsg;
			}
		}

		if(chatLabel != null)
		{
			chatLabel.text = labelText;
		}
		
		ArrayList removedChats = new ArrayList();
		
		foreach(CharTalkInfo each in m_talks)
		{
			if(each.timeCreated + 3.0f < Time.time)
			{
				removedChats.Add(each);
				break;
			}
		}
		
		foreach(CharTalkInfo each in removedChats)
		{
			m_talks.Remove(each);
		}
		
		removedChats.Clear();
		
		// An empty list hides the bubble and, for non-observers, brings back the chat button.
		if(m_talks.Count == 0)
		{
			chatObject.SetActive(false);

			if(!GameContext.IsObserver && chatButtonObject != null)
			{
				chatButtonObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Loads the atlas from the general bundle, or from general_ingame for the Tribe race, waits
	/// for it, then assigns the atlas and sprite. A null request leaves the sprite unchanged.
	/// </summary>
	IEnumerator LoadPortrait(enRaceType race, string atlasName, string sprName, UISprite spr)
	{
		UIAtlas portraitAtlas = null;
		
		if(race != enRaceType.Tribe)
		{
			AssetBundles.AssetBundleLoadAssetOperation request	= AssetBundles.AssetBundleManager.LoadAssetAsync("general", atlasName, typeof(GameObject));
			
			if(request == null)	yield break;
			
			yield return StartCoroutine(request);
			
			portraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
		}
		else
		{
			AssetBundles.AssetBundleLoadAssetOperation request	= AssetBundles.AssetBundleManager.LoadAssetAsync("general_ingame", atlasName, typeof(GameObject));
			
			if(request == null)	yield break;
			
			yield return StartCoroutine(request);
			
			portraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
		}
		
		spr.atlas = portraitAtlas;	
		spr.spriteName = sprName;
	}
}
