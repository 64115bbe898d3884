/*
 * Drives the lobby main screen: it refreshes the player's info, currency, league and rank widgets,
 * turns event banners and badges on or off, and turns button presses into LobbyStage navigation.
 * OnEnable reruns the whole refresh each time the screen is shown, then schedules the
 * friend-request and mail queries through Invoke by method name, so CheckAcceptFriend and
 * CheckMail must keep those names. Three static one-shot flags feed _CheckNoti, which clears each
 * flag as it lights the matching badge. The mail button either opens the mail page at once or
 * first refetches mail and finishes in AfterGetMail, depending on the time since the last fetch.
 */
using System;
using UnityEngine;
using TapjoyUnity;

public class MainController : SceneSingleton<MainController>
{
    /// <summary>
    /// One-shot notification flags shared by all instances; Awake clears them, and _CheckNoti
    /// clears each one once its badge is lit.
    /// </summary>
    private static bool _checkMission = false;
    private static bool _checkAttend;
    private static bool _checkEvent;

    public UILabel surpriseRemainTime;

    public UILabel royalsealCount;
    
    public GameObject objVs;
    public GameObject matchEff;
    public GameObject ambientEff;
    public GameObject normalEff;
    public GameObject hotTimeEff;
    public GameObject collectionEff;
    public GameObject surprise1;
    public GameObject surprise2;
    public GameObject dailyBonus;
    public GameObject upgradeDiscount;

    public TopView topView;

    public GameObject mailCountObj;
    public UILabel mailCount;

    [Header("[ Friend Badge ]")]
    public GameObject goFriendBadge;
    public UILabel acceptFriendCount;

    [Header("[ Like a alert badge ]")]
    public GameObject fxExchange;
    public GameObject fxMission;
    public GameObject fxEvent;
    public GameObject fxAttend;
    public GameObject fxSlide;
    
    public GameObject[] missionAlarmIcons;

    [Header("[ Notice ]")]
    public GameObject goNoticeButton;

    [Header("[ My Info ]")]
    public MyInfoBhv myInfo;

    public LordCardBhv lordCard;
    public GameObject objLordDock;

    public UISprite leagueSprite;
    public UISprite seqBGSprite;
    public UILabel nicknameLabel;
    public UILabel leagueLabel;
    public UILabel seqLabel;
	public UILabel scoreLabel;

    public GameObject lavaDicePopup;
    public UILabel lavaDiceDesc;

    private bool usingLavaDice;
    private bool _bFriendNotiChecked;
    private bool waitGetMail;
    private const double MailCheckCycleMinute = 1d;
    /// <summary>
    /// Holds float.MaxValue until Awake stores the real start time; OnMailBtnPressed measures the
    /// elapsed time against it.
    /// </summary>
    private float lastGotMailTime = float.MaxValue;

    protected override void Awake()
	{
        base.Awake();

        // Each Awake builds the lord card from a Resources prefab under objLordDock, and lordCard
        // is then taken from that new instance.
        GameObject go = Util.AddChildLocal(objLordDock, Resources.Load("card/LordCard") as GameObject);
        lordCard = go.GetComponent<LordCardBhv>();

	    _checkMission = false;
        _checkAttend = false;
        _checkEvent = false;
        lastGotMailTime = Time.realtimeSinceStartup;
        
        RoyalSealItem.Init();
    }

    private void OnEnable()
    {
        // xml 과는 달리 enable되는 순간 갱신을 해줌.
        UpdateMyInfo(enUpdateMyInfo.UpdateMyInfo_All);
        UpdateRoyalSeal();
        SetSurprise();
        SetUpgradeEvent();
        SetDailyBonus();
        SetMainState();
        SetMainButtonState(true);
        matchEff.SetActive(false);
        // _CheckNoti runs before CheckMissionBadge, so any mission badge it lights is then reset
        // to whatever HasMissionReward reports.
        _CheckNoti();
        CheckMissionBadge();
        SetLaveDice();
        // The two server queries are staggered, the friend-request one after one second and the
        // mail one after 1.5 seconds.
        Invoke("CheckAcceptFriend", 1.0f);
        Invoke("CheckMail", 1.5f);
    }

