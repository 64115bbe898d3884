/*
 * Holds the numeric codes for item types, inventory slots, training types and training durations,
 * plus the id bands that tell card, pack, spell, socket and count items apart. Every predicate is
 * a static range or equality test on an id or slot, so classification depends only on which band a
 * number falls in. TrainDuration maps a training type to seconds, and TrainRemainRate uses that
 * duration to turn an end time into the percentage of training done.
 */
using System;

public class ItemInfo {
	//Type
	public const int TYPE_GAMEITEM  = 100;
	public const int TYPE_GAMEMONEY = 200;
    public const int TYPE_CASH      = 300;
    public const int TYPE_FRIENDSHIP = 400;
    public const int TYPE_ROYALSEAL = 500;
    public const int TYPE_GAMETICKET = 600;
    public const int TYPE_REALCASH = 700;
	public const int TYPE_ETC		= 800;
	/// <summary>
	/// These are alternative names for the type codes above; each equals the constant it is
	/// assigned from, so either spelling compares equal.
	/// </summary>
	public const int itemTypeCoin = TYPE_GAMEMONEY;
	public const int itemTypeCash = TYPE_CASH;
	public const int itemTypeFriendship = TYPE_FRIENDSHIP;
	public const int itemTypeRoyalSeal = TYPE_ROYALSEAL;
	public const int itemTypePeach = TYPE_GAMETICKET;
	public const int PType_Coin = TYPE_GAMEMONEY;
	public const int PType_Gold = TYPE_CASH;
	public const int PType_FriendShip = TYPE_FRIENDSHIP;
	public const int PType_Real = TYPE_REALCASH;
	public const int PType_FriendName = TYPE_ETC;

	//ItemID
	public const int INVALID_ID	        = 0;
	public const int INVALID_CARD		= -1;

	//Slot
	public const int SLOT_NONE 		    = 0;
	public const int SLOT_DECK1		    = 1;
	public const int SLOT_DECK1_STARTING= 2;
	public const int SLOT_DECK2		    = 3;
	public const int SLOT_DECK2_STARTING= 4;
	public const int SLOT_SOCKETED      = 5;

	public const int SLOT_TRAIN1 		= 1000;
	public const int SLOT_TRAIN2 		= 1001;

	public const int SLOT_LORD			= 10000;
	/// <summary>
	/// These are alias names for slot codes; inventory and socket inventory both use SLOT_NONE, so
	/// both mean slot 0.
	/// </summary>
	public const int itemSlotIdInven = SLOT_NONE;
	public const int itemSlotIdDeckStart = SLOT_DECK1_STARTING;
	public const int itemSlotIdCardEquip = SLOT_SOCKETED;
	public const int itemSlotIdSocketInven = SLOT_NONE;
	public const int itemSlotIdCurrentLord = SLOT_LORD;

	//Train Type
	public const int TRAIN_DEFAULT  = 0;
	public const int TRAIN_TYPE1    = 100;
    public const int TRAIN_TYPE2    = 200;	
	public const int TRAIN_TYPE3    = 300;	
	public const int TRAIN_TYPE4    = 400;	
	
	//Train Duration (Second)
	public const int TRAIN_DURATION1    = 14400; // 4시간
    public const int TRAIN_DURATION2    = 28800; // 8시간
    public const int TRAIN_DURATION3    = 43200; // 12시간
    public const int TRAIN_DURATION4    = 57600; // 16시간

	//CARDID
	public const int BaseGenCardID		= 10000000;
	/// <summary>
	/// The extract band lies inside the general card band, so an id here also passes IsGenCardItem.
	/// </summary>
	public const int BaseGenExtractCardID		= 15600100;
	public const int MaxGenExtractCardID		= 15600400;
	public const int MaxGenCardID		= 19999999;
	public const int BaseLordCardID		= 20000000;
	public const int MaxLordCardID		= 29999999;

