/*
 * Fills one row of the friend-request list and handles its cancel and deck buttons. Start finds
 * the enclosing LeftListView, which the cancel handler needs in order to drop the row after
 * sending the delete request. SetInfo stores the FriendInfo passed in, alternates the row
 * background by index, and writes the lord card, name and last-visit text.
 */
using UnityEngine;

public class RequestFriendListItem : cUIScrollListBase
{
	public UISprite bg;
	public UISprite lordImg;
	public UILabel nickname;
	public UILabel lastVisit;
	
	private FriendInfo friendInfo;
	private LeftListView parent;
	
	void Start()
	{
		parent = NGUITools.FindInParents<LeftListView>(this.gameObject);
	}
	
	public void SetInfo(FriendInfo info, int index)
	{
		friendInfo = info;
		// Even indices use list_friend01 and odd ones use list_friend02, which stripes the list.
		if( (index % 2) == 0 )
		{
			bg.spriteName = "list_friend01";
		}
		else
		{
			bg.spriteName = "list_friend02";
		}
		
		// A lord card of 0 skips the lookup and leaves the sprite as it was.
		if( info.nLordCard != 0 )
		{
			LordCardInfo lordInfo = LordCardTable.Get(info.nLordCard, 0);
			lordImg.spriteName = ( null != lordInfo ) ? lordInfo.Spr : string.Empty;
		}
		
		nickname.text = info.szCharacterName;
		
		if( System.DateTime.Compare(friendInfo.LastLogin, friendInfo.LastLogout) > 0 && System.DateTime.Compare(friendInfo.LastLogin, System.DateTime.UtcNow.AddHours(-2)) > 0 )
		{
			lastVisit.text = Localization.Get( "oui_friend_lastvisit_now" );
		}
		else
		{
			System.TimeSpan timeSpan = System.DateTime.UtcNow - friendInfo.LastLogout;
			string lastVisitString = string.Empty;
			// This uses the same rounding as the Kakao list: Convert.ToInt32 makes 24.6 hours
			// count as more than a day.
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
	
	public void OnCancelBtnPressed()
	{
		CG_DeleteGameFriendsReq packet = new CG_DeleteGameFriendsReq();
		packet.nTargetCharacterIdx = friendInfo.nCharacterIdx;
		packet.SendPacket();

		parent.SetRemoveInfo( this.ListItem, friendInfo );
	}
	
	public void OnDeckBtnPressed()
	{
		TapjoyUnity.Tapjoy.TrackEvent("Action", "FriendDeck", "Friend", "Request");

		CG_GetFriendsCardReq packet = new CG_GetFriendsCardReq();
		packet.nTargetCharacterIdx = friendInfo.nCharacterIdx;
		packet.SendPacket();
	}
}