    private void _CheckNoti()
    {
        // side noti
        bool bHasNoti = false;
        // The fragment flags live on the user and are cleared here, so each update lights the
        // exchange badge only once. Any badge lit in this method also lights the slide indicator
        // at the end.
        if (AccountSystem.User.updatedGradeUpFragment)
        {
            AccountSystem.User.updatedGradeUpFragment = false;
            fxExchange.SetActive(true);
            bHasNoti = true;
        }

        if (AccountSystem.User.updatedCompositeFragment)
        {
            AccountSystem.User.updatedCompositeFragment = false;
            fxExchange.SetActive(true);
            bHasNoti = true;
        }

        if (_checkMission)
        {
            _checkMission = false;
            fxMission.SetActive(true);
            bHasNoti = true;
            activeMissionBadge();
        }

        if (_checkEvent)
        {
            _checkEvent = false;
            fxEvent.SetActive(true);
            bHasNoti = true;
        }

        if (_checkAttend)
        {
            _checkAttend = false;
            fxAttend.SetActive(true);
            bHasNoti = true;
        }

        if (bHasNoti)
        {
            fxSlide.SetActive(true);
        }
    }

    private void CheckMail()
    {
        CG_GetMailsReq sendReq = new CG_GetMailsReq();
        sendReq.SendPacket();
    }

    private void CheckAcceptFriend()
    {
        // 친구 수락 요청 유사 메일 카운트
        CG_GetGameFriendsRequestsReq sendReq = new CG_GetGameFriendsRequestsReq();
        sendReq.SendPacket();
    }

    public void OnSlideOpened()
    {
        if (fxSlide.activeInHierarchy)
        {
            fxSlide.SetActive(false);
        }
    }

    /// <summary>
    /// Keeps the same order as OnEnable: first the one-shot flags, then the mission badge is
    /// settled from HasMissionReward.
    /// </summary>
    public void CheckSideBadge()
    {
        _CheckNoti();
        CheckMissionBadge();
    }

    public void CheckMissionBadge()
    {
        activeMissionBadge(AccountSystem.User.HasMissionReward);
    }

    /// <summary>
    /// With no argument, this lights every mission icon and the mission effect; CheckMissionBadge
    /// can pass false to clear them all.
    /// </summary>
    private void activeMissionBadge(bool active = true)
    {
        for (int i = 0; i < missionAlarmIcons.Length; i++)
        {
            missionAlarmIcons[i].SetActive(active);
        }

        fxMission.SetActive(active);
    }

    private void SetLaveDice()
    {
        // A current lord card of grade 4 or above shows the localized in-use text and makes
        // OnClickLavaDice ignore presses. Below that, the label reads "NEW" and the button toggles
        // the popup.
        usingLavaDice = (int)AccountSystem.User.GetCurrentLordCard(0).lordInfo.Grade >= 4;
        lavaDiceDesc.text = usingLavaDice ? Localization.Get("oui_using_lavadice") : "NEW";
    }

    public void SetSurprise()
    {
        if (AppSingleton<AccountSystem>.Instance == null)
        {
            return;
        }

        // Purchase event state 2 shows only the second surprise banner, 1 shows only the first,
        // and any other value hides both.
        if (AppSingleton<AccountSystem>.Instance.GetPurchaseEventState() == 2)
        {
            NGUITools.SetActive(surprise1, false);
            NGUITools.SetActive(surprise2, true);
        }
        else if (AppSingleton<AccountSystem>.Instance.GetPurchaseEventState() == 1)
        {
            NGUITools.SetActive(surprise1, true);
            NGUITools.SetActive(surprise2, false);
        }
        else
        {
            NGUITools.SetActive(surprise1, false);
            NGUITools.SetActive(surprise2, false);
        }
    }

