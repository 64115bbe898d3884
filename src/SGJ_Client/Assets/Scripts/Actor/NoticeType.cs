/// <summary>
/// Notice kinds; NoticeObject colours Event green, Mission cyan and the rest white.
/// </summary>
public enum NoticeType
{
    Notice,
    Event,
    Mission
}
