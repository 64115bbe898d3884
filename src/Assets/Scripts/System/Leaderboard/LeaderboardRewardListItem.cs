/*
 * Fills one row of the reward list from a LeaderboardRewardInfo and chooses its background, title
 * wording and shown amount from the reward id and the league passed in.
 */
using UnityEngine;

public class LeaderboardRewardListItem : cUIScrollListBase
{
    public UISprite bg;
    public UISprite bg_inside;
    public UILabel title;
    public UILabel amount;

    int rewardId;

    public void SetRewardInfo(LeaderboardRewardInfo info, ushort league)
    {
        rewardId = info.rewardId;
        bg.spriteName = GetBGSpriteName();
        bg_inside.spriteName = bg.spriteName + "_in";
        string suffix = Localization.Get("oui_leaderboard_reward_rank1", true);
        // Ids up to 4 append the localized suffix to the title and use reward_01; higher ids put
        // the localized prefix first.
        if (info.rewardId <= 4)
            title.text = string.Format("{0}{1}", info.title, suffix);
        else
            title.text = string.Format("{0} {1}", Localization.Get("oui_leaderboard_reward_rank2", true), info.title);

        // Leagues 1 to 4 pick amount1 to amount4, and any other value leaves the label's previous
        // text.
        if (league == 1)
            amount.text = info.amount1.ToString();
        else if (league == 2)
            amount.text = info.amount2.ToString();
        else if (league == 3)
            amount.text = info.amount3.ToString();
        else if (league == 4)
            amount.text = info.amount4.ToString();
    }

    private string GetBGSpriteName()
    {
        if (rewardId <= 4)
            return "reward_01";
        return "reward_02";
    }
}
