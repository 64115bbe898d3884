/*
 * Plain data holders for a room member's character and a match invite with its send time and join
 * flag.
 */
using System;
using UnityEngine;

public class RoomUserInfo
{
    public long     nCharacterIdx;
    public string   szCharacterName;
    public int      nLordCard;
}

public class MatchInviteInfo
{
    public long     nCharacterIdx;
    public DateTime timeSent;
    public bool     bJoin;
}