	//PackID
	public const int BaseCardPackID	    = 30000000;	//inf_eventgroup
    public const int TutorialCardPackID = 30000307;  
	public const int DailyEventCardPackID = 30000308;
	public const int SuperRareCardPackID1	= 30000315;
	public const int SuperRareCardPackID2	= 30000316;
	public const int SuperRareCardPackID3	= 30000317;	
	public const int SelectCardPackID = 39000000;   // 카드 선택 카드팩
	public const int SelectCardPackID_MAX = 39000099;
	public const int MaxCardPackID	    = 39999999;

	//Spell ID
	public const int BaseSpellID    	= 40000000;
	public const int MaxSpellID     	= 40999999;

	//VipCard ID
	public const int BaseVIPCardItemID  = 41000000;
    public const int MaxVIPCardItemID   = 41000099;
	public const int NickNameChangeID   = 41000100;

	//Socket ID
	public const int BaseSocketItemID	= 50000000;
	public const int MaxSocketItemID	= 59999999;

	// GenCard GradeUp ID
	public const int BaseGradeUpCardID = 60000000;
	// GenCard GradeUp ID
	public const int GenGradeUpACardID = 60000002;
	public const int GenGradeUpSCardID				= 60000003;
	public const int GenGradeUpSSCardID				= 60000004;
	public const int MaxGradeUpCardID				= 60000099;
	/// <summary>
	/// The composite band starts right after the grade-up band ends at 60000099, so together they
	/// form one span from 60000000 to 60000199.
	/// </summary>
	public const int BaseCompositeCardID = 60000100;
	// GenCard Composite ID
	public const int GenCompositeCCardID			= 60000100;
	public const int GenCompositeBCardID			= 60000101;
	public const int GenCompositeACardID			= 60000102;
	public const int GenCompositeSCardID			= 60000103;
	public const int GenCompositeSSCardID			= 60000104;
	public const int MaxCompositeCardID				= 60000199;

	// Count Item ID
	public const int BaseCountItemID				= 70000000;
	public const int EventCoinID					= 70000001;
	public const int GenGradeUpFrgmtID				= 70000002;
	public const int GenCompositeFrgmtID			= 70000003;
	public const int TeamEventCoinID				= 70000004;
	public const int TeamEventGoldCoinID			= 70000005;
	public const int itemIdEventCoin = EventCoinID;
	public const int itemIdGradeUpFragment = GenGradeUpFrgmtID;
	public const int itemIdCompositeFragment = GenCompositeFrgmtID;
	public const int itemIdTeamEventCoin = TeamEventCoinID;
	public const int itemIdTeamEventGoldCoin = TeamEventGoldCoinID;

	public ItemInfo () {
        
	}

	public static bool IsValid(int nItemId) {
		// Accepts any id from 10000000 up with no upper bound, so packs, spells, sockets and count
		// items also pass.
		return nItemId >= BaseGenCardID;
	}

	public static bool IsCardItem(int nItemId) {
		// Spans both general cards (10000000–19999999) and lord cards (20000000–29999999).
		return nItemId >= BaseGenCardID && nItemId <= MaxLordCardID;
	}

	public static bool IsGenCardItem(int nItemId) {
		return nItemId >= BaseGenCardID && nItemId <= MaxGenCardID;
	}
	public static bool IsGenExtractCardItem(int nItemId)  {
		return nItemId >= BaseGenExtractCardID && nItemId <= MaxGenExtractCardID;
	}

	public static bool IsLordCardItem(int nItemId)  {
		return nItemId >= BaseLordCardID && nItemId <= MaxLordCardID;
	}

	public static bool IsSocketItem(int nItemId) {
		return nItemId >= BaseSocketItemID && nItemId <= MaxSocketItemID;
	}

	public static bool IsSpellItem(int nItemId) {
		return nItemId >= BaseSpellID && nItemId <= MaxSpellID;
	}

	public static bool IsDailyEventCardPack(int nItemId) {
		return nItemId == DailyEventCardPackID;
	}

