/*
 * Runs a two-step match popup: the player first picks a league panel, gated by level and current
 * league, then picks one of two maps. Open shows the league panel with the current league's effect
 * and blinds, records the open type and target character, and starts LoadMap. LoadMap instantiates
 * the map prefabs under their anchors and binds them to the buttons' tween targets. A map press
 * then either hands the world type to the MatchController or sends a friend-game request,
 * depending on the open type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapSelectPopUp : MonoBehaviour
{
	public const int LEAGUE_KING_LEVEL = 7;
	public const int LEAGUE_EMPEROR_LEVEL = 14;
	public const int LEAGUE_DYNAST_LEVEL = 27;

	public GameObject objMapSelect = null;
	public GameObject objLeagueSelect = null;

	public GameObject objLeagueWarn1 = null;
	public GameObject objLeagueWarn2 = null;

	public GameObject[] objLeagueEffs = null;

	public GameObject[] objLeagueBlinds = null;

	public UIButton btnRedWall;
	public GameObject objRedWallNew;
	public UIButton btnUnification;

	public GameObject objRedWall;
	public GameObject objUnification;

	private int mOpenType;
	/// <summary>
	/// Set by Open; 0 closes through the MatchController, 2 and 3 send friend-game requests, and
	/// any other value makes the map buttons do nothing.
	/// </summary>
	public int OpenType { get { return mOpenType; } }

	private MatchController matchController = null;

	private GameObject mObjUnification = null;
	private GameObject mObjRedWall = null;
	/// <summary>
	/// The alternate red wall instance, shown in place of the first only in the Lord league.
	/// </summary>
	private GameObject mObjRedWalld = null;
	private long mTargetCharIdx = User.INVALID_IDX;

	private bool IsLoadedMap()
	{
		if (mObjUnification == null)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	private void OnEnable()
	{
		if (IsLoadedMap() == false)
		{
			// When Open activates an inactive popup, both this call and Open can start LoadMap.
			// Because LoadMap destroys any existing instances first, the later run replaces the
			// earlier maps rather than adding a second set.
			StartCoroutine(LoadMap());
		}
	}

	public void Open(MatchController controller, int nOpenType, long targetCharIdx)
	{
		gameObject.SetActive(true);
		objLeagueSelect.SetActive(true);
		SetLeagueEff(true);
		SetLeagueBlind();
		objMapSelect.SetActive(false);
		mOpenType = nOpenType;
		mTargetCharIdx = targetCharIdx;

		matchController = controller;
        StartCoroutine(LoadMap());

		// 메인화면 덱 숨기기
		LobbyStage.SetMainActive(false);
    }

	public void OpenMapSelect()
	{
		gameObject.SetActive(true);
		objLeagueSelect.SetActive(false);
		SetLeagueEff(false);
		objMapSelect.SetActive(true);
	}

	public void OnBackButtonPressed()
	{
		// Back closes a league warning first, then steps from the map panel back to the league
		// panel, and returns to the main screen only from the league panel.
		if (objLeagueWarn1.activeInHierarchy || objLeagueWarn2.activeInHierarchy)
		{
			OnLeagueWarnClosePressed();
		}
		else if (objMapSelect.activeInHierarchy)
		{
			objLeagueSelect.SetActive(true);
			SetLeagueEff(true);
			objMapSelect.SetActive(false);
		}
		else
		{
			// 메인화면 덱 다시보이기
			LobbyStage.SetMainActive(true, matchController);
		}
	}

    public void Close()
    {
        // Hiding waits one second and goes through Invoke by name, so _Close must keep that name;
        // nothing happens if the popup is already inactive.
        if (gameObject.activeInHierarchy)
            Invoke("_Close", 1.0f);
    }

    private void _Close()
    {
        gameObject.SetActive(false);
    }
	
    private void SetLeagueBlind()
    {
        // 블라인드 끄기
        foreach (var item in objLeagueBlinds)
        {
			item.SetActive (true);
        }
        // Entries are indexed by the one-based League, so league 2 uncovers index 1; with fewer
        // than four entries, every blind stays on.
        if (objLeagueBlinds.Length < 4)
            return;
		objLeagueBlinds [AccountSystem.User.League-1].SetActive (false);
    }

	private void SetLeagueEff(bool bActivate)
	{
		foreach (var item in objLeagueEffs)
		{
			item.SetActive(false);
		}

		// All effects are cleared first, so passing false leaves none lit; the index uses the same
		// one-based league as SetLeagueBlind.
		if (objLeagueEffs.Length < 4)
			return;
			

		if (bActivate)
		{
			objLeagueEffs[AccountSystem.User.League - 1].SetActive(true);
		}
	}

    public void OnRedWallPressed()
	{
		// Type 0 hides the popup at once. Types 2 and 3 leave it open: type 2 sends character
		// index 0 with revenge off, and type 3 sends the stored target with revenge on. Both
		// derive the map id from the user's league and the world type.
		if (mOpenType == 0)
		{
			matchController.CloseMapSelect((int)WORLD_TYPE.RED_WALL);
			_Close();
		}
		else if (mOpenType == 2)
		{
			CG_PlayFriendGameReq playFriend = new CG_PlayFriendGameReq ();
			playFriend.characterIdx = 0; // 선전포고이므로 0
			playFriend.revenge = false;
			playFriend.mapId = GameDefine.GetVsFriendMapId(AccountSystem.User.League, (int)WORLD_TYPE.RED_WALL);
			playFriend.SendPacket ();
		}
		else if (mOpenType == 3)
		{
			CG_PlayFriendGameReq playFriend = new CG_PlayFriendGameReq();
			playFriend.characterIdx = mTargetCharIdx;
			playFriend.revenge = true;
			playFriend.mapId = GameDefine.GetVsFriendMapId(AccountSystem.User.League, (int)WORLD_TYPE.RED_WALL);
			playFriend.SendPacket();
		}
    }

    public void OnUnificationPressed()
    {
		if (mOpenType == 0)
		{
			matchController.CloseMapSelect((int)WORLD_TYPE.UNIFICATION);
			_Close();
		}
		else if (mOpenType == 2)
		{
			CG_PlayFriendGameReq playFriend = new CG_PlayFriendGameReq();
			playFriend.characterIdx = 0; // 선전포고이므로 0
			playFriend.revenge = false;
			playFriend.mapId = GameDefine.GetVsFriendMapId(AccountSystem.User.League, (int)WORLD_TYPE.UNIFICATION);
			playFriend.SendPacket();
		}
		else if (mOpenType == 3)
		{
			CG_PlayFriendGameReq playFriend = new CG_PlayFriendGameReq();
			playFriend.characterIdx = mTargetCharIdx;
			playFriend.revenge = true;
			playFriend.mapId = GameDefine.GetVsFriendMapId(AccountSystem.User.League, (int)WORLD_TYPE.UNIFICATION);
			playFriend.SendPacket();
		}
    }

	public void OnLeagueLordPressed()
	{
		if (AccountSystem.User.League != (int)enLeagueInfo.Lord)
		{
			SetLeagueEff(false);
			objLeagueWarn2.SetActive(true);
			                      
			AppSingleton<AccountSystem>.Instance.RequestPlacement("UnableJoinLeague");
		}
		else
		{
			objLeagueSelect.SetActive(false);
			objMapSelect.SetActive(true);
		}
	}

	public void OnLeagueKingPressed()
	{
		// The level gate is checked before the league: at level 10 the Emperor panel shows the
		// first warning, while at level 20 in another league it shows the second warning and
		// requests the placement.
		if (AccountSystem.User.Level < LEAGUE_KING_LEVEL)
		{
			SetLeagueEff(false);
			objLeagueWarn1.SetActive(true);
		}
		else if (AccountSystem.User.League != (int)enLeagueInfo.King)
		{
			SetLeagueEff(false);
			objLeagueWarn2.SetActive(true);

			AppSingleton<AccountSystem>.Instance.RequestPlacement("UnableJoinLeague");
		}
		else
		{
			objLeagueSelect.SetActive(false);
			objMapSelect.SetActive(true);
		}
	}

	public void OnLeagueEmperorPressed()
	{
		if (AccountSystem.User.Level < LEAGUE_EMPEROR_LEVEL)
		{
			SetLeagueEff(false);
			objLeagueWarn1.SetActive(true);
		}
		else if (AccountSystem.User.League != (int)enLeagueInfo.Emperor)
		{
			SetLeagueEff(false);
			objLeagueWarn2.SetActive(true);

			AppSingleton<AccountSystem>.Instance.RequestPlacement("UnableJoinLeague");
		}
		else
		{
			objLeagueSelect.SetActive(false);
			objMapSelect.SetActive(true);
		}
	}

	public void OnLeagueDynastPressed()
	{
		if (AccountSystem.User.Level < LEAGUE_DYNAST_LEVEL)
		{
			SetLeagueEff(false);
			objLeagueWarn1.SetActive(true);
		}
		else if (AccountSystem.User.League != (int)enLeagueInfo.Dynast)
		{
			SetLeagueEff(false);
			objLeagueWarn2.SetActive(true);

			AppSingleton<AccountSystem>.Instance.RequestPlacement("UnableJoinLeague");
		}
		else
		{
			objLeagueSelect.SetActive(false);
			objMapSelect.SetActive(true);
		}
	}

	public void OnLeagueWarnClosePressed()
	{
		SetLeagueEff(true);
		objLeagueWarn1.SetActive(false);
		objLeagueWarn2.SetActive(false);
	}

	public void OnLeagueWarnDeckPressed()
	{
		objLeagueWarn1.SetActive(false);
		objLeagueWarn2.SetActive(false);

		if (LobbyStage.Instance != null)
		{
			LobbyStage.SetMainActive(true);
			LobbyStage.Instance.MoveToDeck();
		}
	}

	public void UnLoadMap()
	{
        // Clears the tween targets before the instances they point at are destroyed.
        btnUnification.tweenTarget = null;
        btnRedWall.tweenTarget = null;
        if (mObjUnification != null)
		{
			Object.DestroyImmediate(mObjUnification);
		}

		if (mObjRedWall != null)
		{
			Object.DestroyImmediate(mObjRedWall);
		}

		if (mObjRedWalld != null)
		{
			Object.DestroyImmediate(mObjRedWalld);
		}
	}

	private IEnumerator LoadMap()
	{
		yield return new WaitForEndOfFrame();

		if (mObjUnification != null)
		{
			Object.DestroyImmediate(mObjUnification);
		}

		if (mObjRedWall != null)
		{
			Object.DestroyImmediate(mObjRedWall);
		}

		if (mObjRedWalld != null)
		{
			Object.DestroyImmediate(mObjRedWalld);
		}

		mObjUnification = Util.AddChildLocal(objUnification, Resources.Load<GameObject>("OutgameUI/match/map_unification"));
		mObjRedWall = Util.AddChildLocal(objRedWall, Resources.Load<GameObject>("OutgameUI/match/map_redwall"));
		mObjRedWalld = Util.AddChildLocal(objRedWall, Resources.Load<GameObject>("OutgameUI/match/map_redwall_d"));
        btnUnification.tweenTarget = mObjUnification;

        // In the Lord league the red wall button is disabled, the alternate instance is shown and
        // the new marker is hidden; other leagues get the reverse.
        if (AccountSystem.User.League == (int)enLeagueInfo.Lord)
        {
            btnRedWall.tweenTarget = mObjRedWall;
            btnRedWall.isEnabled = false;
            if (mObjRedWalld != null)
                mObjRedWalld.SetActive(true);
            objRedWallNew.SetActive(false);
            yield break;
        }

        btnRedWall.tweenTarget = mObjRedWall;
        btnRedWall.isEnabled = true;
        if (mObjRedWalld != null)
            mObjRedWalld.SetActive(false);
        objRedWallNew.SetActive(true);
    }
}
