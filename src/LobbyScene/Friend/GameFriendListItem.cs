/*
 * Shows one game friend in a scrolling list. SetInfo fills the row from a FriendInfo, and the
 * buttons send gift, card-view or delete requests for that friend. The FriendController found
 * among the parents in Start handles deletion through its confirm popup. The gift button's state
 * comes from the friend's SendGiftDate, so RefreshGiftButton can be called again later to update
 * the remaining-hours label. It relies on SetInfo having stored a non-null friend first.
 */
using UnityEngine;
using TapjoyUnity;

public class GameFriendListItem : cUIScrollListBase
{
	public UISprite bg;
	public UISprite lordImg;
	public UILabel nickname;
	public UILabel lastVisit;
	public UISprite league;
	public UILabel leagueDesc;
	public UIButton deleteBtn;
	public UIButton giftBtn;
	public UIButton friendCardBtn;

	private FriendInfo friendInfo;
	private FriendController friendController;

	void Start()
	{
		friendController = NGUITools.FindInParents<FriendController>(this.gameObject);
	}

	/// <summary>
	/// Returns 0 when no friend is set, which lets the list view compare rows by character without
	/// a null check.
	/// </summary>
	public long CharacterIndex
	{
		get
		{
			if( null != friendInfo )
				return friendInfo.nCharacterIdx;
			return 0;
		}
	}
	public void SetInfo(int index, FriendInfo info)
	{
		friendInfo = info;
		if( null == friendInfo ) 
			return;

		// Even and odd rows alternate between two background sprites.
		if( (index % 2) == 0 )
		{
			bg.spriteName = "list_friend01";
		}
		else
		{
			bg.spriteName = "list_friend02";
		}

		if( friendInfo.nLordCard != 0 )
		{
			LordCardInfo lordInfo = LordCardTable.Get(friendInfo.nLordCard, 0);
			if( null != lordInfo )
			{
				lordImg.spriteName = lordInfo.Spr;
			}
		}

		nickname.text = friendInfo.szCharacterName;

		System.DateTime curTime = friendInfo.LastLogin;
		System.DateTime logoutTime = friendInfo.LastLogout;

		// A friend is shown as online only when the last login is later than the last logout and
		// also falls within the past two hours. Otherwise the age is measured from the logout.
		if( System.DateTime.Compare(curTime, logoutTime) > 0 && System.DateTime.Compare(curTime, System.DateTime.UtcNow.AddHours(-2)) > 0 )
		{
			lastVisit.text = Localization.Get( "oui_friend_lastvisit_now" );
		}
		else
		{
			System.TimeSpan timeSpan = System.DateTime.UtcNow - logoutTime;
			string lastVisitString = string.Empty;
			// Convert.ToInt32 rounds to the nearest whole number. So 24.4 hours counts as 24 and
			// is shown in hours. 30.4 hours uses the day text, with TotalDays 1.27 rounded to 1.
			// 0.4 hours rounds to 0 and shows the just-ago text.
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
		// Within 24 hours of the last gift the button is disabled and its label shows the whole
		// hours left, truncated. For example, 5.5 hours after sending gives (int)18.5 = 18.
		System.TimeSpan delta = System.DateTime.UtcNow - friendInfo.SendGiftDate;
		if( delta.TotalHours < 24 )
		{
			giftBtn.isEnabled = false;
			giftBtn.GetComponentInChildren<UILabel>().enabled = true;
			giftBtn.GetComponentInChildren<UILabel>().text = string.Format( "{0}\nHours", (int)(24-delta.TotalHours) );
		}
		else
		{			
			giftBtn.isEnabled = true;
			giftBtn.GetComponentInChildren<UILabel>().enabled = false;
		}
	}

	public void OnDeleteBtnPressed()
	{
		friendController.ShowConfirmPopup(friendInfo);
	}

	public void OnGiftBtnPressed()
	{
		CG_SendGameFriendsGiftReq packet = new CG_SendGameFriendsGiftReq();
		packet.nTargetCharacterIdx = friendInfo.nCharacterIdx;
		packet.SendPacket();

		// The button is locked and the label is set to the full 24 hours right after sending,
		// without waiting for a server reply.
		giftBtn.isEnabled = false;
		giftBtn.GetComponentInChildren<UILabel>().enabled = true;
		giftBtn.GetComponentInChildren<UILabel>().text = "24\nHours";

		friendInfo.SetSendGiftTime();
	}

	public void OnDeckBtnPressed()
	{
		Tapjoy.TrackEvent("Action", "FriendDeck", "Friend", "GameFriend");

		CG_GetFriendsCardReq packet = new CG_GetFriendsCardReq();
		packet.nTargetCharacterIdx = friendInfo.nCharacterIdx;
		packet.SendPacket();
	}
}