	public static bool IsSelectCardPackItem(int nItemId){
		return (nItemId >= SelectCardPackID && nItemId <= SelectCardPackID_MAX);
	}

	public static bool IsSuperRareCardPack(int nItemId) {
		return nItemId == SuperRareCardPackID1 || nItemId == SuperRareCardPackID2 || nItemId == SuperRareCardPackID3;
	}

	public static bool IsSingleItem(int nItemId) 
	{
		// IsSingleItem and IsCountItem split ids at 70000000 with no overlap: 60000003 is a single
		// item, and 70000002 is a count item.
		return nItemId < BaseCountItemID;
	}

	public static bool IsCountItem(int nItemId) {
		return nItemId >= BaseCountItemID;
	}

	public static bool IsPrimeDeckSlot(int nSlotId) 
	{
		// Only slots 1 and 2 qualify; the second deck's slots 3 and 4 do not.
		return nSlotId == SLOT_DECK1 || nSlotId == SLOT_DECK1_STARTING;
	}

	public static bool IsLordDeckSlot(int nSlotId)
	{
		return nSlotId == SLOT_LORD;
	}

	public static bool IsCardPack(int nItemId)
	{
        return nItemId >= BaseCardPackID && nItemId <= MaxCardPackID;
    }

    public static bool IsTutorialCardPack(int nItemId)
    {
        return nItemId == TutorialCardPackID;
    }

    public static bool IsVIPCard(int nItemId) {
		return nItemId >= BaseVIPCardItemID && nItemId <= MaxVIPCardItemID;
	}

	/// <summary>
	/// Takes a slot id, not an item id, and is true only for slots 1000 and 1001.
	/// </summary>
	public static bool IsTrainingCard(int nSlotId)
	{
		return nSlotId == SLOT_TRAIN1 || nSlotId == SLOT_TRAIN2;
	}

	public static bool IsGenSpecialCardItem(int nItemId){
		// Covers the grade-up and composite bands together, 60000000 through 60000199.
		return nItemId >= BaseGradeUpCardID && nItemId <= MaxCompositeCardID;
	}

	//. gen card
	public static bool IsGenGradeUpCardItem(int nItemId){
		return nItemId >= BaseGradeUpCardID && nItemId <= MaxGradeUpCardID;
	}

	public static bool IsGenCompositeCardItem(int nItemId){
		return nItemId >= GenCompositeCCardID && nItemId <= MaxCompositeCardID;
	}

	public static int TrainDuration(int nTrainType)
	{
		// Integer division rounds the type down to its hundred, so 215 maps to 200 and 28800
		// seconds. TRAIN_DEFAULT, negative types (-150 becomes -100) and unmatched types fall
		// through to the default.
		switch (nTrainType / 100 * 100)
		{
			case TRAIN_TYPE1:
				return TRAIN_DURATION1;
			case TRAIN_TYPE2:
				return TRAIN_DURATION2;
			case TRAIN_TYPE3:
				return TRAIN_DURATION3;
			case TRAIN_TYPE4:
				return TRAIN_DURATION4;
			// Unknown types get the shortest duration rather than an error.
			default:
				return TRAIN_DURATION1;
		}
	}

	public static int TrainRemainRate(int nTrainType, DateTime endTime)
	{
		// Once the end time has passed, training counts as fully done. endTime is compared with
		// DateTime.UtcNow, so it must be in UTC.
		if ((endTime - DateTime.UtcNow).TotalSeconds <= 0)
			return 100;
			
        int nSec = TrainDuration(nTrainType);
		int nRemainSec = (int)(endTime - DateTime.UtcNow).TotalSeconds;
		// Returns the truncated percentage of the duration that has elapsed: type 100 with 3600
		// seconds left gives (14400 - 3600) * 100 / 14400 = 75. If more time is left than the full
		// duration, the result is negative.
		return (nSec - nRemainSec)*100 / nSec;		
	}

}