    private void SetDailyBonus()
    {
        // The daily bonus banner shows only while the user's daily event value for id 18 is zero.
        NGUITools.SetActive(dailyBonus, AccountSystem.User.GetDailyEventValue(18) == 0 ? true : false);
    }

    private void SetUpgradeEvent()
    {
        if (CardTable.IsDiscountEvent())
        {
            NGUITools.SetActive(upgradeDiscount, true);
        }
        else
        {
            NGUITools.SetActive(upgradeDiscount, false);
        }
    }

    public void SetMainButtonState(bool bActive)
    {
        objVs.SetActive(bActive);
    }

    /// <summary>
    /// Hiding turns off the surprise and discount banners outright. Showing re-evaluates them
    /// through SetSurprise and SetUpgradeEvent, but only when LobbyStage reports no open modal, so
    /// they stay hidden under a modal.
    /// </summary>
    public void SetMainEff(bool bActive)
    {
        if (!bActive)
        {
            NGUITools.SetActive(surprise1, false);
            NGUITools.SetActive(surprise2, false);
            NGUITools.SetActive(upgradeDiscount, false);
        }
        else
        {
            if (!LobbyStage.Instance.HasOpenedModal())
            {
                SetSurprise();
                SetUpgradeEvent();
            }
        }
    }

    private void SetMainState()
    {
        LobbyStage.SetState(LobbyState.Lobby_Main);
    }

    public void UpdateRoyalSeal()
    {
        royalsealCount.text = AccountSystem.User.RoyalSeal.ToString();
    }

    public void UpdateLeaderboardInfo()
    {
        long rank = AccountSystem.User.Rank;

        leagueLabel.text = Localization.Get($"oui_cost_title{AccountSystem.User.League}");
        leagueSprite.spriteName = GameDefine.GetLeagueSpriteByIndex(AccountSystem.User.League);

        scoreLabel.text = AccountSystem.User.Score.ToString();
        seqBGSprite.spriteName = GetIconNameWithRank(AccountSystem.User.Rank);
        seqBGSprite.MakePixelPerfect();
        // Ranks up to 50 get a dark label at 50 by 30 and a badge forced to 70 by 64; higher ranks
        // get a light label at 50 by 20, and the badge keeps its pixel-perfect size. For example,
        // rank 7 uses rank_02 with the large layout, and rank 120 uses rank_04 with the small one.
        if (rank <= 50)
        {
            seqLabel.text = $"[201812]{rank}";
            seqLabel.SetDimensions(50, 30);
            seqBGSprite.SetDimensions(70, 64);
        }
        else
        {
            seqLabel.text = $"[e6e6e6]{rank}";
            seqLabel.SetDimensions(50, 20);
        }

        nicknameLabel.text = AccountSystem.User.NickName;
    }

    public void UpdateLordCard()
    {
        InventoryItem inven = AccountSystem.User.GetCurrentLordCard(0);

        lordCard.SetLordCard(inven.lordInfo);
    }

    public void UpdateMyInfo(enUpdateMyInfo updateType)
    {
        myInfo.RefreshInfo(updateType);
    }

    public void UpdateCurrency()
    {
        topView.UpdateCurrency();
        myInfo.RefreshInfo(enUpdateMyInfo.UpdateMyInfo_EventCoin);
    }
    public void UpdatePeach()
    {
        topView.UpdatePeach();
    }

    public void UpdateMail()
    {
        // A count of zero hides the whole counter object; any other count shows it with the
        // number.
        if(AppSingleton<AccountSystem>.Instance.MailCount == 0)
        {
            mailCountObj.SetActive(false);
        }
        else
        {
            mailCountObj.SetActive(true);
			mailCount.text = AppSingleton<AccountSystem>.Instance.MailCount.ToString();
        }
    }

