/*
 * Queues lobby tutorial messages and shows them one at a time. AddMsg enqueues and calls DoMsg,
 * which, when nothing is showing, takes the oldest message, fills text and portrait, reports its
 * funnel, and sets up the exit button or skip popup for certain ids. Close hides the dialog and
 * shows the next message; dialog clicks close only once the message is selective.
 */
using System.Collections.Generic;
using UnityEngine;

public class LobbyTutorialMsg
{
	public int durationTime;
	public int msgId;
	public string strMsg;
	public string funnel;
}

public class LobbyTutorialMsgBhv : MonoBehaviour
{
    private static LobbyTutorialMsgBhv _instance;
    
	public UISprite[] texPortraits;
	public UILabel tutorialLabel;
	public UISprite sprBG;
	public GameObject msgObj;
	public GameObject objSelective;
    public GameObject objDlg;
	public GameObject goExitButton;
	public ConfirmPopupBhv confirmRedPopup;

	/// <summary>
	/// Messages are taken from the front of this list; doingMsg stays true while one is on screen,
	/// so new arrivals wait.
	/// </summary>
	private List<LobbyTutorialMsg> mMsgs = new List<LobbyTutorialMsg>();
	private bool bSelective;
	private bool doingMsg;

	private const float ExitButtonPosYNormal = 150f;
	private const float ExitButtonPosYCardDeck = 530f;

	public static LobbyTutorialMsgBhv Instance
    {
        get
        {
            return _instance;
        }
	}

	public static LobbyTutorialDlg GetTutorialDlg()
	{
		if (_instance == null)
			return null;
		
		return _instance.objDlg.GetComponent<LobbyTutorialDlg>();
	}
	
	void Awake()
    {
        _instance = this;
    }

    void OnDestry()
    {
        _instance = null;
    }
    
	public void AddMsg(LobbyTutorialMsg msg)
    {
		mMsgs.Add (msg);
		confirmRedPopup.gameObject.SetActive(false);

		DoMsg();
    }

	private void DoMsg()
	{
		if (mMsgs.Count > 0 && !doingMsg)
		{
			doingMsg = true;
			LobbyTutorialMsg msg = mMsgs[0];
			mMsgs.RemoveAt(0);
			bSelective = false;

			tutorialLabel.text = msg.strMsg;
			sprBG.alpha = 0.5f;

			texPortraits[0].enabled = false;
			texPortraits[1].enabled = false;

			Vector3 vec = Vector3.zero;

			// Message id parity picks the portrait: even ids show texPortraits[0] and odd ids
			// texPortraits[1], so 6009 gives 1.
			int nMod = (int)(msg.msgId % 2);

			if(!string.IsNullOrEmpty(msg.funnel))
			{
				AppSingleton<AccountSystem>.Instance.TrackNewUserFunnel(msg.funnel, true);
			}

			goExitButton.SetActive(false);

			// 6007 lowers the background alpha further; 6008 offers skipping, with the exit button
			// outside the lobby stage or the confirm popup inside it; 6009 and 6042/6043 show the
			// exit button at different heights.
			switch(msg.msgId)
			{
				case 6007:
					sprBG.alpha = 0.1f;
					break;
				// 튜토리얼 중단
				case 6008:
					if(LobbyStage.Instance == null)
					{
						goExitButton.SetActive(true);
					}
					else
					{
						confirmRedPopup.gameObject.SetActive(true);
						confirmRedPopup.SetLabels(Localization.Get("ui_tutorial_skip_desc"), Localization.Get("oui_quit_apply"), Localization.Get("oui_quit_cancel"));
					}
					break;
				case 6009:
					Vector3 exitPos = goExitButton.transform.localPosition;
					exitPos.y = ExitButtonPosYCardDeck;

					goExitButton.transform.localPosition = exitPos;
					goExitButton.SetActive(true);
					break;
				// 체력, 스태미나 설명은 튜토리얼 종료 버튼 경로가 다름
				case 6042:
				case 6043:
					Vector3 otherPos = goExitButton.transform.localPosition;
					otherPos.y = ExitButtonPosYNormal;
					
					goExitButton.transform.localPosition = otherPos;
					goExitButton.SetActive(true);
					break;
			}
			
			if (nMod < texPortraits.Length)
				texPortraits[nMod].enabled = true;
			objDlg.transform.localPosition = vec;
			OnSelective();
			objDlg.SetActive(true);
		}
		else if(mMsgs.Count == 0)
		{
			objDlg.SetActive(false);
			doingMsg = false;
		}
	}
    
	public void Close()
	{  
		objDlg.SetActive (false);
		doingMsg = false;
		DoMsg();
	}
    
	public void Click()
	{
		if (!bSelective)
			return;

		Close();
	}

	public void OnCancelExit()
	{  
		confirmRedPopup.gameObject.SetActive(false);
	}

	/// <summary>
	/// Sends a skip-tutorial packet and closes the current message; any queued messages still show
	/// afterwards.
	/// </summary>
	public void OnExitPressed()
	{
		CG_SkipTutorialReq packet = new CG_SkipTutorialReq();
		packet.SendPacket();
		Close();
	}
	
	private void OnSelective()
	{
		bSelective = true;
		objSelective.SetActive(true);
	}
}
