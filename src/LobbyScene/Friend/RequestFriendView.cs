/*
 * Runs the friend request page. The left list shows friends from FriendController's accept list,
 * and the right list shows recommended players or a search result. Enabling the page sends a
 * recommendation request, shows the loading popup and starts a timer. SetRecommandList, reached
 * from a recommendation reply or from SetSearchResult, fills the right list and sets
 * packetReceived. If more than two seconds pass first, Update hides the loading popup, shows a
 * timeout message and clears the right list.
 */
using UnityEngine;
using System.Collections.Generic;

public class RequestFriendView : MonoBehaviour 
{
	public LeftListView leftList;
	public RightListView rightList;

	public UIToggle[] tabs;
	public UILabel[] tabColors;
	public UILabel listCount;
	public UILabel searchLabel;

	public static Color32 whiteColor = new Color32(230,230,230,255);
	public static Color32 darkColor = new Color32(70,70,70,255);

	private FriendController parent;
	private float accumtime = 0f;
	
	List<FriendInfo> reqFriends = new List<FriendInfo>();
	List<FriendInfo> accFriends = new List<FriendInfo>();

	/// <summary>
	/// Starts as true so Update shows no timeout before the first request is sent.
	/// </summary>
	private bool packetReceived = true;
	
	void Awake()
	{
		parent = NGUITools.FindInParents<FriendController>(this.gameObject);
	}
	
	void OnEnable()
	{
		tabs[0].gameObject.SetActive(true);
		leftList.gameObject.SetActive(true);
		rightList.gameObject.SetActive(true);

		accFriends = parent.GetAcceptFriendList();

		OnRefreshBtnPressed();
		SetDefault();
	}
	
	void OnDisable()
	{
		tabs[0].gameObject.SetActive(false);
		leftList.gameObject.SetActive(false);
		rightList.gameObject.SetActive(false);
	}
	
	public void OnToggleChanged()
	{
	}
	
	private void SetDefault()
	{
		leftList.SetFriendType( LeftListView.ListType.Accept );
		tabColors[0].color = whiteColor;
		RefreshReqList();
	}
	
	public void OnSearch()
	{
		// Only a completely empty field is ignored; the nickname is trimmed after this check.
		if( searchLabel.text == string.Empty )
			return;

		CG_FindGameFriendsReq friendReq = new CG_FindGameFriendsReq();
		friendReq.szNick = searchLabel.text.Trim();
		friendReq.SendPacket();
	}
	
	public void RefreshReqList()
	{
		// Does nothing while the page is inactive, so callbacks that arrive after it closes don't
		// touch the lists.
		if( gameObject.activeInHierarchy == false ) return;

		accFriends = parent.GetAcceptFriendList();
		leftList.SetFriendsList( accFriends );
		listCount.text = string.Format("[6d3113]{0}[-]", accFriends.Count );
	}
	
	public void SetRecommandList( List<BaseCharInfo> baseChars )
	{	
		List<BaseCharInfo> recommands = new List<BaseCharInfo>();

		foreach( BaseCharInfo info in baseChars )
		{
			// The player's own character and anyone rejected by IsRecommendableFriend are left
			// out.
			if( AccountSystem.User.CharacterIdx == info.nCharacterIdx )
				continue;

			if(!AccountSystem.User.IsRecommendableFriend(info.nCharacterIdx))
				continue;

			recommands.Add(info);			
		}
		
		rightList.SetListType( RightListView.ListType.Recommand );
		rightList.SetPersonsList( recommands );
		LobbyStage.Instance.ActiveLoadingPopup(false);

		packetReceived = true;
	}
	
	public void SetSearchResult( BaseCharInfo search, int nGReturnCode )
	{
		List<BaseCharInfo> results = new List<BaseCharInfo>();
		// Return code 1 means a match. Any other code shows a not-found popup and passes an empty
		// list through, which also stops the timeout.
		if(nGReturnCode == 1)
		{
			results.Add(search);
		}
		else
		{
			LobbyStage.Instance.ShowMsgPopup( Localization.Get( "oui_gamefriend_not_found" ), "oui_noti_popup_default_ok", 2f );

			results.Clear();
		}

		SetRecommandList(results);
	}
	
	public void OnRefreshBtnPressed()
	{
		CG_GetRecommendFriendsReq packet = new CG_GetRecommendFriendsReq();
		packet.SendPacket();

		// Resetting the timer with packetReceived set to false arms the two-second timeout in
		// Update.
		packetReceived = false;
		accumtime = 0f;
		LobbyStage.Instance.ActiveLoadingPopup(true);
		searchLabel.text = string.Empty;
	}
	
	#region Callback
	public void OnResultForLeft()
	{
		// The stored row is removed first, then the left list is reloaded from the controller's
		// accept list.
		leftList.OnSuccessToRemove();
		RefreshReqList();
	}
	
	public void OnResultForRight()
	{
		rightList.OnSuccessToRemove();
		RefreshReqList();
	}
	#endregion
	
	void Update()
	{
		accumtime += Time.deltaTime;

		// packetReceived is set afterwards, so the timeout fires only once per request.
		if( accumtime > 2f && packetReceived == false )
		{
			LobbyStage.Instance.ActiveLoadingPopup(false);
			LobbyStage.Instance.ShowMsgPopup( string.Format( "{0} {1}", Localization.Get( "oui_friend_add_desc1" ), Localization.Get( "oui_noti_request_timeout" ) ), "oui_noti_popup_default_ok", 2f );
			rightList.ClearList();

			packetReceived = true;
		}
	}
}
