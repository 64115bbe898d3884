/// <summary>
/// Has no named values; its default is 0.
/// </summary>
public enum BGMState
{
}
