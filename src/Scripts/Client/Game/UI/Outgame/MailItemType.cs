/// <summary>
/// Maps mail attachment kinds onto ItemInfo item type constants.
/// </summary>
public enum MailItemType
{
    Card = ItemInfo.TYPE_GAMEITEM,
    GameMoney = ItemInfo.TYPE_GAMEMONEY,
    Cash = ItemInfo.TYPE_CASH,
    GameFriend = ItemInfo.TYPE_FRIENDSHIP,
    RoyalSeal = ItemInfo.TYPE_ROYALSEAL,
    Peach = ItemInfo.TYPE_GAMETICKET
}
