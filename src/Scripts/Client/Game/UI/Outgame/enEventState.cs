/// <summary>
/// Its sole member, EventState_Finish, is 2; the default 0 is unnamed.
/// </summary>
public enum enEventState
{
    EventState_Finish = 2
}
