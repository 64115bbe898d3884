/// <summary>
/// Buff kinds; numeric values are the BuffTable keys, starting at 1.
/// </summary>
public enum enBuffType
{
    CharIncRateToll = 1,
    CharRestZone
}
