/// <summary>
/// Three members: None is the default 0, then Attack is 1 and Defense is 2.
/// </summary>
public enum CardFocusType
{
	None,
	Attack,
	Defense
}
