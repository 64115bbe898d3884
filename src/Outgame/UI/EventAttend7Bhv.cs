/*
 * Seven-day attendance popup that registers as a lobby modal while enabled. SetResult fills each
 * reward icon and amount from AttendRewardTable by day, starting at 1. It shows a stamp for every
 * attended day and, when attendance was just updated, places an effect on today's stamp. Clicking,
 * the back button and OnHide all destroy the object. OnDestroy then unregisters the modal and
 * unloads the event asset bundle.
 */
using UnityEngine;

public class EventAttend7Bhv : MonoBehaviour, ILobbyModal
{
	public GameObject[] objStamps;
	public UISprite[] sprRewards;
	public UILabel[] lbRewards;
	public GameObject effToday;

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
			GameObject.Destroy(gameObject);
			return true;
		}

		return false;
	}

	public void SetResult(bool dailyAttendUpdated, int attend7)
	{
		gameObject.SetActive(true);

		for (int i = 0; i < sprRewards.Length; i++)
		{
			// A missing table row leaves that slot's sprite and label as they were.
			Attend7Reward reward = AttendRewardTable.Get(i + 1);
			if (reward == null)
			{
				continue;
			}

			sprRewards[i].spriteName = reward.itemSpr;
			sprRewards[i].transform.localScale = Vector3.one * reward.itemScale;
			lbRewards[i].text = string.Format("X{0}", reward.itemAmout);
		}

		for (int i = 0; i < objStamps.Length; i++)
		{
			// Days already attended: attend7 = 3 turns on stamps 0, 1 and 2.
			objStamps[i].SetActive(i < attend7);
		}

		// The effect shows only when this login counted and attend7 is in range; attend7 = 3 puts
		// it on objStamps[2].
		if (dailyAttendUpdated && attend7 > 0 && attend7 <= objStamps.Length)
		{
			effToday.transform.position = objStamps[attend7 - 1].transform.position;
			effToday.SetActive(true);
		}
		else
		{
			effToday.SetActive(false);
		}
	}

	void OnClick()
	{
		GameObject.Destroy(gameObject);
	}
}