    public void UpdateFriendNoti()
    {
        if (AccountSystem.User.AcceptFriendCount == 0)
        {
            goFriendBadge.SetActive(false);
        }
        else
        {
            goFriendBadge.SetActive(true);
			acceptFriendCount.text = string.Format("{0}", AccountSystem.User.AcceptFriendCount);
        }
    }

    public void OnDailyBonusPressed()
    {
        LobbyStage.Instance.MoveToShop(SUBMENU_TYPE.PACKAGE);
    }

    public void OnSurpriseBtnPressed()
    {
        LobbyStage.Instance.MoveToShop(SUBMENU_TYPE.SURPRISE);
    }

    public void OnCollectionBtnPressed()
    {
        LobbyStage.Instance.MoveToCollection();
    }

    public void OnUpgradeBtnPressed()
    {
        // The press does nothing once the card level-up discount event value equals the finished
        // state.
        int iDiscount = AccountSystem.User.GetEventValue((int)enEventList.EventList_Discount_CardLevelUp);
        if (iDiscount == (int)enEventState.EventState_Finish)
            return;
        LobbyStage.Instance.MoveToUpgrade();
    }

    public void OnDeckBtnPressed()
    {
        LobbyStage.Instance.MoveToDeck();

        if (UxManager.Instance != null)
        {
            UxManager.Instance.UnHighLight((int)UxBitFlag.DeckBtn);
        }
    }

    public void OnLeaderBoardBtnPressed()
    {
        LobbyStage.Instance.MoveToLeaderBoard();
    }

    public void OnShopBtnPressed()
    {
        LobbyStage.Instance.MoveToShop(SUBMENU_TYPE.PACKAGE);
    }

    public void OnFriendBtnPressed()
    {
        // Hiding the badge here lasts only until UpdateFriendNoti runs again with a non-zero
        // count.
        _bFriendNotiChecked = true;

        if (goFriendBadge.activeInHierarchy)
            goFriendBadge.SetActive(false);
        
        LobbyStage.Instance.MoveToFriend();
    }

    public void OnTrainingBtnPressed()
    {
        LobbyStage.Instance.MoveToTraining();
        if (UxManager.Instance != null)
        {
            UxManager.Instance.UnHighLight((int)UxBitFlag.TrainingBtn);
        }
    }

    public void OnJeayaBtnPressed()
    {
        LobbyStage.Instance.MoveToJeaya();
    }

    public void OnWeeklyDungeonPressed()
    {
        LobbyStage.Instance.MoveToWeeklyDungeon();
    }

    public void OnRoyalSealPressed()
    {
        LobbyStage.Instance.MoveToRoyalSeal();
    }

    public void OnExchangeBtnPressed()
    {
        LobbyStage.Instance.MoveToExchange();        
        if (fxExchange.activeInHierarchy)
        {
            fxExchange.SetActive(false);
        }
    }

    public void OnMissionPressed()
    {
        LobbyStage.Instance.MoveToMission();
    }

    public void OnEventPressed()
    {
        LobbyStage.Instance.MoveToEventPage();
        if (fxEvent.activeInHierarchy)
        {
            fxEvent.SetActive(false);
        }
    }

    public void OnAttendPressed()
    {
        LobbyStage.Instance.MoveToAttend7Page(0f, true);
        if (fxAttend.activeInHierarchy)
        {
            fxAttend.SetActive(false);
        }
    }

    public void OnAttend28Pressed()
    {
        LobbyStage.Instance.MoveToAttendPage(0f, false);
        if (fxAttend.activeInHierarchy)
        {
            fxAttend.SetActive(false);
        }
    }

    public void OnCashPlusBtnPressed()
    {
        LobbyStage.Instance.MoveToShop(SUBMENU_TYPE.SURPRISE);
    }

    public void OnGoldPlusBtnPressed()
    {
        LobbyStage.Instance.MoveToShop(SUBMENU_TYPE.ADVENTURE_COIN);
    }

