/// <summary>
/// Three target values, numbered 0 to 2 in declaration order.
/// </summary>
public enum enSpellTarget
{
    Zone,
    Char,
    CardNZone
}
