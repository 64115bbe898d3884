/// <summary>
/// Its sole member is 12, so the default 0 has no name.
/// </summary>
public enum enEventList
{
    EventList_Discount_CardLevelUp = 12
}
