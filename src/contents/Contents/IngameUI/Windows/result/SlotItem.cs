/// <summary>
/// Gives ItemInfo.TeamEventCoinID the name SILVER_EVENT_COIN_INDEX.
/// </summary>
public class SlotItem
{
	public const int SILVER_EVENT_COIN_INDEX = ItemInfo.TeamEventCoinID;
}
