// The event coin slot of a result item: the silver team event coin (the other is the gold one).
public class SlotItem
{
	public const int SILVER_EVENT_COIN_INDEX = ItemInfo.TeamEventCoinID;
}
