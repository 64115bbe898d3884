/// <summary>
/// User info categories; KakaoEvent is fixed at 11, so 10 is skipped and the last two become 12 and
/// 13.
/// </summary>
public enum UserInfoType
{
    FullInit,
    Login,
    UserCurrency,
    UserTicket,
    Daily,
    Weekly,
    MapRanking,
    CharacterAndFriends,
    MyCharacter,
    MyAchievement,
    KakaoEvent = 11,
    SpenderSign,
    NeedGift
}
