/// <summary>
/// Four named values declared without explicit numbers, so they run 0 to 3.
/// </summary>
public enum SellCardType
{
	GenCard,
	LordCard,
	Socket,
	All
}
