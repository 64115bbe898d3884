/// <summary>
/// Two members: Type1 is 0 and Type2 is 1.
/// </summary>
public enum MonthlySaleType
{
	Type1,
	Type2
}
