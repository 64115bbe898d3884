/*
 * Rebuilds the room list from AccountSystem's current room users, filling the first four rows in
 * order and always hiding the two rows after them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchFriendListView : MonoBehaviour
{
    public MatchFriendListItem[] roomFriendList;

    public const int TEAM_FRIEND_INDEX = 4;

    public void Reload(bool bTeamPlay, int nMaxUser)
    {
        List<RoomUserInfo> roomUsers = AccountSystem.User.GetRoomUsers();

        for (int i = 0; i < 4; ++i)
        {
            if( i < roomUsers.Count )
                roomFriendList[i].SetRoomUser(roomUsers[i], i == 0 ? true : false);
            else
                roomFriendList[i].SetEmpty();

            // Rows 0–1 and rows 2–3 both end up calling SetTeamBg, whose flag the item ignores, so
            // all four look the same in team play.
            if( bTeamPlay )
            { 
                // Team Battle UI
                if( i < 2 )
                    roomFriendList[i].SetTeamBg( true );
                else
                    roomFriendList[i].SetTeamBg( false );
            }
            else
            {
                // 1 vs 1 UI
                roomFriendList[i].SetDefaultBg();
            }
        }

        for (int i = 0; i < 2; ++i)
        {
            // This touches indices 4 and 5, so roomFriendList needs at least six entries.
            roomFriendList[TEAM_FRIEND_INDEX + i].SetInvisible();
        }
    }
}
