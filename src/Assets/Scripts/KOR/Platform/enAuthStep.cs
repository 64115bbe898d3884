/// <summary>
/// Authentication progress; Initial and NoAuth are aliases of None (zero).
/// </summary>
public enum enAuthStep
{
    None,
    Initial = None,
    NoAuth = None,
    NeedToLogout,
    SocialAuthed,
    DataPatched
}
