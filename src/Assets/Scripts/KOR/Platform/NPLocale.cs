/// <summary>
/// Declares no members, so any value of it is an unnamed number, default 0.
/// </summary>
public enum NPLocale
{
}
