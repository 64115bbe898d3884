/*
 * Rebuilds the friend card list each time the view is enabled. It sizes the drag panel to the
 * user's friend card count and binds each row to its index through FriendCardItem.SetInfo.
 */
using UnityEngine;

public class FriendCardView : MonoBehaviour
{
	public UIDraggablePanel2 dragPanel;
	public GameObject emptyBG;
	public GameObject emptyMove;
	
	void Awake()
	{
		dragPanel.Awake();
	}
	
	void OnEnable() { InitFriendCards(); }
	
	private void InitFriendCards()
	{
		int count = AccountSystem.User.SetAllFriendCards();
		
		dragPanel.Init(count, (UIListItem item, int index)=>{
			
			FriendCardItem cardItem = item.Target.GetComponent<FriendCardItem>();
			cardItem.SetInfo(index);
		});
		
		// With no cards both placeholders show, with one to four only the background filler shows,
		// and with five or more both are hidden.
		if ( count == 0 )
		{
			NGUITools.SetActive(emptyMove, true);
			NGUITools.SetActive(emptyBG, true);
		}
		else if ( count < 5 )
		{
			NGUITools.SetActive(emptyMove, false);
			NGUITools.SetActive(emptyBG, true);
		}
		else
		{
			NGUITools.SetActive(emptyMove, false);
			NGUITools.SetActive(emptyBG, false);
		}
		
		dragPanel.ResetPosition();
	}
	
	public void OnMoveToFriends()
	{
		LobbyStage.Instance.MoveToFriend();
	}
}
