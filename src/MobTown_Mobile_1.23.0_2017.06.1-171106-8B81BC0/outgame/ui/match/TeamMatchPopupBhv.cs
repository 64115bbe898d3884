/*
 * Four-seat matching popup. Open sets the wait interval and marks seats beyond maxuser as None. A
 * coroutine then adds the team background at frame end and fills seats from the room user list.
 * While opened, Update has the host send an AI force-start request each interval. StartGame
 * reveals every seat, hides cancel and counts down, then moves to the game unless the app paused
 * meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeamMatchPopupBhv : MonoBehaviour
{
    public MatchSlot[] slots;
    public UIButton cancelBtn;
    public UISprite count;
    public UILabel desc;
    public GameObject objVS;

    public GameObject objBg;
    public GameObject objDlg;

    private bool bOpened = false;

    public const float WAIT_TIME_ONE_TWO = 20.0f;
    public const float WAIT_TIME_FOUR_TEAM = 30.0f;

    // 일시정지 Flag
    private bool bPaused = false;
    private AssetBundle matchBundle;

    float fAccumulate = 0f;
    int playercount = 2;

    float fInterval = WAIT_TIME_FOUR_TEAM;

    /// <summary>
    /// Opening closes the map selector and hides the start dock; Cancel shows the dock again.
    /// </summary>
    void OnEnable()
    {
        if (MatchController.Instance != null)
        {
            MatchController.Instance.mapSelect.Close();
            MatchController.Instance.objStartDock.SetActive(false);
        }
    }

    /// <summary>
    /// Each Open adds a new background child in LoadBG, so destroying it here keeps a later Open
    /// from stacking copies.
    /// </summary>
    void OnDisable()
    {
        if (objBg != null)
            Destroy(objBg);
    }

    public void Open(bool bTeamBattle, int maxuser)
    {
        bOpened = true;
        playercount = maxuser;

        fAccumulate = 0;

        // Four players wait 30 s; any other count waits 20 s.
        if (maxuser == 4)
            fInterval = WAIT_TIME_FOUR_TEAM;
        else
            fInterval = WAIT_TIME_ONE_TWO;

        this.gameObject.SetActive(true);
        cancelBtn.gameObject.SetActive(true);
        count.gameObject.SetActive(false);
        desc.text = Localization.Get("oui_match_waiting_desc2");

        {
            // Seat 0 is filled later by ReloadUserInfo. For example, playercount 3 sets seats 1–2
            // to Searching and seat 3 to None; any count other than 2–4 leaves seats 1–3
            // unchanged.
            if (playercount == 2)
            {
                slots[1].SetSlotState(MatchSlot.SlotState.Searching);
                slots[2].SetSlotState(MatchSlot.SlotState.None);
                slots[3].SetSlotState(MatchSlot.SlotState.None);
            }
            else if (playercount == 3)
            {
                slots[1].SetSlotState(MatchSlot.SlotState.Searching);
                slots[2].SetSlotState(MatchSlot.SlotState.Searching);
                slots[3].SetSlotState(MatchSlot.SlotState.None);
            }
            else if (playercount == 4)
            {
                slots[1].SetSlotState(MatchSlot.SlotState.Searching);
                slots[2].SetSlotState(MatchSlot.SlotState.Searching);
                slots[3].SetSlotState(MatchSlot.SlotState.Searching);
            }
        }

        StartCoroutine(LoadBG());
    } 

    /// <summary>
    /// Cancelling only works while the cancel button shows, so the back button does nothing once
    /// StartGame has hidden it.
    /// </summary>
    public void OnBackButtonPressed()
    {
        if (cancelBtn.gameObject.activeInHierarchy)
        {
            Cancel();
        }
    }

    private IEnumerator LoadBG()
    {
        // The dialog is deactivated while the background prefab is added as a child, then
        // reactivated before the seats are filled.
        yield return new WaitForEndOfFrame();
        objDlg.SetActive(false);
        objBg = Util.AddChildLocal(this.gameObject, Resources.Load<GameObject>("OutgameUI/match/match_team"));
        objDlg.SetActive(true);
        ReloadUserInfo();
    }

    public void Cancel()
    {
        if (bOpened)
        {
            CG_LeaveGameRoomReq leaveRoom = new CG_LeaveGameRoomReq();
            leaveRoom.sender = (int)0;
            leaveRoom.SendPacket();
        }

        // Each seat goes back to Searching, or stays None.
        foreach (MatchSlot slot in slots)
        {
            slot.Init();
        }

        bOpened = false;
        this.gameObject.SetActive(false);

        MatchController.Instance.objStartDock.SetActive(true);
    }

    public void ReloadUserInfo()
    {
        List<RoomUserInfo> roomUsers = AccountSystem.User.GetRoomUsers();
        // User i goes to seat i. Only the local player's seat is opened at once; the others stay
        // Hide until StartGame.
        for (int i = 0; i < roomUsers.Count; ++i)
        {
            slots[i].SetSlot(roomUsers[i], i);

            if (roomUsers[i].nCharacterIdx == AccountSystem.User.CharacterIdx)
            {
                slots[i].Open(true);
            }
        }

        // Seats past the user count are reset. For example, two users reset seats 2 and 3, which
        // return to Searching, or stay None if Open marked them so.
        if (roomUsers.Count == 1)
        {
            slots[1].Init();
            slots[2].Init();
            slots[3].Init();
        }
        else if (roomUsers.Count == 2)
        {
            slots[2].Init();
            slots[3].Init();
        }
        else if (roomUsers.Count == 3)
        {
            slots[3].Init();
        }
    }

    public void StartGame(float dur)
    {
        foreach (MatchSlot slot in slots)
        {
            // The open effect only plays when the dialog is visible.
            if (objDlg.activeInHierarchy)
                slot.Open();
            else
                slot.Open(false);
        }

        desc.text = Localization.Get("oui_match_waiting_desc3");
        cancelBtn.gameObject.SetActive(false);
        objVS.SetActive(true);
        StartCoroutine(StartGame_Coroutine(dur));
    }

    /// <summary>
    /// Pausing sets bPaused, so a running countdown will not move to the game. On resume,
    /// NetworkSystem is told of a local disconnect.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // It's fine.
            bPaused = true;
        }
        else
        {
            // Reconnect 시도.
            AppSingleton<NetworkSystem>.Instance.OnLocalDisconnected();
        }
    }

    private IEnumerator StartGame_Coroutine(float dur)
    {
        // Cleared at the start, so only a pause during this countdown blocks MoveToGame.
        bPaused = false;

        count.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);

        float accumTime = 0f;
        // With dur 3, after the 1 s wait the first frame gives RoundToInt(≈2.98)=3≠4, so
        // "result_no3" shows and Count plays. Later frames show 2, then 1, and at under 0.5 s left
        // show 0 and play GameStart.
        int countNum = 4;
        while (accumTime < dur)
        {
            accumTime += Time.deltaTime;
            if (countNum != Mathf.RoundToInt(dur - accumTime))
            {
                countNum = Mathf.RoundToInt(dur - accumTime);
                count.spriteName = string.Format("result_no{0}", countNum);
                count.GetComponent<TweenScale>().ResetToBeginning();
                count.GetComponent<TweenScale>().PlayForward();
                if (SceneSingleton<MetaGameAudioController>.Instance != null)
                {
                    if (countNum == 0)
                        SceneSingleton<MetaGameAudioController>.Instance.GameStart();
                    else
                        SceneSingleton<MetaGameAudioController>.Instance.Count();
                }
            }
            // Yields one frame, so the countdown advances once per frame.
            yield return 0;
        }

        // The last frame shows 0 for 1.5 s before the scene change.
        yield return new WaitForSeconds(1.5f);

        if (bPaused == false)
        {
            AccountSystem.Instance.MoveToGame();
        }
    }

    void Update()
    {
        if (bOpened)
        {
            if (fAccumulate >= fInterval)
            {
                fAccumulate = 0f;

                // Only the host sends the request; every other client just restarts its count.
                if (AccountSystem.Instance.IsMatchRoomHost)
                {
                    // if 방장이면 => Send Force Start Request
                    Debug.LogWarning("Auto Start...");
                    CG_ForceReadyGameNoti forceNoti = new CG_ForceReadyGameNoti();
                    forceNoti.useAI = true;
                    forceNoti.SendPacket();
                }
            }
            else
            {
                fAccumulate += Time.deltaTime;
            }
        }
        else
        {
            fAccumulate = 0f;
        }
    }
}
