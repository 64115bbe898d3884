/// <summary>
/// Mission item kinds, where CARD and CASH reuse the ItemInfo type constants.
/// </summary>
public static class GS2C
{
    public enum MissionItemType
    {
        EXP = 0,
        CARD = ItemInfo.TYPE_GAMEITEM,
        CASH = ItemInfo.TYPE_CASH
    }
}
