/// <summary>
/// Names two fragment item ids taken from ItemInfo constants.
/// </summary>
public enum CARD_INDEX
{
    GRADEUP_FRAGMENT = ItemInfo.GenGradeUpFrgmtID,
    COMPOSITE_FRAGMENT = ItemInfo.GenCompositeFrgmtID
}
