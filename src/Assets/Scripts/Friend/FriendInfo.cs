/*
 * Holds one friend's profile and timing fields and derives two time rules from them by comparing
 * stored times against DateTime.UtcNow: a 24-hour gift cooldown and an online check. Under the
 * online check, a login newer than the last logout and less than 2 hours old counts as online. Two
 * comparers order friend lists: one by character name, with null names first, and one by most
 * recent logout first.
 */
using System;
using System.Collections.Generic;

public class FriendInfo
{
    public long nCharacterIdx;
    public String szCharacterName;
    public string szCountry;
    public string szSiteUserId;     // 이산 요청 때 같이 요청해야 함
    public string szSiteUserRawId;
    public string szKakaoNickName;
    public int nLeague;
    public int nLordCard;
    public InventoryItem rentCard;// 빌려준 카드
    public DateTime LastLogin;
    public DateTime LastLogout;

    public DateTime SendGiftDate;

    // 용병 이용시간
    public DateTime UseCardDate;
    
    public Dictionary<int, int> leaderboards = new Dictionary<int, int>();
    
    public bool bRequestInfo;
    public bool bKakaoFriend;
    public bool bNotifyKakao;
    public bool bKakaoMessageBlocked;
    public bool bCheckKakaoFriend;
    public bool bSupportDevice;
    
    // 대결에 초대된 친구
    public bool bMatchingJoin;

    /// <summary>
    /// Only bNotifyKakao starts true, and every other flag starts false. rentCard is allocated
    /// here, so it is non-null unless a caller replaces it.
    /// </summary>
    public FriendInfo()
    {
        bKakaoFriend = false;
        bRequestInfo = false;
        bNotifyKakao = true;
        bKakaoMessageBlocked = false;
        bCheckKakaoFriend = false;
        bSupportDevice = false;

        rentCard = new InventoryItem();

        bMatchingJoin = false;
    }

    public void InitMatching()
    {
        bMatchingJoin = false;
    }

    /// <summary>
    /// Gifting is allowed once at least 24 hours have passed since SendGiftDate. For example, a
    /// gift sent at 10:00 UTC blocks until 10:00 UTC the next day. An unset SendGiftDate
    /// (DateTime.MinValue) yields a huge span, so gifting is allowed.
    /// </summary>
    public bool CanSendGift()
    {
        TimeSpan time = DateTime.UtcNow - SendGiftDate;
        if (time.TotalHours < 24)
        {
            return false;
        }

        return true;
    }

    public void SetSendGiftTime()
    {
        SendGiftDate = DateTime.UtcNow;
    }

    /// <summary>
    /// Returns TimeSpan.Zero for a friend treated as online, meaning the login is later than the
    /// logout and within the last 2 hours. Otherwise it returns the time elapsed since the last
    /// logout. FriendListView uses the Zero result to group online friends.
    /// </summary>
    public TimeSpan GetLastVisit()
    {
        DateTime logIn = LastLogin;
        DateTime logout = LastLogout;

        if (DateTime.Compare(logIn, logout) > 0)
        {
            // 로그인 시간이 더 크면 2시간이상 차이나는지 확인
            if (DateTime.Compare(logIn, DateTime.UtcNow.AddHours(-2)) > 0)
            {
                return TimeSpan.Zero;
            }
        }

        return DateTime.UtcNow - logout;
    }
}

public class ComparerFriendByName : IComparer<FriendInfo>
{
    public int Compare(FriendInfo x, FriendInfo y)
    {
        // Null names sort before any non-null name, and two null names compare equal.
        if (x.szCharacterName == null)
        {
            if (y.szCharacterName == null)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            if (y.szCharacterName == null)
            {
                return 1;
            }
            else
            {
                return String.Compare(x.szCharacterName, y.szCharacterName);
            }
        }

    }
}

public class ComparerFriendByVisit : IComparer<FriendInfo>
{
    public int Compare(FriendInfo x, FriendInfo y)
    {
        // The arguments are swapped so that later logouts sort first, giving descending order.
        return DateTime.Compare(y.LastLogout, x.LastLogout);
    }
}
