/*
 * Lobby modal that registers with the lobby stage on enable and deactivates itself on hide, on
 * back press, or after opening the leaderboard or achievements view; back reports false if the
 * popup is already inactive.
 */
using UnityEngine;

public class GameCenterPopupBhv : MonoBehaviour, ILobbyModal {
	
	void OnEnable()
	{
		if(LobbyStage.Instance != null)
		{
			LobbyStage.Instance.AddModal(this);
		}
	}

	public bool IsOpend()
	{
		return gameObject.activeInHierarchy;
	}

	public void OnHide()
	{
		gameObject.SetActive(false);
	}

	public bool OnBackButtonPressed()
	{
		if(gameObject.activeInHierarchy)
		{
			gameObject.SetActive(false);
			return true;
		}
		else
		{
			return false;
		}
	}

	public void OnLeaderboardPressed()
	{
		AppSingleton<SocialManager>.Instance.ShowLeaderBoard();
		OnHide();
	}

	public void OnAchievementPressed()
	{
		AppSingleton<SocialManager>.Instance.ShowAchievements();
		OnHide();
	}
}
