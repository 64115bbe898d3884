/*
 * Shows the bankrupt result window. Load adds the prefab, and SetResult fills one rank item and
 * plays the result sound. Three seconds later the window leaves the room and returns to the lobby.
 */
using UnityEngine;

public class ResultBankruptController : MonoBehaviour
{
    public GameObject objRankDock;

	// Use this for initialization
	void Start () {
	}

    public void SetResult(GameResult result)
    {
        // Adds a single rank item for this result and passes null as its extra bonus.
        GameObject obj = Util.AddChildLocal(objRankDock, Resources.Load("IngameUI/result/myrankitem") as GameObject);
        ResultItemBhv helper = obj.GetComponent<ResultItemBhv>();
        helper.SetResult(result);
        helper.SetExtraBonus(null);

        // The event bonus is shown only above 100: a rate of 150 becomes 1.5 and reads "x1.5"
        // after the localized label.
        if( result.eventAddRate > 100 )
        {
            helper.lbEventBonusRate1.text = string.Format("{0} x{1:#.#}", Localization.Get("ui_result_event_bonus"), result.eventAddRate / 100.0f);
            helper.lbEventBonusRate2.text = string.Format("{0} x{1:#.#}", Localization.Get("ui_result_event_bonus"), result.eventAddRate / 100.0f);
            helper.objEventBonus.SetActive(true);
        }

        if( SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.ResultNormal(false);
        }

        // Leaves the room automatically after 3 s.
        Invoke("OnClickedBtnLobby", 3.0f);
    }

    /// <summary>
    /// Sends the leave-room request, destroys the window, then moves to the lobby.
    /// </summary>
    public void OnClickedBtnLobby()
    {
        CG_LeaveGameRoomReq req = new CG_LeaveGameRoomReq();
        req.sender = 0;
        req.SendPacket();

        Destroy(gameObject);
        AppSingleton<AccountSystem>.Instance.MoveToLobby();
    }

    static public void Load(GameResult result)
    {
        // Looks up the "Center" object first and falls back to GameUIContext.center.
        GameObject center = GameObject.Find("Center");
        if (center == null)
            center = GameUIContext.center;

        GameObject obj = Util.AddChildLocal(center, Resources.Load("IngameUI/result/result_bankrupt_window") as GameObject);
        if (obj != null)
        {
            ResultBankruptController controller = obj.GetComponent<ResultBankruptController>();
            controller.SetResult(result);
        }
    }
}
