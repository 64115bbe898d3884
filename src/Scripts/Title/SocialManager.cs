/*
 * Wraps Unity's Social API for scores, achievements and their built-in screens. Each call returns
 * silently unless the local user is authenticated, and report results are only logged. Init runs
 * the base init, then calls the stored callback at once.
 */
using UnityEngine;

public class SocialManager : AppSingleton<SocialManager>
{
	const string ACHIEVEMENT_RP = "YOUR_ACHIEVEMENT_ID_RP";
	const string ACHIEVEMENT_COIN = "YOUR_ACHIEVEMENT_ID_COIN";
	const string ACHIEVEMENT_LEAGUE = "YOUR_ACHIEVEMENT_ID_LEAGUE_{0}";

	public override void Init(OnInitCompleted cb = null)
	{
		base.Init(cb);

		Debug.Log("[SocialManager] Init, signed in : " + Social.localUser.authenticated);

		if (_initCallback != null)
		{
			_initCallback();
		}
	}

	public void SetLeaderboard(string leaderboardId, int score)
	{
		if (Social.localUser.authenticated == false)
			return;

		Social.ReportScore(score, leaderboardId, delegate(bool success) {
			Debug.Log("[SocialManager] ReportScore " + leaderboardId + " : " + success);
		});
	}

	public void AchieveRP(int rp)
	{
		ReportProgress(ACHIEVEMENT_RP, rp);
	}

	public void AchieveCoin(long coin)
	{
		// The long is widened to double for ReportProgress, which Unity reads as a percentage
		// where 100 means complete.
		ReportProgress(ACHIEVEMENT_COIN, coin);
	}

	public void AchieveLeague(int league)
	{
		// Reports full progress on the id with the league number formatted in, so league 3 gives
		// the id ending _LEAGUE_3.
		ReportProgress(string.Format(ACHIEVEMENT_LEAGUE, league), 100.0);
	}

	public void ShowAchievements()
	{
		if (Social.localUser.authenticated == false)
			return;

		Social.ShowAchievementsUI();
	}

	public void ShowLeaderBoard()
	{
		if (Social.localUser.authenticated == false)
			return;

		Social.ShowLeaderboardUI();
	}

	void ReportProgress(string achievementId, double progress)
	{
		if (Social.localUser.authenticated == false)
			return;

		Social.ReportProgress(achievementId, progress, delegate(bool success) {
			Debug.Log("[SocialManager] ReportProgress " + achievementId + " : " + success);
		});
	}
}
