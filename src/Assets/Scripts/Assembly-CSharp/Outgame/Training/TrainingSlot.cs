/*
 * Drives one training slot in the outgame UI. The player picks a card from a list popup, sees a
 * preview of the experience and level it would gain, confirms, and then watches a timed training
 * run until it ends and the card is taken back. SetSlot is the entry point. With an item, it
 * rebuilds the slot through Init, shows the card, and then either polls UpdateStatus once a second
 * for a card already in training or moves to the selected state. With null, it either plays the
 * success sequence or resets the slot. The three training flags and slotState decide what the slot
 * button, the train button and the glows do. The second slot stays locked until the attendance
 * streak reaches a target.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class TrainingSlot : MonoBehaviour
{
	/// <summary>
	/// Init turns each slot type into a fixed slot id (Slot1 is 1000, Slot2 is 1001), and the type
	/// also picks the slot's background and character prefab.
	/// </summary>
	public enum SlotType
	{
		Slot1 = 0,
		Slot2
	}
	
	/// <summary>
	/// SetFocus maps each state to which of expGlow and btnGlow is lit. CardListOpened and Confirm
	/// light the same glow.
	/// </summary>
	public enum SlotState
	{
		Idle = 0,
		CardListOpened,	
		CardSelected,
		Confirm,
	}

	public TrainingListPopup cardListPopup;
	public TrainingConfirm confirmPopup;	
	
	public CardBehaviour genCard;
	public GameObject objCardDock;
    public SlotType slotType;
	public GameObject sourceEff;
	public GameObject selectEff;	
	
    public UIButton btnSlot;
    public UIButton btnTrain;
	public UISprite sprCurrentExp;
	public UISprite sprExpectedExp;
	public UILabel lbExpectedLv;
	public UILabel lbTrainButton;
	
	public GameObject lockObj;
	public GameObject slotObj;		
	
	public GameObject objMessage;	
	public UILabel lbComplete;
	public UILabel lbAttend;
	public UILabel lbAttendDesc;
	
	public UISprite attUpAmount;
	public UISprite defUpAmount;
	public GameObject levelupEff;
	public GameObject gaugeEff;
	public GameObject levelEff;
	public GameObject attEff;
	public GameObject defEff;
	
	private GameObject objChar;
	private GameObject objSlotBG;
	private TrainingStatus trainingStatus;
    private InventoryItem mInvItem;
    private ushort mSlotId;
	
    /// <summary>
    /// bTrainDoing is true while a card in training is being polled, bTrainDone is set once its end
    /// time has passed, and bUnTrainDone is set once the untraining request has gone out, so a
    /// second tap sends nothing. Init clears all three.
    /// </summary>
    private bool bTrainDoing;
	private bool bTrainDone;
	private bool bUnTrainDone;
	private List<CardLevelup> targetLevups = new List<CardLevelup>();
    private int expectedLv;
    private int expectedExp;
	private int expectedPrice;

    private TweenAlpha ta;
	private TweenPosition tp;
	private TweenScale ts;
	/// <summary>
	/// In SuccessEffect_Coroutine these prefixes are joined with the stat gain to form a sprite
	/// name.
	/// </summary>
	private string attUpPrefix = "no_upgrade_r";
	private string defUpPrefix = "no_upgrade_b";

	public SlotState slotState;
	public GameObject extraReward;
	public GameObject expGlow;
	public GameObject btnGlow;
	public GameObject[] objSteps;
	public bool userExperience = false;
	
    /// <summary>
    /// Resets the slot to empty. It hides the card widgets, destroys the spawned character and
    /// status objects, drops the item, rewinds the dock tweens, sets the slot id and clears the
    /// flags, gauges and messages. It leaves the background alone, so callers that need one follow
    /// with LoadBG.
    /// </summary>
    public void Init()
    {        
		if(genCard != null)
		{
			genCard.ActivateWidgets(false);
		}

		if(objChar != null)
		{
			Destroy(objChar);
		}

        if(trainingStatus != null)
		{
			Destroy(trainingStatus.gameObject);
		}
		
		mInvItem = null;
		
		// The tweens are the ones cached by an earlier SetSlot. Before the first SetSlot they are
		// null and nothing is rewound.
		ResetTween();
		
		if(slotType == SlotType.Slot1)
		{
			mSlotId = 1000;
		}
		else if(slotType == SlotType.Slot2)
		{
			mSlotId = 1001;
		}

		bTrainDoing = false;
		bTrainDone = false;
		bUnTrainDone = false;
		btnSlot.enabled = true;
		btnTrain.gameObject.SetActive(true);
		sprCurrentExp.fillAmount = 0;
		sprExpectedExp.fillAmount = 0;
		lbExpectedLv.text = "-";
		lbTrainButton.text = Localization.Get("oui_training_btn_start");
		
		objMessage.SetActive(false);
		lbComplete.gameObject.SetActive(false);
		
		if(lbAttend != null)
		{
			lbAttend.gameObject.SetActive(false);
		}
		if(lbAttendDesc != null)
		{
			lbAttendDesc.gameObject.SetActive(false);
		}	
		
		slotState = SlotState.Idle;
		SetFocus();	
		
		SetSelectEffect(true);
		
		NGUITools.SetActive(extraReward, false);		
	}

	public InventoryItem GetItem()
	{
		return mInvItem;
	}

	/// <summary>
	/// Reads mInvItem directly, so an item must be set before this is used.
	/// </summary>
	public long ItemUID
	{
        get { return mInvItem.nUid; }
	}

    public ushort SlotID
    {
        get { return mSlotId; }
    }

	/// <summary>
	/// Inserts group separators, so 12500 becomes "12,500". With the custom "#,###" format a price
	/// of 0 becomes an empty string.
	/// </summary>
	public string ExpectedPrice
	{
		get {
			return string.Format("{0:#,###}", expectedPrice);
		}
	}
	
	/// <summary>
	/// Closes the topmost open popup, the confirm popup first and then the card list. Returns true
	/// when it used the back press and false when nothing was open.
	/// </summary>
	public bool OnBackButtonPressed()
	{
		if(confirmPopup.gameObject.activeInHierarchy)
		{
			confirmPopup.OnCancelPressed();
			return true;
		}

		if(cardListPopup.gameObject.activeInHierarchy)
		{
			cardListPopup.gameObject.SetActive(false);
			return true;
		}		
		
		return false;
	}
	
    public void SetSlot(InventoryItem item)
    {
		if(item == null)
		{
			// After training has finished, a null item plays the success animation. That coroutine
			// ends with Init and LoadBG on its own.
			if(bTrainDone && mInvItem != null)
			{
				StartCoroutine(SuccessEffect_Coroutine());
			}
			else
			{
				Init();
		
				LoadBG();
			}
			
			return;
		}
		
		// When a new card replaces an existing selection, the old card goes back to the list popup
		// before Init clears mInvItem.
		if(mInvItem != null)
		{
			cardListPopup.AddCard(mInvItem);
		}
				
		Init();
		
		mInvItem = item;

		// The card view is created only once and then reused; Init only turns its widgets off.
		if(genCard == null)
		{
            GameObject objgen = Util.AddChildLocal(objCardDock, Resources.Load("card/Card") as  GameObject);
            genCard = objgen.GetComponent<CardBehaviour>();
		}
 
        genCard.ActivateWidgets(true);
		genCard.SetCard(item, true);
		
		SetSelectEffect(false);

		ta = objCardDock.GetComponent<TweenAlpha>();
		tp = objCardDock.GetComponent<TweenPosition>();
		ts = objCardDock.GetComponent<TweenScale>();		
        
		// A card already in training has its buttons locked and UpdateStatus repeated every
		// second, with the first call made at once.
		if(ItemInfo.IsTrainingCard(item.nSlotId))
		{
            btnSlot.enabled = false;
		    btnTrain.gameObject.SetActive(false);

			bTrainDoing = true;
			InvokeRepeating("UpdateStatus", 0.0f, 1.0f);
			
		}
		else
		{
			slotState = SlotState.CardSelected;			
			SetFocus();			
		}			
        // A card in training takes the second branch of UpdateInfo, which ignores this argument
        // and uses the item's own nTrainType. A fresh selection previews training type 0.
        UpdateInfo(0);

		LoadBG();
	}
	
	/// <summary>
	/// Destroying the background here lets the next LoadBG create it again.
	/// </summary>
	private void OnDisable()
	{
		if(objSlotBG != null)
		{
			Destroy(objSlotBG);
		}
	}
	
	private void LoadBG()
    {		
		string strBG = string.Empty;
		if(slotType == SlotType.Slot1)
        	strBG = "slot1_bg";
		else if(slotType == SlotType.Slot2)
		{
			// Slot 2 opens once ContinuousAttend reaches TrainTargetAttend, or when it already
			// holds a card.
			if(AccountSystem.User.ContinuousAttend >= AccountSystem.User.TrainTargetAttend || mInvItem != null)
			{
				strBG = "slot2_bg";
				
				NGUITools.SetActive(slotObj, true);
				NGUITools.SetActive(lockObj, false);
			}
			else
			{
				strBG = "slot2_d_bg";
				
				SetEmptyAttendSlot();

				NGUITools.SetActive(slotObj, false);
				NGUITools.SetActive(lockObj, true);
			}
			
			// An existing background is kept if its name matches the wanted prefab name. Otherwise
			// it is destroyed so that it is loaded again below. Slot 1 keeps its background until
			// OnDisable.
			if(objSlotBG != null && objSlotBG.name != strBG)
			{
				Destroy(objSlotBG);
				objSlotBG = null;			
			}
		}

		if(objSlotBG == null)
		{			
	        LoadBG(strBG);
		}
    }

	void SetEmptyAttendSlot()
	{
		objMessage.SetActive(true);
		// The count shown is the number of attendance days still missing. For example, a target of
		// 7 with a streak of 5 shows 2.
		lbAttend.text = string.Format(Localization.Get("oui_training_attend"), AccountSystem.User.TrainTargetAttend - AccountSystem.User.ContinuousAttend);
		lbAttend.gameObject.SetActive(true);
		lbAttendDesc.gameObject.SetActive(true);
		
		SetSelectEffect(false);
		btnSlot.enabled = false;
		btnTrain.gameObject.SetActive(false);
	}	
	
	/// <summary>
	/// Adds the training exp to the card's exp, then walks the level-up steps and subtracts each
	/// step it can pay for. For example, exp 30 plus 100 gives 130. With steps of 50, 80 and 120,
	/// it pays 50 (level +1, 80 left), pays 80 (level +2, 0 left) and stops at 120, which becomes
	/// lastlevup. If every step is paid, lastlevup stays null and both gauges keep their old fill.
	/// </summary>
	public void UpdateInfo(ushort trainingType)
    {
        if (mInvItem == null) return;
			
		if(bTrainDoing == false && bTrainDone == false)
		{
			int levup = 0;
			int exp = mInvItem.nItemExp;

			expectedPrice = TrainingTable.GetPrice(mInvItem.cardInfo.grade, trainingType);

			exp += TrainingTable.GetExp(mInvItem.cardInfo.grade, trainingType);
			targetLevups = CardTable.GetCardLevupList(mInvItem);

			CardLevelup lastlevup = null;
			
			foreach(CardLevelup levupInfo in targetLevups)
			{
				if(exp >= levupInfo.levup_exp)
				{
					levup++;
					exp -= levupInfo.levup_exp;
				}
				else
				{
					lastlevup = levupInfo;
					break;
				}
			}
			
			// When a level is gained, the current gauge empties because the old exp belongs to a
			// level already passed. When no level is gained, both gauges are fractions of the same
			// unreached step.
			if(levup > 0 && lastlevup != null)
			{
				sprCurrentExp.fillAmount = 0;
				sprExpectedExp.fillAmount = (float)exp/lastlevup.levup_exp;
			}
			else if(lastlevup != null)
            {
                sprCurrentExp.fillAmount = (float)mInvItem.nItemExp/lastlevup.levup_exp;
                sprExpectedExp.fillAmount = (float)exp/lastlevup.levup_exp;
			}	
			
			// The level is capped at 4 and shown as "M".
			expectedLv = mInvItem.nItemLev + levup > 4 ? 4 : mInvItem.nItemLev + levup;
			expectedExp = exp;			
			
			if(expectedLv == 4)
			{
				lbExpectedLv.text = "M";
			}
			else
			{
				lbExpectedLv.text = expectedLv.ToString();
			}
		}
		else
		{
			int levup = 0;
			int exp = mInvItem.nItemExp;
			
			expectedPrice = TrainingTable.GetPrice(mInvItem.cardInfo.grade, mInvItem.nTrainType);

			exp += TrainingTable.GetExp(mInvItem.cardInfo.grade, mInvItem.nTrainType);
			targetLevups = CardTable.GetCardLevupList(mInvItem);
			
			CardLevelup lastlevup = null;
			
			foreach(CardLevelup levupInfo in targetLevups)
			{
				if(exp >= levupInfo.levup_exp)
				{
					levup++;
					exp -= levupInfo.levup_exp;
				}
				else
				{
					lastlevup = levupInfo;
					break;
				}
			}
			
			if(levup > 0 && lastlevup != null)
			{
				sprCurrentExp.fillAmount = 0;
				sprExpectedExp.fillAmount = (float)exp/lastlevup.levup_exp;
			}
			else if(lastlevup != null)
            {
                sprCurrentExp.fillAmount = (float)mInvItem.nItemExp/lastlevup.levup_exp;
                sprExpectedExp.fillAmount = (float)exp/lastlevup.levup_exp;
			}	
			
			expectedLv = mInvItem.nItemLev + levup > 4 ? 4 : mInvItem.nItemLev + levup;
			expectedExp = exp;			
			
			if(expectedLv == 4)
			{
				lbExpectedLv.text = "M";
			}
			else
			{
				lbExpectedLv.text = expectedLv.ToString();
			}			
		}		
	}

	/// <summary>
	/// Runs once a second from InvokeRepeating. The rate from TrainRemainRate picks a step marker:
	/// for example, 5 steps at rate 60 gives 5*60/100-1 = 2, and small rates clamp to 0.
	/// </summary>
	private void UpdateStatus()
	{
		if(bTrainDoing)
		{
			DateTime endTime = mInvItem.TrainEndTime;
			int rate = ItemInfo.TrainRemainRate(mInvItem.nTrainType, endTime);
			int stepCount = objSteps.Length * rate / 100 - 1;

			if(stepCount < 0)
			{
				stepCount = 0;
			}
			
			// A training type that is not a multiple of 100 shows the extra reward marker.
			if(mInvItem.nTrainType%100 != 0)
			{
				NGUITools.SetActive(extraReward, true);
			}				

			// The first poll creates the character and the status panel. Later polls move them to
			// the current step.
			if(objChar == null)			
			{
				if(slotType == SlotType.Slot1)
				{
					objChar = Util.AddChildLocal(objSteps[stepCount], Resources.Load("OutgameUI/training/training_char1") as GameObject);
				}
				else
				{
					objChar = Util.AddChildLocal(objSteps[stepCount], Resources.Load("OutgameUI/training/training_char2") as GameObject);
				}

				GameObject statusObj = Util.AddChildLocal(gameObject, Resources.Load("OutgameUI/training/training_status") as GameObject);
				trainingStatus = statusObj.GetComponent<TrainingStatus>();
				trainingStatus.transform.position = objSteps[stepCount].transform.position;
			}
			else
			{		
				objChar.transform.SetParent(objSteps[stepCount].transform);				
				objChar.transform.localPosition = Vector3.zero;
				objChar.transform.localScale = Vector3.one;
				trainingStatus.transform.position = objSteps[stepCount].transform.position;
			}

			// More than an hour left shows hours:minutes, so 2h05m shows "2:05". Less than that
			// shows minutes:seconds. Once the end time passes, the slot is marked complete and
			// polling stops.
			if((endTime - DateTime.UtcNow).TotalHours > 1)
			{
				trainingStatus.lbDesc.text = string.Format("{0}\n{1}:{2:D2}", Localization.Get("oui_training_doing"), (endTime - DateTime.UtcNow).Hours, (endTime - DateTime.UtcNow).Minutes);
			}
			else if((endTime - DateTime.UtcNow).TotalSeconds > 0)
			{
				trainingStatus.lbDesc.text = string.Format("{0}\n{1}:{2:D2}", Localization.Get("oui_training_doing"), (endTime - DateTime.UtcNow).Minutes, (endTime - DateTime.UtcNow).Seconds);
			}
			else
			{
				SetCompleteTraining();
				CancelInvoke("UpdateStatus");
			}
		}
	}
	
	/// <summary>
	/// Plays the dock tweens cached by SetSlot; any that are still null are skipped.
	/// </summary>
	public void ActiveTween()
	{
		if(ta != null) 
		{
			ta.enabled = true;
			ta.PlayForward();	
		}
		
		if(tp != null)
		{
			tp.enabled = true;
			tp.PlayForward();
		}

		if(ts != null) 
		{
			ts.enabled = true;
			ts.PlayForward();	
		}
	}
	
	public void ResetTween()
	{
		if(ta != null) 
		{
			ta.ResetToBeginning();
		}
		
		if(tp != null) 
		{
			tp.ResetToBeginning();
		}

		if(ts != null) 
		{
			ts.ResetToBeginning();
		}
	}
	
	public void SetSelectEffect(bool flag)
	{
		selectEff.SetActive(flag);
	}	
	
	public void SetFocus()
	{
		switch(slotState)
		{
		case SlotState.Idle:
			expGlow.SetActive(false);
			btnGlow.SetActive(false);
			break;
		case SlotState.CardListOpened:
			expGlow.SetActive(true);
			btnGlow.SetActive(false);			
			break;
		case SlotState.CardSelected:
			expGlow.SetActive(false);
			btnGlow.SetActive(true);			
			break;
		case SlotState.Confirm:
			expGlow.SetActive(true);
			btnGlow.SetActive(false);			
			break;
		}
	}
	
	/// <summary>
	/// The slot returns to Idle when it is empty or its card is training or trained; otherwise it
	/// returns to CardSelected, which lights the train button.
	/// </summary>
	public void OnCardListClosed()
	{
		if(mInvItem == null || bTrainDoing || bTrainDone)
		{
			slotState = SlotState.Idle;
		}
		else
		{
			slotState = SlotState.CardSelected;
		}
		
		SetFocus();
	}
	
    public void OnSelectSlot()        // 트레이닝 카드가 없을 때 카드 선택 팝업이 나온다.
    {
		SetSelectEffect(false);
		
		// The first tap after completion sends the untraining request and disables the slot
		// button. The slot itself is not cleared here.
		if(bTrainDone && bUnTrainDone == false)
		{
			CG_GenCardUnTrainingReq packet = new CG_GenCardUnTrainingReq();
			packet.nUid = mInvItem.nUid;
			packet.SendPacket();
			bUnTrainDone = true;
			btnSlot.enabled = false;
			return;
		}
		
		if(mInvItem == null)
		{
			if(cardListPopup.gameObject.activeInHierarchy)
			{
				return;
			}

	        List<InventoryItem> usingSlots = new List<InventoryItem>();
			
			// An empty result shows a notice instead of opening the list.
			usingSlots = AccountSystem.User.GetInventoryNoMaxCards(false, 0);
			
	        if (usingSlots.Count == 0)
	        {
	            LobbyStage.Instance.ShowNotiPopup("oui_training_notarget");
	            return;
	        }
			
			cardListPopup.gameObject.SetActive(true);
			cardListPopup.SetCards(usingSlots, this);
			slotState = SlotState.CardListOpened;
			
			SetFocus();			
		}
		else
		{
			// Tapping a slot that holds an untrained card returns the card to the list.
			// SetSlot(null) then runs Init and LoadBG, because bTrainDone is false.
			cardListPopup.AddCard(mInvItem);
			cardListPopup.gameObject.SetActive(false);			
			SetSlot(null);		
			slotState = SlotState.Idle;
			
			SetFocus();
		}
	}

	public void OnTrainBtnPressed()
	{
		// A card that is training or trained cannot be sent to the confirm popup again.
		if(bTrainDoing || bTrainDone)
		{
			return;
		}

        if (mInvItem != null)
		{
			confirmPopup.ShowConfirm(this);
			slotState = SlotState.Confirm;
			SetFocus();			
		}
	}
	
	/// <summary>
	/// Turns the slot button back on, so the next tap in OnSelectSlot sends the untraining request.
	/// </summary>
	private void SetCompleteTraining()
	{
		objMessage.SetActive(true);
		lbComplete.gameObject.SetActive(true);
		trainingStatus.lbDesc.text = Localization.Get("oui_training_done");
		bTrainDoing = false;
		bTrainDone = true;
		btnSlot.enabled = true;
		SetSelectEffect(true);
	}
	
	private void ShowAttendAlert()
	{
		objMessage.SetActive(true);
		lbAttend.gameObject.SetActive(true);
		lbAttendDesc.gameObject.SetActive(true);
		lbAttend.text = string.Empty;
	}	
	
	IEnumerator SuccessEffect_Coroutine()
	{
		SetSelectEffect(false);
		
		float currentRatio = sprCurrentExp.fillAmount;
		float destRatio = sprExpectedExp.fillAmount;

		// expectedLv comes from the last UpdateInfo, while mInvItem still holds the card's old
		// level, so this is the number of levels gained.
		int lev = expectedLv - mInvItem.nItemLev;
		
		if(lev == 0)
		{
			yield return StartCoroutine(UpgradeEffect_Coroutine(currentRatio, destRatio));
		}
		else
		{
			levelEff.SetActive(false);
			gaugeEff.SetActive(false);
			if(attEff.activeInHierarchy) attEff.SetActive(false);
			if(defEff.activeInHierarchy) defEff.SetActive(false);
			if(attUpAmount.enabled) attUpAmount.gameObject.SetActive(false);
			if(defUpAmount.enabled) defUpAmount.gameObject.SetActive(false);
			
			// The card view is refreshed from the inventory copy of the same uid. Comparing ST and
			// HP before and after decides which stat effects play.
			InventoryItem newInvItem = AccountSystem.User.GetInventoryGenCardItem(mInvItem.nUid);
			float prevAtt = genCard.GetST();
			float prevDef = genCard.GetHP();
			genCard.SetCard(newInvItem, true);
			
			if(prevAtt != genCard.GetST()) {attEff.SetActive(true);}
			if(prevDef != genCard.GetHP()) {defEff.SetActive(true);}
			levelEff.SetActive(true);
			if(SceneSingleton<MetaGameAudioController>.Instance != null)
				SceneSingleton<MetaGameAudioController>.Instance.CardLevupLev();
			SetEffectRQ(levelEff);
			
			gaugeEff.SetActive(true);
			levelupEff.SetActive(true);
			SetEffectRQ(levelupEff);
			
			if(SceneSingleton<MetaGameAudioController>.Instance != null)
				SceneSingleton<MetaGameAudioController>.Instance.CardLevupExp();

			yield return StartCoroutine(UpgradeEffect_Coroutine(currentRatio, destRatio));
			yield return new WaitForSeconds(1.5f);
			attUpAmount.gameObject.SetActive(true);
			// The gain is added to the prefix, so an attack rise of 3 uses the sprite
			// "no_upgrade_r3".
			attUpAmount.spriteName = string.Format(attUpPrefix+"{0}", genCard.GetST()-prevAtt);
			attUpAmount.GetComponent<TweenAlpha>().ResetToBeginning();
			attUpAmount.GetComponent<TweenPosition>().ResetToBeginning();
			attUpAmount.GetComponent<TweenAlpha>().PlayForward();
			attUpAmount.GetComponent<TweenPosition>().PlayForward();
			defUpAmount.gameObject.SetActive(true);
			defUpAmount.spriteName = string.Format(defUpPrefix+"{0}", genCard.GetHP()-prevDef);
			defUpAmount.GetComponent<TweenAlpha>().ResetToBeginning();
			defUpAmount.GetComponent<TweenPosition>().ResetToBeginning();
			defUpAmount.GetComponent<TweenAlpha>().PlayForward();
			defUpAmount.GetComponent<TweenPosition>().PlayForward();
		}
		
		LobbyStage.Instance.trainingController.ShowReward();
		
		yield return new WaitForSeconds(1.0f);
		levelupEff.SetActive(false);
		gaugeEff.SetActive(false);
		levelEff.SetActive(false);
		
		yield return new WaitForSeconds(2.0f);
		attUpAmount.gameObject.SetActive(false);
		defUpAmount.gameObject.SetActive(false);		
		// The sequence ends by putting the slot back in its empty state and reloading the
		// background.
		Init();
		
		LoadBG();
	}

	/// <summary>
	/// Fills the current gauge over about one second, because the elapsed time is used directly as
	/// the lerp factor. Mathf.Lerp clamps that factor, so a last frame that overshoots still lands
	/// exactly on the target.
	/// </summary>
	IEnumerator UpgradeEffect_Coroutine(float from, float to)
    {
		float accumTime = 0f;
		
		while(accumTime < 1.0f)
		{
			accumTime += Time.deltaTime;
			float t = accumTime;
			float currentAmount = Mathf.Lerp(from, to, t);
			
			sprCurrentExp.fillAmount = currentAmount;
			
			yield return 0;
		}
	}

	/// <summary>
	/// Sets render queue 4500 on every particle renderer under the object. Reading .material gives
	/// each renderer its own material instance.
	/// </summary>
	void SetEffectRQ(GameObject obj)
	{
		ParticleSystem[] pss = obj.GetComponentsInChildren<ParticleSystem>();
			
		foreach(ParticleSystem ps in pss)
		{
			ps.GetComponent<Renderer>().material.renderQueue = 4500;				
		}
	}
	
	private void LoadBG(string strBG)
	{	
		// The SD bundle loads backgrounds from the "training/sd/" folder; other bundles use
		// "training/".
		if(MainConfig.BUNDLE_TYPE == RollBundle.SD)
		{
			objSlotBG = Util.AddChildLocal(gameObject,Resources.Load<GameObject>(string.Format("training/sd/{0}",strBG)));
		}
		else
		{
			objSlotBG = Util.AddChildLocal(gameObject,Resources.Load<GameObject>(string.Format("training/{0}",strBG)));
		}
	}
}
