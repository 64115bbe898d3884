/*
 * Shows each league's rank and reward in four rows and decides whether the claim button is usable.
 * SetResultInfo resets the rows, then fills one row per result, taking rewards from a rank table
 * for the top 200 or from a percent table otherwise. Pressing the button only sends a reward
 * request.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetRewardView : MonoBehaviour {
	public UILabel[] ranks;
	public UILabel[] amounts;
	public UIButton getRewardBtn;

	public void SetResultInfo(List<RankResult> results)
	{
		ClearLabels();

		// An empty list leaves the button as it was.
		if(results.Count != 0)
		{
			getRewardBtn.isEnabled = true;
		}

		bool clear = false;
		bool rewarded = false;

		foreach(RankResult result in results)
		{
			// Clear stays false once an earlier result was rewarded, so at the end it is true only
			// when no result was rewarded.
			if(result.nScore == 0 || result.nState == 1)
			{
				// nLeague is a 1-based row index, so it must be 1 to 4.
				ranks[result.nLeague - 1].text = "-";
				amounts[result.nLeague - 1].text = "-";

				clear = !rewarded;
			}
			else 
			{
				if(result.nRank <= 200)
				{
					ranks[result.nLeague - 1].text = string.Format("{0}등", result.nRank);
					amounts[result.nLeague - 1].text = GetRewardAmountWithRank(result);
				}
				else 
				{
					// The label rounds but the lookup floors; for example, 12.6 shows "13%" but is
					// matched against the tiers as 12.
					ranks[result.nLeague - 1].text = string.Format("{0}%", Mathf.RoundToInt(result.fRank_per));
					amounts[result.nLeague - 1].text = GetRewardAmountWithPer(result);
				}

				rewarded = true;
				clear = false;
			}

			if(result.nState == 1)
			{
				getRewardBtn.isEnabled = false;
			}
		}

		if(clear)
		{
			getRewardBtn.isEnabled = false;
		}
	}

	public void ClearLabels()
	{
		// Both label arrays must hold at least four entries.
		for(int i = 0; i < 4; i++)
		{
			ranks[i].text = "-";
			amounts[i].text = "-";
		}
	}

	string GetRewardAmountWithRank(RankResult result)
	{
		List<LeaderboardRewardInfo> list = LeaderboardReward.GetRewardsWithRank ();

		foreach(LeaderboardRewardInfo info in list)
		{
			// Tier bounds are inclusive and the first match wins; if no tier matches, or the
			// league is outside 1 to 4, the result is null.
			if(result.nRank >= info.min && result.nRank <= info.max)
			{
				if(result.nLeague == 1)
				{
					return info.amount1.ToString();
				}
				else if(result.nLeague == 2)
				{
					return info.amount2.ToString();
				}
				else if(result.nLeague == 3)
				{
					return info.amount3.ToString();
				}
                else if(result.nLeague == 4)
                {
                    return info.amount4.ToString();
                }
			}
		}

		return null;
	}

	string GetRewardAmountWithPer(RankResult result)
	{
		List<LeaderboardRewardInfo> list = LeaderboardReward.GetRewardsWithPercent ();

		foreach(LeaderboardRewardInfo info in list)
		{
			if(Mathf.FloorToInt(result.fRank_per) >= info.min && Mathf.FloorToInt(result.fRank_per) <= info.max)
			{
				if(result.nLeague == 1)
				{
					return info.amount1.ToString();
				}
				else if(result.nLeague == 2)
				{
					return info.amount2.ToString();
				}
				else if(result.nLeague == 3)
				{
					return info.amount3.ToString();
				}
				else if(result.nLeague == 4)
                {
                    return info.amount4.ToString();
                }
			}
		}
		
		return null;
	}

	public void OnGetBtnPressed()
	{
		CG_RankRewardReq req = new CG_RankRewardReq();
		req.SendPacket();
	}
}
