/// <summary>
/// Its only value, Infinite, is set explicitly to 1, so 0 has no name.
/// </summary>
public enum enSpellUseType
{
    Infinite = 1
}
