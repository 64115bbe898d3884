/*
 * Holds the signed-in player's client-side state: account identity, currencies, level and win
 * record, mission and event progress, an inventory split into per-kind collections, friend lists
 * and the team-coin choice, along with the queries screens run against that state. Server data
 * enters through the Set methods. SetUserAuth and SetUserInfo fill identity and stats, SetMissions
 * and the Set*State methods load mission definitions and progress for the Check*Mission methods to
 * compare, and SetInventory rebuilds the inventory by routing each item through AddInventoryItem
 * and then recomputing totals with RefreshCostAndCount. The uid-keyed maps and the item-id maps
 * are kept in step with invCards by AddInventoryItem and RemoveInventoryItem together. Derived
 * amounts such as deckCost and the coin and fragment totals change only when RefreshCostAndCount
 * runs. Some setters also report events and cohort values to Tapjoy and AppsFlyer, and the
 * character index and team coin are persisted in PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// 사용자 정보를 표현하고 관리하는 클래스입니다.
/// </summary>
[Serializable]
public class User
{
    public const string NewInstallPrefs = "newInstall";
    /// <summary>
    /// Static, so the value belongs to the type and is shared by every User instance rather than
    /// held per player.
    /// </summary>
    public static int NewInstall = 0;

    public const string PrefKey_CpQToken = "NxCpQToken";


    /// <summary>
    /// Static but not const, so code elsewhere can reassign it. The index fields start from it, and
    /// the CharacterIdx getter treats 0 as meaning the index has not been loaded yet.
    /// </summary>
    public static long INVALID_IDX = 0;        //!< 잘못된 사용자 고유 번호
    private long prevCharIdx = INVALID_IDX;    //!< 캐릭터 고유 번호
    private long charIdx = INVALID_IDX;        //!< 캐릭터 고유 번호
    private string accountname = null;    //!< 계정 명
    private ushort accounttype = 0;            //!< 계정 타입 (페이스북, 카톡 등등)
    private string username = string.Empty;    //!< 사용자 이름
    private string nickname = string.Empty;    //!< 이용자의 닉네임
    private string country = null;        //!< 지역
    private string passport = string.Empty;    //!< 패스포트
    private int level = 0;            //!< 캐릭터 레벨
    private long exp = 0;                //!< 캐릭터 경험치치
    private long cash = 0;                //!< 캐쉬
    private long cashfree = 0;
    private long coin = 0;                //!< 코인
    private int peach = 0;        //!< 체력
    private long friendship = 0;
    private long royalSeal = 0;
    private int win = 0;            //!< 승리한 게임 수
    private int lose = 0;            //!< 패배한 게임 수
    /// <summary>
    /// Starts at the construction time in UTC. The LastLoginDate setter measures each new value
    /// against the previous one to decide whether a new day has begun.
    /// </summary>
    private DateTime lastLoginDate = DateTime.UtcNow;	//!< 접속 한 날짜.
    private Texture photo = null;        //!< 본인의 사진
    private string cpqtoken = string.Empty; //!< CPQ Token    
    /// <summary>
    /// isInit becomes true only in SetUserInfo. authenticated becomes true in SetUserAuth or
    /// through its property.
    /// </summary>
    private bool isInit = false;
    private bool authenticated = false;

    #region rank
    private ushort league = 0;
    private int score = 0;
    private long rank = 0;
    #endregion

    #region gift
    private int sendCount = 0;
    private int savingRSCount = 0;
    /// <summary>
    /// Stays at default(DateTime) until SetGiftSendCount supplies a server value.
    /// </summary>
    private DateTime lastGetRSTime = new DateTime();
    #endregion

    #region friend
    private ushort inviteCount = 0;
    private long rentFriendIdx = 0;
    #endregion

    #region 출석체크 & 보상
    private int continousAttend = 0;
    private int trainingTargetAttend = 0;
    private DateTime accountRegDate = new DateTime();
    #endregion

    #region 승급 관련
    /// <summary>
    /// Both flags are raised together by SetUserInfo when the level changes after the first load.
    /// Lobby and deck code can clear them independently through LevelUpInLobby and LevelUpInDeck.
    /// </summary>
    public bool levelupLobby = false;
    public bool levelupDeck = false;
    #endregion

    #region inventory
    /// <summary>
    /// Master list that holds every item passed to AddInventoryItem. The maps and lists below are
    /// views that hold the same item objects, so a change to an item made through one view shows in
    /// all of them.
    /// </summary>
    public List<InventoryItem> invCards = new List<InventoryItem>();        //!< 인벤토리에 있는 모든 아템 리스트 (사운드 제외)
    public List<long> invNewGenCards = new List<long>();        //!< 새로 획득한 일반 카드 리스트
    public List<long> invUpdatedGenCards = new List<long>();    //!< 업데이트된 일반 카드 리스트
    /// <summary>
    /// Keyed by the item's nUid. AddInventoryItem uses Dictionary.Add, so a second item with the
    /// same nUid throws ArgumentException.
    /// </summary>
    public Dictionary<long, InventoryItem> invGenCardMaps = new Dictionary<long, InventoryItem>();        //!< 인벤토리 일반 카드 마스터 리스트
    public Dictionary<long, InventoryItem> invLordCardMaps = new Dictionary<long, InventoryItem>();        //!< 인벤토리 로드 카드 마스터 리스트
    public Dictionary<long, InventoryItem> invSocketCardMaps = new Dictionary<long, InventoryItem>();    //!< 인벤토리 소켓 카드 마스터 리스트
    public InventoryItem invCurrentLord = null;                //!< 현재 사용중인 로드 카드
    /// <summary>
    /// Keyed by item id. The value is the level of the first item with that id that was added, and
    /// later items with the same id do not change it.
    /// </summary>
    public Dictionary<int, int> invGenCardIdMaps = new Dictionary<int, int>();    //!< 인벤토리 일반 카드 마스터 리스트
    public Dictionary<int, int> invLordCardIdMaps = new Dictionary<int, int>();    //!< 인벤토리 로드 카드 마스터 리스트
    public Dictionary<int, int> invSocketCardIdMaps = new Dictionary<int, int>();    //!< 인벤토리 소켓 카드 마스터 리스트
    public List<InventoryItem> invDeckCards = new List<InventoryItem>();    //!< 출전덱 카드 리스트
    public List<InventoryItem> invCardPacks = new List<InventoryItem>();    //!< 카드팩 리스트
    public List<InventoryItem> invVipCards = new List<InventoryItem>();        //!< VIP 카드 리스트
    public List<InventoryItem> invEventCoins = new List<InventoryItem>();    //!< 이벤트 코인 리스트
    public List<InventoryItem> invTeamEventCoins = new List<InventoryItem>();    //!<  팀 이벤트 코인  
    public List<InventoryItem> invTeamEventGoldCoins = new List<InventoryItem>();    //!<  팀 이벤트 코인2
    public List<InventoryItem> invGradeUpFrgmts = new List<InventoryItem>();    //!< 승급 조각 리스트
    public List<InventoryItem> invCompositeFrgmts = new List<InventoryItem>();    //!< 합성 조각 리스트
    public List<InventoryItem> invGenGradeUps = new List<InventoryItem>();    //!< 생성 승급 조각 리스트
    public List<InventoryItem> invGenComposites = new List<InventoryItem>();    //!< 생성 합성 조각 리스트
    /// <summary>
    /// Recomputed only by RefreshCostAndCount. Between refreshes it can lag behind deck changes
    /// made with SetDeckSlot or UpdateInventoryItem.
    /// </summary>
    public int deckCost = 0;                //!< 출전덱 코스트 충합 저장용
    public int eventCoinAmt = 0;            //!< 현재 보유하고 있는 이벤트 코인  
    public int teamEventCoinAmt = 0;        //!< 현재 보유하고 있는 Team 이벤트 코인  
    public int teamEventGoldCoinAmt = 0;        //!< 현재 보유하고 있는 Team 이벤트 코인2
    public int gradeUpFrgmtAmt = 0;	        //!< 현재 보유하고 있는 승급 조각 개수
    public int compositeFrgmtAmt = 0;       //!< 현재 보유하고 있는 합성 조각 개수
    /// <summary>
    /// Item id of the most recently added spell item, or 0 after SetInventory or after a spell item
    /// is removed.
    /// </summary>
    private int mSpellItemCard = 0;           //!< 최근 마법 주문 획득한 카드    

    #endregion

    #region team
    public const string TeamCoinPrefKey = "TeamCoin";
    /// <summary>
    /// Key is the character index of the coin's owner and Value is the coin item id. The default
    /// pair (0, 0) means no team coin is chosen.
    /// </summary>
    private KeyValuePair<long, int> teamCoinInfo;
    #endregion

    #region Event
    /// <summary>
    /// False means the event page has not been shown yet in the current day. ShowEventPage sets it
    /// and LastLoginDate clears it.
    /// </summary>
    private bool mCheckEventPage = false;
    #endregion

    #region Mission
    /// <summary>
    /// The four state dictionaries are keyed by event type (nType) and hold the server's progress
    /// value (nValue) and state (nState) for each type.
    /// </summary>
    private Dictionary<int, CharacterEventState> mEventState = new Dictionary<int, CharacterEventState>();
    private Dictionary<int, CharacterDailyState> mDailyState = new Dictionary<int, CharacterDailyState>();
    private Dictionary<int, CharacterWeeklyState> mWeeklyState = new Dictionary<int, CharacterWeeklyState>();
    private Dictionary<int, CharacterMonthlyState> mMonthlyState = new Dictionary<int, CharacterMonthlyState>();
    /// <summary>
    /// Replaced as whole lists by SetMissions. The m_bNoticed flag on each MissionInfo remembers
    /// across checks that its reward was already announced.
    /// </summary>
    private List<MissionInfo> mDailyMission = new List<MissionInfo>();
    private List<MissionInfo> mWeeklyMission = new List<MissionInfo>();
    private List<MissionInfo> mMonthlyMission = new List<MissionInfo>();
    private List<MissionInfo> mTeamEventMissions = new List<MissionInfo>();

    private List<MissionInfo> mEvent2Missions = new List<MissionInfo>();
    private bool mHasDailyMissionReward = false;
    private bool mHasWeeklyMissionReward = false;
    private bool mHasMonthlyMissionReward = false;
    private bool mHasEventMissionReward = false;
    private bool mDailyAttendUpdated = false;
    /// <summary>
    /// Attendance reward values start at 1 until a caller sets them through AttendReward or
    /// EventAttendReward.
    /// </summary>
    private int mAttendReward = 1;
    private int mEventAttendReward = 1;
    private int mAttend7 = 0;
    #endregion

    /// <summary>
    /// Counts the list last passed to SetAcceptFriends.
    /// </summary>
    public int AcceptFriendCount { get { return acceptFriends.Count; } }

    #region Friend
    /// <summary>
	/// 친구 리스트
	/// </summary>        
    private List<FriendInfo> gameFriends = new List<FriendInfo>();  //!< SNG(Shuffle&Go)에 가입된 전체친구
    private List<FriendInfo> reqFriends = new List<FriendInfo>();   //!< 친구 신청을 한 목록
    private List<FriendInfo> acceptFriends = new List<FriendInfo>();    //!< 친구 등록된 목록 (친구 신청, 받은 친구 신청은 별도로 둔다.)
    /// <summary>
    /// Maps character name to character index. SetReqFriends rebuilds it so IsReqFriend can test a
    /// name without scanning reqFriends.
    /// </summary>
    private Dictionary<string, long> reqFriendMaps = new Dictionary<string, long>();  //!< 친구신청을 한 캐릭터명
    /// <summary>
    /// Last match-room invite time per character name, written with DateTime.UtcNow by
    /// AddMatchInviteTime.
    /// </summary>
    private Dictionary<string, DateTime> matchInviteTimes = new Dictionary<string, DateTime>();    //!< 매칭룸 초대 시간
    private List<FriendInfo> matchInviteFriends = new List<FriendInfo>();    //!< 매칭룸 초대 친구
    private List<FriendCardInfo> allFriendCards = new List<FriendCardInfo>();   //!< 친구들이 렌트해준 전체 카드
    #endregion

    #region Coop

    #region team
    /// <summary>
    /// The order matters: UseTeamCoin pairs each position with its neighbour (0 with 1, 2 with 3)
    /// to find the player's partner.
    /// </summary>
    private List<RoomUserInfo> roomUsers = new List<RoomUserInfo>();
    #endregion

    #endregion

    #region mapplay
    private List<MapPlayInfo> mapPlayInfos = new List<MapPlayInfo>();
    #endregion

    /// <summary>
    /// UxManager가 없을 때 저장해두고 있으면
    /// 관련 창을 열 때 강조 표시를 해준다.
    /// </summary>
    public List<int> reservedUxHighlights = new List<int>();

    /// <summary>
    /// 기본 생성자입니다.
    /// </summary>
    public User() : base()
    {
        level = 0;
        levelupLobby = false;
        levelupDeck = false;
    }

    /// <summary>
    /// Upsert keyed by nType: a later state for the same type replaces the stored object instead of
    /// merging into it.
    /// </summary>
    public void SetEventState(CharacterEventState evState)
    {
        if (mEventState.ContainsKey(evState.nType))
            mEventState[evState.nType] = evState;
        else
            mEventState.Add(evState.nType, evState);
    }

    /// <summary>
    /// Returns 0 when the type has never been set, which the mission checks read as no progress.
    /// </summary>
    public int GetEventValue(int nEventType)
    {
        if (mEventState.ContainsKey(nEventType))
            return mEventState[nEventType].nValue;
        return 0;
    }

    public int GetEventState(int nEventType)
    {
        if (mEventState.ContainsKey(nEventType))
            return mEventState[nEventType].nState;
        return 0;
    }

    /// <summary>
    /// Changes only the state, and only when the stored progress value equals nEventValue. A
    /// missing type or a different value leaves everything as it was.
    /// </summary>
    public void SetEventStateValue(int nEventType, int nEventValue, int nStateValue)
    {
        if (mEventState.ContainsKey(nEventType) && mEventState[nEventType].nValue == nEventValue)
            mEventState[nEventType].nState = nStateValue;
    }

    #region Mission Set & Check
    /// <summary>
    /// Write-only. The event page flag is reset only when the new time is at least a whole day
    /// after the previous one; for example 10:00 on one day followed by 09:00 the next day gives 23
    /// hours, Days is 0, and the flag stays set.
    /// </summary>
    public DateTime LastLoginDate
    {
        set
        {
            var diff = value - lastLoginDate;
            if (diff.Days > 0)
                mCheckEventPage = false;
            lastLoginDate = value;
        }
    }

    /// <summary>
    /// Reading has a side effect: the first read after a reset returns true and marks the page as
    /// shown, and every later read returns false until LastLoginDate moves forward by a day.
    /// </summary>
    public bool ShowEventPage
    {
        get
        {
            if (!mCheckEventPage)
            {
                mCheckEventPage = true;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Reflects only the flags from the latest Check*Mission run, and those flags are raised only
    /// for missions not already announced. A repeat check with nothing new therefore makes this
    /// false again.
    /// </summary>
    public bool HasMissionReward { get { return mHasDailyMissionReward || mHasWeeklyMissionReward || mHasMonthlyMissionReward || mHasEventMissionReward; } }
    /// <summary>
    /// SetDailyState, SetWeeklyState and SetMonthlyState follow the same upsert-by-nType rule as
    /// SetEventState, each on its own dictionary.
    /// </summary>
    public void SetDailyState(CharacterDailyState evState)
    {
        if (mDailyState.ContainsKey(evState.nType))
            mDailyState[evState.nType] = evState;
        else
            mDailyState.Add(evState.nType, evState);
    }

    public void SetWeeklyState(CharacterWeeklyState evState)
    {
        if (mWeeklyState.ContainsKey(evState.nType))
            mWeeklyState[evState.nType] = evState;
        else
            mWeeklyState.Add(evState.nType, evState);
    }

    public void SetMonthlyState(CharacterMonthlyState evState)
    {
        if (mMonthlyState.ContainsKey(evState.nType))
            mMonthlyState[evState.nType] = evState;
        else
            mMonthlyState.Add(evState.nType, evState);
    }

    /// <summary>
    /// The daily, weekly and monthly getters return 0 for unknown types, the same as GetEventValue
    /// and GetEventState.
    /// </summary>
    public int GetDailyEventValue(int nEventType)
    {
        if (mDailyState.ContainsKey(nEventType))
            return mDailyState[nEventType].nValue;
        return 0;
    }

    public int GetDailyEventState(int nEventType)
    {
        if (mDailyState.ContainsKey(nEventType))
            return mDailyState[nEventType].nState;
        return 0;
    }

    public int GetWeeklyEventValue(int nEventType)
    {
        if (mWeeklyState.ContainsKey(nEventType))
            return mWeeklyState[nEventType].nValue;
        return 0;
    }

    public int GetWeeklyEventState(int nEventType)
    {
        if (mWeeklyState.ContainsKey(nEventType))
            return mWeeklyState[nEventType].nState;
        return 0;
    }

    public int GetMonthlyEventValue(int nEventType)
    {
        if (mMonthlyState.ContainsKey(nEventType))
            return mMonthlyState[nEventType].nValue;
        return 0;
    }

    public int GetMonthlyEventState(int nEventType)
    {
        if (mMonthlyState.ContainsKey(nEventType))
            return mMonthlyState[nEventType].nState;
        return 0;
    }

    /// <summary>
    /// Compares the balance chosen by type against cost. Cash counts paid plus free cash through
    /// CashAll. An unrecognised type leaves the balance at 0, so it passes only when cost is 0 or
    /// less.
    /// </summary>
    public bool CheckGoods(ushort type, int cost)
    {
        long g = 0;
        switch (type)
        {
            case ItemInfo.itemTypeCoin:
                g = coin;
                break;
            case ItemInfo.itemTypeCash:
                g = CashAll;
                break;
            case ItemInfo.itemTypeFriendship:
                g = friendship;
                break;
            case ItemInfo.itemTypeRoyalSeal:
                g = royalSeal;
                break;
            case ItemInfo.itemTypePeach:
                g = peach;
                break;
        }
        return g >= cost;
    }
    /// <summary>
    /// Swaps in the caller's list for the matching period. The old list is cleared first, which
    /// also empties any list GetTeamEventMissions handed out earlier. An unrecognised mission type
    /// changes nothing.
    /// </summary>
    public void SetMissions(int nMissionType, List<MissionInfo> missions)
    {
        if (nMissionType == MissionInfo.MISSION_DAILY)
        {
            mDailyMission.Clear();
            mDailyMission = missions;
        }
        else if (nMissionType == MissionInfo.MISSION_WEEKLY)
        {
            mWeeklyMission.Clear();
            mWeeklyMission = missions;
        }
        else if (nMissionType == MissionInfo.MISSION_MONTHLY)
        {
            mMonthlyMission.Clear();
            mMonthlyMission = missions;
        }
        else if (nMissionType == MissionInfo.MISSION_TEAMEVENT)
        {
            mTeamEventMissions.Clear();
            mTeamEventMissions = missions;
        }
        else if (nMissionType == MissionInfo.MISSION_EVENT2)
        {
            mEvent2Missions.Clear();
            mEvent2Missions = missions;
        }
    }

    /// <summary>
    /// Runs every check silently and then shows at most one notice, chosen in the order daily,
    /// weekly, monthly, team event. Several kinds ready at once still produce only the highest one
    /// in that order.
    /// </summary>
    public void CheckMission()
    {
        CheckDailyMission(false);
        CheckWeeklyMission(false);
        CheckMonthlyMission(false);
        CheckTeamEventMission(false);

        if (mHasDailyMissionReward)
        {
            NoticeObject.Write(2, false, "oui_mission_notice_daily", 3f);
        }
        else if (mHasWeeklyMissionReward)
        {
            NoticeObject.Write(2, false, "oui_mission_notice_weekly", 3f);
        }
        else if (mHasMonthlyMissionReward)
        {
            NoticeObject.Write(2, false, "oui_mission_notice_monthly", 3f);
        }
        else if (mHasEventMissionReward)
        {
            NoticeObject.Write(2, false, "oui_mission_notice_teamevent", 3f);
        }
    }

    /// <summary>
    /// Runs the same checks as CheckMission to refresh the reward flags and m_bNoticed marks, but
    /// shows no notice.
    /// </summary>
    public void ConfirmMission()
    {
        CheckDailyMission(false);
        CheckWeeklyMission(false);
        CheckMonthlyMission(false);
        CheckTeamEventMission(false);
    }

    /// <summary>
    /// A daily mission counts as ready when progress reaches m_nEventValue and the decimal digit of
    /// the state picked out by dividing by m_nEventState is not 1. m_nEventState must be nonzero,
    /// because integer division by zero throws.
    /// </summary>
    public void CheckDailyMission(bool bNotice)
    {
        mHasDailyMissionReward = false;
        for (int n = 0; n < mDailyMission.Count; n++)
        {
            int nValue = GetDailyEventValue(mDailyMission[n].m_nEventType);
            int nState = GetDailyEventState(mDailyMission[n].m_nEventType);
            if (nValue >= mDailyMission[n].m_nEventValue)
            {
                // Example: state 120 with m_nEventState 10 gives 12, then 12 % 10 = 2, which is
                // not 1, so the mission is flagged; state 110 gives 11 % 10 = 1 and it is skipped.
                int nNewState = (int)(nState / mDailyMission[n].m_nEventState);
                nNewState = nNewState % 10;
                // m_bNoticed is set once and never cleared here, so each mission raises the reward
                // flag at most once per mission list, that is, until SetMissions installs a new
                // list.
                if (nNewState != 1 && !mDailyMission[n].m_bNoticed)
                {
                    mHasDailyMissionReward = true;
                    mDailyMission[n].m_bNoticed = true;
                }
            }
        }
        if (bNotice && mHasDailyMissionReward)
        {
            NoticeObject.Write(2, false, "oui_mission_notice_daily", 3f);
        }
    }
    /// <summary>
    /// Weekly missions use a simpler rule than daily ones: the whole state must be exactly 0, with
    /// no digit extraction.
    /// </summary>
    public void CheckWeeklyMission(bool bNotice)
    {
        mHasWeeklyMissionReward = false;
        for (int n = 0; n < mWeeklyMission.Count; n++)
        {
            int nValue = GetWeeklyEventValue(mWeeklyMission[n].m_nEventType);
            int nState = GetWeeklyEventState(mWeeklyMission[n].m_nEventType);
            // Monthly missions below apply the same three conditions: target reached, state 0, not
            // announced yet.
            if (nValue >= mWeeklyMission[n].m_nEventValue && nState == 0 && !mWeeklyMission[n].m_bNoticed)
            {
                mHasWeeklyMissionReward = true;
                mWeeklyMission[n].m_bNoticed = true;
            }
        }
        if (bNotice && mHasWeeklyMissionReward)
        {
            NoticeObject.Write(2, false, "oui_mission_notice_weekly", 3f);
        }
    }

    public void CheckMonthlyMission(bool bNotice)
    {
        mHasMonthlyMissionReward = false;
        for (int n = 0; n < mMonthlyMission.Count; n++)
        {
            int nValue = GetMonthlyEventValue(mMonthlyMission[n].m_nEventType);
            int nState = GetMonthlyEventState(mMonthlyMission[n].m_nEventType);
            if (nValue >= mMonthlyMission[n].m_nEventValue && nState == 0 && !mMonthlyMission[n].m_bNoticed)
            {
                mHasMonthlyMissionReward = true;
                mMonthlyMission[n].m_bNoticed = true;
            }
        }
        if (bNotice && mHasMonthlyMissionReward)
        {
            NoticeObject.Write(2, false, "oui_mission_notice_monthly", 3f);
        }
    }

    /// <summary>
    /// Reads progress from the general event dictionary (mEventState) and uses the same digit rule
    /// as the daily check.
    /// </summary>
    public void CheckTeamEventMission(bool bNotice)
    {
        mHasEventMissionReward = false;
        for (int n = 0; n < mTeamEventMissions.Count; n++)
        {
            int nValue = GetEventValue(mTeamEventMissions[n].m_nEventType);
            int nState = GetEventState(mTeamEventMissions[n].m_nEventType);
            if (nValue >= mTeamEventMissions[n].m_nEventValue)
            {
                int nNewState = (int)(nState / mTeamEventMissions[n].m_nEventState);
                nNewState = nNewState % 10;
                if (nNewState != 1 && !mTeamEventMissions[n].m_bNoticed)
                {
                    mHasEventMissionReward = true;
                    mTeamEventMissions[n].m_bNoticed = true;
                }
            }
        }
        if (bNotice && mHasEventMissionReward)
        {
            NoticeObject.Write(2, false, "oui_mission_notice_teamevent", 3f);
        }
    }


    /// <summary>
    /// Returns a new list holding the same MissionInfo objects, so adding to or removing from the
    /// result leaves mDailyMission alone, while changes to an element show in both. The weekly and
    /// monthly versions below work the same way.
    /// </summary>
    public List<MissionInfo> GetDailyMissions()
    {
        List<MissionInfo> missions = new List<MissionInfo>();
        foreach (var mission in mDailyMission)
            missions.Add(mission);

        return missions;
    }

    public List<MissionInfo> GetWeeklyMissions()
    {
        List<MissionInfo> missions = new List<MissionInfo>();
        foreach (var mission in mWeeklyMission)
            missions.Add(mission);
        return missions;
    }

    public List<MissionInfo> GetMonthlyMissions()
    {
        List<MissionInfo> missions = new List<MissionInfo>();
        foreach (var mission in mMonthlyMission)
            missions.Add(mission);
        return missions;
    }

    public List<MissionInfo> GetTeamEventMissions()
    {
        // Returns the stored list itself rather than a copy, so the caller sees it cleared when
        // SetMissions next replaces team event missions.
        return mTeamEventMissions;
    }
    
    public List<MissionInfo> GetEvent2Missions()
    {
        // Keeps only entries whose m_nEventValue is at least the current level; for example at
        // level 12 an entry with 10 is dropped and one with 15 is kept.
        return mEvent2Missions.FindAll(mission=> mission.m_nEventValue >= level);
    }
    
    #endregion

    public void SetMapPlayInfos(List<MapPlayInfo> mapPlays)
    {
        // Stores the caller's list reference, so later changes the caller makes to that list show
        // here too.
        mapPlayInfos = mapPlays;
    }

    public List<MapPlayInfo> GetMapPlayInfos()
    {
        return mapPlayInfos;
    }

    public MapPlayInfo GetMapPlayInfo(int mapId)
    {
        // Linear scan that returns the first record with the given map id, or null when none
        // matches.
        foreach (MapPlayInfo info in mapPlayInfos)
        {
            if (info.nMapId == mapId)
                return info;
        }
        return null;
    }

    /// <summary>
    /// Matches maps by their last decimal digit and needs at least one win, skipping tutorial maps;
    /// for example mapId 1023 matches a won record for map 2013 because both end in 3.
    /// </summary>
    public bool HasPlayMapCode(int mapId)
    {
        foreach (MapPlayInfo info in mapPlayInfos)
        {
            if (GameDefine.IsTutorialMap(info.nMapId))
                continue;

            if (info.nMapId % 10 == mapId % 10 && info.nWin > 0)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Sets lock, play and reward flags on the entries that StoryModeTable.Get returns for the
    /// mode. Entry 0 is always unlocked and counted as played, and each later entry unlocks when
    /// the one before it counts as played.
    /// </summary>
    public List<StoryModeInfo> GetStoryInfos(int storyMode)
    {
        List<StoryModeInfo> storyInfos = StoryModeTable.Get(storyMode);
        for (int n = 0; n < storyInfos.Count; n++)
        {
            storyInfos[n].locked = true;
            storyInfos[n].hasplay = false;

            if (n == 0)
            {
                storyInfos[n].locked = false;
                storyInfos[n].hasplay = true;
            }
            else if (n > 0 && storyInfos[n - 1].hasplay)
            {
                storyInfos[n].locked = false;
            }

            // A play record overrides the chain: it marks the entry played and unlocked. With
            // entries A, B and C and a record only for B, A is played, B is played, and C is
            // unlocked because B counts as played.
            MapPlayInfo info = GetMapPlayInfo(storyInfos[n].mapId);
            if (info != null)
            {
                storyInfos[n].hasplay = true;
                storyInfos[n].locked = false;
                // A reward counts as collected only for non-repeatable entries whose recorded
                // rating equals rewardRating exactly; repeatable entries never show it.
                if (!storyInfos[n].repeatable && info.nMapRating == storyInfos[n].rewardRating)
                {
                    storyInfos[n].getreward = true;
                }
                else
                {
                    storyInfos[n].getreward = false;
                }
            }
            else
            {
                storyInfos[n].getreward = false;
            }
        }

        return storyInfos;
    }

    public int AttendReward { get { return mAttendReward; } set { mAttendReward = value; } }
    public bool DailyAttendUpdated { get { return mDailyAttendUpdated; } set { mDailyAttendUpdated = value; } }
    public int EventAttendReward { get { return mEventAttendReward; } set { mEventAttendReward = value; } }
    public int ContinuousAttend { get { return continousAttend; } set { continousAttend = value; } }
    public int Attend7 { get { return mAttend7; } set { mAttend7 = value; } }
    public int TrainTargetAttend
    {
        get
        {
            // Any stored value outside 1 to 7, including the initial 0, reads back as 7.
            if (trainingTargetAttend == 0 || trainingTargetAttend < 0 || trainingTargetAttend > 7)
            {
                return 7;
            }
            return trainingTargetAttend;
        }
        set { trainingTargetAttend = value; }
    }

    /// <summary>
    /// 캐릭터 고유 번호 반환 및 저장.
    /// </summary>
    public long CharacterIdx
    {
        get
        {
            // 값 가져오기.
            if (charIdx == 0)
            {
                // 저장된 값을 가져온다.
                string save_uid = PlayerPrefs.GetString("RollDiceCharacterIdx", "0");

                // long으로 형변환.
                charIdx = long.Parse(save_uid);
            }

            // 값 반환.
            return charIdx;
        }
        set
        {
            // Writes through to PlayerPrefs on every set, so the value survives restarts and the
            // getter can reload it.
            charIdx = value;
            PlayerPrefs.SetString("RollDiceCharacterIdx", charIdx.ToString());
        }
    }
    public long PrevCharacterIdx { get { return prevCharIdx; } set { prevCharIdx = value; } } //!< 사용자 로그인 ID 반환 및 저장
    public string AccountName { get { return accountname; } set { accountname = value; } }		//!< 계정 명 반환 및 저장.
    public ushort AccountType { get { return accounttype; } set { accounttype = value; } }		//!< 계정 타입 (페이스북, 카톡 등등) 반환 및 저장

    public string UserName { get { return username; } set { username = value; } }	        //!< 사용자 이름 반환 및 저장			
    public string NickName { get { return nickname; } set { nickname = value; } }	        //!< 이용자의 닉네임 반환 및 저장
    public string Country { get { return country; } set { country = value; } }	        //!< 지역 반환 및 저장
    public int Level { get { return level; } }              //!< 캐릭터 레벨 반환
    /// <summary>
    /// Maximum deck cost for the current level, looked up in CharLevUpTable.
    /// </summary>
    public int MaxCost { get { return CharLevUpTable.GetMaxCost(level); } }
    public long Exp { get { return exp; } }							//!< 캐릭터 경험치치반환
    /// <summary>
    /// Total of paid and free cash, used by CheckGoods for cash prices.
    /// </summary>
    public long CashAll { get { return (cash + cashfree); } }					        //!< 캐쉬 반환
    public long Cash { get { return cash; } }
    public long CashFree { get { return cashfree; } }
    public long Coin { get { return coin; } }							//!< 코인 반환
    public int Peach { get { return peach; } }					        //!< 체력 반환
    public long Friendship { get { return friendship; } }
    public long RoyalSeal { get { return royalSeal; } }
    public int Win { get { return win; } }						//!< 승리한 게임 수 반환
    public int Lose { get { return lose; } }						//!< 패배한 게임 수 반환
    /// <summary>
    /// Sum of wins and losses; SetUserInfo uses the same sum for the win rate and the play-count
    /// cohort.
    /// </summary>
    public int PlayCount { get { return (win + lose); } }                  //!< 총 플레이한 게임 숫자
    public Texture Photo { get { return photo; } set { photo = value; } }	//!< 본인 사진 반환 및 저장

    //!< 데이터가 초기화되었는지 여부
    public bool IsInit { get { return isInit; } }

    public bool Authenticated { get { return authenticated; } set { authenticated = value; } }
    public string PassPort { get { return passport; } set { passport = value; } }		//!< 패스포트 반환 및 저장

    public ushort League { get { return league; } set { league = value; } }
    public long Rank { get { return rank; } set { rank = value; } }
    public int Score { get { return score; } set { score = value; } }

    public int SendCount { get { return sendCount; } set { sendCount = value; } }
    public int SavingRSCount { get { return savingRSCount; } set { savingRSCount = value; } }
    public DateTime LastRSTime { get { return lastGetRSTime; } }

    public DateTime AccountRegTime { get { return accountRegDate; } }
    public long RentCardFriend { get { return rentFriendIdx; } set { rentFriendIdx = value; } } //!< 빌려온 카드 친구의 컬럼ID
    public ushort InviteCount { get { return inviteCount; } } //!< 초대당한 수
    public int LastSpellItemCard { get { return mSpellItemCard; } }   //!< 최근 마법 주문 획득한 카드

    public int GameFriendsCount { get { return gameFriends.Count; } }
    /// <summary>
    /// Always 0 in this class.
    /// </summary>
    public int KakaoFriendsCount { get { return 0; } }

    #region Upgrade Notice
    public bool LevelUpInLobby { get { return levelupLobby; } set { levelupLobby = value; } }
    public bool LevelUpInDeck { get { return levelupDeck; } set { levelupDeck = value; } }
    #endregion

    #region Inventory Accessors

    public List<InventoryItem> GetTrainingCards()
    {
        // Selects general cards whose slot id ItemInfo.IsTrainingCard recognises as a training
        // slot.
        List<InventoryItem> items = new List<InventoryItem>();
        foreach (InventoryItem item in invGenCardMaps.Values)
        {
            if (ItemInfo.IsTrainingCard(item.nSlotId))
                items.Add(item);
        }
        return items;
    }
    public List<InventoryItem> GetDeckCards(ushort deckNumber = 0)
    {
        // Deck 0 means the prime deck: the result is a copy of invDeckCards. Other numbers are
        // answered from each general card's own InDeckNum flags, so lord and socket items are
        // never included for them.
        if (deckNumber == 0)
        {
            List<InventoryItem> list = new List<InventoryItem>(invDeckCards);
            return list;
        }

        List<InventoryItem> deckList = new List<InventoryItem>();
        foreach (KeyValuePair<long, InventoryItem> pair in invGenCardMaps)
        {
            if (pair.Value.InDeckNum(deckNumber))
            { deckList.Add(pair.Value); }
        }

        return deckList;
    }

    public int DeckStartingCount
    {
        get
        {
            // Counts prime-deck cards whose slot is the deck start slot. Only invDeckCards is
            // scanned, so it tracks the slots as of the last RefreshDecks or inventory rebuild.
            int count = 0;

            for (int i = 0; i < invDeckCards.Count; ++i)
            {
                if (invDeckCards[i].nSlotId == ItemInfo.itemSlotIdDeckStart)
                    ++count;
            }

            return count;
        }
    }

    public void SetDeckSlot(long itemUid, UInt16 nSlot)
    {
        // Changes only the first deck card with this uid; a uid not in invDeckCards is ignored.
        // deckCost is not recomputed here.
        for (int i = 0; i < invDeckCards.Count; ++i)
        {
            if (invDeckCards[i].nUid == itemUid)
            {
                invDeckCards[i].nSlotId = nSlot;
                break;
            }
        }
    }

    /// <summary>
    /// 일반카드인데 맥스인 것들을 제외한 몬스터 카드만 걸러준다.
    /// </summary>
    /// <param name="bIncludeDeck"></param>
    /// <returns></returns>
    public List<InventoryItem> GetInventoryNoMaxCards(bool bIncludeDeck = false, UInt16 deckNumber = 0)
    {
        // Skips cards at CardInfo.MAX_LEVEL, then keeps cards in the inventory slot and, when
        // bIncludeDeck is set, cards in a prime deck slot. Cards in any other slot, such as
        // training, are left out.
        List<InventoryItem> list = new List<InventoryItem>();
        foreach (InventoryItem item in invGenCardMaps.Values)
        {
            if (item.nItemLev == CardInfo.MAX_LEVEL) continue;
            
            if (item.nSlotId == ItemInfo.itemSlotIdInven)
                list.Add(item);
            else if(bIncludeDeck && ItemInfo.IsPrimeDeckSlot(item.nSlotId) )
                list.Add(item);
        }
        return list;
    }

    public List<InventoryItem> GetInventoryCards(bool bIncludeDeck = false, UInt16 deckNumber = 0)
         {
             // For deck 0 the filter is by slot: inventory slot only, or inventory plus prime deck
             // slots. For another deck number, including the deck returns every general card
             // regardless of slot, and excluding it drops only cards flagged for that deck.
             if (deckNumber == 0)
             {
                 if (bIncludeDeck)
                     return invGenCardMaps.Values.Where(item => item.nSlotId == ItemInfo.itemSlotIdInven || ItemInfo.IsPrimeDeckSlot(item.nSlotId)).ToList();
                 return invGenCardMaps.Values.Where(item => item.nSlotId == ItemInfo.itemSlotIdInven).ToList();
             }
         
             if (bIncludeDeck)
                 return invGenCardMaps.Values.ToList();
         
             return invGenCardMaps.Values.Where(item => !item.InDeckNum(deckNumber)).ToList();
      }

    /// <summary>
    /// Keeps only cards whose grade, compared as int, is strictly above aboveGrade, and skips items
    /// without card data; the slot rules are the same as in the no-max list.
    /// </summary>
    public List<InventoryItem> GetInventoryCards(bool bIncludeDeck, enCardGrade aboveGrade)
    {
        List<InventoryItem> list = new List<InventoryItem>();
        foreach (InventoryItem item in invGenCardMaps.Values)
        {
            if (item.cardInfo == null) continue;
            if ((int)item.cardInfo.grade <= (int)aboveGrade) continue;
            if (item.nSlotId == ItemInfo.itemSlotIdInven)
                list.Add(item);
            else if (bIncludeDeck && ItemInfo.IsPrimeDeckSlot(item.nSlotId))
                list.Add(item);
        }
        return list;
    }

    public int GradeUpCardCount(int nItemId)
    {
        // Counts entries in invGenGradeUps with the given item id. CompositeCardCount below does
        // the same on invGenComposites.
        int nCount = 0;

        for (int i = 0; i < invGenGradeUps.Count; ++i)
        {
            if (invGenGradeUps[i].nItemId == nItemId)
                ++nCount;
        }

        return nCount;
    }

    public int CompositeCardCount(int nItemId)
    {
        int nCount = 0;

        for (int i = 0; i < invGenComposites.Count; ++i)
        {
            if (invGenComposites[i].nItemId == nItemId)
                ++nCount;
        }

        return nCount;
    }

    public List<InventoryItem> GetGenGradeUpCards()
    {
        // Returns the stored list itself, as does GetGenCompositeCards; the caller shares it with
        // AddInventoryItem and RemoveInventoryItem.
        return invGenGradeUps;
    }

    public List<InventoryItem> GetGenCompositeCards()
    {
        return invGenComposites;
    }

    public List<long> GetNewAddedGenCards()
    {
        return invNewGenCards;
    }

    public List<InventoryItem> GetCardsWithRace(enRaceType type)
    {
        // Looks up each general card's table entry through CardTable.Get by item id.
        // GetCardsWithGrade below does the same for grade.
        List<InventoryItem> list = new List<InventoryItem>();
        foreach (InventoryItem item in invGenCardMaps.Values)
        {
            if (CardTable.Get(item.nItemId).race == type)
                list.Add(item);
        }
        return list;
    }

    public List<InventoryItem> GetCardsWithGrade(enCardGrade grade)
    {
        List<InventoryItem> list = new List<InventoryItem>();
        foreach (InventoryItem item in invGenCardMaps.Values)
        {
            if (CardTable.Get(item.nItemId).grade == grade)
                list.Add(item);
        }
        return list;
    }

	// 출전덱에서 사용 중인 로드를 제외한 로드 카드 목록
    public List<InventoryItem> GetInventoryLordCards(bool bIncludeDeck = false, UInt16 deckNumber = 0)
    {
        // With the deck included, every lord item is returned. Otherwise the lord in use for
        // deckNumber, found by GetCurrentLordCard, is left out by comparing uids.
        if (bIncludeDeck)
        {
            return invLordCardMaps.Values.Where(item => ItemInfo.IsLordCardItem(item.nItemId)).ToList();
        }

        InventoryItem currentLord = GetCurrentLordCard(deckNumber);

        return invLordCardMaps.Values.Where(item => ItemInfo.IsLordCardItem(item.nItemId) && (currentLord == null || item.nUid != currentLord.nUid)).ToList();
    }

    public List<InventoryItem> GetCurrentLordCardAsList(ushort deckNumber = 0)
    {
        // For a nonzero deck number every lord flagged for that deck is returned. If there are
        // none, or the number is 0, the result is a one-element list holding invCurrentLord, which
        // can be null.
        if (deckNumber > 0)
        {
            List<InventoryItem> lordInDecks = new List<InventoryItem>();

            foreach (KeyValuePair<long, InventoryItem> pair in invLordCardMaps)
            {
                if (pair.Value.InDeckNum(deckNumber))
                { lordInDecks.Add(pair.Value); }
            }

            if (lordInDecks.Count > 0)
            { return lordInDecks; }
        }

        return new List<InventoryItem>() { invCurrentLord };
    }

    //Event socket
    public List<InventoryItem> GetInventorySocketCards(bool bIncludeEquip)
    {
        // Keeps socket items in the socket inventory slot and, when bIncludeEquip is set, those in
        // the card-equip slot.
        List<InventoryItem> list = new List<InventoryItem>();
        foreach (InventoryItem item in invSocketCardMaps.Values)
        {
            if (!ItemInfo.IsSocketItem(item.nItemId)) continue;
            if (item.nSlotId == ItemInfo.itemSlotIdSocketInven)
                list.Add(item);
            else if (bIncludeEquip && item.nSlotId == ItemInfo.itemSlotIdCardEquip)
                list.Add(item);
        }
        return list;
    }

    public InventoryItem GetCurrentLordCard(ushort deckNumber = 0)
    {
        // Returns the first lord flagged for the given deck. When the deck number is 0 or no lord
        // is flagged, it falls back to invCurrentLord, the lord in the current-lord slot.
        if (deckNumber > 0)
        {
            foreach (KeyValuePair<long, InventoryItem> pair in invLordCardMaps)
            {
                if (pair.Value.InDeckNum(deckNumber))
                {
                    return pair.Value;
                }
            }
        }

        return invCurrentLord;
    }

    public InventoryItem GetInventorySocketItem(long inventoryIdx)
    {
        // Returns null for an unknown uid instead of throwing. GetInventoryGenCardItem below
        // behaves the same way for general cards.
        if (!invSocketCardMaps.ContainsKey(inventoryIdx)) return null;

        return invSocketCardMaps[inventoryIdx];
    }

    public InventoryItem GetInventoryGenCardItem(long inventoryIdx)
    {
        if (!invGenCardMaps.ContainsKey(inventoryIdx)) return null;

        return invGenCardMaps[inventoryIdx];
    }

    /// <summary>
    /// These ownership tests use the id maps, so they answer whether at least one item of that id
    /// is held, whatever its uid or level.
    /// </summary>
    public bool HasLordCardItem(int nItemId)
    {
        return invLordCardIdMaps.ContainsKey(nItemId);
    }

    public bool HasGenCardItem(int nItemId)
    {
        return invGenCardIdMaps.ContainsKey(nItemId);
    }

    public bool HasSocketCardItem(int nItemId)
    {
        return invSocketCardIdMaps.ContainsKey(nItemId);
    }

    //!< 카드팩 가져오기.
    public List<InventoryItem> GetItemToOpen()
    {
        // Returns the stored list of card packs itself, not a copy.
        return invCardPacks;
    }

    //!< VIP 카드 유무 확인
    public bool HasVIPCard()
    {
        DateTime now = DateTime.UtcNow;
        // True when any VIP card's ExpiredTime is later than the current UTC time; expired cards
        // stay in the list but do not count.
        int nIndex = invVipCards.FindIndex(item => item.ExpiredTime > now);

        if (nIndex != -1)
            return true;

        return false;
    }

    public InventoryItem GetVIPCard(int nItemId)
    {
        // Returns the first VIP card with the id, expired or not, or null.
        foreach (InventoryItem item in invVipCards)
        {
            if (nItemId == item.nItemId)
                return item;
        }

        return null;
    }

    //!< 이벤트 코인 개수 가져오기
    public int GetEventCoinItemCount()
    {
        return eventCoinAmt;
    }

    public int GetTeamEventCoinItemCount()
    {
        return teamEventCoinAmt;
    }

    public int GetTeamEventGoldCoinItemCount()
    {
        return teamEventGoldCoinAmt;
    }

    //!< 승급 조각 갯수 가져오기
    public int GradeUpFragment
    {
        get { return gradeUpFrgmtAmt; }
    }

    //!< 합성 조각 갯수 가져오기
    public int CompositeFragment
    {
        get { return compositeFrgmtAmt; }
    }

    public int GetInventoryCount()
    {
        // Counts every item ever added through AddInventoryItem, including kinds that have no
        // collection of their own.
        return this.invCards.Count;
    }

    /// <summary>
    /// 기본 덱 코스트
    /// </summary>
    /// <returns></returns>
    public int GetDeckBaseCardCost()
    {
        // The stored deckCost, which RefreshCostAndCount sums from card grades.
        return deckCost;
    }

    /// <summary>
    /// 덱 코스트(로드 카드 옵션에 있는 마나코스트를 계산한다. (-1)등)
    /// </summary>
    /// <returns></returns>
    public int GetDeckCardCost(ushort deckNumber = 0)
    {
        // Starts from the base deck cost and subtracts the MAX_COST option of the lord in use for
        // the deck; for example a base of 90 with an option of 5 gives 85. With no lord, or a lord
        // without lordInfo, the base is returned unchanged.
        int cost = GetDeckBaseCardCost();

        // 로드 카드 마나코스트 보정
        InventoryItem lord = GetCurrentLordCard(deckNumber);
        LordCardInfo lordInfo = lord == null ? null : lord.lordInfo;
        if (lordInfo != null)
        {
            int optionCost = lordInfo.GetLordOption(enLordOptionType.MAX_COST);
            cost -= optionCost;
        }

        return cost;
    }

    #endregion

    #region Set User Data

    public void SetUserAuth(long nCharacterIdx, string account, string username)
    {
        // 바뀔 수도 있다.
        CharacterIdx = nCharacterIdx;

        // 필요한 부분만 채워넣는다.
        accountname = account;
        // The username argument fills nickname; the username field itself is left alone here.
        nickname = username;

        // Reads the field directly, which CharacterIdx has just set.
        TapjoyUnity.Tapjoy.SetUserID(charIdx.ToString());

        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("uid", CharacterIdx.ToString());
        eventValue.Add("nickname", nickname);
        // Reports a Login event to AppsFlyer carrying the character index and nickname.
        AppsFlyer.trackRichEvent("Login", eventValue);


        authenticated = true;
    }

    /// <summary>
    /// Overwrites the stats from server values, raises level-up flags, reports cohort values to
    /// Tapjoy and marks the data as initialised. Currencies are set here without the achievement
    /// hook used by SetUserCurrency.
    /// </summary>
    public void SetUserInfo(int userlevel, long userexp, long usercoin, long usercash, long usercashfree, int winScore, int loseScore, int userpeach, ushort userLeague, 
                            long friendPoint, long seal, ushort invite, long rentIdx, DateTime regDate)
    {
        // The level > 0 test keeps the first load from 0 from counting as a level-up; for example
        // 0 to 5 sets no flags, while 5 to 6 sets both.
        if (level > 0 && level != userlevel)
        {
            levelupLobby = true;
            levelupDeck = true;
        }
        level = userlevel;
        exp = userexp;
        coin = usercoin;
        cash = usercash;
        cashfree = usercashfree;        
        peach = userpeach;
        win = winScore;
        lose = loseScore;
        league = userLeague;
        friendship = friendPoint;
        royalSeal = seal;
        inviteCount = invite;
        rentFriendIdx = rentIdx;

        float nWinRate = 0;
        // Integer arithmetic before the conversion to float; for example 3 wins and 4 losses give
        // 300 / 7 = 42, which GetWinRateCohort files under 41~50%. With no games the rate stays 0.
        if (win + lose > 0)
            nWinRate = win * 100 / (win + lose);
        // Cohort slots used here are 1 for win rate, 2 for coin and 5 for play count; SetInventory
        // fills slots 3 and 4.
        TapjoyUnity.Tapjoy.SetUserCohortVariable(1,GetWinRateCohort(nWinRate));
        TapjoyUnity.Tapjoy.SetUserCohortVariable(2,GetCoinCohort(coin));
        TapjoyUnity.Tapjoy.SetUserCohortVariable(5,GetPlayCountCohort(win+lose));
        isInit = true;

        accountRegDate = regDate;
    }

    public void SetUserCurrency(long usercoin, long usercash, long usercashfree, int userpeach, long friendPoint, long seal)
    {
        // Called before the assignment so the old and new coin amounts are both available; only
        // the new amount is passed on.
        SetAchievement(coin, usercoin);

        coin = usercoin;
        cash = usercash;
        cashfree = usercashfree;
        peach = userpeach;
        friendship = friendPoint;
        royalSeal = seal;
    }

    void SetAchievement(long beforeCoin, long afterCoin)
    {
        // Off mobile platforms nothing is reported. On mobile the new coin total goes to
        // SocialManager.AchieveCoin.
        if (!GameDefine.IsMobilePlatform()) return;

        AppSingleton<SocialManager>.Instance.AchieveCoin(afterCoin);
    }

    public void SetGiftSendCount(int count, int rsCount, DateTime lastTime)
    {
        // Stores the server's gift send count, saved royal seal count and the time of the last
        // royal seal collection.
        sendCount = count;
        savingRSCount = rsCount;
        lastGetRSTime = lastTime;
    }

    public void SetRentFriend(long friendIdx)
    {
        rentFriendIdx = friendIdx;
    }

    public void AddInventoryItem(InventoryItem item)
    {
        // Every item goes into invCards first, whatever its kind, so GetInventoryCount and
        // RemoveInventoryItem can find it.
        invCards.Add(item);

        if (ItemInfo.IsSpellItem(item.nItemId))
        {
            mSpellItemCard = item.nItemId;
        }

        // The kind tests form one else-if chain, so each item lands in at most one kind-specific
        // collection. The prime-deck test after the chain is independent of kind.
        if (ItemInfo.IsLordCardItem(item.nItemId))
        {
            item.cardInfo = CardTable.Get(item.nItemId);
            item.lordInfo = LordCardTable.Get(item.nItemId, item.nItemLev);

            // The current-lord slot decides invCurrentLord even when the card table has no entry
            // for the item.
            if (item.nSlotId == ItemInfo.itemSlotIdCurrentLord)
            {
                invCurrentLord = item;
            }

            if (item.cardInfo != null)
            {
                // Items without table data are kept out of the uid and id maps. Dictionary.Add
                // throws if the nUid is already present.
                invLordCardMaps.Add(item.nUid, item);
                if (!invLordCardIdMaps.ContainsKey(item.nItemId))
                {
                    invLordCardIdMaps.Add(item.nItemId, item.nItemLev);
                }
            }
        }
        else if (ItemInfo.IsGenCardItem(item.nItemId))
        {
            item.cardInfo = CardTable.Get(item.nItemId);
            if (item.cardInfo != null)
            {
                invGenCardMaps.Add(item.nUid, item);
                if (!invGenCardIdMaps.ContainsKey(item.nItemId))
                {
                    invGenCardIdMaps.Add(item.nItemId, item.nItemLev);
                }
            }
        }
        else if (ItemInfo.IsSocketItem(item.nItemId))
        {
            item.socketInfo = SocketTable.Get(item.nItemId);
            if (item.socketInfo != null)
            {
                invSocketCardMaps.Add(item.nUid, item);
                if (!invSocketCardIdMaps.ContainsKey(item.nItemId))
                {
                    invSocketCardIdMaps.Add(item.nItemId, item.nItemLev);
                }
            }
        }
        else if (ItemInfo.IsVIPCard(item.nItemId))
        {
            invVipCards.Add(item);
        }
        else if (ItemInfo.IsCardPack(item.nItemId))
        {
            invCardPacks.Add(item);
        }
        else if (item.nItemId == ItemInfo.itemIdEventCoin) //!< 이벤트 코인 id == 70000001
        {
            invEventCoins.Add(item);
        }
        else if (item.nItemId == ItemInfo.itemIdTeamEventCoin) //!< 이벤트 코인 id == 70000004
        {
            invTeamEventCoins.Add(item);
        }
        else if (item.nItemId == ItemInfo.itemIdTeamEventGoldCoin) //!< 이벤트 코인2 id == 70000005
        {
            invTeamEventGoldCoins.Add(item);
        }
        else if (item.nItemId == ItemInfo.itemIdGradeUpFragment) //!< 승급 조각 id == 70000002
        {
            invGradeUpFrgmts.Add(item);
        }
        else if (item.nItemId == ItemInfo.itemIdCompositeFragment) //!< 합성 조각 id == 70000003
        {
            invCompositeFrgmts.Add(item);
        }
        else if (ItemInfo.IsGenGradeUpCardItem(item.nItemId))
        {
            invGenGradeUps.Add(item);
        }
        else if (ItemInfo.IsGenCompositeCardItem(item.nItemId))
        {
            invGenComposites.Add(item);
        }

        // Deck membership depends only on the slot, so any kind of item in a prime deck slot is
        // added to invDeckCards.
        if (ItemInfo.IsPrimeDeckSlot(item.nSlotId))
        {
            invDeckCards.Add(item);
        }
    }

    /// <summary>
    /// Undoes AddInventoryItem for the first item with this uid; an unknown uid returns with
    /// nothing changed. Totals such as deckCost and the coin amounts keep their old values until
    /// RefreshCostAndCount runs.
    /// </summary>
    public void RemoveInventoryItem(long nUid)
    {
        InventoryItem removeItem = null;

        for (int i = 0; i < invCards.Count; ++i)
        {
            if (invCards[i].nUid == nUid)
            {
                removeItem = invCards[i];
                break;
            }
        }

        if (removeItem == null)
            return;

        if (ItemInfo.IsSpellItem(removeItem.nItemId))
        {
            mSpellItemCard = 0;
        }

        if (ItemInfo.IsLordCardItem(removeItem.nItemId))
        {
            if (removeItem.nSlotId == ItemInfo.itemSlotIdCurrentLord)
            {
                invCurrentLord = null;
            }

            invLordCardMaps.Remove(removeItem.nUid);
            bool bHasLord = false;

            // The id map entry is dropped only when no other lord with the same item id remains,
            // so ownership stays true while duplicates exist. The general and socket branches
            // below follow the same rule.
            foreach (long nUid2 in invLordCardMaps.Keys)
            {
                if (invLordCardMaps[nUid2].nItemId == removeItem.nItemId)
                {
                    bHasLord = true;
                    break;
                }
            }

            if (!bHasLord)
            {
                invLordCardIdMaps.Remove(removeItem.nItemId);
            }
        }
        else if (ItemInfo.IsGenCardItem(removeItem.nItemId))
        {
            invGenCardMaps.Remove(removeItem.nUid);
            bool bHas = false;

            foreach (long nUid3 in invGenCardMaps.Keys)
            {
                if (invGenCardMaps[nUid3].nItemId == removeItem.nItemId)
                {
                    bHas = true;
                    break;
                }
            }

            if (!bHas)
            {
                invGenCardIdMaps.Remove(removeItem.nItemId);
            }
        }
        else if (ItemInfo.IsSocketItem(removeItem.nItemId))
        {
            invSocketCardMaps.Remove(removeItem.nUid);
            bool bHas = false;

            foreach (long nUid4 in invSocketCardMaps.Keys)
            {
                if (invSocketCardMaps[nUid4].nItemId == removeItem.nItemId)
                {
                    bHas = true;
                    break;
                }
            }

            if (!bHas)
            {
                invSocketCardIdMaps.Remove(removeItem.nItemId);
            }
        }
        else if (ItemInfo.IsVIPCard(removeItem.nItemId))
        {
            invVipCards.Remove(removeItem);
        }
        else if (ItemInfo.IsCardPack(removeItem.nItemId))
        {
            invCardPacks.Remove(removeItem);
        }
        else if (removeItem.nItemId == ItemInfo.itemIdEventCoin) //!< 이벤트 코인 id == 70000001
        {
            invEventCoins.Remove(removeItem);
        }    
        else if (removeItem.nItemId == ItemInfo.itemIdTeamEventCoin) //!< 이벤트 코인 id == 70000004
        {
            invTeamEventCoins.Remove(removeItem);
        }
        else if (removeItem.nItemId == ItemInfo.itemIdTeamEventGoldCoin) //!< 이벤트 코인 id == 70000005
        {
            invTeamEventGoldCoins.Remove(removeItem);
        }
        else if (removeItem.nItemId == ItemInfo.itemIdGradeUpFragment) //!< 승급 조각 id == 70000002
        {
            invGradeUpFrgmts.Remove(removeItem);
        }
        else if (removeItem.nItemId == ItemInfo.itemIdCompositeFragment) //!< 합성 조각 id == 70000003
        {
            invCompositeFrgmts.Remove(removeItem);
        }
        else if (ItemInfo.IsGenGradeUpCardItem(removeItem.nItemId))
        {
            invGenGradeUps.Remove(removeItem);
        }
        else if (ItemInfo.IsGenCompositeCardItem(removeItem.nItemId))
        {
            invGenComposites.Remove(removeItem);
        }

        if (ItemInfo.IsPrimeDeckSlot(removeItem.nSlotId))
        {
            invDeckCards.Remove(removeItem);
        }

        //이벤트 소켓카드 삭제
        if (removeItem.nSocketUid > 0 && invSocketCardMaps.ContainsKey(removeItem.nSocketUid))
        {
            // Also drops the socket item attached to this card from the socket uid map, found
            // through the card's nSocketUid.
            invSocketCardMaps.Remove(removeItem.nSocketUid);
        }

        // Removal from invCards comes last because the branches above all work from the removeItem
        // reference found in it.
        invCards.Remove(removeItem);
    }

    /// <summary>
    /// Copies server fields onto the existing object for the same uid, so every map and list that
    /// holds it sees the change. An unknown uid is ignored.
    /// </summary>
    public void UpdateInventoryItem(InventoryItem newItem)
    {
        for (int i = 0; i < invCards.Count; i++)
        {
            InventoryItem item = invCards[i];
            if (item.nUid == newItem.nUid)
            {
                if (ItemInfo.IsLordCardItem(item.nItemId))
                {
                    // Runs before nItemLev is overwritten so it can tell a level increase;
                    // lordInfo is reloaded only when the level goes up.
                    if (item.nItemLev < newItem.nItemLev)
                    {
                        item.lordInfo = LordCardTable.Get(item.nItemId, newItem.nItemLev);
                    }
                }

                // Collections are not moved here when the slot changes; invDeckCards and
                // invCurrentLord follow the new slot only after RefreshDecks or a full
                // SetInventory.
                item.nSlotId = newItem.nSlotId;
                item.nItemLev = newItem.nItemLev;
                item.nItemExp = newItem.nItemExp;
                item.nQuantity = newItem.nQuantity;

                item.ExpiredTimeVal = newItem.ExpiredTimeVal;
                item.ExpiredTime = newItem.ExpiredTime;

                item.nSocketCard = newItem.nSocketCard;
                item.nSocketLv = newItem.nSocketLv;
                item.nSocketUid = newItem.nSocketUid;
                item.nDeckNums = newItem.nDeckNums;

                // Re-links the socket card after nSocketUid may have changed.
                UpdateSocketItem(item);
                break;
            }
        }
    }

    /// <summary>
    /// Applies training slot, end time and type to general cards by uid, skipping uids that are not
    /// held.
    /// </summary>
    public void SetTrainingCard(List<TrainingInfo> infos)
    {
        foreach (TrainingInfo info in infos)
        {
            if (invGenCardMaps.ContainsKey(info.nUid))
            {
                invGenCardMaps[info.nUid].nSlotId = info.nSlot;
                invGenCardMaps[info.nUid].TrainEndTime = info.endDate;
                invGenCardMaps[info.nUid].nTrainType = info.type;

                // A training already finished triggers the completion highlight. With a UxManager
                // it is shown at once, but only while the lobby exists and its training controller
                // is inactive; without a UxManager it is queued in reservedUxHighlights.
                if (info.endDate < DateTime.UtcNow)
                {
                    if (UxManager.Instance != null)
                    {
                        if (LobbyStage.Instance != null && !LobbyStage.Instance.trainingController.gameObject.activeInHierarchy)
                            UxManager.Instance.HighLight((int)GameDefine.enUxFunction.TrainingComplete);
                    }
                    else
                    {
                        reservedUxHighlights.Add((int)GameDefine.enUxFunction.TrainingComplete);
                    }
                }
            }                
        }
    }

    /// <summary>
    /// Clears the inventory collections and rebuilds them from the server list. The new-card and
    /// updated-card id lists are not cleared.
    /// </summary>
    public void SetInventory(List<InventoryItem> newInvCards)
    {
        invCards.Clear();
        invGenCardMaps.Clear();
        invLordCardMaps.Clear();
        invSocketCardMaps.Clear();
        invGenCardIdMaps.Clear();
        invLordCardIdMaps.Clear();
        invSocketCardIdMaps.Clear();
        invDeckCards.Clear();
        invVipCards.Clear();
        invCardPacks.Clear();
        invGradeUpFrgmts.Clear();
        invCompositeFrgmts.Clear();

        #region Evnet coin clear
        invEventCoins.Clear();
        #endregion
        #region Team event coin clear
        invTeamEventCoins.Clear();
        #endregion
        #region Team event gold coin clear
        invTeamEventGoldCoins.Clear();
        #endregion

        invGenGradeUps.Clear();
        invGenComposites.Clear();
        mSpellItemCard = 0;

        #region Event coin init
        eventCoinAmt = 0;
        #endregion


        // Every item is added before any socket linking because UpdateSocketItem looks up socket
        // items in invSocketCardMaps, which is complete only after this loop.
        foreach (InventoryItem item in newInvCards)
        {
            AddInventoryItem(item);
        }

        // Resets and recomputes deckCost and all coin and fragment totals for the prime deck,
        // including the team coin amounts not zeroed above.
        RefreshCostAndCount();

        //로컬로 저장 된 소켓 카드 정보를 초기화 해준다.
        foreach (InventoryItem item in invGenCardMaps.Values)
        {
            // Attaches socket data to each general card now that every socket item is in its map.
            UpdateSocketItem(item);
        }

        // Reports the prime deck cost to Tapjoy as the user level, then the card count and lord
        // grade as cohorts 3 and 4.
        TapjoyUnity.Tapjoy.SetUserLevel(deckCost);
        TapjoyUnity.Tapjoy.SetUserCohortVariable(3,GetCardCountCohort(invCards.Count));
        TapjoyUnity.Tapjoy.SetUserCohortVariable(4,GetLordCardCohort());
    }

    /// <summary>
    /// Recomputes deckCost for one deck and the event coin, team coin and fragment totals from the
    /// item quantities.
    /// </summary>
    public void RefreshCostAndCount(ushort deckNumber = 0)
    {
        deckCost = 0;
        #region Event coin init
        eventCoinAmt = teamEventCoinAmt = teamEventGoldCoinAmt = 0;
        #endregion
        #region grageup frgmt, composite frgmt
        int nGradeUpFragmentAmount = 0;
        int nCompositeFragmentAmount = 0;
        #endregion

        // Deck 0 sums the prime deck list, re-checking each item's slot. Other decks sum the cards
        // GetDeckCards finds through their deck flags. Cards without card data add nothing.
        if (deckNumber == 0)
        {
            foreach (InventoryItem item in invDeckCards)
            {
                if (ItemInfo.IsPrimeDeckSlot(item.nSlotId) && item.cardInfo != null)
                {
                    deckCost += GameDefine.GetCardCost(item.cardInfo.grade);
                }
            }
        }
        else
        {
            List<InventoryItem> decks = GetDeckCards(deckNumber);
            foreach (InventoryItem item in decks)
            {
                if (item.cardInfo != null)
                {
                    deckCost += GameDefine.GetCardCost(item.cardInfo.grade);
                }
            }
        }
        #region Event coin amount check
        foreach (InventoryItem item in invEventCoins)
        {
            eventCoinAmt += item.nQuantity;
        }
        #endregion
        #region Team event coin amount check
        foreach (InventoryItem item in invTeamEventCoins)
        {
            teamEventCoinAmt += item.nQuantity;
        }
        #endregion
        #region Team event gold coin amount check
        foreach(InventoryItem item in invTeamEventGoldCoins)
        {
            teamEventGoldCoinAmt += item.nQuantity;
        }
        #endregion
        #region grageup frgmt, composite frgmt check
        foreach (InventoryItem item in invGradeUpFrgmts)
        {
            nGradeUpFragmentAmount += item.nQuantity;
        }

        foreach (InventoryItem item in invCompositeFrgmts)
        {
            nCompositeFragmentAmount += item.nQuantity;
        }

        // Flags a fragment gain only when the total grew from a nonzero amount; for example 5 to 8
        // sets the flag, while 0 to 8 on the first load does not. The flags are never cleared
        // here.
        if (nGradeUpFragmentAmount > gradeUpFrgmtAmt && gradeUpFrgmtAmt > 0)
        {
            updatedGradeUpFragment = true;
        }

        if (nCompositeFragmentAmount > compositeFrgmtAmt && compositeFrgmtAmt > 0)
        {
            updatedCompositeFragment = true;
        }

        gradeUpFrgmtAmt = nGradeUpFragmentAmount;
        compositeFrgmtAmt = nCompositeFragmentAmount;

        // Lets the lobby refresh its side badges after the totals change.
        if (LobbyStage.Instance != null)
            LobbyStage.Instance.mainController.CheckSideBadge();

        #endregion
    }

    /// <summary>
    /// Set by RefreshCostAndCount when fragment totals rise; readers are expected to clear them
    /// after use.
    /// </summary>
    public bool updatedGradeUpFragment = false;
    public bool updatedCompositeFragment = false;

    /// <summary>
    /// Rebuilds invDeckCards and invCurrentLord from the slots of all items in invCards, for use
    /// after slot changes made through UpdateInventoryItem or SetDeckSlot.
    /// </summary>
    public void RefreshDecks()
    {
        invDeckCards.Clear();
        invCurrentLord = null;

        foreach (InventoryItem item in invCards)
        {
            if (ItemInfo.IsLordCardItem(item.nItemId))
            {
                if (item.nSlotId == ItemInfo.itemSlotIdCurrentLord)
                    invCurrentLord = item;
            }
            
            if (ItemInfo.IsPrimeDeckSlot(item.nSlotId))
            {

                invDeckCards.Add(item);
            }
        }
    }

    public void UpdateSocketItem(InventoryItem item)
    {
        // When the card points at a held socket item, a new SocketCard is built from that socket
        // item's id and level. A uid that is not in the map leaves socketCard as it was.
        if (item.nSocketUid > 0 && invSocketCardMaps.ContainsKey(item.nSocketUid))
        {
            if (ItemInfo.IsSocketItem(invSocketCardMaps[item.nSocketUid].nItemId))
                item.socketCard = new SocketCard(invSocketCardMaps[item.nSocketUid].nItemId, invSocketCardMaps[item.nSocketUid].nItemLev);
            else
                item.socketCard = null;
        }

        //서버에서는 소켓을 제거 한 후 리로드 하지만
        //로컬에서 임시로 가지고 있을 경우 소켓 카드 정보가 사라지는 현상이 있음 
        if (ItemInfo.IsSocketItem(item.nItemId) && item.nSlotId == ItemInfo.itemSlotIdSocketInven)
        {
            // When the item is itself a socket item back in the socket inventory, the first card
            // that still points at it has its socket data cleared.
            foreach (InventoryItem invItem in invCards)
            {
                if (invItem.nSocketUid == item.nUid)
                {
                    invItem.socketCard = null;
                    break;
                }
            }
        }
    }

    public void SetFriends(List<FriendInfo> friends)
    {
        // Clears the previous list object and then keeps the caller's list as the friend list.
        gameFriends.Clear();
        gameFriends = friends;
    }

    public void RemoveGameFriend(long userId)
    {
        for (int n = 0; n < gameFriends.Count; n++)
        {
            if (gameFriends[n].nCharacterIdx == userId)
            {
                gameFriends.RemoveAt(n);
                break;
            }
        }
    }

    public void AddGameFriend(FriendInfo friendInfo)
    {
        // Ignores a friend whose character index is already in the list.
        if (gameFriends.Find(item => item.nCharacterIdx == friendInfo.nCharacterIdx) != null)
            return;

        gameFriends.Add(friendInfo);
    }

    public void SendGiftAll()
    {
        // Only stamps the send time on friends that can receive a gift, as decided by
        // FriendInfo.CanSendGift.
        for (int i = 0; i < gameFriends.Count; i++)
        {
            if (gameFriends[i].CanSendGift())
            {
                gameFriends[i].SetSendGiftTime();
            }
        }
    }

    public void RequestGetFriends()
    {
        // Sends a request only when none is outstanding or an update was asked for; marking the
        // state as requesting blocks duplicates until the response changes it.
        if (AppSingleton<AccountSystem>.Instance.FriendRequest == enFriendRequest.NoRequest || AppSingleton<AccountSystem>.Instance.FriendRequest == enFriendRequest.NeedUpdate)
        {
            CG_GetGameFriendsReq req = new CG_GetGameFriendsReq();
            req.SendPacket();
            AppSingleton<AccountSystem>.Instance.FriendRequest = enFriendRequest.Requesing;
        }
    }

    public List<FriendInfo> GetGameFriends()
    {
        return gameFriends;
    }

    public FriendInfo GetGameFriend(int index)
    {
        // Returns null for an out-of-range index instead of throwing.
        if (index < 0 || index >= gameFriends.Count)
            return null;

        return gameFriends[index];
    }

    public FriendInfo GetFriendInfoByIdx(long characterIdx)
    {
        foreach (FriendInfo info in gameFriends)
        {
            if (info.nCharacterIdx == characterIdx)
                return info;
        }

        return null;
    }

    /// <summary>
    /// True only when the character is absent from the game friend, request and accepted friend
    /// lists.
    /// </summary>
    public bool IsRecommendableFriend(long characterIdx)
    {
        foreach (FriendInfo info in gameFriends)
        {
            if (info.nCharacterIdx == characterIdx)
                return false;
        }

        foreach (FriendInfo info in reqFriends)
        {
            if (info.nCharacterIdx == characterIdx)
                return false;
        }

        foreach (FriendInfo info in acceptFriends)
        {
            if (info.nCharacterIdx == characterIdx)
                return false;
        }

        return true;
    }

    public void SetReqFriends(List<FriendInfo> friends)
    {
        // A change in the count of friend requests marks the friend list stale and asks the server
        // for it again.
        if (reqFriends.Count != friends.Count)
        {
            AppSingleton<AccountSystem>.Instance.FriendRequest = enFriendRequest.NeedUpdate;
            RequestGetFriends();
        }

        reqFriendMaps.Clear();
        foreach (FriendInfo info in friends)
        {
            // Dictionary.Add throws if two requests share a character name.
            reqFriendMaps.Add(info.szCharacterName, info.nCharacterIdx);
        }

        reqFriends = friends;
    }

    public void SetAcceptFriends(List<FriendInfo> friends)
    {
        acceptFriends = friends;
    }

    public bool IsReqFriend(string nickname)
    {
        return reqFriendMaps.ContainsKey(nickname);
    }

    public List<FriendInfo> GetAcceptFriends()
    {
        return acceptFriends;
    }

    public FriendCardInfo GetFriendCard(int index)
    {
        if (index < 0 || index >= allFriendCards.Count)
            return null;

        return allFriendCards[index];
    }

    public int GetFriendCardCount()
    {
        return allFriendCards.Count;
    }

    /// <summary>
    /// Records the rent-card use time on the matching friend and returns that friend, or null when
    /// the index is not found.
    /// </summary>
    public FriendInfo SetFriendCardUseTime(long userId, DateTime useCardTime)
    {
        for (int n = 0; n < gameFriends.Count; n++)
        {
            if (gameFriends[n].nCharacterIdx == userId)
            {
                gameFriends[n].UseCardDate = useCardTime;
                return gameFriends[n];
            }
        }

        return null;
    }

    /// <summary>
    /// Rebuilds the rent-card list from friends whose rent card id is valid, copying the display
    /// fields into new FriendCardInfo objects, and returns how many there are.
    /// </summary>
    public int SetAllFriendCards()
    {
        allFriendCards.Clear();
        foreach (FriendInfo friend in gameFriends)
        {
            if (!ItemInfo.IsValid(friend.rentCard.nItemId))
                continue;

            FriendCardInfo cardInfo = new FriendCardInfo();
            cardInfo.nCharacterIdx = friend.nCharacterIdx;
            cardInfo.szCharacterName = friend.szCharacterName;
            cardInfo.szKakaoNickName = friend.szKakaoNickName;
            cardInfo.lordCard = friend.nLordCard;
            cardInfo.league = friend.nLeague;
            cardInfo.UseCardDate = friend.UseCardDate;
            cardInfo.bKakaoFriend = friend.bKakaoFriend;
            allFriendCards.Add(cardInfo);
        }
        // ComparerFriendCardByLeague sets the order in which GetFriendCard indexes the cards.
        allFriendCards.Sort(new ComparerFriendCardByLeague());

        return allFriendCards.Count;
    }

    public void InitFriends()
    {
        gameFriends.Clear();
        AppSingleton<AccountSystem>.Instance.FriendRequest = enFriendRequest.NoRequest;
    }

    public DateTime GetMatchInvitedTime(string szCharacterName)
    {
        // Names never invited return FriendInviteItem.DefaultTime rather than throwing.
        if (!matchInviteTimes.ContainsKey(szCharacterName))
            return FriendInviteItem.DefaultTime;

        return matchInviteTimes[szCharacterName];
    }

    public void InitMatchInviteFriends()
    {
        // Clears each invited friend's joined flag before emptying the list so no friend is left
        // marked as joined.
        foreach (FriendInfo info in matchInviteFriends)
            info.bMatchingJoin = false;

        matchInviteFriends.Clear();
    }

    public void AddMatchInviteTime(string szCharacterName)
    {
        // Overwrites the time on a repeat invite, so only the latest one per name is kept.
        if (matchInviteTimes.ContainsKey(szCharacterName))
            matchInviteTimes[szCharacterName] = DateTime.UtcNow;
        else
            matchInviteTimes.Add(szCharacterName, DateTime.UtcNow);
    }

    public void AddMatchInviteFriend(FriendInfo info)
    {
        matchInviteFriends.Add(info);
    }
    #endregion

    #region Team
    public void ClearTeamCoin()
    {
        // Resets the room list and the team coin to the empty pair and removes the saved value
        // from PlayerPrefs.
        roomUsers.Clear();
        teamCoinInfo = new KeyValuePair<long, int>();
        PlayerPrefs.DeleteKey(TeamCoinPrefKey);
    }
    public List<RoomUserInfo> GetRoomUsers()
    {
        return roomUsers;
    }

    public void ReloadMatchRoomList(List<RoomUserInfo> users)
    {
        // Keeps the caller's list and marks every listed user who is also a game friend as joined.
        roomUsers = users;
        foreach (RoomUserInfo roomUserInfo in roomUsers)
        {
            FriendInfo friend = GetFriendInfoByIdx(roomUserInfo.nCharacterIdx);
            if (friend != null)
                friend.bMatchingJoin = true;
        }
    }
    public KeyValuePair<long, int> GetTeamCoinInfo()
    {
        return teamCoinInfo;
    }

        public void SetTeamCoin(long characterIdx, int teamCoinID)
        {
                // Sets the pair directly, without the partner checks that UseTeamCoin applies and
                // without saving it.
                teamCoinInfo = new KeyValuePair<long, int>(characterIdx, teamCoinID);
        }

        public void UseTeamCoin(Dictionary<long, int> teamCoinIDs)
        {
        // Picks which team coin this round uses from the coin ids submitted per character, looking
        // at this player and their room partner, then saves the choice to PlayerPrefs.
        int userIndex = roomUsers.FindIndex(user => (user.nCharacterIdx == CharacterIdx));
        long friendIdx = 0;
        if (userIndex != -1)
        {
            // Even positions pair with the next one and odd positions with the previous one, so
            // index 2 pairs with 3 and 3 with 2. If the player is last at an even index, no
            // partner exists and friendIdx stays 0.
            int idx = userIndex + ((userIndex % 2) == 0 ? 1 : -1);
            if (idx < roomUsers.Count)
                friendIdx = roomUsers[idx].nCharacterIdx;
        }

        teamCoinInfo = new KeyValuePair<long, int>();

        // When both submitted, a gold coin wins over a regular one and this player's coin wins
        // over the partner's: own gold, partner gold, own regular, partner regular. Any other pair
        // of ids leaves the empty pair.
        if (teamCoinIDs.ContainsKey(CharacterIdx))
        {
            if (teamCoinIDs.ContainsKey(friendIdx))
            {
                if (teamCoinIDs[CharacterIdx] == ItemInfo.itemIdTeamEventGoldCoin)
                {
                    teamCoinInfo = new KeyValuePair<long, int>(CharacterIdx, ItemInfo.itemIdTeamEventGoldCoin);
                }
                else if (teamCoinIDs[friendIdx] == ItemInfo.itemIdTeamEventGoldCoin)
                {
                    teamCoinInfo = new KeyValuePair<long, int>(friendIdx, ItemInfo.itemIdTeamEventGoldCoin);
                }
                else
                {
                    if (teamCoinIDs[CharacterIdx] == ItemInfo.itemIdTeamEventCoin)
                    {
                        teamCoinInfo = new KeyValuePair<long, int>(CharacterIdx, ItemInfo.itemIdTeamEventCoin);
                    }
                    else if (teamCoinIDs[friendIdx] == ItemInfo.itemIdTeamEventCoin)
                    {
                        teamCoinInfo = new KeyValuePair<long, int>(friendIdx, ItemInfo.itemIdTeamEventCoin);
                    }
                }
            }
            else
            {
                // When only one side submitted, any nonzero id is used as it is, including ids
                // that are neither team coin.
                if (teamCoinIDs[CharacterIdx] != 0)
                    teamCoinInfo = new KeyValuePair<long, int>(CharacterIdx, teamCoinIDs[CharacterIdx]);
            }
        }
        else
        {
            if (teamCoinIDs.ContainsKey(friendIdx))
            {
                if (teamCoinIDs[friendIdx] != 0)
                    teamCoinInfo = new KeyValuePair<long, int>(friendIdx, teamCoinIDs[friendIdx]);
            }
        }
        // Saved as "key,value"; for example character 42 with coin 7 is stored as "42,7", and the
        // empty pair as "0,0".
        PlayerPrefs.SetString(TeamCoinPrefKey, string.Format("{0},{1}", teamCoinInfo.Key, teamCoinInfo.Value) );
    }


    #endregion

    #region Cohort
    /// <summary>
    /// Rounds a friend count up to a bucket ceiling; for example 30 gives 50 and 400 gives 400,
    /// while anything above 400 gives 401.
    /// </summary>
    private int GetFriendCohort(int nCount)
    {
        if (nCount <= 25) return 25;
        else if (nCount <= 50) return 50;
        else if (nCount <= 100) return 100;
        else if (nCount <= 150) return 150;
        else if (nCount <= 200) return 200;
        else if (nCount <= 250) return 250;
        else if (nCount <= 300) return 300;
        else if (nCount <= 350) return 350;
        else if (nCount <= 400) return 400;
        else return 401;
    }
    /// <summary>
    /// Each bucket includes its upper bound; for example 10.0 gives 0~10% and 10.5 gives 11~20%.
    /// </summary>
    private string GetWinRateCohort(float winRate)
    {
        if (winRate <= 10.0f) return "0~10%";
        else if (winRate <= 20.0f) return "11~20%";
        else if (winRate <= 30.0f) return "21~30%";
        else if (winRate <= 40.0f) return "31~40%";
        else if (winRate <= 50.0f) return "41~50%";
        else if (winRate <= 60.0f) return "51~60%";
        else if (winRate <= 70.0f) return "61~70%";
        else if (winRate <= 80.0f) return "71~80%";
        else if (winRate <= 90.0f) return "81~90%";
        else return "91%~";
    }
    /// <summary>
    /// Buckets include their upper bound; for example exactly 20000 is 0~20k and 20001 is 20k~100k.
    /// </summary>
    private string GetCoinCohort(long nCoin)
    {
        if (nCoin <= 20000) return "0~20k";
        else if (nCoin <= 100000) return "20k~100k";
        else if (nCoin <= 200000) return "100k~200k";
        else if (nCoin <= 300000) return "200k~300k";
        else if (nCoin <= 500000) return "300k~500k";
        else if (nCoin <= 750000) return "500k~750k";
        else if (nCoin <= 1000000) return "750k~1m";
        else return "1m~";
    }
    private string GetCardCountCohort(int nCount)
    {
        // Counts of 40 or fewer, including those under 21, all fall in the 21~40 label.
        if (nCount <= 40) return "21~40";
        else if (nCount <= 80) return "41~80";
        else if (nCount <= 120) return "81~120";
        else if (nCount <= 160) return "121~160";
        else if (nCount <= 200) return "161~200";
        else if (nCount <= 240) return "201~240";
        else if (nCount <= 280) return "241~280";
        else if (nCount <= 320) return "281~320";
        else if (nCount <= 360) return "321~360";
        else if (nCount <= 400) return "361~400";
        else return "401~";
    }
    private string GetLordCardCohort()
    {
        List<LordCardInfo> lordCardList = new List<LordCardInfo>();

        foreach (InventoryItem item in invLordCardMaps.Values)
        {
            // Looks up each held lord at level 0, so the grade depends only on the item id; ids
            // missing from the table are skipped.
            LordCardInfo lordCard = LordCardTable.Get(item.nItemId, 0);
            if (lordCard != null)
            {
                lordCardList.Add(lordCard);
            }
        }
        // Only the first entry after sorting and the unbroken run of SS1-or-higher entries at the
        // start of the list decide the label, so LordGradeComparer's order determines the result.
        lordCardList.Sort(new LordGradeComparer());

        if (lordCardList.Count == 0) return "-";

        LordCardInfo firstLord = lordCardList[0];

        if (firstLord.Grade == enCardGrade.C) return "C";
        else if (firstLord.Grade == enCardGrade.B) return "B";
        else if (firstLord.Grade == enCardGrade.A) return "A";
        else if (firstLord.Grade == enCardGrade.S) return "S";
        else if (firstLord.Grade >= enCardGrade.SS1)
        {
            // Counts the leading entries graded SS1 or higher, stopping at the first lower one;
            // for example a run of 4 gives SS(4~5).
            int count = 0;
            for (int i = 0; i < lordCardList.Count; i++)
            {
                if (lordCardList[i].Grade < enCardGrade.SS1)
                    break;

                count++;
            }

            if (count <= 1) return string.Format("SS(1)");
            else if (count <= 3) return string.Format("SS(2~3)");
            else if (count <= 5) return string.Format("SS(4~5)");
            else if (count <= 7) return string.Format("SS(6~7)");
            else if (count <= 9) return string.Format("SS(8~9)");
            else return string.Format("SS(10~)");
        }
        return "-";
    }
    private string GetPlayCountCohort(int nCount)
    {
        // Buckets include their upper bound; for example 120 is 0~120 and 3001 is 3000~.
        if (nCount <= 120) return "0~120";
        else if (nCount <= 240) return "121~240";
        else if (nCount <= 360) return "241~360";
        else if (nCount <= 720) return "361~720";
        else if (nCount <= 1080) return "721~1080";
        else if (nCount <= 1500) return "1081~1500";
        else if (nCount <= 3000) return "1501~3000";
        else return "3000~";
    }
    #endregion

    public ushort GetLeagueByCost(int cost)
    {
        // Thresholds use strict less-than: below 74 is league 1, 74 to 101 is 2, 102 to 150 is 3
        // and 151 or more is 4; for example a cost of 100 gives 2.
        if (cost < 74)
            return 1;
        else if (cost < 102)
            return 2;
        else if (cost < 151)
            return 3;
        return 4;
    }
}
