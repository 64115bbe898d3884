/*
 * Builds an event progress panel. SetResult takes a win count and an attendance count and writes
 * each count into a label. For each of the two tracks it then picks a band, and the band decides
 * which milestone texts and reward texts go into two reward slots and which background sprites are
 * shown. The panel registers itself with LobbyStage when enabled; once destroyed, it unregisters
 * and unloads the "event" asset bundle. Every closing method here (back button, hide, click, close
 * button, being disabled) goes through GameObject.Destroy, so OnDestroy is the one place where
 * that cleanup runs.
 */
using UnityEngine;

/// <summary>
/// Fields are assigned in the inspector; nothing in this class creates or resizes them. SetResult
/// indexes slots 0 and 1 of each array, so they must be filled before it is called.
/// </summary>
public class OpenEventMissionBhv : MonoBehaviour, ILobbyModal
{
    /// <summary>
    /// Parent under which SetResult places the label showing the raw win count; objAttendLbDock
    /// does the same for the attendance count.
    /// </summary>
    public GameObject objWinLbDock;
    public GameObject objAttendLbDock;

    /// <summary>
    /// Two reward slots for the win track: index 0 receives the lower milestone text of the current
    /// band and index 1 the higher one. Both indexes are used, so the array needs at least two
    /// elements.
    /// </summary>
    public GameObject[] WinRewardDocks;
    /// <summary>
    /// Backgrounds matching WinRewardDocks by index. SetResult resets them to obt_win_l and
    /// obt_win_r and may then swap in event_start or event_end at the low and high ends of the
    /// range.
    /// </summary>
    public UISprite[] sprWinRewardBgs;
    /// <summary>
    /// Attendance counterpart of WinRewardDocks, with the same layout (index 0 lower, index 1
    /// higher) and the same minimum of two elements.
    /// </summary>
    public GameObject[] AttendRewardDocks;
    /// <summary>
    /// Only index 1 is written in this class, and only when attendance reaches the last band.
    /// </summary>
    public UISprite[] sprAttendRewardBgs;

    /// <summary>
    /// Runs on every activation, including the one SetResult triggers with SetActive(true) on an
    /// inactive panel. The Instance check skips registration when no LobbyStage instance exists.
    /// </summary>
    void OnEnable()
    {
        if (LobbyStage.Instance != null)
        {
            // AddModal receives this instance each time the panel is enabled; OnDestroy holds the
            // matching RemoveModal.
            LobbyStage.Instance.AddModal(this);
        }
    }

