/*
 * Holds one inventory entry's data plus lazily cached table lookups, with helpers for max level,
 * special card grade and deck membership. Six IComparer classes order entries: two by grade, then
 * race, then name; two by Card.GetST; and two by Card.GetHP, where stat ties fall back to
 * ascending item id. The classes named Asc put larger values first, and those named Desc put
 * smaller ones first. The grade comparers fill a missing cardInfo or socketInfo on the items they
 * compare, so sorting writes to the items.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/**
 * @brief 인벤토리 아이템 기본 정보
 * */
public class InventoryItem {
	public long nUid;					// 아이템 고유 ID
	public ushort nSlotId;				// 인벤토리에서 몇번째 칸에 있는지
	public int nItemId;					// 아이템 ID (Card, LordCard, Socket, Item, Dia 모두 여기서 ID)
	public ushort nItemLev;				// 아이템 레벨
	public int nItemExp;				// 아이템 경험치
	public ushort nQuantity;			// 갯수 제한 아이템 (현재 없음)
	public double ExpiredTimeVal;		// 만료 시간
	public DateTime ExpiredTime;
	/// <summary>
	/// Used as a bitmask: bit n-1 set means the item is in deck n, as InDeckNum tests.
	/// </summary>
	public ushort nDeckNums;			// 아이템은 덱 정보를 여기에 가지고 있고 DeckInfo에서는 읽어만 온다. 로비 씬에서 들어오자마자 덱 정보를 동기화 시키게 한다.
	public int nSocketCard;
	public ushort nSocketLv;
	public long nSocketUid;
	public DateTime TrainEndTime;
	public ushort nTrainType;

	/// <summary>
	/// In the comparers, cardInfo serves both general and lord cards and is filled from CardTable
	/// when null; socketInfo is filled from SocketTable when null.
	/// </summary>
	public SocketCard socketCard;
	public CardInfo cardInfo;
	public LordCardInfo lordInfo;
	public SocketInfo socketInfo;

	[NonSerialized]
	public const ushort MAX_DECK_NUM = 5;

	// 더이상 레벨업이 불가능한 최대 레벨 인지 여부
	public bool IsMaxLevel()
	{		
		// Level caps are 4 for general cards, 1 for lord cards and 2 for sockets; the test is
		// equality, so a level above the cap reports false.
		if(ItemInfo.IsGenCardItem(nItemId))			// 일반 카드
		{
			if(nItemLev == 4) return true;
			else return false;
		}
		else if(ItemInfo.IsLordCardItem(nItemId))	// 사령관 카드
		{
			if(nItemLev == 1) return true;
			else return false;
		}
		else if(ItemInfo.IsSocketItem(nItemId))		// 소켓 아이템
		{
			if(nItemLev == 2) return true;
			else return false;
		}

		return true;					
	}

	// 특별 카드 (승급, 합성) 의 등급
	public enCardGrade GetSpecialCardGrade()
	{
		if(ItemInfo.IsGenGradeUpCardItem(nItemId))			// 승급 카드면
		{
			// Grade-up card ids start at 60000000, so the offset is the enum value: id 60000002
			// gives the enCardGrade whose value is 2.
			return (enCardGrade)(nItemId - 60000000);
		}
		if(ItemInfo.IsGenCompositeCardItem(nItemId))		// 합성 카드면
		{
			// Composite card ids start at 60000100: id 60000103 gives the enCardGrade whose value
			// is 3.
			return (enCardGrade)(nItemId - 60000100);
		}

		return enCardGrade.C;
	}

	// 덱에 해당 덱번호로 장착되어 있는지 여부
	public bool InDeckNum(ushort deckNum)
	{
		// Deck numbers are 1-based, and subtraction binds before the shift: deck 3 tests mask 4,
		// so nDeckNums 5 (binary 101) is in decks 1 and 3. Deck 0 shifts by -1, which C# masks to
		// 31, and the result is false.
		if((nDeckNums & (1 << deckNum-1)) != 0)
		{
			return true;
		}

		return false;
	}
}

/**
 * @brief 등급순 정렬 (내림차순)
 * */
