/*
 * Runs the training screen: it slides in, shows two training slots filled from the user's training
 * cards, and keeps the currency and ticket ("peach") counters current. On enable it sets the lobby
 * state, plays the entry tween, and calls Reload and Refresh. The tween's finish callback then
 * either hides the main lobby or, after SetDefaultState has reversed the tween, deactivates this
 * object. A reward stored by SetReward is shown later by ShowReward through a delayed coroutine.
 * Every frame, while the ticket count is below five, the countdown label is refreshed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrainingController : MonoBehaviour, ILobbyControl
{
	public TrainingListPopup cardListPopup;
	public TrainingSlot slot1;
	public TrainingSlot slot2;
	public GameObject objRoof;
	public TweenScale tsHelpPopup;

	TweenPosition tp;

	private ushort rewardType;
	private int rewardValue;

	public UILabel remainPeach;
	public UILabel moneyAmount;
	public UILabel cashAmount;
	public UILabel friendshipAmount;
	public UISprite[] peaches;

	public UILabel currentState;

	private bool isPeachFull;
	private TimeSpan lastPeachTime;
	private int peachCount;
	private float accumtime;

    /// <summary>
    /// Tells OnTweenFinished which way the tween ran. It is true after OnEnable or Start plays the
    /// tween forward, and false after SetDefaultState plays it backward.
    /// </summary>
    private bool toActive = true;

	void Awake() {
		tp = GetComponent<TweenPosition>();
	}

	void OnEnable() {
		LobbyStage.SetState(LobbyState.Lobby_Training);

        // Shown for the duration of the slide and hidden again in OnTweenFinished.
        NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, true);

        toActive = true;
		tp.PlayForward();

		Reload();
		Refresh();

        if (SceneSingleton<MetaGameAudioController>.Instance != null)
        {
            SceneSingleton<MetaGameAudioController>.Instance.PageDown();
        }

		LobbyStage.Instance.MoveToMonthlySalePage(MonthlySaleType.Type2, 20f, 1f);
		AppSingleton<AccountSystem>.Instance.RequestPlacement("EnterTraining");
	}

	void OnDisable() {
		// The "training" bundle is released whenever the screen is disabled, including after the
		// exit tween turns the object off.
		AssetBundles.AssetBundleManager.UnloadAssetBundle("training");
	}

	void Start() {
        toActive = true;
		tp.PlayForward();
	}

    public void SetDefaultState()
    {
        toActive = false;

        if (tp != null)
        {
            tp.PlayReverse();
        }

        if (SceneSingleton<MetaGameAudioController>.Instance != null)
        {
            SceneSingleton<MetaGameAudioController>.Instance.PageUp();
        }
    }

	public void OnHelpCloseBtnPressed() {
		tsHelpPopup.PlayReverse();
	}

	public void OnHelpButtonPressed() {
		if(!tsHelpPopup.enabled) tsHelpPopup.enabled = true;
		tsHelpPopup.PlayForward();
	}

	/// <summary>
	/// A slot that handles the back press (returns true) consumes it, so slot1 is asked before
	/// slot2. Only when neither slot handles it does the roof come back and control return to the
	/// main lobby.
	/// </summary>
	public void OnBackButtonPressed()
	{
		// 슬롯선택 취소
		if (slot1.OnBackButtonPressed()) {
			return;
		}

		if (slot2.OnBackButtonPressed()) {
			return;
		}

		objRoof.SetActive(true);

		LobbyStage.SetMainActive(true, this);
	}

	public void OnTweenFinished()
	{
		// After the forward slide the lobby main view is hidden. After the reverse slide this
		// object is turned off, which triggers OnDisable.
		if (toActive) {
			LobbyStage.SetMainActive(false, null);
			
			AppSingleton<AccountSystem>.Instance.TrackUserFunnel("EnterTraining");
			if(CameraResolution.Instance.isDefaultResolution) objRoof.SetActive(false);
            else objRoof.SetActive(true); 
		}
		else {
			gameObject.SetActive(false);
		}

        NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, false);
	}

	/// <summary>
	/// Only the first card with slot id 1000 goes to slot1, and only the first with id 1001 goes to
	/// slot2. Later duplicates and other ids are ignored. A slot with no matching card is cleared
	/// with null.
	/// </summary>
	public void Reload() {
		if (cardListPopup.gameObject.activeInHierarchy)
			cardListPopup.gameObject.SetActive(false);

		List<InventoryItem> cardList = AccountSystem.User.GetTrainingCards();

		bool slot1Flag = false;
		bool slot2Flag = false;

		foreach (InventoryItem item in cardList) {
			if (!slot1Flag && item.nSlotId == 1000) {
				slot1.SetSlot(item);
				slot1Flag = true;
			}
			else if (!slot2Flag && item.nSlotId == 1001) {
				slot2.SetSlot(item);
				slot2Flag = true;
			}
		}

		if (!slot1Flag) slot1.SetSlot(null);
		if (!slot2Flag) slot2.SetSlot(null);

		Refresh();
	}

	public void SetReward(ushort nRewardType, int nRewardValue) {
		rewardType = nRewardType;
		rewardValue = nRewardValue;
	}

	public void ShowReward() {
		// A reward type of 0 means no reward is pending, which is the state ClearReward leaves.
		if (rewardType > 0) {
			StartCoroutine(LoadResult(rewardType));
		}
	}

	public void ClearReward() {
		rewardType = 0;
		rewardValue = 0;
	}

	public void OnCardListClosePressed() {
		
		cardListPopup.gameObject.SetActive(false);

		slot1.OnCardListClosed();
		slot2.OnCardListClosed();
	}

	/// <summary>
	/// After a one-second wait, picks localization keys from the type. For example, 200 gives the
	/// description key "oui_training_result_treasure" and the item key
	/// "oui_training_result_treasure_coin". rewardValue is read only after the wait, so changes
	/// made in that second are what gets shown. The slot select effects are switched off for three
	/// seconds while the result is on screen.
	/// </summary>
	IEnumerator LoadResult(int nType) {
		yield return new WaitForSeconds(1);

		string prefix = "oui_training_{0}";
		string strResult = string.Empty;
		string resultDesc = string.Empty;
		string resultItem = string.Empty;

		if (nType == 200)  // trainning coin
		{
			strResult = "result_treasure";
			resultDesc = string.Format(prefix, strResult);
			resultItem = resultDesc + "_coin";
		}
		else if (nType == 300) // trainning gold
		{
			strResult = "result_treasure";
			resultDesc = string.Format(prefix, strResult);
			resultItem = resultDesc + "_gold";
		}
		else if (nType == 500)  // trainning cash
		{
			strResult = "result_fame";
			resultDesc = string.Format(prefix, strResult);
			resultItem = resultDesc + "_royalseal";
		}
		else if (nType == 100) // trainning card
		{
			strResult = "result_talent";
			resultDesc = string.Format(prefix, strResult);
			resultItem = resultDesc + "_cardpack";
		}

		GameObject obj = null;

		// The SD bundle type loads the result prefab from the "training/sd" folder instead of
		// "training".
		if (MainConfig.BUNDLE_TYPE == RollBundle.SD)
		{
			obj = Util.AddChildLocal(gameObject, Resources.Load<GameObject>(string.Format("training/sd/{0}", strResult)));
		}
		else 
		{
			obj = Util.AddChildLocal(gameObject, Resources.Load<GameObject>(string.Format("training/{0}", strResult)));
		}

		GameObject infoObj = Util.AddChildLocal(obj, Resources.Load("OutgameUI/training/TrainingInfo", typeof(GameObject)) as GameObject);
		infoObj.GetComponent<TrainingResult>().SetRewardInfo(Localization.Get(resultDesc), string.Format(Localization.Get(resultItem), rewardValue), nType);
		slot1.SetSelectEffect(false);
		slot2.SetSelectEffect(false);
		yield return new WaitForSeconds(3);
		slot1.SetSelectEffect(true);
		slot2.SetSelectEffect(true);
	}

	public void Refresh() {
		UpdateCurrency();
		UpdatePeach();
	}

	public void UpdateCurrency()
    {
        moneyAmount.text = string.Format("{0:#,##0}", AccountSystem.User.Coin);
		cashAmount.text = string.Format("{0:#,##0}", AccountSystem.User.CashAll); 
        friendshipAmount.text = string.Format("{0:#,##0}", AccountSystem.User.Friendship);
    }

    public void UpdatePeach()
    {
			peachCount = AppSingleton<AccountSystem>.Instance.GetTicketCount();
			lastPeachTime = AppSingleton<AccountSystem>.Instance.GetTicketTime();
		
			// At five or more tickets, the countdown is hidden and UpdatePeachTime stops updating
			// it.
			if (peachCount >= 5) {
				isPeachFull = true;
				remainPeach.enabled = false;
			}
			else {
				isPeachFull = false;
				remainPeach.enabled = true;
			}

			// For example, with 7 tickets all five icons are shown and the label reads "+2". With
			// 3 tickets, three icons are shown and the label keeps the countdown.
			int maxCount = Math.Min(5, peachCount);
			for (int i = 0 ; i < 5 ; i++) {
				if (i < maxCount) {
					peaches[i].enabled = true;
				}
				else {
					peaches[i].enabled = false;
				}
			}
			if (peachCount > 5) {
				int remain = peachCount - 5;
				remainPeach.enabled = true;
				remainPeach.text = string.Format("+{0}", remain);
			}
	}

	void Update() {
		UpdatePeachTime();
	}

	void UpdatePeachTime() {
		if (!isPeachFull) {
			accumtime += Time.deltaTime;

			float leftTime = AppSingleton<AccountSystem>.Instance.GetTicketRemainTime();
			// For example, 125.4 seconds left gives min 2 and sec 5, shown as "02:05". Negative
			// values are clamped to "00:00".
			int min = Mathf.FloorToInt(leftTime/60);
			int sec = Mathf.RoundToInt(leftTime%60);
			if (min < 0) min = 0;
			if (sec < 0) sec = 0;
			
			remainPeach.text = string.Format("{0:D2}:{1:D2}", min, sec);
			if(leftTime < 0 && peachCount < 5 && !AppSingleton<AccountSystem>.Instance.ticketReqSent)
			{
				accumtime = 0;
			} 
		}
	}

	public void OnCashPlusBtnPressed() {
		LobbyStage.Instance.MoveToShop(3);
	}

	public void OnGoldPlusBtnPressed() {
		LobbyStage.Instance.MoveToShop(1);
	}

	public void OnPeachPlusBtnPressed() {
		LobbyStage.Instance.MoveToShop(2);
	}
}
