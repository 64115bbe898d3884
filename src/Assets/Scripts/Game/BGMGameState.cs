/// <summary>
/// Declared without any named values; its default is 0.
/// </summary>
public enum BGMGameState
{
}
