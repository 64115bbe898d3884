/*
 * Fills one friend row from the FriendInfo that KakaoFriendListView holds at a given index, and
 * turns the row's buttons into server requests. SetInfo sets the portrait, lord card sprite,
 * names, last-visit text and league, then calls RefreshGiftButton, which relies on the friendInfo
 * field that SetInfo stored. The gift button stays disabled for 24 hours after the friend's
 * SendGiftDate. Pressing it sends the gift packet, shows the full countdown at once and calls
 * SetSendGiftTime on the same FriendInfo.
 */
using UnityEngine;

public class KakaoFriendListItem : cUIScrollListBase
{
	public UITexture friendImg;
	public UISprite lordImg;
	public UILabel nickname;
	public UILabel kakaoname;
	public UILabel lastVisit;
	public UISprite league;
	public UILabel leagueDesc;
	public UIButton giftBtn;
	public UIButton friendCardBtn;

	private FriendInfo friendInfo;

	void Start()
	{
	}

	public void SetInfo(int index)
	{	
		// Both the view and the entry must exist; if either is null, the widgets keep whatever
		// they showed before.
		if( null == KakaoFriendListView.Instance ) return;

		friendInfo = KakaoFriendListView.Instance.GetFriendInfo(index);
		if( null == friendInfo ) return;
		
		LordCardInfo lordInfo = LordCardTable.Get(friendInfo.nLordCard, 0);
		lordImg.spriteName = ( null != lordInfo ) ? lordInfo.Spr : string.Empty;

		friendImg.mainTexture = AccountSystem.Instance.GetProfilePicWithUserId( friendInfo.szSiteUserId );

		nickname.text = friendInfo.szCharacterName;
		kakaoname.text = friendInfo.szKakaoNickName;
		
		System.DateTime curTime = friendInfo.LastLogin;
		System.DateTime logoutTime = friendInfo.LastLogout;
		// The friend shows as online only when the last login is later than the last logout and
		// falls within the past two hours.
		if( System.DateTime.Compare( curTime, logoutTime ) > 0 && System.DateTime.Compare( curTime, System.DateTime.UtcNow.AddHours( -2 ) ) > 0 )
		{
			lastVisit.text = Localization.Get( "oui_friend_lastvisit_now" );
		}
		else
		{
			System.TimeSpan timeSpan = System.DateTime.UtcNow - logoutTime;
			string lastVisitString = string.Empty;
			// Convert.ToInt32 rounds to nearest, so 24.4 hours reads as 24 hours, 24.6 hours
			// passes this test and shows 1 day, and up to half an hour gives the just-ago text.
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
		
		league.spriteName = GameDefine.GetLeagueSpriteByIndex( friendInfo.nLeague );
		leagueDesc.text = Localization.Get(string.Format( "oui_cost_title{0}", friendInfo.nLeague ));

		RefreshGiftButton();
	}
	
	public void RefreshGiftButton()
	{
		System.TimeSpan delta = System.DateTime.UtcNow - friendInfo.SendGiftDate;
		if( delta.TotalHours < 24 )
		{
			giftBtn.isEnabled = false;
			giftBtn.GetComponentInChildren<UILabel>().enabled = true;
			// Remaining hours are truncated: 20.5 hours after sending leaves 3.5, which shows as
			// 3.
			giftBtn.GetComponentInChildren<UILabel>().text = string.Format( "{0}\nHours", (int)(24-delta.TotalHours) );
		}
		else
		{			
			giftBtn.isEnabled = true;
			giftBtn.GetComponentInChildren<UILabel>().enabled = false;
		}
	}
	
	public void OnGiftBtnPressed()
	{
		CG_SendGameFriendsGiftReq packet = new CG_SendGameFriendsGiftReq();
		packet.nTargetCharacterIdx = friendInfo.nCharacterIdx;
		packet.SendPacket();
		
		giftBtn.isEnabled = false;
		giftBtn.GetComponentInChildren<UILabel>().enabled = true;
		giftBtn.GetComponentInChildren<UILabel>().text = "24\nHours";
		
		friendInfo.SetSendGiftTime();
	}
	
	public void OnDeckBtnPressed()	
	{
		TapjoyUnity.Tapjoy.TrackEvent("Action", "FriendDeck", "Friend", "KakaoFriend");

		CG_GetFriendsCardReq packet = new CG_GetFriendsCardReq();
		packet.nTargetCharacterIdx = friendInfo.nCharacterIdx;
		packet.SendPacket();
	}

	//------------------------------------------------------------------------------	

	public void OnTestSendMsg()
	{
	}
	
	private void OnSendMessageComplete()
	{
	}
	
	private void OnSendMessageError( string status, string message )
	{	
	}	
}
