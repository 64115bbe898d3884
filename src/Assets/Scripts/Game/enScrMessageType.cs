/// <summary>
/// Two screen message kinds: Notice is 0, Warn is 1.
/// </summary>
public enum enScrMessageType
{
    ScrMessage_Notice,
    ScrMessage_Warn
}
