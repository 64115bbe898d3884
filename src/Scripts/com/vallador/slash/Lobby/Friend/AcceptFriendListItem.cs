/*
 * Shows one pending friend request row and sends the player's answer to the server. SetInfo fills
 * the row, including a last-visit text built from the friend's login and logout times. Accept and
 * reject each send a CG_AcceptGameFriendsReq and then ask the parent list view to drop the row.
 * The deck button requests that friend's cards.
 */
using UnityEngine;

public class AcceptFriendListItem : cUIScrollListBase 
{
	
	public UISprite bg;
	public UISprite lordImg;
	public UILabel nickname;
	public UILabel lastVisit;
	
	
	private FriendInfo friendInfo;
	private LeftListView parent;
	
	/// <summary>
	/// The parent list is looked up only here, so the button handlers depend on Start having run.
	/// </summary>
	void Start()
	{
		parent = NGUITools.FindInParents<LeftListView>(gameObject);
	}

	public void SetInfo(FriendInfo info, int index)
	{
		friendInfo =info;
			
		if (index % 2 == 0)
			bg.spriteName = "list_friend01";
		else
			bg.spriteName = "list_friend02";
		
		if (info.nLordCard != 0)
		{
			LordCardInfo lordInfo = LordCardTable.Get(info.nLordCard, 0);
			lordImg.spriteName = ( null != lordInfo ) ? lordInfo.Spr : string.Empty;
		}
		nickname.text = info.szCharacterName;
		
		System.DateTime lastLogin = friendInfo.LastLogin;
		System.DateTime lastLogout = friendInfo.LastLogout;
		
		// "Now" needs a login later than the last logout and within the past two hours.
		if (System.DateTime.Compare(lastLogin, lastLogout) > 0 && System.DateTime.Compare(lastLogin, System.DateTime.UtcNow.AddHours(-2))>0)
		{
			lastVisit.text = Localization.Get("oui_friend_lastvisit_now");
		}
		else
		{			
			System.TimeSpan timeFrom = System.DateTime.UtcNow - lastLogout;
			string visitText = string.Empty;
			
			// Convert.ToInt32 rounds to the nearest whole number: 30 hours since logout is over
			// 24, so the day count is round(1.25) = 1, while 20 minutes rounds to 0 and takes the
			// just-ago text.
			if( System.Convert.ToInt32(timeFrom.TotalHours) > 24 )
			{
				visitText = string.Format(Localization.Get("oui_friend_lastvisit_day"), System.Convert.ToInt32(timeFrom.TotalDays));
			}
			else if( System.Convert.ToInt32(timeFrom.TotalHours) < 1 )
			{
				visitText = Localization.Get("oui_friend_lastvisit_justago");
			}
			else
			{
				visitText = string.Format(Localization.Get("oui_friend_lastvisit_hour"), System.Convert.ToInt32(timeFrom.TotalHours));
			}
			
			lastVisit.text = visitText;
		}
		
	}
	
	public void OnRejectBtnPressed()
	{
		CG_AcceptGameFriendsReq req = new CG_AcceptGameFriendsReq();
		req.nTargetCharacterIdx = friendInfo.nCharacterIdx;
		req.bAccept = false;
		req.SendPacket();
	
		// The row is removed right after sending, without waiting for a server reply.
		parent.SetRemoveInfo(ListItem, friendInfo);
	}
	
	public void OnAcceptBtnPressed()
	{	
		// Accepting is blocked at 50 game friends; only the popup shows, no request is sent and
		// the row stays.
		if ( AccountSystem.User.GetGameFriends().Count >= 50 )
		{
			LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_noti_popup_friend_limit"), "oui_noti_popup_default_ok", 2.0f);
			
			return;
		}
		
		CG_AcceptGameFriendsReq req = new CG_AcceptGameFriendsReq();
		
		req.nTargetCharacterIdx = friendInfo.nCharacterIdx;
		req.bAccept = true;
		req.SendPacket();
	
		parent.SetRemoveInfo(ListItem, friendInfo);
	}
	
	public void OnDeckBtnPressed()
	{		
		// Records an analytics event before the card request is sent.
		TapjoyUnity.Tapjoy.TrackEvent("Action", "FriendDeck", "Friend", "AcceptList", 0);

		CG_GetFriendsCardReq req = new CG_GetFriendsCardReq();
		req.nTargetCharacterIdx = friendInfo.nCharacterIdx;
		req.SendPacket();
	}
}
