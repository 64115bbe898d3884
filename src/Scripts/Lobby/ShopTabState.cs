/// <summary>
/// Shop tab ids, numbered 1 to 4.
/// </summary>
public static class ShopTabState
{
	public const int Gold = 1;
	public const int Peach = 2;
	public const int Cash = 3;
	public const int EventCoin = 4;
}