    /// <summary>
    /// Disabling is treated as closing: any deactivation, including a parent being deactivated,
    /// destroys the panel. It therefore cannot be hidden and reopened with its labels intact.
    /// </summary>
    void OnDisable()
    {
        // Unity defers Destroy to the end of the frame, so the object still exists for the rest of
        // this frame.
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// This is the single cleanup point for every close path in this class, since each of them
    /// calls Destroy.
    /// </summary>
    void OnDestroy()
    {
        if (LobbyStage.Instance != null)
        {
            // Pairs with AddModal in OnEnable, so a destroyed panel does not stay registered with
            // the lobby.
            LobbyStage.Instance.RemoveModal(this);
        }

        // Runs whether or not LobbyStage still exists, so releasing the bundle does not depend on
        // the lobby being alive.
        AssetBundles.AssetBundleManager.UnloadAssetBundle("event");
    }

    /// <summary>
    /// Reports the panel as open only while it is active in the hierarchy, so an inactive parent
    /// also makes this false.
    /// </summary>
    public bool IsOpend()
    {
        // Unity's overloaded == treats a destroyed object as null, and this check relies on that.
        if (gameObject == null)
        {
            return false;
        }

        return gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Hiding does not deactivate the panel; it destroys it, which leads to the unregistering and
    /// bundle unload in OnDestroy.
    /// </summary>
    public void OnHide()
    {
        if (gameObject != null)
        {
            GameObject.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Returns true when the panel handled the back press by destroying itself. Returns false when
    /// there is no object left to close, which leaves the caller to decide what else to do.
    /// </summary>
    public bool OnBackButtonPressed()
    {
        if (gameObject != null)
        {
            GameObject.Destroy(gameObject);
            // Destroy takes effect at the end of the frame, so this true is returned before
            // OnDestroy runs.
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fills the panel for one result. Both counts are shown as text, then win is matched against
    /// bands of five (below 5, then up to 100 and above) and attend against single days (below 2,
    /// then up to 7 and above). Labels are only added here and nothing removes earlier ones, so
    /// each call appends another set under the docks. Negative values fall into the lowest band of
    /// each track.
    /// </summary>
    public void SetResult(int win, int attend)
    {
        // Activating first fires OnEnable if the panel was inactive, so the modal is registered
        // before the labels are built.
        gameObject.SetActive(true);

        // Util.AddChildLocal places a label built from the loaded prefab under the dock and
        // returns it. The prefab's root must carry a UILabel, or the next line fails. Example: win
        // 37 gives the text "37".
        GameObject lb_win = Util.AddChildLocal(objWinLbDock, Resources.Load("event/open/lb_win") as GameObject);
        lb_win.GetComponent<UILabel>().text = win.ToString();

        // Same step for attendance: the count goes under objAttendLbDock as plain digits, so
        // attend 3 shows "3".
        GameObject lb_attend = Util.AddChildLocal(objAttendLbDock, Resources.Load("event/open/lb_attend") as GameObject);
        lb_attend.GetComponent<UILabel>().text = attend.ToString();

        // These are the defaults for the middle bands; only the win < 5 branch and the final else
        // change them afterwards.
        sprWinRewardBgs[0].spriteName = "obt_win_l";
        sprWinRewardBgs[1].spriteName = "obt_win_r";

        // For 5 ≤ win < 100, the band is win / 5 in integer division. Slot 0 gets milestone 5 ×
        // band and slot 1 gets 5 × (band + 1). Example: win 37 gives 37 / 5 = 7, so the win < 40
        // branch shows notice_openevent_win35 and notice_openevent_win40, each with a win_reward
        // label below it.
        if (win < 5)
        {
            // Below the first milestone, nothing is placed in slot 0. Its background becomes
            // event_start, and only slot 1 shows the first milestone, win5, with its reward text.
            // Example: win 3, 0 or -2 all take this path.
            sprWinRewardBgs[0].spriteName = "event_start";

            // Milestone texts use the lb_open prefab and reward texts use lb_reward; the prefab is
            // loaded again from Resources for every label.
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win5");

            // The variable is reused for each new label and only its UILabel text is set, so
            // position and style come from the prefab and the dock.
            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 10)
        {
            // From here on, every band adds four labels in the same order: the lower milestone to
            // slot 0, the higher one to slot 1, then a reward label to each slot.
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win5");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win10");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 15)
        {
            // Example: win 10 fails win < 10 and lands here, so slot 0 shows win10 and slot 1
            // shows win15. An exact multiple of five always moves to the band where it is the
            // lower milestone.
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win10");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win15");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 20)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win15");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win20");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 25)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win20");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win25");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 30)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win25");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win30");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 35)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win30");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win35");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 40)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win35");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win40");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 45)
        {
            // Example: win 44 gives 44 / 5 = 8, which matches this branch's win40 and win45 texts.
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win40");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win45");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 50)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win45");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win50");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 55)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win50");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win55");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 60)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win55");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win60");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 65)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win60");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win65");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 70)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win65");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win70");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 75)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win70");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win75");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 80)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win75");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win80");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 85)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win80");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win85");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 90)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win85");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win90");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 95)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win90");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win95");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else if (win < 100)
        {
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win95");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win100");

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");

            lb_open = Util.AddChildLocal(WinRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }
        else
        {
            // Reached for a win count of 100 or more. Only slot 0 is filled, with the last
            // milestone, win100, and its reward text; slot 1 gets no labels.
            GameObject lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win100");
            // Replaces the obt_win_r set earlier, since this branch runs after the defaults.
            sprWinRewardBgs[1].spriteName = "event_end";

            lb_open = Util.AddChildLocal(WinRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_win_reward");
        }

        // Attendance uses single-day bands: for 2 ≤ attend < 7, slot 0 shows day{attend} and slot
        // 1 shows day{attend + 1}. Example: attend 4 takes the attend < 5 branch, showing
        // notice_openevent_day4 and notice_openevent_day5 with an attend_reward label under each.
        if (attend < 2)
        {
            // Covers attend 0, 1 and any negative value: day1 goes to slot 0 and day2 to slot 1.
            GameObject lb_open = Util.AddChildLocal(AttendRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_day1");

            lb_open = Util.AddChildLocal(AttendRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_day2");

            // In this band the reward label is added to slot 1 only; slot 0 gets the day1 text
            // alone.
            lb_open = Util.AddChildLocal(AttendRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_attend_reward");
        }
        else if (attend < 3)
        {
            // Example: attend 2 fails attend < 2 and lands here, giving day2 in slot 0 and day3 in
            // slot 1, with a reward label in both.
            GameObject lb_open = Util.AddChildLocal(AttendRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_day2");

            lb_open = Util.AddChildLocal(AttendRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_day3");

            lb_open = Util.AddChildLocal(AttendRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_attend_reward");

            lb_open = Util.AddChildLocal(AttendRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_attend_reward");
        }
        else if (attend < 4)
        {
            GameObject lb_open = Util.AddChildLocal(AttendRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_day3");

            lb_open = Util.AddChildLocal(AttendRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_day4");

            lb_open = Util.AddChildLocal(AttendRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_attend_reward");

            lb_open = Util.AddChildLocal(AttendRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_attend_reward");
        }
        else if (attend < 5)
        {
            GameObject lb_open = Util.AddChildLocal(AttendRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_day4");

            lb_open = Util.AddChildLocal(AttendRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_day5");

            lb_open = Util.AddChildLocal(AttendRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_attend_reward");

            lb_open = Util.AddChildLocal(AttendRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_attend_reward");
        }
        else if (attend < 6)
        {
            GameObject lb_open = Util.AddChildLocal(AttendRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_day5");

            lb_open = Util.AddChildLocal(AttendRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_day6");

            lb_open = Util.AddChildLocal(AttendRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_attend_reward");

            lb_open = Util.AddChildLocal(AttendRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_attend_reward");
        }
        else if (attend < 7)
        {
            GameObject lb_open = Util.AddChildLocal(AttendRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_day6");

            lb_open = Util.AddChildLocal(AttendRewardDocks[1], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_day7");

            lb_open = Util.AddChildLocal(AttendRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_attend_reward");

            lb_open = Util.AddChildLocal(AttendRewardDocks[1], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_attend_reward");
        }
        else
        {
            // Reached for an attendance of 7 or more. Only slot 0 is filled, with day7 and its
            // reward text.
            GameObject lb_open = Util.AddChildLocal(AttendRewardDocks[0], Resources.Load("event/open/lb_open") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_day7");
            // sprAttendRewardBgs is not reset earlier in SetResult, so this is the only sprite
            // change on the attendance track. Below 7 the backgrounds keep whatever they had
            // before the call.
            sprAttendRewardBgs[1].spriteName = "event_end";

            lb_open = Util.AddChildLocal(AttendRewardDocks[0], Resources.Load("event/open/lb_reward") as GameObject);
            lb_open.GetComponent<UILabel>().text = Localization.GetNotice("notice_openevent_attend_reward");
        }
    }
    /// <summary>
    /// NGUI sends OnClick to the object that was clicked, so a click on the panel itself closes it
    /// the same way as the other paths.
    /// </summary>
    void OnClick()
    {
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Public close handler that destroys the panel like the back button does, but returns nothing.
    /// </summary>
    public void OnClosePressed()
    {
        GameObject.Destroy(gameObject);
    }
}
