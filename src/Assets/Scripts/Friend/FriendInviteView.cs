/*
 * Lists friends for invitation in a draggable panel that recycles its rows and can be fed from two
 * sources chosen by toggles. On enable the myFriends toggle is hidden, gameFriends takes its place
 * and game friends are loaded. Each load re-initializes dragPanel with a count and a callback that
 * binds each row to its index, passing true for the first source and false for game friends.
 * Empty-state objects are shown or hidden according to the count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FriendInviteView : MonoBehaviour
{
    public UIToggle             myFriends;
    public UIToggle             gameFriends;

    public UIDraggablePanel2    dragPanel;

    public GameObject           emptyBG;
    public GameObject           emptyMove;

    List<Int64> mGameInviteFriens = new List<Int64>();
    
    #region - life cycle -

    void Awake()
    {
        // Prepares the panel during this component's Awake, ahead of the Init call in OnEnable.
        dragPanel.Awake();
    }
    
    void OnEnable()
    {
        RefreshFriendTabs();
    }

    #endregion

    #region API from DragRegion

    void RefreshFriendTabs()
    {
        myFriends.gameObject.SetActive(false);
        // Only the game friends tab stays visible, sitting where myFriends was.
        gameFriends.transform.localPosition = myFriends.transform.localPosition;

        InitGameFriends();
    }


    #endregion

    #region API from InviteFriends

    private void InitKakaoFriends()
    {
        int count = AccountSystem.User.KakaoFriendsCount;

        // Runs for each row the panel binds, giving the index into the source list.
        dragPanel.Init(count, delegate(UIListItem item, int index) {
            FriendInviteItem inviteItem = item.Target.GetComponent<FriendInviteItem>();
            inviteItem.SetInfo(true, index);
            }
        );

        // Fewer than 5 rows shows the filler background; emptyMove is always hidden for this
        // source.
        if (count < 5)
            emptyBG.SetActive(true);
        else
            emptyBG.SetActive(false);

        NGUITools.SetActive(emptyMove, false);
        dragPanel.ResetPosition();
    }

    private void InitGameFriends()
    {
        int count = AccountSystem.User.GameFriendsCount;

        dragPanel.Init(count, delegate(UIListItem item, int index) {
            FriendInviteItem inviteItem = item.Target.GetComponent<FriendInviteItem>();
            inviteItem.SetInfo(false, index);
        }
        );

        // For example, 0 friends shows both empty objects, 3 shows only the background, and 5 or
        // more shows neither.
        if (count == 0)
        {
            NGUITools.SetActive(emptyMove, true);
            NGUITools.SetActive(emptyBG, true);
        }
        else if(count < 5)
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
    
    public void OnSelectedKakaoFriends()
    {
        InitKakaoFriends();
    }

    public void OnSelectedGameFriends()
    {
        InitGameFriends();
    }

    #endregion

    public void OnToggleChanged()
    {
        // Only the toggle being switched on triggers a load, so each tab change loads the list
        // once.
        if (UIToggle.current.value == true)
        {
            if (UIToggle.current == myFriends)
            {
                InitKakaoFriends();
            }
            else if (UIToggle.current == gameFriends)
            {
                InitGameFriends();
            }
        }
    }

    public void OnMoveToFriends()
    {
        LobbyStage.Instance.MoveToFriend();
    }
}
