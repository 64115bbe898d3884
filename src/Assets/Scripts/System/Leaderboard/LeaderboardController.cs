/*
 * Drives the lobby leaderboard panel: it slides the panel in and out with a position tween, turns
 * the selected tab into a ranking request and fills a scrolling list from the server's replies.
 * SetLeaderboardType sends either a paged league request or a friends request, and starts a
 * two-second timeout check. SetMyInfo and SetKakaoLeaderboard receive the replies and rebuild the
 * list through GetList. GetList asks for the next page when the last row is bound. Reply flags,
 * the current league and the total count are shared between requests, replies and timeouts.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderboardController : MonoBehaviour, ILobbyControl
{
    public UIDraggablePanel2 dragPanel;
    public RewardView rewardView;
	public UIToggle[] tabs;
	public UISprite rankIcon;
	public UISprite lordImg;
	public UILabel rankLabel;
    public UILabel percentLabel;
	public UILabel nicknameLabel;
	public UILabel amountLabel;
	public GameObject emptyBG;
    public GameObject rewardCount;
    public UISprite leagueIcon;
    public UILabel leagueLabel;
    public UILabel countLabel;
    public UILabel rewardDescLabel;

    private LeaderboardType leaderboardType;
    private TweenPosition tp;
    private List<RankInfo> rankInfos = new List<RankInfo>();
    /// <summary>
    /// Server-reported size of the current league's ranking; GetList keeps paging while fewer rows
    /// than this are held.
    /// </summary>
    private long totalCount;
    /// <summary>
    /// League of the rows held in rankInfos; 0 after a friends list is shown, so the next league
    /// reply replaces the list rather than appending to it.
    /// </summary>
    public ushort currentLeague = 0;

    /// <summary>
    /// True while the panel is opening and false while it is closing, so OnTweenFinished knows
    /// which tween just ended.
    /// </summary>
    private bool toActive = true;
    /// <summary>
    /// Cleared when a request is sent and set again by the matching reply; the timeout check only
    /// acts if the reply has not come back yet.
    /// </summary>
    private bool isReceivedNormal = true;
    private bool isReceivedFriend = true;

    private void Awake()
    {
        tp = GetComponent<TweenPosition>();
	    
        // Adds the local UTC offset to a 24:00 mark. At UTC+9 this gives 33h, so Days is 1 and the
        // label reads sunday 09 : 00. At UTC-5 it gives 19h, so Days is 0 and the label reads
        // saturday 19 : 00.
        var from = new System.TimeSpan(24, 0, 0);
        var timeSpan = from.Add(new System.TimeSpan(0, (int)System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.UtcNow).TotalMinutes, 0));
        rewardDescLabel.text = string.Format(Localization.Get("oui_leaderboard_reward_desc", true), Localization.Get(timeSpan.Days == 0 ? "oui_saturday" : "oui_sunday", true), string.Format("  {0} : {1}", timeSpan.Hours.ToString("00"), timeSpan.Minutes.ToString("00")));

        LeaderboardReward.Init();
    }

    private void OnEnable()
    {
        LobbyStage.SetState(LobbyState.Lobby_Leaderboard);
        NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, true);
		toActive = true;
        tp.PlayForward();

        if (SceneSingleton<MetaGameAudioController>.Instance != null)
        {
            SceneSingleton<MetaGameAudioController>.Instance.PageDown();
        }

        // League is used as a one-based tab index, so it must lie from 1 to tabs.Length; clearing
        // startsActive first leaves only the user's league tab marked.
        int league = AccountSystem.User.League;
        foreach(var tab in tabs)
        {
            tab.startsActive = false;
        }
        tabs[league - 1].value = true;
        tabs[league - 1].startsActive = true;
        rewardView.SetRewardViewType(RewardView.RewardViewType.RewardInfo, (ushort)league);
    }

    public void OnTweenFinished()
    {
        // After the opening tween the main lobby is hidden; after the closing tween this panel
        // deactivates itself.
        if(toActive)
        {
            LobbyStage.SetMainActive(false);
            AccountSystem.Instance.TrackUserFunnel("EnterLeaderBoard");
        }
        else
            gameObject.SetActive(false);

        NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, false);
    }

    public void OnBackButtonPressed()
    {
        LobbyStage.SetMainActive(true, this);
    }

    public void SetDefaultState()
    {
        toActive = false;

        if (tp != null)
            tp.PlayReverse();

        if (SceneSingleton<MetaGameAudioController>.Instance != null)
        {
            SceneSingleton<MetaGameAudioController>.Instance.PageUp();
        }
    }

    public void OnToggleChanged()
    {
        // Ignores the toggle that is switching off, so each tab change reacts only once.
        if(UIToggle.current.value)
        {
            if(UIToggle.current == tabs[0])
                SetLeaderboardType(global::LeaderboardController.LeaderboardType.Lord);
            else if(UIToggle.current == tabs[1])
                SetLeaderboardType(global::LeaderboardController.LeaderboardType.King);
            else if(UIToggle.current == tabs[2])
                SetLeaderboardType(global::LeaderboardController.LeaderboardType.Emperor);
            else if(UIToggle.current == tabs[3])
                SetLeaderboardType(global::LeaderboardController.LeaderboardType.Dynast);
            else if(UIToggle.current == tabs[4])
                SetLeaderboardType(global::LeaderboardController.LeaderboardType.Friend);
        }
    }

    public void SetLeaderboardType(LeaderboardType type)
    {
        leaderboardType = type;

        CG_GetRankingReq packet = new CG_GetRankingReq();

        rewardView.DefaultTab(true);
        leagueIcon.enabled = true;
        LobbyStage.Instance.ActiveLoadingPopup(true);
        // Enum values double as league numbers, so the league tabs map straight onto nLeague.
        if (leaderboardType == LeaderboardType.Lord)
            packet.nLeague = (ushort)global::LeaderboardController.LeaderboardType.Lord;
        else if(leaderboardType == LeaderboardType.King)
            packet.nLeague = (ushort)global::LeaderboardController.LeaderboardType.King;
        else if (leaderboardType == LeaderboardType.Emperor)
            packet.nLeague = (ushort)global::LeaderboardController.LeaderboardType.Emperor;
        else if (leaderboardType == LeaderboardType.Dynast)
            packet.nLeague = (ushort)global::LeaderboardController.LeaderboardType.Dynast;
        else if (leaderboardType == LeaderboardType.Friend)
        {
            // The friends view sends its own request with no rank range, shows no league icon and
            // skips the paging setup below.
            rewardView.DefaultTab(false);
            CG_GetKakaoGameFriendsLeaderboardReq kakaoPacket = new CG_GetKakaoGameFriendsLeaderboardReq();
            kakaoPacket.SendPacket();
            isReceivedFriend = false;
            Invoke("CheckFriendTimeout", 2f);
            leagueIcon.enabled = false;
            leagueLabel.text = Localization.Get(string.Format("oui_leaderboard_reward_league"), true);
            return;
        }

        // The first page always asks for ranks 1 to 20; later pages are requested from GetList.
        packet.nBeginRank = 1;
        packet.nEndRank = 20;

        packet.SendPacket();
        isReceivedNormal = false;
        Invoke("CheckNormalTimeout", 2f);

        leagueIcon.spriteName = GameDefine.GetLeagueSpriteByIndex(packet.nLeague);
        leagueLabel.text = Localization.Get(string.Format("oui_leaderboard_reward_league{0}", packet.nLeague), true);
    }

    public LeaderboardType GetLeaderboardType()
    {
        return leaderboardType;
    }

    public void SetMyInfo(GC_GetRankingRes pkt)
    {
        // Marks the reply as received before the active check, so a pending CheckNormalTimeout
        // does nothing even if the panel is closed.
        isReceivedNormal = true;
        percentLabel.enabled = true;
        if (!gameObject.activeInHierarchy)
        {
            LobbyStage.Instance.ActiveLoadingPopup(false);
            return;
        }
        rankIcon.spriteName = GetIconNameWithRank(pkt.nMyRank);
        rankIcon.MakePixelPerfect();

        LordCardInfo lordCardInfo = AccountSystem.User.GetCurrentLordCard(0).lordInfo;
        if (lordCardInfo != null)
        {
            lordImg.spriteName = lordCardInfo.Spr;
        }
		nicknameLabel.text = pkt.szMyNick;
        // A score of 0 is shown as unranked: dashes in every field and the lowest rank icon.
        if (pkt.nMyScore == 0)
        {
            amountLabel.text = "-";
            rankLabel.text = "-";
            percentLabel.text = "- %";
			rankIcon.spriteName = "rank_04";
		} else {
			amountLabel.text = pkt.nMyScore.ToString();
			// Ranks below 50 get a different NGUI color tag from the rest.
			if(pkt.nMyRank < 50)
				rankLabel.text = string.Format("[201812]{0}[-]", pkt.nMyRank);
			else
				rankLabel.text = string.Format("[e6e6e6]{0}[-]", pkt.nMyRank);
			percentLabel.text = string.Format("{0}%",pkt.nMyPercentile);
		}

		// A reply for the league already shown is a further page: entries already held are dropped
		// from the reply, then the rest are appended. A reply for another league replaces the
		// list.
		if (currentLeague == pkt.nLeague)
		{
			foreach(var ri in rankInfos)
			{
				if(pkt.ranks.Contains(ri))
				{
					pkt.ranks.Remove(ri);
				}
			}
			rankInfos.AddRange(pkt.ranks);
		} 
		else
		{
			rankInfos.Clear();
			rankInfos = pkt.ranks;
		}
		GetList();
        rewardView.SetRankResults(pkt.RankResultList);
        if (pkt.RankResultList.Count == 0)
        {
            rewardCount.SetActive(false);
        }
        else
        {
            rewardCount.SetActive(true);
            countLabel.text = pkt.RankResultList.Count.ToString();
        }
        // The scroll position is reset only when the league changes, so loading a page keeps the
        // user's place.
        if(currentLeague != pkt.nLeague)
            dragPanel.ResetPosition();
        currentLeague = pkt.nLeague;
        totalCount = pkt.nTotalCnt;
        rewardView.SetRewardViewType(RewardView.RewardViewType.RewardInfo, currentLeague);
	}

	public void SetKakaoLeaderboard(GC_GetKakaoGameFriendsLeaderboardRes pkt)
	{
        // Unlike the league reply, the received flag is only set once the panel is active.
        if (!gameObject.activeInHierarchy)
        {
            LobbyStage.Instance.ActiveLoadingPopup(false);
            return;
        }
        isReceivedFriend = true;
        rankIcon.spriteName = GetIconNameWithRank(pkt.nMyRank);
        rankIcon.MakePixelPerfect();

        LordCardInfo lordCardInfo = LordCardTable.Get(pkt.nMyLord, 0);
		if (lordCardInfo != null)
		{
			lordImg.spriteName = lordCardInfo.Spr;
		}
		nicknameLabel.text = pkt.szMyNick;
		if (pkt.nMyScore == 0)
		{
			amountLabel.text = "-";
			rankLabel.text = "-";
			percentLabel.text = "- %";
			rankIcon.spriteName = "rank_04";
		} 
		else
		{
			amountLabel.text = pkt.nMyScore.ToString();
			if(pkt.nMyRank < 50)
				rankLabel.text = string.Format("[201812]{0}[-]", pkt.nMyRank);
			else
				rankLabel.text = string.Format("[e6e6e6]{0}[-]", pkt.nMyRank);
			// The friends view has no percentile, so the label is hidden rather than filled.
			percentLabel.enabled = false;
		}
        rewardView.SetRewardViewType(RewardView.RewardViewType.GetRewardOnly);

        rankInfos.Clear();
        rankInfos = pkt.ranks;
        // Resetting to 0 makes the next league reply replace the friends list instead of appending
        // to it.
        currentLeague = 0;
        GetList();
        dragPanel.ResetPosition();
    }

	public void GetList()
	{
		// The callback runs as each row is bound. When the last held row is bound, and fewer rows
		// are held than totalCount, it requests the next page. For example, with 20 rows it asks
		// for ranks 21 to 41.
		dragPanel.Init(rankInfos.Count, (item, index) => {
			LeaderboardListItem leaderInfos = item.Target.GetComponent<LeaderboardListItem>();
			leaderInfos.SetInfo(rankInfos[index]);

            //리스트 정보갯수가 total count보다 적고 가장 아래에 있을때 상위 20개 추가정보 요청
            if (rankInfos.Count < totalCount && index == rankInfos.Count - 1 && leaderboardType != global::LeaderboardController.LeaderboardType.Friend)
            {
                CG_GetRankingReq packet = new CG_GetRankingReq();

                packet.nBeginRank = rankInfos.Count + 1;
                packet.nEndRank = packet.nBeginRank + 20;
                packet.nLeague = (ushort)leaderboardType;
                packet.SendPacket();
                isReceivedNormal = false;
                Invoke("CheckNormalTimeout", 2f);
            }
		});

		// Fewer than 5 rows, including an empty list after a timeout, shows the empty background.
		if (rankInfos.Count < 5)
		{
			emptyBG.SetActive(true);
		}
		else
		{
			emptyBG.SetActive(false);
		}
        LobbyStage.Instance.ActiveLoadingPopup(false);
	}

    public void OnSuccessToGetReward()
    {
        rewardCount.SetActive(false);
        rewardView.getRewardView.ClearLabels();
        rewardView.getRewardView.getRewardBtn.isEnabled = false;
    }

	/// <summary>
	/// Rank 1 maps to rank_01, ranks 2 to 10 to rank_02, and ranks 11 to 50 to rank_03. Everything
	/// else, including 0 and negatives, maps to rank_04.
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
		{
			return "rank_04";
		}
	}

    /// <summary>
    /// Runs two seconds after a league request. If no reply came back, it hides the loading popup
    /// and rebuilds the list empty.
    /// </summary>
    private void CheckNormalTimeout()
    {
        if (!isReceivedNormal)
        {
            LobbyStage.Instance.ActiveLoadingPopup(false);
            rankInfos.Clear();
            GetList();
            isReceivedNormal = true;
        }
    }

    /// <summary>
    /// Same as the league timeout, but it also shows a timeout message popup.
    /// </summary>
    private void CheckFriendTimeout()
    {
        if (!isReceivedFriend)
        {
            LobbyStage.Instance.ActiveLoadingPopup(false);
            LobbyStage.Instance.ShowMsgPopup(string.Format("{0} {1}", Localization.Get("oui_friend_desc1", true), Localization.Get("oui_noti_request_timeout", true)), "oui_noti_popup_default_ok", 2f);
            rankInfos.Clear();
            GetList();
            isReceivedFriend = true;
        }
    }

    /// <summary>
    /// Values 1 to 4 are sent as league numbers, and each value minus one is its tab index, so
    /// Friend pairs with tabs[4].
    /// </summary>
    public enum LeaderboardType
    {
        Lord = 1,
        King = 2,
        Emperor = 3,
        Dynast = 4,
        Friend = 5
    }
}
