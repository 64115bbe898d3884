/*
 * Plain data records for network packets: leaderboard and rank rows, per-character event, daily,
 * weekly and monthly state records, mission definitions, battle results and promotion coupons,
 * plus classes that only hold named integer codes. Apart from the MissionInfo constructor, the
 * file holds no logic; other code fills and reads these fields. Several records keep a date twice,
 * as a double value and as a DateTime, and nothing here converts between them, so whatever fills
 * one must keep the other matching.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One row of a friends leaderboard; nCharacterIdx is a long while the site user id is a string, so
/// the two identifiers are not interchangeable.
/// </summary>
public class KakaoFriendsLeaderboard
{
	public long nCharacterIdx;
	public string szSiteUserId;
	public string szCharacterName;
	public int nLordCard;
	public int nScore;
	public int nLeague;
	public double LastLoginVal;
	public DateTime LastLogin;
}

public class KakaoInviteInfo
{
	public string szSiteUserId;
	public double RegDateVal;
	public DateTime RegDate;
}

public class RankInfo
{
	public string szNick;
	public long nCharacterIdx;
	public int nLordCard;
	public int nScore;
	public long nRank;
	public string szCountry;
}

public class RankResult
{
	public long nSeqId;
	public int nScore;
	public ushort nLeague;
	public int nRank;
	public float fRank_per;
	public ushort nState;
}

/// <summary>
/// The constants name values for nType and run from 0 to 30 with no gaps, so a new one would take
/// 31. Being const, they are copied into calling code when it is compiled, so changing a value
/// needs every user rebuilt.
/// </summary>
public class CharacterEventState
{
	public const int EVENT_BASE = 0;
	public const int EVENT_ATTEND = 1;
	public const int BeginnerStepEvent = 2; // 초보 성장 퀘스트
	public const int BeginnerStepEvent2 = 3; // 초보 성장 퀘스트 2차
	public const int Tutorial_3 = 4;        // 튜토리얼 따라쟁이
	public const int Tutorial_4 = 5;        // 튜토리얼  혼자 지휘
	public const int Tutorial_5 = 6;        // 튜토리얼  난국의 헤쳐나가기
	public const int Tutorial_6 = 7;        // 튜토리얼  난국의 헤쳐나가기
	public const int Tutorial_7 = 8;        // 튜토리얼  생존자 총집결
	public const int ReviewEvent = 9;	// 리뷰 이벤트
	public const int WinReward = 10;	// 이벤트 승리 보상
	public const int PurchaseCnt = 11;  // 누적 구매 횟수
	/// <summary>
	/// The same name exists in CharacterDailyState with the value 8, so always qualify it with the
	/// class name.
	/// </summary>
	public const int AttendReward_2 = 12;       //연속 3일 접속(구)
	public const int CompositeGenCCnt = 13;     //합성횟수
	public const int CompositeGenBCnt = 14;
	public const int CompositeGenACnt = 15;
	public const int CompositeGenSCnt = 16;
	public const int CompositeLordCnt = 17;
	public const int SpecialCardCnt = 18;
	public const int TutorialClear = 19;
	public const int CrossPromotion1WinGift = 20;
	public const int Collection_1 = 21;
	public const int Collection_2 = 22;
	public const int Collection_3 = 23;
	public const int Collection_4 = 24;
	public const int Collection_5 = 25;
	public const int Collection_6 = 26;
	public const int Collection_7 = 27;
	public const int Collection_8 = 28;
	public const int Collection_9 = 29;
	public const int Collection_10 = 30;

	/// <summary>
	/// nState and nValue carry the progress for the event picked by nType; DateVal and Date hold
	/// the same moment in two forms.
	/// </summary>
	public int nType;
	public int nState;
	public int nValue;
	public double DateVal;
	public DateTime Date;
}

/// <summary>
/// Daily counters keyed by nType, with codes running from 0 to 43 without gaps.
/// </summary>
public class CharacterDailyState
{
	public const int BaseValue = 0;
	public const int PlayCount = 1;     // 출정횟수
	public const int WinCount = 2;      // 승리횟수
	public const int LoseCount = 3;     // 패배횟수
	public const int ConsecutiveWinCount = 4;   // 연승횟수
	public const int ConsecutiveLoseCount = 5;  // 연패횟수
	public const int GetCardCount = 6;  // 뽑은카드
	public const int AttendReward_1 = 7;  // 연속 1일 접속
	public const int AttendReward_2 = 8;  // 연속 1일 삭제
	public const int AttendReward_3 = 9;  // 연속 1일 삭제
	public const int LoginReward_1 = 10;	// 접속 리워드
	public const int LoginReward_2 = 11;	// 접속 리워드
	public const int LoginReward_3 = 12;	// 접속 리워드
	public const int LoginReward_4 = 13;	// 접속 리워드
	public const int LoginReward_5 = 14;
	public const int LoginReward_6 = 15;
	public const int LoginReward_7 = 16;
	public const int LoginReward_8 = 17;
	public const int DailyCardPack = 18;		//일일 공짜 20연차 가챠
	public const int LoginReward_10 = 19;		//접속 리워드
	public const int PlayFriend = 20;
	public const int PlayFriendRevenge = 21;
	public const int ReserveEvent_3 = 22;
	public const int ReserveEvent_4 = 23;
	public const int ReserveEvent_5 = 24;
	public const int ReserveEvent_6 = 25;
	public const int ReserveEvent_7 = 26;
	public const int ReserveEvent_8 = 27;
	public const int ReserveEvent_9 = 28;
	public const int ReserveEvent_10 = 29;
	public const int LoginReward_VIP1 = 30;
	public const int LoginReward_VIP2 = 31;
	public const int LoginReward_VIP3 = 32;
	public const int LoginReward_VIP4 = 33;
	public const int LoginReward_VIP5 = 34;
	public const int KakaoInvite = 35; //일일 카카오초대 제한 알림
	public const int EventArenaWin = 36; //이벤트 아레나 승리횟수
	public const int FortressMonopoly = 37; //요새 점령 횟수
	public const int NationiMonopoly = 38; //국가 점령 횟수
	public const int AllMonopoly = 39; //전체 점령 횟수
	public const int TribeBattleWin = 40; //진영전 승리 횟수
	public const int MissionClear = 41; //퀘스트 전체완료 여부 (업적제외)
	public const int DailyPlayTime = 42; //일일 플레이타임
	public const int WeekDungeonClear = 43; //주간 던전 클리어 횟수


	public int nType;
	public int nState;
	public int nValue;
	public double DateVal;
	public DateTime Date;
}

/// <summary>
/// Unlike the event and daily records, this one has no double date field and adds nPartKey.
/// </summary>
public class CharacterWeeklyState
{
	public const int BaseValue = 0;

	public const int MissionPlayerKill = 1;
	public const int MissionPlayerFree = 2;
	public const int MissionLevUp = 3;
	public const int MissionTraining = 4;
	public const int MissionConsecutive3Win = 5;
	public const int MissionGetRoyalSeal = 6;

	public int nType;
	public int nState;
	public int nValue;
	public int nPartKey;
	public DateTime Date;
}

/// <summary>
/// Codes skip 4 and 5, so the sale entries begin at 6; a new mission code placed after 3 could take
/// 4 or 5 without clashing.
/// </summary>
public class CharacterMonthlyState
{
	public const int BaseValue = 0;

	public const int MissionWeekendComplete = 1;
	public const int MissionDayComplete = 2;
	public const int MissionGetSCard = 3;

	public const int MonthlySale_LobbyItem1 = 6;
	public const int MonthlySale_LobbyItem2 = 7;
	public const int MonthlySale_LobbyItem3 = 8;

	public const int MonthlySale_ShopItem1 = 9;
	public const int MonthlySale_ShopItem2 = 10;
	public const int MonthlySale_ShopItem3 = 11;

	public int nType;
	public int nState;
	public int nValue;
	public int nPartKey;
	public DateTime Date;
}

public class BeginnerStepInfo
{
	public const int BeginnerStep_None = 0;
	public const int BeginnerStep_EndTutorial = 1; // 튜토 리얼 종료까지

}

/// <summary>
/// m_Type is a ushort while the MISSION_ constants are int, so assigning one to it needs a cast;
/// the type codes run 1 to 5, and 99 sits well outside that range.
/// </summary>
public class MissionInfo
{
	public const int MISSION_DAILY = 1;
	public const int MISSION_WEEKLY = 2;
	public const int MISSION_MONTHLY = 3;
	public const int MISSION_TEAMEVENT = 4;
	public const int MISSION_EVENT2 = 5;
	public const int MISSION_ID_ALLCLEAR = 99; // 기간제 깡통 퀘스트만 완료

	public ushort m_Id;
	public ushort m_Type;
	public string m_szTitle;

	public ushort m_nEventType;
	public ushort m_nEventValue;
	public ushort m_nEventState;

	public int m_nDailyCurrentValue;

	public ushort m_nItemType;
	public int m_nItemId;
	public int m_nAmount;
	public int m_nEXP;
	public string m_szItemSpr;
	/// <summary>
	/// This flag and m_bNoticed are set only on the client, not sent in the packet.
	/// </summary>
	public bool m_bHasComplete; // 클라에서 로컬저장변수  
	public bool m_bNoticed;

	/// <summary>
	/// Clears the progress value and both local flags; every other field keeps its C# default (0 or
	/// null) until filled.
	/// </summary>
	public MissionInfo()
	{
		m_nDailyCurrentValue = 0;
		m_bHasComplete = false;
		m_bNoticed = false;
	}
}

public class ResultCharInfo
{
	public ushort charId;
	public string charName;
	public string country;
	public long characterIdx;
	public ushort league;
	public int lordCardId;
	public ushort lordCardLv;
	/// <summary>
	/// Has no initializer, so it stays null until a list is assigned.
	/// </summary>
	public List<InventoryItem> invens;
}

public class CrossPromotionCoupon
{
	public long m_nSeq;
	public string m_szGamecode;
	public string m_szCode;
	public short m_nState;
	public int m_nTargetWinCount;
}

public class CrossPromotionState
{
	public string m_szGamecode;
	public int m_nWin;
	public short m_nState;
}


/// <summary>
/// One exchange in a friend card battle: each side's card and stat, whether its option fired, and
/// who attacked and won.
/// </summary>
public class FriendCardBattleResult
{
	public ushort nSeq;
	public int nMyCard;
	public int nEnemyCard;
	public ushort nMyStat;
	public bool bMyOptActivated;
	public ushort nEnemyStat;
	public bool bEnemyOptActivated;
	public bool bAttack;
	public bool bWin;
}

public class MapPlayInfo
{
	public ushort nMapId;
	public ushort nMapRating;
	public int nWin;
	public int nLose;
	public DateTime updateDate;
}

/// <summary>
/// Codes are ushort, matching the width of the packet fields that carry them.
/// </summary>
public class BattleAlertType
{
	public const ushort ALERT_ONLY = 0;			// 알림만
	public const ushort ALERT_DEFENSE = 1;		// 수비 선택
	public const ushort ALERT_SUDDEN_DEFENSE = 2; // 긴급 수비
}
