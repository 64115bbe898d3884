/*
 * Waiting popup for a match room. Open starts a frame-time counter, and each time the wait
 * interval passes, the room host sends a force-start request with AI fill. Cancel sends a
 * leave-room request only if the popup was opened, then hides it.
 */
using UnityEngine;

public class MatchPopUpBhv : MonoBehaviour
{
    public UILabel title;
    public const float WAIT_TIME_ONE_TWO = 20.0f;
    public const float WAIT_TIME_FOUR_TEAM = 30.0f;

    private bool bOpened = false;
    private bool teambattle = false;
    private int playercount = 2;

    float fAccumulate = 0f;
    float fInterval = WAIT_TIME_FOUR_TEAM;

	public void Open(bool bTeamBattle, int maxuser)
	{
        bOpened = true;
        teambattle = bTeamBattle;
        playercount = maxuser;

        fAccumulate = 0;

        // A four-player room waits 30 s; every other count waits 20 s.
        if (maxuser == 4)
            fInterval = WAIT_TIME_FOUR_TEAM;
        else
            fInterval = WAIT_TIME_ONE_TWO;

        this.gameObject.SetActive(true);
    }

	public void Cancel()
	{
        if (bOpened)
        {
            CG_LeaveGameRoomReq leaveRoom = new CG_LeaveGameRoomReq();
            leaveRoom.sender = (int)0;
            leaveRoom.SendPacket();
        }

        bOpened = false;
        this.gameObject.SetActive(false);
    }

    void Start()
    {
    }

    void SendAutoStart()
    {
    }

    void Update()
    {
        if (bOpened)
        {
            // The counter resets to 0 each time it reaches the interval. A host therefore resends
            // the request every interval while the popup stays open, and a non-host only restarts
            // the count.
            if (fAccumulate >= fInterval)
            {
                fAccumulate = 0f;

                if (AccountSystem.Instance.IsMatchRoomHost)
                {
                    // if 방장이면 => Send Force Start Request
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
            // While closed, the counter stays at zero, so the next Open starts a full interval.
            fAccumulate = 0f;
        }
    }
}
