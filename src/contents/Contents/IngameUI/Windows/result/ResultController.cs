/*
 * Builds and plays the end-of-match result window. The static Load creates the result_window
 * prefab and calls SetResult. SetResult sorts the results, stacks one rank row per player, picks
 * the win or lose visuals and analytics, then starts the PlayResult coroutine. PlayResult plays
 * asset-bundle clips in objPlayDock in order (general, fortress, nation, all-clear), replacing
 * objPlay and waiting after each. It ends by showing the end panel or handing over to the game
 * stage's extra-reward flow. The static _instance, set in Awake and cleared in OnDestroy, is how
 * the static ShowPlayEnd reaches the live window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssetBundles;
using TapjoyUnity;

public class ResultController : MonoBehaviour
{
    /// <summary>
    /// The live window; ShowPlayEnd does nothing while this is null.
    /// </summary>
    public static ResultController _instance = null;

    /// <summary>
    /// Rows are stacked downward from y = 0 by these heights. With the local player sorted first,
    /// the second row sits at -184 and the third at -277.
    /// </summary>
    public const int MY_RANK_HEIGHT = 184;
    public const int OTHER_RANK_HEIGHT = 93;

    /// <summary>
    /// SetResult and PlayResult receive these as nGameOverType, but SetResult tests the literal
    /// values 3, 2 and 0. GAMEOVER_ASSET (1) gets no label of its own and is tracked as "None".
    /// </summary>
    public const int GAMEOVER_ZONE = 0;                 // 구역점령  AccountSystem.GAMEOVER_ZONE
    public const int GAMEOVER_ASSET = 1;                // 자산총액  AccountSystem.GAMEOVER_ASSET
    public const int GAMEOVER_MAXTURN = 2;              // 라운드종료  AccountSystem.GAMEOVER_MAXTURN
    public const int GAMEOVER_ONLY_ONE_TEAM = 3;        //1팀만 남았을 때  AccountSystem.GAMEOVER_ONLY_ONE_TEAM

    public AssetBundle bundle;
    public GameObject objPlayDock;
    public ResultPlayBhv[] resultPlays;     // [win version,  lose version]

    /// <summary>
    /// SetResult enables index 1 when the local side wins and index 0 when it loses, disabling the
    /// other.
    /// </summary>
    public UISprite[] localResults;         // WIN, LOSE image
    /// <summary>
    /// Indexed by the local player's position after sorting, and only activated in team battles.
    /// </summary>
    public GameObject[] teamResultBg;
    /// <summary>
    /// Every rank row SetResult creates, in sorted display order.
    /// </summary>
    public List<GameObject> objRankItems = new List<GameObject>();

    public GameObject objRankDock;
    /// <summary>
    /// The clip currently in the dock. Each Load* coroutine overwrites it, and PlayResult destroys
    /// the previous clip before loading the next one.
    /// </summary>
    public GameObject objPlay;
    public GameObject objPlayEnd;
    public GameObject objShare;
    /// <summary>
    /// Copied from bLocalWin at the end of PlayResult. OnShowPlayEnd and CheckPlacement read it, so
    /// they only see the real outcome after that point.
    /// </summary>
    bool isWin;

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
        // Unload(false) frees the bundle itself but keeps objects already loaded from it.
        if( bundle != null )
            bundle.Unload(false);
    }

    /// <summary>
    /// Sorts results in place, so the caller's list is reordered and index i is the display
    /// position from then on. One pass finds the winner and the win and all-clear flags, and builds
    /// the rows. The rest handles voice, analytics, the win/lose image and promo state, then starts
    /// PlayResult.
    /// </summary>
    public void SetResult(bool tutorial, int nGameOverType, bool bTeamBattle, List<GameResult> results)
    {
        if (tutorial)
            AppSingleton<AccountSystem>.Instance.RequestPlacement("EndTutorial");
        else
            AppSingleton<AccountSystem>.Instance.RequestPlacement("EndResult");

        results.Sort(new GameResultComparer());

        bool bLocalWin = false;
        bool bAllClear = false;
        int nTemp = 0;
        int cclearCount = 0;        //클리어한 땅 갯수

        // Starts as an empty GameResult, so PlayResult can still query it when no entry has win
        // set. When several entries win, the last one in sorted order is kept.
        GameResult winResult = new GameResult();
        for (int i = 0; i < results.Count; ++i)
        {
            if (results[i].win)
            {
                // The region count restarts for each winner. bAllClear stays true once any winning
                // entry holds all four regions.
                cclearCount = 0;
                winResult = results[i];
                if (results[i].IsClearChoc())     //클리어한 땅 갯수 체크
                    cclearCount++;
                if (results[i].IsClearWei())
                    cclearCount++;
                if (results[i].IsClearOh())
                    cclearCount++;
                if (results[i].IsClearFortress())
                    cclearCount++;
                if (cclearCount == 4)
                    bAllClear = true;
            }

            // The local player counts as winning if any winning entry has its team id, so a
            // teammate's win is enough.
            if (results[i].teamId == GameContext.localTeamId && results[i].win)
                bLocalWin = true;

            // Observers match a winning entry by the observed character's name instead of by team.
            if(GameContext.IsObserver && results[i].win && results[i].charName.Equals(GameContext.ObserverName))
                bLocalWin = true;

            // The local player's row uses the taller myrankitem prefab and also shows the extra
            // reward and the event bonus.
            if (results[i].charId == GameContext.localCharId)
            {
                if (bTeamBattle)
                {
                    teamResultBg[i].SetActive(true);
                }
                GameObject objRank = Util.AddChildLocal(objRankDock, Resources.Load("IngameUI/result/myrankitem") as GameObject);
                objRank.transform.localPosition = new Vector3(0f, nTemp);
                nTemp -= MY_RANK_HEIGHT;
                ResultItemBhv itembhv = objRank.GetComponent<ResultItemBhv>();
                itembhv.bLocalPlayer = true;
                // Rows animate in one after another: row 0 at 0.3 s, row 1 at 0.7 s, row 2 at 1.1
                // s.
                itembhv.delayStart.delay = i * 0.4f + 0.3f;
                itembhv.SetResult(results[i]);
                itembhv.SetExtraBonus(GameContext.gameStage.GetExtraReward());

                // eventAddRate is a percentage. 150 shows as x1.5, and 200 shows as x2 because #.#
                // drops the zero. Rates of 100 or less leave the bonus hidden.
                if (results[i].eventAddRate > 100)
                {
                    itembhv.lbEventBonusRate1.text = string.Format("{0} x{1:#.#}", Localization.Get("ui_result_event_bonus"), results[i].eventAddRate / 100.0f);
                    itembhv.lbEventBonusRate2.text = string.Format("{0} x{1:#.#}", Localization.Get("ui_result_event_bonus"), results[i].eventAddRate / 100.0f);
                    itembhv.objEventBonus.SetActive(true);
                }

                objRankItems.Add(objRank);
            }
            else
            {
                GameObject objRank = Util.AddChildLocal(objRankDock, Resources.Load("IngameUI/result/rankitem") as GameObject);
                objRank.transform.localPosition = new Vector3(0f, nTemp);
                nTemp -= OTHER_RANK_HEIGHT;
                ResultItemBhv itembhv = objRank.GetComponent<ResultItemBhv>();
                itembhv.bLocalPlayer = false;
                itembhv.delayStart.delay = i * 0.4f + 0.3f;
                itembhv.SetResult(results[i]);
                objRankItems.Add(objRank);
            }
        }
        // Only the first voice line; PlayResult adds the all-clear voice later.
        if(SceneSingleton<VoiceAudioController>.Instance != null)
        {
            if(bLocalWin)
            {
                SceneSingleton<VoiceAudioController>.Instance.ResultWinNormal();
            }
            else
            {
                SceneSingleton<VoiceAudioController>.Instance.ResultLose();
            }
        }
        // Label for TapJoyInfo.GetResultWin. A zone ending becomes "AllClear" only when a winner
        // held all four regions, otherwise "Monopoly".
        string strOverType = "None";
        if(nGameOverType == 3)
        {
            strOverType = "OneTeam";
        }
        else if(nGameOverType == 2)
        {
            strOverType = "Round";
        }
        else if(nGameOverType == 0)
        {
            if(bAllClear)
                strOverType = "AllClear";
            else
                strOverType = "Monopoly";
        }
            
        // A win is tracked on every match.
        if(bLocalWin)
        {
            localResults[0].enabled = false;
            localResults[1].enabled = true;
            Tapjoy.TrackEvent("Play", "대전결과-승", TapJoyInfo.GetResultWin(strOverType));
        }
        else
        {
            localResults[0].enabled = true;
            localResults[1].enabled = false;
            // A loss is tracked only for round-limit endings. GameContext.bRecordlastLose stops it
            // from being sent again once set.
            if (!GameContext.bRecordlastLose && nGameOverType == 2)
            {
                Tapjoy.TrackEvent("Play", "대전결과-패", TapJoyInfo.GetResultLose(4));
                GameContext.bRecordlastLose = true;
            }
        }

        // When a promo exists and its m_nWin is 0 or 4, IsShowPromo follows this match's outcome;
        // other values leave it as it was.
        if (AppSingleton<AccountSystem>.Instance.GetPromo() != null)
        {
            if (AppSingleton<AccountSystem>.Instance.GetPromo().m_nWin == 0 ||
                AppSingleton<AccountSystem>.Instance.GetPromo().m_nWin == 4)
            {
                AppSingleton<AccountSystem>.Instance.IsShowPromo = bLocalWin;
            }
        }

        //점령, 독점, 만점 계산 착착착착착 시작
        StartCoroutine(PlayResult(nGameOverType, bLocalWin, bAllClear, winResult));
        //점령, 독점, 만점 계산 끝끝끝끝끝
    }

    //점령, 독점, 만점 계산 착착착착착 시작
    IEnumerator PlayResult(int nGameOverType, bool bLocalWin, bool bAllClear, GameResult winResult)
    {
        // 일반: 정상종료, 승리 or 실패
        yield return StartCoroutine(LoadPlayGeneral(bLocalWin, nGameOverType == GAMEOVER_MAXTURN? true : false));
        // The sound starts only after the general clip has loaded, so the two line up.
        if (SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.ResultNormal(bLocalWin);
        }
        yield return new WaitForSeconds(3f);

        // The stages are separate checks on winResult. A winner holding the fortress and every
        // region sees the fortress, nation and all-clear clips in that order, about 13 s in total.
        if (winResult.IsClearFortress())
        {
            // The old clip is removed at once, before the next one is added under the same dock.
            DestroyImmediate(objPlay);
            // 승자: 중앙요새 점령
            yield return StartCoroutine(LoadPlayMonopoly(bLocalWin, false, winResult, "fortress"));
            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.ResultMonopolyFortress(bLocalWin);
            }
            yield return new WaitForSeconds(3f);
        }

        // Runs when the winner holds at least one of the three regions; the clip marks each region
        // as held or not.
        if (winResult.IsClearChoc() || winResult.IsClearOh() || winResult.IsClearWei())
        {
            DestroyImmediate(objPlay);
            if(bLocalWin)
                yield return StartCoroutine(LoadPlayMonopolyNation(bLocalWin, winResult, "total_win"));
            else
                yield return StartCoroutine(LoadPlayMonopolyNation(bLocalWin, winResult, "total_lose"));

            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.ResultMonopolyRegion(bLocalWin);
            }
            yield return new WaitForSeconds(3f);
        }

        // The only stage with allclear true, and it waits 4 s instead of 3.
        if (bAllClear)
        {
            DestroyImmediate(objPlay);
            // 승자: 만점
            yield return StartCoroutine(LoadPlayMonopoly(bLocalWin, bAllClear, winResult, "allclear"));
            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.ResultUnity(bLocalWin);
            }
            if (SceneSingleton<VoiceAudioController>.Instance != null)
            {
                if(bLocalWin)
                {
                    SceneSingleton<VoiceAudioController>.Instance.ResultWinAllMonopoly();
                }
                else
                {
                    SceneSingleton<VoiceAudioController>.Instance.ResultLoseAllMonopoly();
                }
            }
            yield return new WaitForSeconds(4f);
        }

        // 결과
        isWin = bLocalWin;
        // The dock is hidden before the end panel or the extra reward appears.
        objPlayDock.SetActive(false);
        // Observers and stages without an extra reward go straight to the end panel. Otherwise the
        // stage's ShowExtraReward runs, and the end panel stays closed until the static
        // ShowPlayEnd is called.
        if(GameContext.IsObserver || GameContext.gameStage.GetExtraReward() == null)
        {
            ShowPlayEnd();
        }
        else
        {
            GameContext.gameStage.ShowExtraReward();
        }
    }
    //점령, 독점, 만점 계산 끝끝끝끝끝

    public static void ShowPlayEnd()
    {
        if (_instance == null)
            return;

        _instance.OnShowPlayEnd();
    }

    /// <summary>
    /// A win by a user with at least 5 wins also shows the goodbye tip and records it in
    /// AccountSystem. Invoke calls by method name, so renaming CheckPlacement or CloseGameTip
    /// breaks these delayed calls.
    /// </summary>
    public void OnShowPlayEnd()
    {
        objPlayEnd.SetActive(true);
        if (isWin && AccountSystem.User.Win >= 5)
        {
            GameUIContext.tipController.ShowGameTip("tip_goodbye");
            AppSingleton<AccountSystem>.Instance.ShowGameTip = (int)VariableTable.PVPTIP.GOODBYE;
        }

        if (SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.ResultWindow(isWin);
        }

        Invoke("CheckPlacement", 1.0f);
        Invoke("CloseGameTip", 3.0f);
    }

    void CheckPlacement()
    {
        // Tutorials request EndTutorial; other matches request MatchWin or MatchLose based on
        // isWin.
        if (GameContext.gameStage != null && GameContext.gameStage.IsTutorial)
            AppSingleton<AccountSystem>.Instance.RequestPlacement("EndTutorial");
        else
            AppSingleton<AccountSystem>.Instance.RequestPlacement(isWin ? "MatchWin" : "MatchLose");
    }

    /// <summary>
    /// Skips the clips by hiding the dock and opening the end panel directly.
    /// </summary>
    public void OnClickedPlay()
    {
        objPlayDock.SetActive(false);
        objPlayEnd.SetActive(true);
    }

    public void OnClickedShare()
    {
    }

    void CloseGameTip()
    {
        if (GameUIContext.tipController != null)
        {
            GameUIContext.tipController.HideGameTip();
            // Clearing the shared reference turns a second call into a no-op, for example when the
            // lobby button and the 3 s timer both fire.
            GameUIContext.tipController = null;
        }
    }

    public void OnClickedBtnLobby()
    {
        if(GameContext.gameStage != null && GameContext.gameStage.objLoadMapBg != null)
        {
            GameContext.gameStage.objLoadMapBg.SetActive(true);
        }

        CloseGameTip();

        // Sends the leave-room request with sender 0, then destroys the window, which runs
        // OnDestroy.
        CG_LeaveGameRoomReq res = new CG_LeaveGameRoomReq();
        res.sender = 0;
        res.SendPacket();

        Destroy(gameObject);
    }

    /// <summary>
    /// Loads "normal", or "roundFinish" for round-limit endings, from the "result" bundle. If no
    /// request can be made, objPlay is left unchanged and PlayResult carries on with its timers.
    /// </summary>
    IEnumerator LoadPlayGeneral(bool bLocalWin, bool roundover)
    {
        string strPrefab = "normal";
        if (roundover)
            strPrefab = "roundFinish";

        var request = AssetBundleManager.LoadAssetAsync("result", strPrefab, typeof(GameObject));
        if (request == null)
            yield break;

        yield return StartCoroutine(request);

        // The clip goes under objPlayDock, and its ResultPlayBhv picks the win or lose animation.
        objPlay = Util.AddChildLocal(objPlayDock, request.GetAsset<GameObject>());
        if (objPlay != null)
        {
            var bhv = objPlay.GetComponent<ResultPlayBhv>();
            if(roundover)
                bhv.SetResultRound(bLocalWin);
            else
                bhv.SetResultNormal(bLocalWin);
        }
    }

    /// <summary>
    /// Used for both the fortress and the all-clear clips. allclear must be set before SetResult,
    /// which reads it to choose the animation.
    /// </summary>
    IEnumerator LoadPlayMonopoly(bool bLocalWin, bool bAllClear, GameResult winResult, string strPrefab)
    {
        var request = AssetBundleManager.LoadAssetAsync("result", strPrefab, typeof(GameObject));
        if (request == null)
            yield break;

        yield return StartCoroutine(request);

        objPlay = Util.AddChildLocal(objPlayDock, request.GetAsset<GameObject>());
        if (objPlay != null)
        {
            var bhv = objPlay.GetComponent<ResultPlayBhv>();
            bhv.allclear = bAllClear;
            bhv.SetResult(bLocalWin);
        }
    }

    /// <summary>
    /// Passes the region flags in Wei, Choc, Oh order, which matches indexes 0, 1 and 2 in
    /// ResultPlayNationBhv.
    /// </summary>
    IEnumerator LoadPlayMonopolyNation(bool bLocalWin, GameResult winResult, string strPrefab)
    {
        var request = AssetBundleManager.LoadAssetAsync("result", strPrefab, typeof(GameObject));
        if (request == null)
            yield break;

        yield return StartCoroutine(request);

        objPlay = Util.AddChildLocal(objPlayDock, request.GetAsset<GameObject>());
        if (objPlay != null)
        {
            var bhv = objPlay.GetComponent<ResultPlayNationBhv>();
            bhv.SetResult(winResult.IsClearWei(),  winResult.IsClearChoc(), winResult.IsClearOh());
        }
    }

    /// <summary>
    /// Parents the window under the object named "Center" when one exists, otherwise under
    /// GameUIContext.center. SetResult runs right after the window is created.
    /// </summary>
    public static void Load(bool tutorial, int nGameOverType, bool teambattle, List<GameResult> results)
    {
        var gameObj = GameObject.Find("Center");
        if (gameObj == null)
        {
            gameObj = GameUIContext.center;
        }

        GameObject obj = Util.AddChildLocal(gameObj, Resources.Load("IngameUI/result/result_window") as GameObject);
        if( obj != null )
        {
            var resultCtrl = obj.GetComponent<ResultController>();
            resultCtrl.SetResult(tutorial, nGameOverType, teambattle, results);
        }
    }

    

}
