/*
 * Drives the left-hand list of the friend screen, which shows friend requests, accepted friends or
 * invite rewards depending on ListType. SetFriendType picks the row prefab. Request and Accept
 * rows are built when SetFriendsList supplies data, while Reward rows are built at once from the
 * static Reward table. Removal takes two steps: SetRemoveInfo stores a row and its friend, and
 * OnSuccessToRemove later deletes both. Reward loads the invite reward table from an XML resource
 * once and serves entries by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeftListView : MonoBehaviour
{
	public enum ListType
	{
		Request,
		Accept,
		Reward,
	}

	public UIDraggablePanel2 dragPanel;
	public GameObject emptyBG;
	public GameObject requestFriend;
	public GameObject acceptFriend;
	public GameObject rewardItem;

	private UIListItem itemToRemove;
	private FriendInfo friendToRemove;
	
	public ListType listType;
	
	List<FriendInfo> friends = new List<FriendInfo>();
	
	void Start()
	{
		dragPanel.movement = UIScrollView.Movement.Vertical;
	}
	
	public void SetFriendType( ListType type )
	{
		listType = type;
		// Only the Reward type builds rows immediately; the other types wait for SetFriendsList.
		if( ListType.Request == listType )
		{
			dragPanel.TemplatePrefab = requestFriend;
		}
		else if( ListType.Accept == listType )
		{
			dragPanel.TemplatePrefab = acceptFriend;
		}
		else if( ListType.Reward == listType )
		{
			dragPanel.TemplatePrefab = rewardItem;
			GetFriends();
		}
	}
	
	public void SetFriendsList( List<FriendInfo> list )
	{
		// The list is stored by reference, so OnSuccessToRemove also removes the friend from the
		// caller's list.
		friends = list;
		GetFriends();
	}

	private void GetFriends()
	{
		if( ListType.Request == listType )
		{
			dragPanel.Init(friends.Count, (item, index) =>
			{
				RequestFriendListItem reqItem = item.Target.GetComponent<RequestFriendListItem>();
				reqItem.SetInfo(friends[index], index);
			});
			if( friends.Count < 5 )
			{
				emptyBG.SetActive(true);
			}
			else
			{
				emptyBG.SetActive(false);
			}
		}
		else if( ListType.Accept == listType )
		{
			dragPanel.Init(friends.Count, (item, index) =>
			{
				AcceptFriendListItem reqItem = item.Target.GetComponent<AcceptFriendListItem>();
				reqItem.SetInfo(friends[index], index);
			});
			if( friends.Count < 5 )
			{
				emptyBG.SetActive(true);
			}
			else
			{
				emptyBG.SetActive(false);
			}
		}
		else if( ListType.Reward == listType )
		{						
			// Rewards appear in the dictionary's enumeration order, and this type does not toggle
			// the empty background.
			List<RewardInfo> rewards = new List<RewardInfo>();
			foreach( RewardInfo info in Reward.mRewards.Values )
			{
				rewards.Add( info );
			}
			dragPanel.Init(rewards.Count, (item, index) =>
			{
				RewardListItem rewardItem = item.Target.GetComponent<RewardListItem>();
				rewardItem.SetInfo(rewards[index]);
			});
		}
		dragPanel.ResetPosition();
	}

	public void SetRemoveInfo( UIListItem item,  FriendInfo info )
	{
		itemToRemove = item;
		friendToRemove = info;
	}

	#region Callback
	public void OnSuccessToRemove()
	{		
		// Both stored references are cleared afterwards, so each SetRemoveInfo is used for one
		// removal only.
		friends.Remove(friendToRemove);
		dragPanel.RemoveItem(itemToRemove);

		itemToRemove = null;
		friendToRemove = null;
	}
	#endregion
}

public class Reward
{
	public static bool bInit = false;
	public static Dictionary<int, RewardInfo> mRewards = new Dictionary<int, RewardInfo>();

	public Reward( )
	{
	}
	
	public static void Init()
	{
	   // Later calls return at once. bInit is set whatever Read returns, so the table is read at
	   // most once.
	   if( bInit )
		   return;

		string fileName = string.Format( "xml/invite_reward" );

		Read( fileName );

	    bInit = true;
	}

	public static RewardInfo Get( int id )
	{
		// An unknown id gives null rather than throwing.
		if (mRewards.ContainsKey (id) == false) return null;

		return mRewards[id];
	}
	//------------------------------------------------------------------------------
	public static bool Read( string fileName )
	{
		// A missing resource or root element makes Read return false and leaves mRewards
		// unchanged.
		TextAsset xmlAsset = (TextAsset)Resources.Load( fileName );
		if( xmlAsset == null )  
		{
			return false;
		}
		
		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
		// With no resolver set, external DTDs or entities in the XML are not fetched.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml( xmlAsset.text );
		
		System.Xml.XmlElement elem = xmlDoc.DocumentElement;
		if( elem == null ) 
		{
			return false;
		}
		if( false == ReadRewards( elem[ "rewards" ] ) )
		{
			return false;
		}
		
		return true;
	}
	
	//------------------------------------------------------------------------------
	private static bool ReadRewards( System.Xml.XmlElement elem )
	{
		// A missing rewards element counts as success, with no entries added.
		if( elem == null )
			return true;
		
		foreach( System.Xml.XmlNode node in elem.ChildNodes )
		{
			System.Xml.XmlElement childElem = node as System.Xml.XmlElement;
			// Non-element nodes, elements other than reward, and rewards without an id are all
			// skipped.
			if( childElem == null || childElem.LocalName != "reward" )  continue;
			if (childElem.HasAttribute ("id") == false) continue;
			
			// item
			RewardInfo cell = new RewardInfo();			
			// int.Parse throws on a non-numeric id, and Read does not catch it. Missing optional
			// attributes come back from GetAttribute as empty strings.
			cell.rewardId = int.Parse (childElem.GetAttribute ("id"));
			cell.iconSpr = childElem.GetAttribute ("rewardspr");
			cell.titleKey = childElem.GetAttribute ("title");
			cell.descKey = childElem.GetAttribute ("desc");

			try {
				// A duplicate id makes Add throw ArgumentException, which is swallowed, so the
				// first entry with that id wins. For example, if two rewards both have id="3",
				// only the first is kept.
				mRewards.Add (cell.rewardId, cell);
			}
			catch( System.ArgumentException ) {
			}
		}
		return true;
	}
}

public class RewardInfo
{
	public int rewardId;
	public string iconSpr;
	public string titleKey;
	public string descKey;
}
