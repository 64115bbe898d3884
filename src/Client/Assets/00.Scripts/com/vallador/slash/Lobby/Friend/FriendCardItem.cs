/*
 * Shows one friend card row in a scroll list and enforces a cooldown before that friend's card can
 * be picked again. SetInfo fills the row from the user's friend card at a list index and works out
 * when the cooldown ends. Update then counts down each frame and brings back the select button
 * once that time passes. The click handler passes the stored card on to the match controller, so
 * SetInfo must have run first.
 */
using UnityEngine;
using System;

public class FriendCardItem : cUIScrollListBase 
{
	/// <summary>
	/// Cooldown length in minutes, added to the card's last use time: 720 minutes is 12 hours.
	/// </summary>
	public const int COOLTIME = 720;	
	
	public UISprite sprBg;
	public UISprite sprLord;
	public UILabel userName;
	public UILabel leagueName;
	public UISprite sprKakao;
	public GameObject objSelectBtn;
	public UILabel lbRemain;	
	public bool kakaoFriend;
	
	FriendCardInfo friendCardInfo = null;
	InventoryItem mInvenItem = null;
	
	#region MonoBehaviour functions
	
	bool mSelectable = false;
	DateTime mFinishTime = new DateTime();
	int mIndex = -1;
	
	public void SetInfo(int index)
	{
        // Rows are reused by the list, so a repeat call with the same index keeps the current
        // display; mIndex starts at -1, so the first call always fills the row.
        if (mIndex == index) return;

        mIndex = index;
		if (mIndex % 2 == 0)
			sprBg.spriteName = "list_friend01";
		else
			sprBg.spriteName = "list_friend02";
		
		friendCardInfo = AccountSystem.User.GetFriendCard(index);
		
		if ( ItemInfo.IsValid(friendCardInfo.lordCard) )
		{
			LordCardInfo lordInfo = LordCardTable.Get(friendCardInfo.lordCard, 0);
			sprLord.spriteName = ( null != lordInfo ) ? lordInfo.Spr : string.Empty;
		}
		
		userName.text = friendCardInfo.szCharacterName;
		
		leagueName.text = Localization.Get(string.Format("oui_cost_title{0}", friendCardInfo.league));
		
		if ( friendCardInfo.bKakaoFriend )
			sprKakao.enabled = true;
		else
			sprKakao.enabled = false;
		
		DateTime finishTime = friendCardInfo.UseCardDate;
		// For example, a card used at 08:00 UTC becomes selectable again at 20:00 UTC.
		mFinishTime = finishTime.AddMinutes(COOLTIME);
		
		if ( mFinishTime > System.DateTime.UtcNow )
		{
			objSelectBtn.SetActive(false);
			lbRemain.enabled = true;
		}
		else
		{
			objSelectBtn.SetActive(true);
			lbRemain.enabled = false;
		}
	}
	
	void Update()
	{
		if ( mFinishTime < DateTime.UtcNow )
		{
			mSelectable = true;
		}
		else
		{
			// Only the largest nonzero unit is shown: 3h20m left reads "3hour" and 5m30s reads
			// "5min30sec"; Hours is only the hours component, which is enough for a 12-hour
			// cooldown.
			if ( (mFinishTime - DateTime.UtcNow).Hours > 0 )
				lbRemain.text = string.Format("{0}hour", (mFinishTime - DateTime.UtcNow).Hours);
			else if ( (mFinishTime - DateTime.UtcNow).Minutes > 0 )
				lbRemain.text = string.Format("{0}min{1}sec", (mFinishTime - DateTime.UtcNow).Minutes,
															(mFinishTime - DateTime.UtcNow).Seconds);
			else
				lbRemain.text = string.Format("{0}sec", (mFinishTime - DateTime.UtcNow).Seconds);
		}

		// After the cooldown ends this runs every frame, showing the button again and hiding the
		// countdown.
		if ( mSelectable )
		{
			objSelectBtn.SetActive(true);
			lbRemain.enabled = false;
			
			mSelectable = false;
		}
	}
	
	#endregion
	
	#region Callbak functions
	public void OnClickedCardSelect()
	{
		if ( MatchController.Instance != null )
		{
			MatchController.Instance.OnSelectedFriendCard(friendCardInfo);
		}
	}
	#endregion
}