    public void OnPeachPlusBtnPressed()
    {
        LobbyStage.Instance.MoveToShop(SUBMENU_TYPE.PEACH);
    }

    public void OnMailBtnPressed()
    {
        float realTime = Time.realtimeSinceStartup;
        // Elapsed real seconds are truncated to an int, turned into a TimeSpan and truncated again
        // to whole minutes. So 59 seconds gives 0 and opens the mail page directly, while 75
        // seconds gives 1 and starts a new fetch instead. The fetch path sets waitGetMail and
        // restarts the timer, and AfterGetMail opens the page later.
        if((int)new TimeSpan(0, 0, (int)(realTime - lastGotMailTime)).TotalMinutes >= MailCheckCycleMinute)
        {
            Invoke("CheckMail", 0.5f);
            waitGetMail = true;
            lastGotMailTime = realTime;
        }
        else
        {
            LobbyStage.Instance.MoveToMail();
            if (UxManager.Instance != null)
            {
                UxManager.Instance.UnHighLight((int)UxBitFlag.MailBtn);
            }
        }
    }

    /// <summary>
    /// Acts only after a fetch started by OnMailBtnPressed. It opens the mail page only if this
    /// screen is still active, and it clears waitGetMail either way, so a repeated call does
    /// nothing.
    /// </summary>
    public void AfterGetMail()
    {
        if (waitGetMail)
        {
            if (gameObject.activeSelf)
            {
                LobbyStage.Instance.MoveToMail();
                if (UxManager.Instance != null)
                {
                    UxManager.Instance.UnHighLight((int)UxBitFlag.MailBtn);
                }
            }
            waitGetMail = false;
        }
    }

    public void OnOptionBtnPressed()
    {
        LobbyStage.Instance.MoveToOption();
    }

    public void OnSpecialBtnPressed()
    {
        LobbyStage.Instance.MoveToPromotion();
    }

    public void OnEventCoinBtnPressed()
    {
        LobbyStage.Instance.MoveToShop(SUBMENU_TYPE.EVENT_COIN);
    }

    public void OnGameCenterBtnPressed()
    {
        // Non-mobile platforms ignore the press.
        if (GameDefine.IsMobilePlatform() == false)
            return;

        LobbyStage.Instance.ShowGameCenter();
    }

    public void OnLevelUpBtnPressed()
    {
        // Once the user level reaches STRIP_TYPE.MAX, there is no next level-up page to open.
        if (AccountSystem.User.Level >= (int)STRIP_TYPE.MAX)
            return;

        LobbyStage.Instance.MoveToNextLevelUp();
    }

    public void OnNoticePressed()
    {
        CanvasViewPopup.LoadNotice2();
    }

    public void OnSuccessToChangeNick()
    {
        UpdateMyInfo(enUpdateMyInfo.UpdateMyInfo_NickName);
    }

    public void OnCommunityPressed()
    {
        CommunityBridge.officialCommunityHandler();
    }

    /// <summary>
    /// Rank 1 maps to rank_01, ranks 2 to 10 to rank_02, ranks 11 to 50 to rank_03, and every other
    /// value, including 0 or negatives, to rank_04.
    /// </summary>
    private string GetIconNameWithRank(long rank)
    {
        if (rank == 1)
        {
            return "rank_01";
        }
        else if (rank > 1 && rank <= 10)
        {
            return "rank_02";
        }
        else if (rank > 10 && rank <= 50)
        {
            return "rank_03";
        }
        else
            return "rank_04";
    }

    public void OnClickLavaDice()
    {
        if (usingLavaDice)
        {
            return;
        }
        
        // While the lava dice is not in use, each press flips the info popup between open and
        // closed.
        lavaDicePopup.SetActive(!lavaDicePopup.activeSelf);
    }

    public void OnClickLavaPopup()
    {
        if (lavaDicePopup.activeSelf)
        {
            lavaDicePopup.SetActive(false);
        }
    }
}
