/*
 * Uses the same deferred rebuild as the game friend view, but each row gets only its index and the
 * friend count label is hidden. Update rebuilds the panel once AccountSystem reports Responsed,
 * then stops until RefreshList(false) clears bRefreshed.
 */
using UnityEngine;
using System.Collections.Generic;

public class KakaoFriendListView : FriendListView
{
	private static KakaoFriendListView _instance;
	public static KakaoFriendListView Instance { get { return _instance; } }

	private bool bRefreshed = false;
	
	/// <summary>
	/// This method does not clear bRefreshed, so re-enabling the view does not by itself trigger a
	/// rebuild.
	/// </summary>
	public override void OnEnable()
	{
		base.OnEnable();
		
		_instance = this;
		friendCount.enabled = false;
	}
	
	void OnDisable()
	{
		_instance = null;
	}
	
	void OnDestroy()
	{
		_instance = null;
	}

	#region overrides...
	public override void RefreshList(bool bSorting=false)
	{
		if( bSorting )
		{
			// Unlike the game friend view, the sorted rebuild here does not reset the scroll
			// position.
			dragPanel.Init(gameFriends.Count, (item, index) =>
			                               {
				KakaoFriendListItem friendItem = item.Target.GetComponent<KakaoFriendListItem>();
				friendItem.SetInfo(index);
			});

			if( gameFriends.Count < 5 )
			{
				emptyBG.SetActive(true);
			}
			else
			{
				emptyBG.SetActive(false);
			}
		}		
		else
		{
			bRefreshed = false;
		}
	}
	#endregion
	
	void UpdateList()
	{
		gameFriends = new List<FriendInfo>(AccountSystem.User.GetGameFriends());

		dragPanel.Init(gameFriends.Count, (item, index) =>
		               {
			KakaoFriendListItem friendItem = item.Target.GetComponent<KakaoFriendListItem>();
			friendItem.SetInfo(index);
		});

		if( gameFriends.Count < 5 )
		{
			emptyBG.SetActive(true);
		}
		else
		{
			emptyBG.SetActive(false);
		}

		bRefreshed = true;
	}
	
	void Update()
	{
		if( bRefreshed ) return;
		
		if( AccountSystem.Instance.FriendRequest == enFriendRequest.Responsed )
		{
			UpdateList();
		}
	}
}