public class ComparerByGradeAsc : IComparer<InventoryItem> {
	/// <summary>
	/// Sorts the larger enCardGrade value first, then race ascending, then name by
	/// string.CompareTo. Sockets keep race None, and items that are neither card nor socket also
	/// keep an empty name.
	/// </summary>
	public int Compare(InventoryItem x, InventoryItem y)
	{
		InventoryItem item1 = x;
		InventoryItem item2 = y;
		
		enRaceType race1 = enRaceType.None;
		enRaceType race2 = enRaceType.None;
		enCardGrade grade1 = enCardGrade.C;
		enCardGrade grade2 = enCardGrade.C;
		
		string name1 = string.Empty;
		string name2 = string.Empty;
		
		if(ItemInfo.IsGenCardItem(item1.nItemId) || ItemInfo.IsLordCardItem(item1.nItemId))
		{
			// Caching the lookup on the item means each item reads CardTable at most once across a
			// sort; lord cards also read cardInfo, not lordInfo.
			if(item1.cardInfo == null)
			{
				item1.cardInfo = CardTable.Get(item1.nItemId);
			}
			
			race1 = item1.cardInfo.race;
			grade1 = item1.cardInfo.grade;
			name1 = item1.cardInfo.cardName;
		}
		else if(ItemInfo.IsSocketItem(item1.nItemId))
		{
			if(item1.socketInfo == null)
			{
				item1.socketInfo = SocketTable.Get(item1.nItemId);
			}
			
			grade1 = item1.socketInfo.socketGrade;
			name1 = item1.socketInfo.socketName;
		}
		else
		{
			grade1 = item1.GetSpecialCardGrade();
		}
		
		if(ItemInfo.IsGenCardItem(item2.nItemId) || ItemInfo.IsLordCardItem(item2.nItemId))
		{
			if(item2.cardInfo == null)
			{
                item2.cardInfo = CardTable.Get(item2.nItemId);
			}
			
			race2 = item2.cardInfo.race;
			grade2 = item2.cardInfo.grade;
			name2 = item2.cardInfo.cardName;
		}
		else if(ItemInfo.IsSocketItem(item2.nItemId))
		{
			if(item2.socketInfo == null)
			{
                item2.socketInfo = SocketTable.Get(item2.nItemId);
			}
			
			grade2 = item2.socketInfo.socketGrade;
			name2 = item2.socketInfo.socketName;
		}
		else
		{
			grade2 = item2.GetSpecialCardGrade();
		}
		
		// 등급이 같을 때
		if(grade1 == grade2)
		{
			if(race1 < race2)			
				return -1;
			else if(race1 > race2)
				return 1;
			else
				return name1.CompareTo(name2);
		}			
		else
		{
			// Returning 1 when item1 has the smaller grade moves it later, so grade values 1 and 3
			// put the 3 first.
			if(grade1 < grade2)
				return 1;
			else
				return -1;
		}		
	}
}

/**
 * @brief 등급순 정렬 (오름차순)
 * */
public class ComparerByGradeDesc : IComparer<InventoryItem> {
    /// <summary>
    /// Same keys and lookups as ComparerByGradeAsc, but the smaller enCardGrade value comes first;
    /// race and name ties still sort ascending.
    /// </summary>
    public int Compare(InventoryItem x, InventoryItem y)
	{
		InventoryItem item1 = x;
        InventoryItem item2 = y;
		
		enRaceType race1 = enRaceType.None;
		enRaceType race2 = enRaceType.None;
		enCardGrade grade1 = enCardGrade.C;
		enCardGrade grade2 = enCardGrade.C;
		
		string name1 = string.Empty;
		string name2 = string.Empty;
		
		if(ItemInfo.IsGenCardItem(item1.nItemId) || ItemInfo.IsLordCardItem(item1.nItemId))
		{
			if(item1.cardInfo == null)
			{
				item1.cardInfo = CardTable.Get(item1.nItemId);
			}
			
			if(item2.cardInfo == null)
			{
				item2.cardInfo = CardTable.Get(item2.nItemId);
			}
			
			race1 = item1.cardInfo.race;
			grade1 = item1.cardInfo.grade;
			name1 = item1.cardInfo.cardName;
		}
		else if(ItemInfo.IsSocketItem(item1.nItemId))
		{
			if(item1.socketInfo == null)
			{
				item1.socketInfo = SocketTable.Get(item1.nItemId);
			}
			
			grade1 = item1.socketInfo.socketGrade;
			name1 = item1.socketInfo.socketName;
		}
		else
		{
			grade1 = item1.GetSpecialCardGrade();
		}
		
		if(ItemInfo.IsGenCardItem(item2.nItemId) || ItemInfo.IsLordCardItem(item2.nItemId))
		{
			if(item2.cardInfo == null)
			{
                item2.cardInfo = CardTable.Get(item2.nItemId);
			}
			
			race2 = item2.cardInfo.race;
			grade2 = item2.cardInfo.grade;
			name2 = item2.cardInfo.cardName;
		}
		else if(ItemInfo.IsSocketItem(item2.nItemId))
		{
			if(item2.socketInfo == null)
			{
                item2.socketInfo = SocketTable.Get(item2.nItemId);
			}
			
			grade2 = item2.socketInfo.socketGrade;
			name2 = item2.socketInfo.socketName;
		}
		else
		{
			grade2 = item2.GetSpecialCardGrade();
		}
		
		// 등급이 같을 때
		if(grade1 == grade2)
		{
			if(race1 < race2)			
				return -1;
			else if(race1 > race2)
				return 1;
			else
				return name1.CompareTo(name2);
		}			
		else
		{
			if(grade1 < grade2)
				return -1;
			else
				return 1;
		}		
	}
}

/**
 * @brief 공격력 기준 정렬 (내림차순)
 * */
