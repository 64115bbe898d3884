/// <summary>
/// Its only member, INVALID_OPTION, is 0 and so is the default.
/// </summary>
public enum enCardOptionType
{
    INVALID_OPTION
}
