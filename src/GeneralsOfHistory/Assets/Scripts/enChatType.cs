/// <summary>
/// Two members: Text is 0 and Emoticon is 1.
/// </summary>
public enum enChatType
{
    Text,
    Emoticon
}
