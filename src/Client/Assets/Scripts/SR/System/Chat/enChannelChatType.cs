/// <summary>
/// Four members numbered 0 to 3 by order, with Normal as the default.
/// </summary>
public enum enChannelChatType
{
    Normal,
    Formatted,
    Notice,
    NoticeNoFomatted
}
