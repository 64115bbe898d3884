/*
 * Attendance popup with a day counter label and stamps, registered as a lobby modal while enabled.
 * SetResult shows stamps and today's effect by the same rule as the seven-day popup. Close,
 * reached by a click or the back button, first moves the lobby to the seven-day page when after7
 * was true, then destroys the object. OnHide destroys the object without that move.
 */
using UnityEngine;

public class EventAttendBhv : MonoBehaviour, ILobbyModal
{
	public GameObject[] objStamps;
	public UILabel lbAttend;
	public GameObject effToday;

	private bool mAfter7;

	void OnEnable()
	{
		if (LobbyStage.Instance != null)
		{
			LobbyStage.Instance.AddModal(this);
		}
	}

	void OnDestroy()
	{
		if (LobbyStage.Instance != null)
		{
			LobbyStage.Instance.RemoveModal(this);
		}

		AssetBundles.AssetBundleManager.UnloadAssetBundle("event");
	}

	public bool IsOpend()
	{
		if (gameObject == null)
		{
			return false;
		}

		return gameObject.activeInHierarchy;
	}

	public void OnHide()
	{
		if (gameObject != null)
		{
			GameObject.Destroy(gameObject);
		}
	}

	public bool OnBackButtonPressed()
	{
		if (gameObject != null)
		{
			Close();
			return true;
		}

		return false;
	}

	public void SetResult(bool dailyAttendUpdated, int attend, bool after7)
	{
		gameObject.SetActive(true);
		// Read later by Close to decide whether to open the seven-day page.
		mAfter7 = after7;

		lbAttend.text = attend.ToString();

		for (int i = 0; i < objStamps.Length; i++)
		{
			objStamps[i].SetActive(i < attend);
		}

		if (dailyAttendUpdated && attend > 0 && attend <= objStamps.Length)
		{
			effToday.transform.position = objStamps[attend - 1].transform.position;
			effToday.SetActive(true);
		}
		else
		{
			effToday.SetActive(false);
		}
	}

	void OnClick()
	{
		Close();
	}

	void Close()
	{
		if (mAfter7 && LobbyStage.Instance != null)
		{
			LobbyStage.Instance.MoveToAttend7Page();
		}

		GameObject.Destroy(gameObject);
	}
}
