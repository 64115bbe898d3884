/*
 * Drives the weekly dungeon lobby page, where the map shown depends on the weekday and the reward
 * depends on the weekday and the player's league. OnEnable loads one map prefab per weekday, reads
 * today's UTC weekday, the daily clear count and the user's league, and then calls
 * ShowDungeonState. ShowDungeonState looks up the table row, fills the reward display and chooses
 * between a start cost and a restart cost. Week and league toggle events call ShowDungeonState
 * again. Start sends the play request or a shortage popup, while restart hands a precomputed cost
 * to confirmPopup. Update keeps the ticket refill timer text current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeeklyDungeonController : MonoBehaviour, ILobbyControl
{
	/// <summary>
	/// Indexed by the System.DayOfWeek value (0 is Sunday), so each entry names the Resources
	/// prefab for that weekday's map.
	/// </summary>
	public static string[] weekNames = new string[]
	{
		"week_sunday",
		"week_monday",
		"week_tuesday",
		"week_wednesday",
		"week_thursday",
		"week_friday",
		"week_saturday"
	};

	public GameObject objRoof;

	private TweenPosition tp;

	/// <summary>
	/// True while the page is sliding in and false after SetDefaultState, so OnTweenFinished knows
	/// which way the tween ran.
	/// </summary>
	private bool toActive = true;

	public TweenScale tsHelpPopup;

	public WeeklyDungeonPopup confirmPopup;

	public UIToggle[] weekTabs;

	[Header("[ Play Status ]")]
	public UILabel[] weekStates;

	public GameObject[] objMaps;

	public GameObject[] leagueTabs;

	public UISprite sprReward;

	public UILabel lbRewardName;

	public UILabel lbRewardValue;

	public GameObject objStart;

	public GameObject objRestart;

	public UISprite spUsePeach;

	public UILabel lbUsePeach;

	public UISprite spUseCash;

	public UILabel lbUseCash;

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

	private int currentWeek;

	private int currentLeague;

	/// <summary>
	/// Table row for the selected week and league; the start and restart handlers read its mapId.
	/// </summary>
	private WeeklyDungeonInfo currentInfo;

	private UIToggle[] leagueToggles = new UIToggle[4];

	/// <summary>
	/// Today's clear count from the daily event counter; it sets bAvailablePlay and the restart
	/// cost exponent in ShowDungeonState.
	/// </summary>
	private int nClearCount;

	/// <summary>
	/// When false, ShowDungeonState offers the restart button with a rising cost instead of the
	/// start button.
	/// </summary>
	private bool bAvailablePlay = true;

	public GameObject objDisableMap;

	/// <summary>
	/// Filled by LoadMap at the same index as objMaps, so objMaps must hold no more than seven
	/// entries; OnDisable destroys these children so each enable builds fresh ones.
	/// </summary>
	public UITexture[] objMapTextures = new UITexture[7];

	private void Awake()
	{
		this.tp = base.GetComponent<TweenPosition>();
	}

	private void OnEnable()
	{
		LobbyStage.SetState(LobbyState.Lobby_WeeklyDungeon);
		NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, true);
		// Maps are instantiated before ShowDungeonState toggles objMaps on and off.
		this.LoadMap();
		this.currentWeek = (int)DateTime.UtcNow.DayOfWeek;
		this.weekTabs[this.currentWeek].value = true;
		this.nClearCount = AccountSystem.User.GetDailyEventValue(0x2B);
		// Remaining plays out of 3, floored at zero: 1 clear gives "(2/3)", and 5 clears give
		// "(0/3)".
		string text = string.Format("({0}/{1})", (3 - this.nClearCount >= 0) ? (3 - this.nClearCount) : 0, 3);
		UILabel[] array = this.weekStates;
		for (int i = 0; i < array.Length; i++)
		{
			UILabel uilabel = array[i];
			uilabel.text = text;
			uilabel.enabled = false;
		}
		// All labels were hidden above, so only today's count label is visible.
		this.weekStates[this.currentWeek].text = text;
		this.weekStates[this.currentWeek].enabled = true;
		this.currentLeague = AccountSystem.User.League;
		for (int j = 0; j < this.leagueTabs.Length; j++)
		{
			UIToggle[] components = this.leagueTabs[j].GetComponents<UIToggle>();
			foreach (UIToggle uitoggle in components)
			{
				// Only the group 2 toggle on each tab counts as a league toggle. Tab j stands for
				// league j+1, so the user's own league tab is switched on.
				if (uitoggle.group == 2)
				{
					this.leagueToggles[j] = uitoggle;
				}
				if (j == AccountSystem.User.League - 1)
				{
					uitoggle.value = true;
				}
			}
		}
		// Fewer than 3 clears always allows a normal start; after that, play depends on the daily
		// event state being 0.
		if (this.nClearCount < 3)
		{
			this.bAvailablePlay = true;
		}
		else
		{
			this.bAvailablePlay = ((AccountSystem.User.GetDailyEventState(0x2B) == 0) ? true : false);
		}
		// Must come after nClearCount, currentLeague and bAvailablePlay are set, because
		// ShowDungeonState reads all three.
		this.ShowDungeonState();
		this.toActive = true;
		this.tp.PlayForward();
		this.Refresh();
		if (SceneSingleton<MetaGameAudioController>.Instance != null)
		{
			SceneSingleton<MetaGameAudioController>.Instance.PageDown();
		}
		AppSingleton<AccountSystem>.Instance.RequestPlacement("EnterWeeklyDungeon");
	}

	private void OnDisable()
	{
		foreach (UITexture uitexture in this.objMapTextures)
		{
			UnityEngine.Object.Destroy(uitexture.gameObject);
		}
	}

	private void Start()
	{
		this.toActive = true;
		this.tp.PlayForward();
	}

	public void SetDefaultState()
	{
		this.toActive = false;
		if (this.tp != null)
		{
			this.tp.PlayReverse();
		}
		if (SceneSingleton<MetaGameAudioController>.Instance != null)
		{
			SceneSingleton<MetaGameAudioController>.Instance.PageUp();
		}
	}

	public void OnBackButtonPressed()
	{
		if (this.confirmPopup.gameObject.activeInHierarchy)
		{
			this.confirmPopup.OnClosePressed();
		}
		else
		{
			this.objRoof.SetActive(true);
			LobbyStage.SetMainActive(true, this);
		}
	}

	public void OnTweenFinished()
	{
		// A forward tween ends with the page shown, which hides the main lobby. The roof is hidden
		// only at the default resolution. A reverse tween turns this page off.
		if (this.toActive)
		{
			LobbyStage.SetMainActive(false, null);
			AppSingleton<AccountSystem>.Instance.TrackUserFunnel("EnterWeeklyDungeon");
			if (CameraResolution.Instance.isDefaultResolution)
			{
				this.objRoof.SetActive(false);
			}
			else
			{
				this.objRoof.SetActive(true);
			}
		}
		else
		{
			base.gameObject.SetActive(false);
		}
		NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, false);
	}

	public void OnHelpCloseBtnPressed()
	{
		this.tsHelpPopup.PlayReverse();
	}

	public void OnHelpButtonPressed()
	{
		if (!this.tsHelpPopup.enabled)
		{
			this.tsHelpPopup.enabled = true;
		}
		this.tsHelpPopup.PlayForward();
	}

	public void OnToggleChange()
	{
		int num = this.currentWeek;
		// Fires for both the tab turning off and the tab turning on; only the one turning on
		// updates currentWeek.
		if (UIToggle.current.value)
		{
			for (int i = 0; i < this.weekTabs.Length; i++)
			{
				if (UIToggle.current == this.weekTabs[i])
				{
					this.currentWeek = i;
					this.ShowDungeonState();
					break;
				}
			}
		}
		// The count label follows the selected tab only during the all-week event; otherwise it
		// stays on today.
		if (AppSingleton<AccountSystem>.Instance.IsWeeklyAllEvent)
		{
			if (num != this.currentWeek)
			{
				this.weekStates[num].enabled = false;
				this.weekStates[this.currentWeek].enabled = true;
			}
		}
	}

	public void OnLeagueChanged()
	{
		for (int i = 0; i < this.leagueToggles.Length; i++)
		{
			// The first toggle that is on wins, and its index plus one is the league used in the
			// table key.
			if (this.leagueToggles[i].value)
			{
				this.currentLeague = i + 1;
				this.ShowDungeonState();
				break;
			}
		}
	}

	public void OnGameStartPressed()
	{
		// Costs are keyed by a 1-based day number, so Sunday (0) asks for cost 1.
		KeyValuePair<ushort, int> weeklyCost = AppSingleton<AccountSystem>.Instance.GetWeeklyCost((ushort)(this.currentWeek + 1));
		if (AccountSystem.User.CheckGoods(weeklyCost.Key, weeklyCost.Value))
		{
			new CG_PlayWeekGameReq
			{
				mapId = (ushort)this.currentInfo.mapId,
				restart = false
			}.SendPacket();
		}
		else if (LobbyStage.Instance != null)
		{
			// The popup depends on the goods type that fell short. Types 200, 300 and 600 offer
			// the shop tabs 1, 3 and 2, the same tabs the plus buttons open. Types 400 and 500
			// only show a timed message, and any other type shows nothing.
			switch (weeklyCost.Key)
			{
			case 200:
				LobbyStage.Instance.ShowConfirmNormalPopup(new EventDelegate(new EventDelegate.Callback(LobbyStage.Instance.HideConfirmNormalPopup)), new EventDelegate(delegate()
				{
					LobbyStage.Instance.HideConfirmNormalPopup();
					LobbyStage.Instance.MoveToShop(1);
				}), Localization.Get("oui_confirm_popup_nocoin_title", true), Localization.Get("oui_noti_popup_default_ok", true), Localization.Get("oui_shop_popup_title", true));
				break;
			case 300:
				LobbyStage.Instance.ShowConfirmNormalPopup(new EventDelegate(new EventDelegate.Callback(LobbyStage.Instance.HideConfirmNormalPopup)), new EventDelegate(delegate()
				{
					LobbyStage.Instance.HideConfirmNormalPopup();
					LobbyStage.Instance.MoveToShop(3);
				}), Localization.Get("oui_noti_popup_purchase_nomoney", true), Localization.Get("oui_noti_popup_default_ok", true), Localization.Get("oui_shop_popup_title", true));
				break;
			case 400:
				LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_noti_popup_nofriendship_title", true), "oui_noti_popup_default_ok", 2f);
				break;
			case 500:
				LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_royalseal_notenough", true), "oui_noti_popup_default_ok", 2f);
				break;
			case 600:
				LobbyStage.Instance.ShowConfirmNormalPopup(new EventDelegate(new EventDelegate.Callback(LobbyStage.Instance.HideConfirmNormalPopup)), new EventDelegate(delegate()
				{
					LobbyStage.Instance.HideConfirmNormalPopup();
					LobbyStage.Instance.MoveToShop(2);
				}), Localization.Get("oui_noti_popup_match_noticket", true), Localization.Get("oui_noti_popup_default_ok", true), Localization.Get("oui_shop_popup_title", true));
				break;
			}
		}
	}

	public void OnGameRestartPressed()
	{
		// The restart cost itself was already pushed into confirmPopup by ShowDungeonState.
		this.confirmPopup.currentMapId = (ushort)this.currentInfo.mapId;
		this.confirmPopup.gameObject.SetActive(true);
	}

	private void ShowDungeonState()
	{
		foreach (GameObject gameObject in this.objMaps)
		{
			gameObject.SetActive(false);
		}
		for (int j = 0; j < this.objMaps.Length; j++)
		{
			if (this.currentWeek == j)
			{
				this.objMaps[j].SetActive(true);
				break;
			}
		}
		// The table key joins week and league digits, so Tuesday (2) in league 3 gives "23". When
		// no row exists, the map is switched but the reward and buttons keep their previous state.
		WeeklyDungeonInfo weeklyDungeonInfo = WeeklyDungeonTable.Get(string.Format("{0}{1}", this.currentWeek, this.currentLeague));
		if (weeklyDungeonInfo == null)
		{
			return;
		}
		this.currentInfo = weeklyDungeonInfo;
		switch (this.currentInfo.rewardType)
		{
		case 1:
			this.sprReward.spriteName = "icon_coin";
			this.lbRewardName.text = Localization.Get("oui_weeklydungeon_reward_coin", true);
			this.lbRewardValue.text = string.Format("{0:#,###}", this.currentInfo.rewardValue);
			break;
		case 3:
			this.sprReward.spriteName = "icon_gradeup";
			this.lbRewardName.text = Localization.Get("oui_weeklydungeon_reward_gradeup", true);
			this.lbRewardValue.text = string.Format("x {0}", this.currentInfo.rewardValue);
			break;
		case 4:
			this.sprReward.spriteName = "icon_composite";
			this.lbRewardName.text = Localization.Get("oui_weeklydungeon_reward_composite", true);
			this.lbRewardValue.text = string.Format("x {0}", this.currentInfo.rewardValue);
			break;
		case 5:
			this.sprReward.spriteName = "icon_cardpack";
			this.lbRewardName.text = Localization.Get("oui_weeklydungeon_reward_cardpack", true);
			this.lbRewardValue.text = this.GetCardPackText(this.currentInfo.rewardValue);
			break;
		}
		this.sprReward.MakePixelPerfect();
		// Card packs and weekend days (6 and 0) never show the bonus. A WeeklyBonusRate of 120
		// appends "(+20%)".
		if (this.currentInfo.rewardType != 5 && AppSingleton<AccountSystem>.Instance.WeeklyBonusRate > 100 && this.currentWeek != 6 && this.currentWeek != 0)
		{
			this.lbRewardValue.text = string.Format("{0}(+{1}%)", this.lbRewardValue.text, AppSingleton<AccountSystem>.Instance.WeeklyBonusRate - 100);
		}
		// Play is offered only on today's UTC weekday unless the all-week event is on; other days
		// show the disabled map overlay.
		if (AppSingleton<AccountSystem>.Instance.IsWeeklyAllEvent || this.currentWeek == (int)DateTime.UtcNow.DayOfWeek)
		{
			if (this.bAvailablePlay)
			{
				this.objStart.SetActive(true);
				this.objRestart.SetActive(false);
				KeyValuePair<ushort, int> weeklyCost = AppSingleton<AccountSystem>.Instance.GetWeeklyCost((ushort)(this.currentWeek + 1));
				this.spUsePeach.spriteName = this.GetGoodsIconName(weeklyCost.Key);
				this.lbUsePeach.text = string.Format("{0:#,###}", weeklyCost.Value);
			}
			else
			{
				this.objStart.SetActive(false);
				this.objRestart.SetActive(true);
				// Restart cost grows by WeeklyIncRatio percent for each clear beyond 3, with the
				// exponent capped at 4. With 5 clears, a ratio of 150 and a base of 100, the cost
				// is 1.5^2 × 100 = 225, truncated to an int.
				int num = this.nClearCount - 3;
				if (num > 4)
				{
					num = 4;
				}
				KeyValuePair<ushort, int> weeklyReCost = AppSingleton<AccountSystem>.Instance.GetWeeklyReCost((ushort)(this.currentWeek + 1));
				this.spUseCash.spriteName = this.GetGoodsIconName(weeklyReCost.Key);
				int num2 = (int)(Math.Pow((double)(AppSingleton<AccountSystem>.Instance.WeeklyIncRatio / 100f), (double)num) * (double)weeklyReCost.Value);
				this.lbUseCash.text = string.Format("{0:#,###}", num2);
				// The same cost and goods type are copied into the confirm popup, which presents
				// the restart.
				this.confirmPopup.spCost.spriteName = this.spUseCash.spriteName;
				this.confirmPopup.lbAmount.text = string.Format("{0:#,###}", num2);
				this.confirmPopup.nType = weeklyReCost.Key;
				this.confirmPopup.nUseCash = num2;
			}
			this.objDisableMap.SetActive(false);
		}
		else
		{
			this.objStart.SetActive(false);
			this.objRestart.SetActive(false);
			this.objDisableMap.SetActive(true);
		}
	}

	private string GetGoodsIconName(ushort type)
	{
		// Maps goods type codes to sprite names; any unlisted type falls back to the peach icon,
		// the same as 600.
		switch (type)
		{
		case 200:
			return "coin";
		case 300:
			return "cash";
		case 400:
			return "friendship";
		case 500:
			return "icon_seal";
		case 600:
			return "peach";
		default:
			return "peach";
		}
	}

	private string GetCardPackText(int nValue)
	{
		// Turns a card pack reward value into its grade range text; values outside 0 to 3 show
		// nothing.
		switch (nValue)
		{
		case 0:
			return "B";
		case 1:
			return "B ~ A";
		case 2:
			return "A";
		case 3:
			return "A ~ S";
		default:
			return string.Empty;
		}
	}

	private void LoadMap()
	{
		for (int i = 0; i < this.objMaps.Length; i++)
		{
			// The SD bundle loads its prefabs from a separate "sd" subfolder; both branches store
			// the child's UITexture so OnDisable can destroy it.
			if (MainConfig.BUNDLE_TYPE == RollBundle.SD)
			{
				GameObject gameObject = global::Util.AddChildLocal(this.objMaps[i], Resources.Load<GameObject>(string.Format("training/sd/{0}", WeeklyDungeonController.weekNames[i])));
				UITexture component = gameObject.GetComponent<UITexture>();
				this.objMapTextures[i] = component;
			}
			else
			{
				GameObject gameObject2 = global::Util.AddChildLocal(this.objMaps[i], Resources.Load<GameObject>(string.Format("training/{0}", WeeklyDungeonController.weekNames[i])));
				UITexture component2 = gameObject2.GetComponent<UITexture>();
				this.objMapTextures[i] = component2;
			}
		}
	}

	public void Refresh()
	{
		this.UpdateCurrency();
		this.UpdatePeach();
	}

	public void UpdateCurrency()
	{
		this.moneyAmount.text = string.Format("{0:#,##0}", AccountSystem.User.Coin);
		this.cashAmount.text = string.Format("{0:#,##0}", AccountSystem.User.CashAll);
		this.friendshipAmount.text = string.Format("{0:#,##0}", AccountSystem.User.Friendship);
	}

	public void UpdatePeach()
	{
		this.peachCount = AppSingleton<AccountSystem>.Instance.GetTicketCount();
		this.lastPeachTime = AppSingleton<AccountSystem>.Instance.GetTicketTime();
		// Five is the number of peach sprites. At five or more the refill timer is hidden and
		// UpdatePeachTime stops writing it.
		if (this.peachCount >= 5)
		{
			this.isPeachFull = true;
			this.remainPeach.enabled = false;
		}
		else
		{
			this.isPeachFull = false;
			this.remainPeach.enabled = true;
		}
		int num = Math.Min(5, this.peachCount);
		for (int i = 0; i < 5; i++)
		{
			if (i < num)
			{
				this.peaches[i].enabled = true;
			}
			else
			{
				this.peaches[i].enabled = false;
			}
		}
		// Overflow above five shows as a count instead of a timer; with 7 tickets, five sprites
		// show and the label reads "+2".
		if (this.peachCount > 5)
		{
			int num2 = this.peachCount - 5;
			this.remainPeach.enabled = true;
			this.remainPeach.text = string.Format("+{0}", num2);
		}
	}

	private void Update()
	{
		this.UpdatePeachTime();
	}

	private void UpdatePeachTime()
	{
		if (!this.isPeachFull)
		{
			this.accumtime += Time.deltaTime;
			float ticketRemainTime = AppSingleton<AccountSystem>.Instance.GetTicketRemainTime();
			// Formats the remaining refill time as minutes and seconds, with negatives clamped to
			// zero; 125 seconds reads "02:05".
			int min = Mathf.FloorToInt(ticketRemainTime / 60f);
			int sec = Mathf.RoundToInt(ticketRemainTime % 60f);
			if (min < 0)
			{
				min = 0;
			}
			if (sec < 0)
			{
				sec = 0;
			}
			this.remainPeach.text = string.Format("{0:D2}:{1:D2}", min, sec);
			if (ticketRemainTime < 0f && this.peachCount < 5 && !AppSingleton<AccountSystem>.Instance.ticketReqSent)
			{
				this.accumtime = 0f;
			}
		}
	}

	public void OnCashPlusBtnPressed()
	{
		LobbyStage.Instance.MoveToShop(3);
	}

	public void OnGoldPlusBtnPressed()
	{
		LobbyStage.Instance.MoveToShop(1);
	}

	public void OnPeachPlusBtnPressed()
	{
		LobbyStage.Instance.MoveToShop(2);
	}
}
