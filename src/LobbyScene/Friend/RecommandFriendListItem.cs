/*
 * Shows one recommended or searched player in the right-hand list, with buttons to view their
 * cards or send a friend request. Start finds both the RightListView and the FriendController
 * among the parents. The buttons register the row with the RightListView through SetRemoveInfo, so
 * a later successful result can remove it from the list.
 */
using UnityEngine;

public class RecommandFriendListItem : cUIScrollListBase
{
	public UISprite bg;
	public UISprite lordImg;
	public UILabel nickname;
	public UILabel lastVisit;
	public UIButton addFreidnBtn;
	public UIButton friendCardBtn;
	
	private BaseCharInfo baseCharInfo;
	private RightListView parent;
	private FriendController friendController;
	
	void Start()
	{
		parent = NGUITools.FindInParents<RightListView>(this.gameObject);
		friendController = NGUITools.FindInParents<FriendController>(this.gameObject);
	}
	
	public void SetInfo(BaseCharInfo info, int index)
	{
		baseCharInfo = info;
		if( (index % 2) == 0 )
		{
			bg.spriteName = "list_friend01";
		}
		else
		{
			bg.spriteName = "list_friend02";
		}
		
		// A lord card of 0 leaves whatever sprite the row already shows.
		if( info.nLordCard != 0 )
		{
			LordCardInfo lordInfo = LordCardTable.Get(info.nLordCard, 0);
			if( null != lordInfo )
			{
				lordImg.spriteName = lordInfo.Spr;
			}
		}
		
		nickname.text = info.szCharacterName;
		
		System.DateTime curTime = baseCharInfo.LastLogin;
		System.DateTime logoutTime = baseCharInfo.LastLogout;
		// Uses the same rule as the game friend row: online only if the last login is after the
		// last logout and within two hours. Otherwise it shows rounded hours or days since the
		// logout.
		if( System.DateTime.Compare(curTime, logoutTime) > 0 && System.DateTime.Compare(curTime, System.DateTime.UtcNow.AddHours(-2)) > 0 )
		{
			lastVisit.text = Localization.Get( "oui_friend_lastvisit_now" );
		}
		else
		{
			System.TimeSpan timeSpan = System.DateTime.UtcNow - logoutTime;
			string lastVisitString = string.Empty;
			if( System.Convert.ToInt32(timeSpan.TotalHours) > 24 )
			{
				lastVisitString = string.Format( Localization.Get( "oui_friend_lastvisit_day" ), System.Convert.ToInt32(timeSpan.TotalDays) );
			}
			else if( System.Convert.ToInt32(timeSpan.TotalHours) < 1 )
			{
				lastVisitString = Localization.Get( "oui_friend_lastvisit_justago" );
			}
			else
			{
				lastVisitString = string.Format( Localization.Get( "oui_friend_lastvisit_hour" ), System.Convert.ToInt32(timeSpan.TotalHours) );
			}
			
			lastVisit.text = lastVisitString;
		}
	}
	
	public void OnDeckBtnPressed()
	{
		TapjoyUnity.Tapjoy.TrackEvent("Action", "FriendDeck", "Friend", "Recommand");

		CG_GetFriendsCardReq packet = new CG_GetFriendsCardReq();
		packet.nTargetCharacterIdx = baseCharInfo.nCharacterIdx;
		packet.SendPacket();
		
		parent.SetRemoveInfo( this.ListItem, baseCharInfo );
	}
	
	public void OnAddFriendBtnPressed()
	{
		// At 50 or more game friends a popup is shown and the method returns before SetRemoveInfo,
		// so the row stays in the list.
		if( AccountSystem.User.GameFriendsCount >= 50 )
		{
			LobbyStage.Instance.ShowMsgPopup( Localization.Get( "oui_noti_popup_friend_limit" ), "oui_noti_popup_default_ok", 2f );
			return;
		}
		else
		{
			CG_AddGameFriendsReq packet = new CG_AddGameFriendsReq();
			// The request identifies the target by nickname, not by character index.
			packet.szTargetNick = baseCharInfo.szCharacterName;
			packet.SendPacket();
		}

		parent.SetRemoveInfo( this.ListItem, baseCharInfo );
	}
}
