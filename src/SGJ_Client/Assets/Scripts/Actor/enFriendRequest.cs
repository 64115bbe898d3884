/// <summary>
/// Friend request states, numbered 0 to 4 in declaration order.
/// </summary>
public enum enFriendRequest
{
    None,
    NoRequest,
    NeedUpdate,
    Requesing,
    Responsed
}