public class ComparerByAttAsc : IComparer<InventoryItem> {
	/// <summary>
	/// On every comparison, builds a new Card from id, level and socketCard for each general-card
	/// side to read GetST. Anything else scores 0 and lands after every card with positive
	/// strength.
	/// </summary>
	public int Compare(InventoryItem x, InventoryItem y)
	{
		InventoryItem item1 = x;
		InventoryItem item2 = y;
		
		float att1 = 0f;
		float att2 = 0f;
		
		if(ItemInfo.IsGenCardItem(item1.nItemId))
		{
			Card card = new Card((int)item1.nItemId, item1.nItemLev, item1.socketCard);
			att1 = card.GetST();
		}
		
		if(ItemInfo.IsGenCardItem(item2.nItemId))
		{
			Card card = new Card((int)item2.nItemId, item2.nItemLev, item2.socketCard);
			att2 = card.GetST();
		}
		
		// Higher strength comes first: 120 against 80 returns -1, placing the 120 card earlier.
		if(att1 < att2)
		{
			return 1;
		}
		else if(att1 > att2)
		{
			return -1;
		}
		else
		{
			// Equal strength falls back to ascending item id, so two entries with the same id
			// compare as 0.
			if(item1.nItemId < item2.nItemId)
				return -1;
			else if (item1.nItemId > item2.nItemId)
				return 1;
			else
				return 0;
		}
		
	}
}

/**
 * @brief 공격력 기준 정렬 (오름차순)
 * */
public class ComparerByAttDesc : IComparer<InventoryItem> {
	/// <summary>
	/// Mirror of ComparerByAttAsc: lower GetST comes first, so non-general items at 0 come before
	/// cards with positive strength; ties go by ascending id.
	/// </summary>
	public int Compare(InventoryItem x, InventoryItem y)
	{
		InventoryItem item1 = x;
		InventoryItem item2 = y;
		
		float att1 = 0f;
		float att2 = 0f;
		
		if(ItemInfo.IsGenCardItem(item1.nItemId))
		{
			Card card = new Card((int)item1.nItemId, item1.nItemLev, item1.socketCard);
			att1 = card.GetST();
		}
		
		if(ItemInfo.IsGenCardItem(item2.nItemId))
		{
			Card card = new Card((int)item2.nItemId, item2.nItemLev, item2.socketCard);
			att2 = card.GetST();
		}
		
		if(att1 < att2)
		{
			return -1;
		}
		else if(att1 > att2)
		{
			return 1;
		}
		else
		{
			if(item1.nItemId < item2.nItemId) 
				return -1;
			else if (item1.nItemId > item2.nItemId) 
				return 1;
			else 
				return 0;
		}
		
	}
}

/**
 * @brief 방어력 기준 정렬 (내림차순)
 * */
public class ComparerByDefAsc : IComparer<InventoryItem> {
	/// <summary>
	/// Same pattern as the strength comparers but on Card.GetHP, with the larger value first;
	/// non-general items score 0.
	/// </summary>
	public int Compare(InventoryItem x, InventoryItem y)
	{
		InventoryItem item1 = x;
		InventoryItem item2 = y;
		
		float def1 = 0f;
		float def2 = 0f;
		
		if(ItemInfo.IsGenCardItem(item1.nItemId))
		{
			Card card = new Card((int)item1.nItemId, item1.nItemLev, item1.socketCard);
			def1 = card.GetHP();
		}
		
		if(ItemInfo.IsGenCardItem(item2.nItemId))
		{
			Card card = new Card((int)item2.nItemId, item2.nItemLev, item2.socketCard);
			def2 = card.GetHP();
		}
		
		if(def1 < def2)
		{
			return 1;
		}
		else if(def1 > def2)
		{
			return -1;
		}
		else
		{
			if(item1.nItemId < item2.nItemId) 
				return -1;
			else if (item1.nItemId > item2.nItemId) 
				return 1;
			else 
				return 0;
		}
		
	}
}

/**
 * @brief 방어력 기준 정렬 (오름차순)
 */
public class ComparerByDefDesc : IComparer<InventoryItem> {
	/// <summary>
	/// Smaller GetHP comes first, with ties by ascending item id; non-general items at 0 lead.
	/// </summary>
	public int Compare(InventoryItem x, InventoryItem y)
	{
		InventoryItem item1 = x;
		InventoryItem item2 = y;
		
		float def1 = 0f;
		float def2 = 0f;
		
		if(ItemInfo.IsGenCardItem(item1.nItemId))
		{
			Card card = new Card((int)item1.nItemId, item1.nItemLev, item1.socketCard);
			def1 = card.GetHP();
		}
		
		if(ItemInfo.IsGenCardItem(item2.nItemId))
		{
			Card card = new Card((int)item2.nItemId, item2.nItemLev, item2.socketCard);
			def2 = card.GetHP();
		}
		
		if(def1 < def2)
		{
			return -1;
		}
		else if(def1 > def2)
		{
			return 1;
		}
		else
		{
			if(item1.nItemId < item2.nItemId) 
				return -1;
			else if (item1.nItemId > item2.nItemId) 
				return 1;
			else 
				return 0;
		}
		
	}
}
