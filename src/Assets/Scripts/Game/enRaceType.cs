/// <summary>
/// None is 0; the other six follow as 1 to 6.
/// </summary>
public enum enRaceType
{
    None = 0,
    Choc,
    Wei,
    Oh,
    Neutral,
    Tribe,
    R1
}
