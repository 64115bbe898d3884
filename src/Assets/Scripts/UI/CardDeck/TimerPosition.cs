/// <summary>
/// Two members: Default is 0 and CardDeck is 1.
/// </summary>
public enum TimerPosition
{
	Default,
	CardDeck
}
