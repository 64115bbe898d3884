/// <summary>
/// Members are numbered 0 to 10 by position, so inserting one renumbers every later member.
/// </summary>
public enum enZoneMainType
{
    Normal,
    StartNormal,
    Rest,
    Spell,
    Gamble,
    Portal,
    Arena,
    Arena2,
    Altar,
    Tribe,
    PortressSupport
}
