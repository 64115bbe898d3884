/// <summary>
/// Its single member, PlayStore, is 0 and so is also the default.
/// </summary>
public enum enMarketCode
{
	PlayStore
}
