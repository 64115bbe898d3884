/// <summary>
/// Declares no members, so its values are plain unnamed integers.
/// </summary>
public enum enCardTendency
{
}
