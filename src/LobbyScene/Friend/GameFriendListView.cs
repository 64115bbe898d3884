/*
 * Lists the player's game friends and lets them send gifts to all of them at once. Rebuilding is
 * deferred: OnEnable and RefreshList(false) clear bRefreshed. Update then waits until
 * AccountSystem reports the friend request as Responsed, and UpdateList copies the account's
 * friends and rebuilds the panel. The static Instance points at the enabled view and is cleared on
 * disable or destroy, so callers must check it for null.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameFriendListView : FriendListView
{
	private static GameFriendListView _instance;
	public static GameFriendListView Instance { get { return _instance; } }

	[Header("[Send Gift All ]")] 	
	public	UIButton		sendAllButton;

	/// <summary>
	/// True once the panel holds the latest account data; while it is false, Update keeps polling.
	/// </summary>
	private bool bRefreshed = false;

	public override void OnEnable()
	{
		base.OnEnable();

		_instance = this;	
		friendCount.enabled = true;

		bRefreshed = false;
	}

	void OnDisable()
	{
		_instance = null;
	}

	void OnDestroy()
	{
		_instance = null;
	}

	//------------------------------------------------------------------------------
	public void RemoveList( long characterIdx )
	{
		// Only the first entry with the matching character index is removed, first from the data
		// list and then from the panel rows.
		for( int i=0; i<gameFriends.Count; ++i )
		{
			if( gameFriends[i].nCharacterIdx == characterIdx )
			{
				gameFriends.RemoveAt(i);
				break;
			}
		}

		List<UIListItem> itemList = dragPanel.GetListItems();
		for( int i=0; i<itemList.Count; ++i )
		{
			GameFriendListItem item = itemList[i].Target.GetComponent<GameFriendListItem>();
			if( item.CharacterIndex == characterIdx )
			{
				dragPanel.RemoveItem(itemList[i]);
				break;
			}
		}

		// The empty background is shown whenever fewer than five friends remain, not only when
		// there are none.
		if( gameFriends.Count < 5 )
		{
			emptyBG.SetActive(true);
		}
		else
		{
			emptyBG.SetActive(false);
		}
	}

	public override void RefreshList(bool bSorting=false)
	{		
		// With sorting, the rows are rebuilt at once from the current gameFriends order. Without
		// it, the rebuild is left to Update.
		if( bSorting )
		{
			dragPanel.Init(gameFriends.Count, (item, index) =>
			{
				GameFriendListItem friendItem = item.Target.GetComponent<GameFriendListItem>();
				friendItem.SetInfo(index, gameFriends[index]);
			});
			dragPanel.ResetPosition();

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

	void ReloadButton()
	{
		// The send-all button is enabled if at least one friend can still receive a gift.
		bool activeSendBtn = false;
		for( int i=0; i<gameFriends.Count; ++i )
		{
			if( gameFriends[i].CanSendGift() )
			{				
				activeSendBtn = true;
				break;
			}
		}

		if( activeSendBtn )
			sendAllButton.isEnabled = true;
		else
			sendAllButton.isEnabled = false;
	}

	void UpdateList()
	{
		// Copies the account list, so later removals from gameFriends leave the account's own
		// collection unchanged.
		gameFriends = new List<FriendInfo>(AccountSystem.User.GetGameFriends());
		ReloadButton();

		friendCount.text = string.Format( "{0}", gameFriends.Count );

		dragPanel.Init(gameFriends.Count, (item, index) =>
		{
			GameFriendListItem friendItem = item.Target.GetComponent<GameFriendListItem>();
			friendItem.SetInfo(index, gameFriends[index]);
		});
		dragPanel.ResetPosition();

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

	//------------------------------------------------------------------------------
	public void OnSendAllPressed()
	{
		CG_SendGameFriendsGiftAllReq packet = new CG_SendGameFriendsGiftAllReq();
		packet.SendPacket();
	}
}
