/*
 * Lobby panel with three friend tabs (invite, game friends, requests), each backed by its own
 * view, with one view active at a time. On enable it sets the lobby state, requests the
 * added-friends list, picks the starting tab and slides in with a TweenPosition. When the invite
 * event is off, the invite tab is hidden and the other two tabs shift left into its place. Tab
 * toggles go through SetFriendState, which swaps the active view and asks for the friend list
 * again. Server-driven refresh calls are routed to whichever view the current state names. Closing
 * plays the tween in reverse, and OnTweenFinished uses toActive to tell opening from closing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FriendController : MonoBehaviour, ILobbyControl
{
    public enum FriendState
    {
        InviteFriend = 0,
        GameFriend,
        RequestFriend,
    }

    public UIToggle[] tabs;   // 0: Invite, 1: GameFriend, 2: RequestFriend

    public GameFriendListView   gameFriendView;
    public RequestFriendView    requestFriendView;
    public InviteNewFriendView  inviteFriendView;

    public FriendConfirmPopup   popup;

    public RightListView rightList;
    public LeftListView  leftList;

    FriendInfo                  friendToRemoveInfo;
    FriendState                 friendState;
    List<FriendInfo>            acceptFriends = new List<FriendInfo>();
    List<FriendInfo>            requestFriends = new List<FriendInfo>();
    TweenPosition               tp;
    bool                        toActive = true;
    Vector3[]                   tabPositions = new Vector3[2];   // 0 : GameFriend, 1 : RequestFriend

    /// <summary>
    /// The first two tab positions are captured before OnEnable can move any tab, so the shift-left
    /// layout always reuses the original slots.
    /// </summary>
    void Awake()
    {
        tp = GetComponent<TweenPosition>();
        Reward.Init();
        tabPositions[0] = tabs[0].transform.localPosition;
        tabPositions[1] = tabs[1].transform.localPosition;
    }

    void OnEnable()
    {
        LobbyStage.SetState(LobbyState.Lobby_Friend);
        NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, true);

        CG_GetGameFriendsAddedReq packet = new CG_GetGameFriendsAddedReq();
        packet.SendPacket();

        // 친구 초대 이벤트가 비활성화되면 GameFriend과 RequestFriend를 왼쪽으로 당김
        if (!AppSingleton<AccountSystem>.Instance.IsInviteFriendEvent)
        {
            // The request tab takes the game tab's slot and the game tab takes the invite tab's
            // slot.
            tabs[2].transform.localPosition = tabPositions[1];
            tabs[1].transform.localPosition = tabPositions[0];
            tabs[0].gameObject.SetActive(false);
            tabs[1].value = true;
        }
        else
        {
            tabs[0].value = true;
        }

        // Marks this run as opening, so OnTweenFinished hides the main lobby instead of
        // deactivating this object.
        toActive = true;
        tp.PlayForward();

        if (SceneSingleton<MetaGameAudioController>.Instance != null)
        {
            SceneSingleton<MetaGameAudioController>.Instance.PageDown();
        }
    }

    public FriendState GetFriendState()
    {
        return friendState;
    }

    /// <summary>
    /// On the game friends tab the row for the character is removed. On the requests tab the view
    /// refreshes instead. On the invite tab nothing happens.
    /// </summary>
    public void RemoveGameFriend(long characterIdx)
    {
        if (friendState == FriendState.GameFriend)
        {
            gameFriendView.RemoveList(characterIdx);
        }
        else if(friendState == FriendState.RequestFriend)
        {
            requestFriendView.OnResultForLeft();
        }
    }

    public void RefreshGameFriendList()
    {
        if (friendState == FriendState.GameFriend)
        {
            gameFriendView.RefreshList();
            gameFriendView.RefreshFriendship();
        }
        else if (friendState == FriendState.RequestFriend)
        {
            requestFriendView.OnResultForLeft();
        }
    }

    /// <summary>
    /// Only the game friends tab shows the royal seal count, so other states ignore this call.
    /// </summary>
    public void RefreshRoyalSealCount()
    {
        if (friendState == FriendState.GameFriend)
        {
            gameFriendView.RefreshFriendship();
        }
    }

    public void OnTweenFinished()
    {
        // toActive is set in OnEnable and SetDefaultState, and it decides what the finished tween
        // means.
        if (toActive == true)
        {
            LobbyStage.SetMainActive(false);

            AppSingleton<AccountSystem>.Instance.TrackUserFunnel("EnterFriends");
        }
        else
        {
            gameObject.SetActive(false);
        }

        // The overlay sprite turned on in OnEnable is turned off when the tween ends, in either
        // direction.
        NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, false);
    }

    public void OnBackButtonPressed()
    {
        // An open confirm popup is closed first, and the panel stays open until the next back
        // press.
        if (popup.gameObject.activeInHierarchy)
        {
            popup.gameObject.SetActive(false);
            return;
        }

        // When a previous lobby state exists, the panel slides out and control returns to that
        // controller. Otherwise the main lobby is reactivated.
        if (LobbyStage.Instance.previousState != LobbyState.InValid)
        {
            SetDefaultState();
            LobbyStage.Instance.MoveToPrevController();
        }
        else
        {
            LobbyStage.SetMainActive(true, this);
        }
    }

    public void SetDefaultState()
    {
        // Marks this run as closing, so the finished reverse tween deactivates this object.
        toActive = false;

        if (tp != null)
        {
            tp.PlayReverse();
        }
        if (SceneSingleton<MetaGameAudioController>.Instance != null)
        {
            SceneSingleton<MetaGameAudioController>.Instance.PageUp();
        }
    }

    #region function from UI2dEvent

    // Tab Toggle
    public void OnToggleChanged()
    {
        // Calls for a tab turning off are ignored, so only the newly selected tab changes the
        // state.
        if (UIToggle.current.value == true)
        {
            if (UIToggle.current == tabs[0])
            {
                SetFriendState(FriendState.InviteFriend);
            }
            else if (UIToggle.current == tabs[1])
            {
                SetFriendState(FriendState.GameFriend);
            }
            else if (UIToggle.current == tabs[2])
            {
                SetFriendState(FriendState.RequestFriend);
            }
        }
    }

    /// <summary>
    /// Activates the view for the state and deactivates the other two, then requests the friend
    /// list for every state, including the invite tab.
    /// </summary>
    public void SetFriendState(FriendState state)
    {
        friendState = state;

        switch(friendState)
        {
            case FriendState.InviteFriend:
                gameFriendView.gameObject.SetActive(false);
                requestFriendView.gameObject.SetActive(false);
                inviteFriendView.gameObject.SetActive(true);
                
                break;

            case FriendState.GameFriend:
                requestFriendView.gameObject.SetActive(false);
                inviteFriendView.gameObject.SetActive(false);
                gameFriendView.gameObject.SetActive(true);
                break;

            case FriendState.RequestFriend:
                gameFriendView.gameObject.SetActive(false);
                inviteFriendView.gameObject.SetActive(false);
                requestFriendView.gameObject.SetActive(true);                
                break;
        }

        RequestGetFriends(); 
    }

    private void RequestGetFriends()
    {
        AccountSystem.User.RequestGetFriends();
    }

    public void ShowConfirmPopup(FriendInfo friend)
    {
        // The target is kept until OnSuccessToRemove, which reads it, so this must run before that
        // method.
        friendToRemoveInfo = friend;

        NGUITools.SetActive(popup.gameObject, true);
        popup.SetDesc("oui_confirm_popup_delfriend", friend.szCharacterName);
    }

    /// <summary>
    /// Sends the delete request for the friend stored by ShowConfirmPopup, then closes the popup.
    /// </summary>
    public void OnSuccessToRemove()
    {
        CG_DeleteGameFriendsReq packet = new CG_DeleteGameFriendsReq();
        packet.nTargetCharacterIdx = friendToRemoveInfo.nCharacterIdx;
        packet.SendPacket();

        NGUITools.SetActive(popup.gameObject, false);
    }

    #endregion

    public void SetAcceptFriendList()
    {
        // Replaces the accepted list with the user's current one before the request view redraws
        // from it.
        acceptFriends = AccountSystem.User.GetAcceptFriends();

        requestFriendView.RefreshReqList();
    }

    public List<FriendInfo> GetRequestFriendList()
    {
        return requestFriends;
    }

    public List<FriendInfo> GetAcceptFriendList()
    {
        return acceptFriends;
    }
}
