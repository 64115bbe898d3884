/*
 * Switches a reward panel between a scrolling list of every leaderboard reward and a view of the
 * player's rank results. The tab toggles call OnToggleChanged, which routes to SetRewardViewType.
 * That method either rebuilds the list through GetReward for a league or hands getRewardView the
 * results stored by SetRankResults, so results should be set before a result view is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardView : MonoBehaviour
{
    public UIDraggablePanel2 dragPanel;
    public GetRewardView getRewardView;
    public UIToggle[] tabs;
    

    private LeaderboardController leaderboardController;
    private RewardViewType rewardViewType;
    private List<RankResult> results = new List<RankResult>();

    private void Awake()
    {
        leaderboardController = NGUITools.FindInParents<LeaderboardController>(gameObject);
    }

    private void Start()
    {
        dragPanel.movement = UIScrollView.Movement.Vertical;
    }

    public void OnToggleChanged()
    {
        // On the friend leaderboard the second tab is forced back off, so the result view cannot
        // be chosen there.
        if (leaderboardController.GetLeaderboardType() == global::LeaderboardController.LeaderboardType.Friend)
        {
            tabs[1].value = false;
            return;
        }
        // Toggles fire when they turn off as well, and only the one turning on selects a view.
        if (UIToggle.current.value)
        {
            if (UIToggle.current == tabs[0])
                SetRewardViewType(RewardViewType.RewardInfo, leaderboardController.currentLeague);
            else if (UIToggle.current == tabs[1])
                SetRewardViewType(RewardViewType.GetReward);
        }
    }

    public void SetRankResults(List<RankResult> list)
    {
        results = list;
    }

    public void DefaultTab(bool flag)
    {
        tabs[0].GetComponent<BoxCollider>().enabled = flag;
        tabs[1].GetComponent<BoxCollider>().enabled = flag;
    }

    /// <summary>
    /// The league defaults to 0 for the two result views, which never read it. Every call first
    /// shows and enables the first tab, and only GetRewardOnly hides it again.
    /// </summary>
    public void SetRewardViewType(RewardViewType type, ushort league = 0)
    {
        rewardViewType = type;
        NGUITools.SetActive(tabs[0].gameObject, true);
        tabs[0].GetComponent<BoxCollider>().enabled = true;
        if (rewardViewType == RewardViewType.RewardInfo)
        {
            tabs[0].value = true;
            getRewardView.gameObject.SetActive(false);
            dragPanel.gameObject.SetActive(true);
            GetReward(league);
        }
        else if(rewardViewType == RewardViewType.GetReward)
        {
            dragPanel.gameObject.SetActive(false);
            getRewardView.gameObject.SetActive(true);
            getRewardView.SetResultInfo(results);
        }
        else if (rewardViewType == RewardViewType.GetRewardOnly)
        {
            NGUITools.SetActive(tabs[0].gameObject, false);
            tabs[0].GetComponent<BoxCollider>().enabled = false;
            dragPanel.gameObject.SetActive(false);
            getRewardView.gameObject.SetActive(true);
            getRewardView.SetResultInfo(results);
        }
    }

    public void GetReward(ushort currentLeague)
    {
        List<LeaderboardRewardInfo> rewards = new List<LeaderboardRewardInfo>();
        // All rewards are copied, rank-based and percent-based alike, in the dictionary's
        // enumeration order.
        foreach (LeaderboardRewardInfo info in LeaderboardReward.mRewards.Values)
        {
            rewards.Add(info);
        }

        // The panel gets the count and calls back with an item and its index, and the callback
        // fills that item from the captured list and league.
        dragPanel.Init(rewards.Count, (item, index) =>
        {
            LeaderboardRewardListItem info = item.Target.GetComponent<LeaderboardRewardListItem>();
            info.SetRewardInfo(rewards[index], currentLeague);
        });
    }

    public enum RewardViewType
    {
        RewardInfo,
        GetReward,
        GetRewardOnly
    }
}
