/*
 * Shows tutorial dialogs one at a time from a static queue. Load adds a message to the queue. If
 * the queue was empty, LoadMsg instantiates the dialog prefab and calls AddMsg, which looks up the
 * TutorialActionTable entry, fills the full or mini dialog, runs the entry's main actions and
 * registers components to hide. Close can be reached by a click, a timer or an unknown table
 * entry. It hides those components, runs the follow-up actions, drops the queue head, loads the
 * next queued message, can send a resume request, and destroys this object. Instance points at the
 * dialog whose AddMsg last completed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One queued tutorial message; its fields are the arguments later passed to AddMsg.
/// </summary>
public class NewTutorialMsg
{
    public int mapId = 0;
    /// <summary>
    /// In milliseconds: AddMsg closes the dialog after durationTime / 1000 seconds, so 2500 gives
    /// 2.5 s, while zero or less leaves it open until clicked.
    /// </summary>
    public int durationTime = 0;
    public int msgId = 0;
    public string strMsg = null;
    /// <summary>
    /// When true, Close sends a CG_ResumeTutorialReq after hiding the dialog.
    /// </summary>
    public bool resumegame = false;
}

public class NewTutorialMsgBhv : MonoBehaviour
{
	private static NewTutorialMsgBhv _instance = null;

    public UISprite[] texPortraits;
    public UILabel tutorialLabel;
    public UISprite sprBG;
    public GameObject objSelective;

    public UILabel		tutorialLabelMini;
    public GameObject	objSelectiveMini;
    public GameObject   objDlg;
    public GameObject   objDlgMini;

    public GameObject   objExitPopup;
    public GameObject   objExitButton;

    /// <summary>
    /// Shared FIFO of pending messages: index 0 is the one on screen, and Close is the only place
    /// that removes it.
    /// </summary>
    static public List<NewTutorialMsg> tutorialMsgs = new List<NewTutorialMsg>();

    /// <summary>
    /// Set by OnSelective at the end of AddMsg; until then OnClick ignores clicks.
    /// </summary>
    bool bSelective	= false;
	bool resumeturnover = false;

	/// <summary>
	/// Components picked by the hide action; Close calls HideTutorial on each of them.
	/// </summary>
	List<ITutorialHelp> mTutorialHideStuffs = new List<ITutorialHelp>();
    /// <summary>
    /// Follow-up actions of the current table entry, run by Close when the dialog goes away.
    /// </summary>
    List<TutorialMainAction> mNextActions = new List<TutorialMainAction>();

	public static NewTutorialMsgBhv Instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// Fills this dialog from table entry msgId: strMsg is the shown text, and the entry decides
	/// the layout, position, background alpha, portrait and actions.
	/// </summary>
	public void AddMsg(int mapId, int durationTime, int msgId, string strMsg, bool bResumeTurn)
	{
		bSelective = false;
		// Stored before the table lookup, so an unknown msgId that closes at once still sends the
		// resume request.
		resumeturnover = bResumeTurn;

        TutorialAction action = TutorialActionTable.Get(msgId);
        if (action == null)
        {
            // An unknown msgId is skipped: Close removes it from the queue and loads the next one.
            Close();
            return;
        }

        // The exit button only appears on full dialogs, and only for a map the user already has
        // play info for.
        if (AccountSystem.User.GetMapPlayInfo(mapId) != null && action.dialogType == 1)
        {
            objExitButton.SetActive(true);
        }

        if (!string.IsNullOrEmpty(action.funnel))
        {
            AppSingleton<AccountSystem>.Instance.TrackNewUserFunnel(action.funnel, true);
        }

        sprBG.alpha = action.bgAlpha;

        // Type 1 is the full dialog with a portrait and type 2 the mini dialog; any other type
        // shows neither and gets no click marker.
        if (action.dialogType == 1)
        {
            objDlg.SetActive(true);
            objDlgMini.SetActive(false);

            tutorialLabel.text = strMsg;
            texPortraits[0].enabled = false;
            texPortraits[1].enabled = false;
            // Portraits 0 and 1 are switched off, then portraitType picks the one to show; an
            // index outside texPortraits throws.
            texPortraits[action.portraitType].enabled = true;

            objDlg.transform.localPosition = new Vector3(action.posX, action.posY, 0);
            
        }
        else if (action.dialogType == 2)
        {
            objDlg.SetActive(false);
            objDlgMini.SetActive(true);

            tutorialLabelMini.text = strMsg;

            objDlgMini.transform.localPosition = new Vector3(action.posX, action.posY, 0);
        }

        if (action.mainActions.Count > 0)
        {
            foreach (TutorialMainAction mainAction in action.mainActions)
            {
                DoTutorialAction(mainAction);
            }
        }
        if (action.hideAction != 0)
        {
            DoTutorialHideAction(action.hideAction);
        }

        mNextActions = action.nextActions;

        // Clicking is enabled only after all the steps above have run.
        OnSelective(action.dialogType);
        // Integer milliseconds become float seconds for Invoke, so 1500 gives 1.5 s.
        if (durationTime > 0) 
            Invoke("Close", durationTime / 1000f);

		// Set last, so a dialog that closed through the unknown-msgId path never becomes Instance.
		_instance = this;
	}

    /// <summary>
    /// Runs the main action once per entry in subActions, switching on actionId each time, so an
    /// empty subActions runs nothing, even for id 11. Each target is null-checked and skipped when
    /// absent, and unknown ids do nothing.
    /// </summary>
    void DoTutorialAction(TutorialMainAction mainAction)
    {
        for (int i = 0; i < mainAction.subActions.Count; ++i)
        {
            switch(mainAction.actionId)
            {
                // Ids 1 to 8, 12 and 16 pass the sub-action value to that component's
                // ShowTutorial.
                case 1:
                    if (CreateCardDeckBhv.Instance == null)
                    {
                        Debug.LogError("fuck");
                    }
                    if (CreateCardDeckBhv.Instance != null)
                    {
                        CreateCardDeckBhv.Instance.ShowTutorial(mainAction.subActions[i]);
                    }
                    break;
                case 2:
                    if (LocalPlayer.Instance != null)
                    {
                        LocalPlayer.Instance.rollDiceButton.ShowTutorial(mainAction.subActions[i]);
                    }
                    break;
                case 3:
                    if (CardDecksBhv.Instance != null)
                    {
                        CardDecksBhv.Instance.ShowTutorial(mainAction.subActions[i]);
                    }
                    break;
                case 4:
                    if (GameUIContext.battleChoiceBhv != null)
                    {
                        GameUIContext.battleChoiceBhv.ShowTutorial(mainAction.subActions[i]);
                    }
                    break;
                case 5:
                    if (ZonePopUpBhv.Instance != null)
                    {
                        ZonePopUpBhv.Instance.ShowTutorial(mainAction.subActions[i]);
                    }
                    break;
                case 6:
                    Character character = GameContext.gameStage.GetEnemyCharacter();
                    if (character != null)
                    {
                        character.PlayerInfo.ShowTutorial(mainAction.subActions[i]);
                    }
                    break;
                case 7:
                    if (GameUIContext.forgiveChoiceBhv != null)
                    {
                        GameUIContext.forgiveChoiceBhv.ShowTutorial(mainAction.subActions[i]);
                    }
                    break;
                case 8:
                    if (GameContext.localCharacter != null)
                    {
                        GameContext.localCharacter.PlayerInfo.ShowTutorial(mainAction.subActions[i]);

                    }
                    break;
                // Ids 9, 13 and 10 read the sub-action value as a zone index: 9 focuses the zone,
                // 13 unfocuses it and 10 zooms into it.
                case 9:
                    if (GameContext.gameStage != null)
                    {
                        ZoneInfo info = GameContext.gameStage.GetZoneInfo(mainAction.subActions[i]);
                        if (info != null)
                        {
                            info.FocusTutorial();
                        }
                    }
                    break;
                case 13:
                    if (GameContext.gameStage != null)
                    {
                        ZoneInfo info = GameContext.gameStage.GetZoneInfo(mainAction.subActions[i]);
                        if (info != null)
                        {
                            info.UnFocusTutorial();
                        }
                    }
                    break;
                // Ids 14 and 15 cast the value to enRaceType and highlight or unhighlight that
                // race on the stage.
                case 14:
                    if (GameContext.gameStage != null)
                    {
                        enRaceType race = (enRaceType)mainAction.subActions[i];
                        GameContext.gameStage.HighlightMonoPoly(race);
                    }
                    break;
                case 15:
                    if (GameContext.gameStage != null)
                    {
                        enRaceType race = (enRaceType)mainAction.subActions[i];
                        GameContext.gameStage.UnHighLightMonoPoly(race);
                    }
                    break;
                case 10:
                    if(GameContext.gameStage!=null)
                    {
                        ZoneInfo info = GameContext.gameStage.GetZoneInfo(mainAction.subActions[i]);
                        if (info != null)
                        {
                            info.ZoomIn(0);
                        }
                    }
                    break;
                // Id 11 clears the camera target and does not use the sub-action value.
                case 11:
                    if(GameContext.cameraController!=null)
                    {
                        GameContext.cameraController.SetTarget(null, false);
                    }
                    break;
                case 12:
                    if (GameUIContext.goStopBhv != null)
                    {
                        GameUIContext.goStopBhv.ShowTutorial(mainAction.subActions[i]);
                    }
                    break;
                case 16:
                    if (GameUIContext.altarChoiceBhv != null)
                    {
                        GameUIContext.altarChoiceBhv.ShowTutorial(mainAction.subActions[i]);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Records the component that the main action with the same id would target, so Close can call
    /// HideTutorial on it later; ids without a case, and absent targets, add nothing.
    /// </summary>
    void DoTutorialHideAction(int actionId)
    {
        switch (actionId)
        {
            case 1:
                if (CreateCardDeckBhv.Instance != null)
                {
                    mTutorialHideStuffs.Add(CreateCardDeckBhv.Instance);
                }
                break;
            case 2:
                if (LocalPlayer.Instance != null)
                {
                    mTutorialHideStuffs.Add(LocalPlayer.Instance.rollDiceButton);
                }
                break;
            case 3:
                if (CardDecksBhv.Instance != null)
                {
                    mTutorialHideStuffs.Add(CardDecksBhv.Instance);
                }
                break;
            case 4:
                if (GameUIContext.battleChoiceBhv != null)
                {
                    mTutorialHideStuffs.Add(GameUIContext.battleChoiceBhv);
                }
                break;
            case 5:
                if (ZonePopUpBhv.Instance != null)
                {
                    mTutorialHideStuffs.Add(ZonePopUpBhv.Instance);
                }
                break;
            case 6:
                Character character = GameContext.gameStage.GetEnemyCharacter();
                if (character != null)
                {
                    mTutorialHideStuffs.Add(character.PlayerInfo);
                }
                break;
            case 7:
                if (GameUIContext.forgiveChoiceBhv != null)
                {
                    mTutorialHideStuffs.Add(GameUIContext.forgiveChoiceBhv);
                }
                break;
            case 8:
                if (GameContext.localCharacter != null)
                {
                    mTutorialHideStuffs.Add(GameContext.localCharacter.PlayerInfo);
                }
                break;
            case 12:
                if (GameUIContext.goStopBhv != null)
                {
                    mTutorialHideStuffs.Add(GameUIContext.goStopBhv);
                }
                break;
            case 16:
                if (GameUIContext.altarChoiceBhv != null)
                {
                    mTutorialHideStuffs.Add(GameUIContext.altarChoiceBhv);
                }
                break;
        }
    }

    /// <summary>
    /// The order matters. Hidden components are restored and follow-up actions run before the queue
    /// head is removed. UpdateMsg then instantiates the next dialog, whose AddMsg can set Instance
    /// before this one is destroyed.
    /// </summary>
    public void Close()
    {
		if (mTutorialHideStuffs.Count > 0)
		{
			foreach (ITutorialHelp help in mTutorialHideStuffs)
			{
				help.HideTutorial();
			}
		}

        if (mNextActions.Count > 0)
        {
            foreach (TutorialMainAction mainAction in mNextActions)
            {
                DoTutorialAction(mainAction);
            }
            mNextActions.Clear();
        }
		// Guarded so that an empty queue, for example after OnExitConfirmPressed cleared it, does
		// not throw.
		if (tutorialMsgs.Count > 0)
			tutorialMsgs.RemoveAt(0);

		UpdateMsg();
        gameObject.SetActive(false);

		if (resumeturnover)
		{
			CG_ResumeTutorialReq req = new CG_ResumeTutorialReq();
			req.SendPacket();
		}

		// Clears Instance only while it still refers to this dialog, because the next dialog
		// loaded by UpdateMsg may already have replaced it.
		if( _instance == this )
			_instance = null;

		// The object is deactivated at once and destroyed 0.1 s later.
		Destroy(gameObject, 0.1f);
    }

    /// <summary>
    /// Closes only after OnSelective has run.
    /// </summary>
    void OnClick()
    {
        if (!bSelective)
            return;
        Close();
    }
        
    /// <summary>
    /// Marks the dialog as clickable and shows the click marker that matches the dialog type.
    /// </summary>
    void OnSelective(int nDialogType)
    {
        bSelective = true;
        if(nDialogType == 1)
            objSelective.SetActive(true);
        else if (nDialogType == 2)
            objSelectiveMini.SetActive(true);
    }

    /// <summary>
    /// Only shows the confirmation popup; the dialog itself stays open.
    /// </summary>
    public void OnTutorialExitPressed()
    {
        objExitPopup.SetActive(true);
    }

    /// <summary>
    /// Sends the leave-room request and empties the queue, so no queued tutorial is loaded
    /// afterward.
    /// </summary>
    public void OnExitConfirmPressed()
    {
        CG_LeaveGameRoomReq req = new CG_LeaveGameRoomReq();
        req.sender = 0;
        req.SendPacket();
        tutorialMsgs.Clear();
    }
    

    /// <summary>
    /// Queues a message, which is shown at once only when the queue was empty; otherwise it comes
    /// up when the current dialog closes. Example: Load(A) then Load(B) shows A, and closing A
    /// removes it so UpdateMsg shows B.
    /// </summary>
    static public void Load(int mapId, int durationTime, int msgId, string strMsg, bool bResumeGame)
	{
        bool bFirst = false;
        if (tutorialMsgs.Count == 0)
            bFirst = true;

        NewTutorialMsg newMsg = new NewTutorialMsg();
        newMsg.mapId = mapId;
        newMsg.durationTime = durationTime;
        newMsg.msgId = msgId;
        newMsg.strMsg = strMsg;
        newMsg.resumegame = bResumeGame;
        tutorialMsgs.Add(newMsg);

        if(bFirst)
            LoadMsg(newMsg);
    }

    /// <summary>
    /// Creates a new dialog under GameUIContext.center, or under the object named "Center" if that
    /// is null, and passes the message to its AddMsg.
    /// </summary>
    static void LoadMsg(NewTutorialMsg msg)
    {
        if (tutorialMsgs.Count == 0)
            return;

        GameObject center = GameUIContext.center;
        if (center == null)
            center = GameObject.Find("Center");

		GameObject tutorialMessage = Util.AddChildLocal(center, Resources.Load("IngameUI/tutorial/NewTutorialMsg", typeof(GameObject)) as GameObject);
        NewTutorialMsgBhv behavior = tutorialMessage.GetComponent<NewTutorialMsgBhv>();
        behavior.AddMsg(msg.mapId, msg.durationTime, msg.msgId, msg.strMsg, msg.resumegame);
    }

    /// <summary>
    /// Shows the queue head if there is one; Close calls this after removing the finished message.
    /// </summary>
    static public void UpdateMsg()
    {
        if(tutorialMsgs.Count > 0)
            LoadMsg(tutorialMsgs[0]);
    }
   
}
