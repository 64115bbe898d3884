/*
 * Shows the player's unexpired mail in a wrapped scroll list and removes entries as they are
 * claimed. Each time the object is enabled, the list is rebuilt from AccountSystem's mails and the
 * lobby state is set to Lobby_Mail; disabling sets it back to Lobby_Main. Single removals take two
 * steps: SetMailDataToRemove stores the pending mail, then OnSuccess drops it from the list.
 * OnGetAllBtnPressed claims qualifying mails in bulk through LobbyStage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MailController : MonoBehaviour, ILobbyControl 
{		
	public UIExtendWrapContent dragPanel;
	public GameObject emptyBG;

	/// <summary>
	/// Local filtered copy; removing entries here does not touch AccountSystem's list.
	/// </summary>
	private List<MailData> mails = new List<MailData>();
	
	private MailData mailToRemove;
	private UIListItem listItemToRemove;

	private TweenAlpha ta;

	private void Awake()
	{
		ta = GetComponentInChildren<TweenAlpha>();
	}

	private void OnEnable()
	{
		// The tween is reset before the list is rebuilt and played afterwards, so the fade runs on
		// fresh content.
		ta.ResetToBeginning();
		LobbyStage.SetState(LobbyState.Lobby_Mail);
		GetMail();
		ta.PlayForward();
		AppSingleton<AccountSystem>.Instance.TrackUserFunnel("OpenMail");
	}

	private void OnDisable()
	{
		LobbyStage.SetState(LobbyState.Lobby_Main);
	}

	public void SetDefaultState()
	{
		gameObject.SetActive(false);
	}

	public void GetMail()
	{
		mails.Clear();
		foreach (var data in AppSingleton<AccountSystem>.Instance.mails)
		{
            // Strict comparison: a mail whose ExpiredDate equals the current UTC time is left out.
            if (data.ExpiredDate > DateTime.UtcNow)
                mails.Add(data);
		}

		ReloadMails();
	}

	private void ReloadMails()
	{
		// The wrap content reuses a few item objects; the callback maps realIndex back into mails,
		// so mails must not shrink without the count being updated.
		dragPanel.Init(mails.Count, (item, index, realIndex) =>
		{
			MailItem wrapContentItem = item.GetComponent<MailItem>();
			wrapContentItem.SetListItem(mails[realIndex]);
		}, 0.0f);

		// emptyBG is shown whenever there are fewer than six mails, including zero.
		if (mails.Count < 6)
		{
			emptyBG.SetActive(true);
		}
		else
		{
			emptyBG.SetActive(false);
		}
	}

	public void OnSuccess()
	{
		// Skips only when nothing is pending; SetMailDataToRemove must have been called first.
		if (mailToRemove == null && listItemToRemove == null)
		{
			return;
		}

		mails.Remove(mailToRemove);

		dragPanel.SetCount(mails.Count, UIExtendWrapContent.PAGE.CURRENT);
		if (mails.Count < 6)
		{
			emptyBG.SetActive(true);
		}
		else
		{
			emptyBG.SetActive(false);
		}

		// Clearing the pair makes a repeated OnSuccess call do nothing.
		mailToRemove = null;
		listItemToRemove = null;
	}

	public void SetMailDataToRemove(MailData data, UIListItem item)
	{
		mailToRemove = data;
		listItemToRemove = item;
	}


	public void OnGetAllBtnPressed()
	{
		List<MailData> hasReword = new List<MailData>();
		foreach(MailData m in mails)
		{
			if(m.nItemType == 300 || m.nItemType == 200 || m.nItemType ==  600|| m.nItemType ==  500)
			{
				hasReword.Add(m);
			}
            // Uses the current Friendship, not a running total: at Friendship 450, a mail of 30
            // (480) is claimed and a mail of 60 (510) stays; two mails of 40 each test 490 and are
            // both claimed.
            if (m.nItemType == 400 && ((int)AccountSystem.User.Friendship + m.nAmount) < 500)
            {
                hasReword.Add(m);
            }
		}

		if (hasReword.Count == 0 )
		{
			return;
		}

		// remove itmes, recived
		foreach(MailData d in hasReword)
		{
			// Each claimed mail leaves the local list before its receive request is sent, and the
			// list is rebuilt once after the loop.
			mails.Remove(d);
			LobbyStage.Instance.OnReceiveMailButtonPressed(d.nUid);
		}
		ReloadMails();
	}	
}
