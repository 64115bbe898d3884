/// <summary>
/// Card grades, numbered from C = 0; CardList keeps the filtered grade as an int.
/// </summary>
public enum enCardGrade
{
    C = 0,
    B,
    A,
    S,
    SS,
    SSS,
    SS1,
    LEGEND,
    SMYTH,
    _C4
}
