/// <summary>
/// Two members: HD is 0 and SD is 1.
/// </summary>
public enum RollBundle
{
	HD,
	SD
}
