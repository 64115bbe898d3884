/*
 * Collects shared constants and static lookups for the board game: scene indexes, limits, team ids
 * and render queues, plus helpers that turn zone positions, colors, races, grades and spell types
 * into resource names or rotations. The board helpers split nZoneCount zones into four equal sides
 * using integer division and choose a value per side. Map ids are built by joining decimal digits
 * as text, and IsTeamBattleMap reads the mode digit back out. GameResult, its comparer and the
 * small data classes carry per-player results, battle outcomes and character details.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

 public class ZoneResistance
{
	public enRaceType zone;
	public enRaceType creature;
	public int buffvalue;
}



public class GameDefine
{
	public static int MAX_PLAYER_COLOR = 7;
	public static int DEFAULT_PLAYER_COLOR = 0;

	public static int DEFAULT_KOREAN_SPACINGX = -2;
	public static int DEFAULT_KOREAN_SPACINGY = 4;

	public static int CHARACTER_RENDERQUEUE = 3500;
	public static int CHARACTER_ABOVE_RENDERQUEUE = 3600;
	public static int CREATURE_RENDERQUEUE = 4000;
	public static int CREATURE_ABOVE_RENDERQUEUE = 4500;
	public static int BELOW_2DNGUI_BELOW = 2500;

	public const string LANGUAGE = "kr"; 
	public const string COUNTRY = "KR"; 

	public const int FIRST_TARGET_WIN = 1;
	public const int FINAL_TARGET_WIN = 5;
	public const int GAMETIP_TARGET_WIN = 5;
	
	// Scene Index
	public const int LOGO_SCENE = 0; // LogoScene
	public const int LOGIN_SCENE = 1; // LoginScene
	public const int LOBBY_SCENE = 2; // LobbyScene
	public const int GAME_SCENE = 3; // GameScene

	// LOGINTYPE
	public const ushort LOGINTYPE_NORMAL = 0;
	public const ushort LOGINTYPE_RECONNECT = 10;
	public const ushort LOGINTYPE_INVITE = 20;
	public enum enUxFunction { TrainingComplete = (int)UxBitFlag.TrainingBtn }
	public enum eDAILY_EVENT { NF = 21 }
	
	// Peach 관련
	public const int PEACH_MAX = 5;
	public const int PEACH_TIME = 30; // minutes
		
	//  App paused time(second)
	public const int APP_PAUSE_RECONNECT_TIME = 300;
	public const int APP_PAUSE_MOVETOLOGIN_TIME = 600;
	
	// ui timer
	public const int FRIEND_INVITE_WAIT_TIME = 30;

	public const int INVENTORY_MAX = 400;
	public const int MAX_GAMEFRIEND = 50;
	public const int MAX_FRIEND_REQEST = 30;
	public const float TIMEOUT_DURATION = 2.0f; // Second
	public const int MAX_FRIENDSHIP = 500;

	public const int MAX_DAILY_INVITE = 30;
	
	public const int MAP_ID_DEFAULT_TUTORIAL = 901;
	
	// 기타
	public const int INITIAL_CARDDECK_SIZE = 4;
	
	public const int MAX_TOLL_MONEY = 99990000;
	
	// 게임 속도 관련 
	public const float BATTLE_PLAYTIME = 8.5f;
	public const float SPELLCARD_VIEW_DELAYTIME = 2.0f;

	// 플레이어, 캐릭터 수
	public const int MAX_PLAYER_COUNT = 4;
	public const int DEFAULT_AI_PLAYER_COUNT = 3;

	public const int MAX_AI_PLAYER_COUNT = 3;
	public const int MAX_DOUBLE_CHANCE_COUNT = 3;

	// 캐릭터 관련
	public const int CHAR_TRIBE_ID = 200; // 부락 캐릭터ID
	public const int CHAR_RANDOM_BUFF_ID = 300;
	
	// 팀 관련 
	public const int TEAM_INVALID_ID = -1;
	public const int TEAM_ID_BASE = 10;
	/// <summary>
	/// Team ids are multiples of TEAM_ID_BASE: red is 20, blue 30, AI 80 and tribe 90.
	/// </summary>
	public const int TEAM_ID_RED = (2 * TEAM_ID_BASE);
	public const int TEAM_ID_BLUE = (3 * TEAM_ID_BASE);
	public const int TEAM_ID_AI = (8 * TEAM_ID_BASE);
	public const int TEAM_ID_TRIBE = (9 * TEAM_ID_BASE);


	// 채팅
	public const int CHAT_CHANNEL_OBSERVER = 501;

	public const int PLAY_FRIEND_MAX = 3;
	public const int REVENGE_FRIEND_MAX = 3;
	public static UnityEngine.Vector3 Gravity = new Vector3(0.0f, -980.0f, 0.0f); 


	public const int SYSTEM_SPELL_CARDNUM = 1000;

	public const int MODE_2P = 0;
	public const int MODE_3P = 1;
	public const int MODE_4P = 2;
	public const int MODE_TEAM = 3;

	/// <summary>
	/// Returns true only for Android and iPhone players, so the editor and desktop builds get
	/// false.
	/// </summary>
	public static bool IsMobilePlatform()
	{
		if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android ||
		   UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		   return true;
		return false;
	}
	
	// 튜토리얼 맵 Id 여부 체크 - 튜토리얼 맵 Id : 900~
	public static bool IsTutorialMap(int mapId) {
		// The test is strictly greater than 900, so 900 itself is not a tutorial map, while
		// MAP_ID_DEFAULT_TUTORIAL (901) is.
		if (mapId > 900) {
			return true;
		} else {
			return false;
		}
	}
	
	// 주간던전 Id 여부 체크 - 주간 던전 Id : 70x
	public static bool IsWeeklyDungeon(int mapId) {
		// Open range from 701 to 799; both 700 and 800 return false.
		if(mapId > 700 && mapId < 800) {
			return true;
		} else {
			return false;
		}
	}
	
	// 팀 배틀 맵 여부 체크
	public static bool IsTeamBattleMap(int mapId) {
		// Takes the tens digit. For mapId 431, 431 / 10 = 43 and 43 % 10 = 3, so it is a team map;
		// 421 gives 2 and is not.
		int mode = (mapId / TEAM_ID_BASE) % TEAM_ID_BASE;
		if (mode == 3) {
			return true;
		}
		return false;
	}
	
	// .2d prefab resource for character model
	public static string GetCharModelPrefab(int nModel) { return string.Format("characters/char{0:D4}", nModel); }
	
	// NGUI Sprite anchor. from 1 to n
	public static string GetPlayerInfoPos(int nIndex){ 

		// clockwise 
		
		if(GameContext.gameStage.GetCharacterCount() == 4){
			// Needs GameContext.gameStage to be set, because the character count chooses which
			// table applies.
			switch (nIndex)
			{
			case 1: return "RightBottom";

			case 2: return "LeftBottom";

			case 3: return "LeftTop";

			case 4: return "RightTop";
			}
		}
		else if(GameContext.gameStage.GetCharacterCount() == 3){
			switch (nIndex)
			{
			case 1: return "RightBottom";

			case 2: return "LeftBottom";

			case 3: return "LeftTop";
				
			}
		}
		else{
			switch (nIndex)
			{
				// opposite side
				case 1: return "RightBottom";
					
				// With two characters, the second slot goes to the opposite corner (LeftTop)
				// rather than LeftBottom.
				case 2: return "LeftTop";
			}
		}

		// Reached for any index that has no case for the current count, for example index 3 in a
		// two-character game.
		return "Center";
	}

	// sequence. from 1 to n
	public static int GetPlayerInfoPosIndex(int posSeq){ 
		if(GameContext.gameStage.GetCharacterCount() == 4){
			switch (posSeq)
			{
				case 1: return 0;
					
				case 2: return 1;
					
				case 3: return 2;
					
				case 4: return 3;
			}
		}
		else if(GameContext.gameStage.GetCharacterCount() == 3){
			switch (posSeq)
			{
				case 1: return 0;
					
				case 2: return 1;
					
				case 3: return 2;
					
			}
		}
		else if(GameContext.gameStage.GetCharacterCount() == 2){
			switch (posSeq)
			{
				case 1: return 0;

				// Two characters use slots 0 and 2, which match the opposite corners chosen by
				// GetPlayerInfoPos.
				case 2: return 2;
			}
		}
		// Any other count or sequence falls back to slot 0, the slot also used by the first
		// player.
		return 0;
	}

	public static string GetIndicatorColorPostfix(int colorseq)
	{
		switch (colorseq)
		{
			case 1: return "r";
			case 2: return "b";
			case 3: return "y";
			case 4: return "g";
			case 5: return "o";
			case 6: return "sb";
		}
		
		return "r";
	}

	public static string GetCreatureColorPostfix(int colorseq)
	{
		switch (colorseq)
		{
		case 1: return "r";
		case 2: return "b";
		case 3: return "y";
		case 4: return "g";
		case 5: return "r";
		case 6: return "b";
		}
		
		// Unlike the indicator table, 5 and 6 reuse red and blue, and values outside 1 to 6 get gr
		// instead of r.
		return "gr";
	}


	/// <summary>
	/// Gives the same mapping as GetIndicatorColorPostfix, written with an explicit default case.
	/// </summary>
	public static string GetPlayerInfoColorPostfix(int colorseq)
	{
		string postFix = null;
		switch (colorseq) 
		{
		case 1: postFix = "r"; break;
		case 2: postFix = "b"; break;
		case 3: postFix = "y"; break;
		case 4: postFix = "g"; break;
		case 5: postFix = "o"; break;
		case 6: postFix = "sb"; break;
		default: postFix = "r"; break;
		}
		
		return postFix;
	}

	public static bool GetForwardByLine(int nLine)
	{
		if(nLine == 0 || nLine ==3)
			return true;
		return false;
	}

	public static bool GetForwardByReverseLine(int nLine)
	{
		if(nLine == 0 || nLine ==3)
			return false;
		return true;
	}


	public static bool GetForwardByPosition(int nPos, int nZoneCount) 
	{
		// With 32 zones oneLine is 8: positions 0 to 7 and 24 onward are forward, and 8 to 23 are
		// not. When nZoneCount is below 4, oneLine is 0 and every non-negative position falls to
		// the last branch.
		int oneLine = nZoneCount/4;
		
		if(nPos < oneLine)
			return true;
		else if(nPos < oneLine*2)
			return false;
		else if(nPos < oneLine*3)
			return false;
		else 
			return true;

	}

	public static Quaternion GetZonePrefabRotation(int nPos, int nZoneCount) 
	{
		// Each side turns a further 90 degrees about the up axis. With 32 zones, position 10 is on
		// the second side and gets 90.
		int oneLine = nZoneCount/4;
		
		if(nPos < oneLine)
			return Quaternion.AngleAxis(0.0f,Vector3.up);
		else if(nPos < oneLine*2)
			return Quaternion.AngleAxis(90.0f,Vector3.up);
		else if(nPos < oneLine*3)
			return Quaternion.AngleAxis(180.0f,Vector3.up);
		else 
			return Quaternion.AngleAxis(270.0f,Vector3.up);
	}

	public static Quaternion GetZoneReverseRotation(int nPos, int nZoneCount) 
	{
		// Uses the same sides as GetZonePrefabRotation, with each angle negated.
		int oneLine = nZoneCount/4;
		
		if(nPos < oneLine)
			return Quaternion.AngleAxis(0.0f,Vector3.up);
		else if(nPos < oneLine*2)
			return Quaternion.AngleAxis(-90.0f,Vector3.up);
		else if(nPos < oneLine*3)
			return Quaternion.AngleAxis(-180.0f,Vector3.up);
		else 
			return Quaternion.AngleAxis(-270.0f,Vector3.up);
	}

	/// <summary>
	/// Returns the side index from 0 to 3; for example, position 27 of 32 zones gives 3.
	/// </summary>
	public static int GetZoneLineIndex(int nPos, int nZoneCount) 
	{
		int oneLine = nZoneCount/4;
		
		if(nPos < oneLine)
			return 0;
		else if(nPos < oneLine*2)
			return 1;
		else if(nPos < oneLine*3)
			return 2;
		else 
			return 3;
	}

	public static int GetZoneLineIndexReverse(int nPos, int nZoneCount) 
	{
		int oneLine = nZoneCount/4;
		
		// Counts from 1, so each side's boundary zone goes to the earlier side. With 32 zones,
		// position 8 gives 0 and 9 gives 1, while position 0 falls through to 3.
		if(nPos > 0 && nPos <= oneLine)
			return 0;
		else if(nPos > 0 && nPos <= oneLine*2)
			return 1;
		else if(nPos > 0 && nPos <= oneLine*3)
			return 2;
		else 
			return 3;
	}
	
	public static Quaternion GetZoneNameRotation(int nPos, int nZoneCount) 
	{
		int oneLine = nZoneCount/4;
        // Starts at identity, and every branch overwrites it: the first and last sides get (90,
        // 90, 0) and the middle two get (90, -90, 0).
        Quaternion target = Quaternion.identity;
		
		if(nPos < oneLine)
			target.eulerAngles= new Vector3(90,90,0);
		else if(nPos < oneLine*2)
			target.eulerAngles = new Vector3(90,-90,0);
		else if(nPos < oneLine*3)
			target.eulerAngles =new Vector3(90,-90,0) ;
		else 
			target.eulerAngles =  new Vector3(90,90,0) ;

        return target;
	}


	public static string GetZoneTroopsPrefab(int nPos, enZoneMainType mainType, bool isFortress, enRaceType race, int nZoneCount)
	{
		// The order of checks matters: a tribe zone wins over a fortress, and both win over the
		// race and side choice below.
		if(mainType == enZoneMainType.Tribe)
		{
			return "Board/tribe_troops_rb";
		}

		if(isFortress == true)
		{
			return "Board/fortress_troops";
		}
		
		int oneLine = nZoneCount/4;
		
		// Only Choc and Oh have their own prefabs. Choc replaces the first and fourth sides and Oh
		// the third and fourth; every other case uses the shared new_troops set.
		if(race == enRaceType.Choc)
		{
			if(nPos < oneLine)
				return "Board/choc_troops_lb";
			else if(nPos < oneLine*2)
				return "Board/new_troops_lt";
			else if(nPos < oneLine*3)
				return "Board/new_troops_rt";
			else 
				return "Board/choc_troops_rb";
		}
		else if(race == enRaceType.Oh)
		{
			if(nPos < oneLine)
				return "Board/new_troops_lb";
			else if(nPos < oneLine*2)
				return "Board/new_troops_lt";
			else if(nPos < oneLine*3)
				return "Board/oh_troops_rt";
			else 
				return "Board/oh_troops_rb";
		}
		
		if(nPos < oneLine)
			return "Board/new_troops_lb";
		else if(nPos < oneLine*2)
			return "Board/new_troops_lt";
		else if(nPos < oneLine*3)
			return "Board/new_troops_rt";
		else 
			return "Board/new_troops_rb";
		
	}
	
	public static string GetCreatureRaceName(enRaceType type)
	{
		switch (type) 
		{
		case enRaceType.Choc: return "nation_choc";
		case enRaceType.Wei: return "nation_wei";
		case enRaceType.Oh: return "nation_oh";
		case enRaceType.Neutral: return "nation_etc";
		}
		
		// Neutral and any race without a case both get nation_etc.
		return "nation_etc";
	}
	
	public static string GetCreatureRaceNameOnCard(enRaceType type)
	{
		switch (type) 
		{
		case enRaceType.Choc: return "nation_choc";
		case enRaceType.Wei: return "nation_wei";
		case enRaceType.Oh: return "nation_oh";
		case enRaceType.Neutral: return "nation_neutral";
		}
		
		// On cards, Neutral has its own sprite, and races without a case get etc01 instead.
		return "etc01";
	}
	
	public static string GetNameByGrade(enCardGrade type, bool bSystem = false)
	{
		switch (type) 
		{
			case enCardGrade.SSS: return "sss";
			case enCardGrade.SS: return "ss";
			case enCardGrade.S : return "s";
			case enCardGrade.A : return "a";
			case enCardGrade.B : return "b";
			case enCardGrade.C : return "c";
			default: return "-";
		}
	}
	
	public static string GetLeagueSpriteByIndex(int index)
	{
		switch (index)
		{
			case 1: return "league_lord";
			case 2: return "league_king";
			case 3: return "league_emperor";
			case 4: return "league_ dynast";
			default: return string.Empty;
		}
	}

	public static string GetNpcResourceById(int nNpcId) { return string.Format("character/npc{0:D4}", nNpcId); }
	/// <summary>
	/// Spell types without a case get the generic title_trick.
	/// </summary>
	public static string GetSpellTitleById(enSpellType type)
	{
		switch (type) 
		{
		case enSpellType.Beauty: return "title_betray";
		case enSpellType.Ambush: return "title_ambush";
		case enSpellType.Provocation: return "title_provoke";
		
		case enSpellType.Donation: return "title_contribute";
		
		case enSpellType.Thunder: return "title_lightning";
		case enSpellType.Plague: return "title_epidemic";
		case enSpellType.Flood: return "title_flood";
		case enSpellType.Grasshopper: return "title_locust";
		case enSpellType.RedHorse: return "title_redhorse";
		
		case enSpellType.UnluckHorse: return "title_whitehorse";
		case enSpellType.ChangeZone: return "title_masic";

		default: return "title_trick";
		}
	}

	// 카드 Cost -> 미리 선정된 값 리턴
	public static int GetCardCost(enCardGrade grade) {
		switch (grade)
		{
			// SSS costs TEAM_ID_BASE, which is 10. The other grades step down through 8, 6, 4, 2
			// and 1, and an unlisted grade costs 0.
			case enCardGrade.SSS: return TEAM_ID_BASE;
			case enCardGrade.SS : return 8;
			case enCardGrade.S : return 6;
			case enCardGrade.A : return 4;
			case enCardGrade.B : return 2;
			case enCardGrade.C : return 1;
			default: return 0;
		}
	}
	
	// 리그 Cost -> 미리 선정된 값 리턴
	public static ushort GetLeagueByCost(int cost) {
		// TEAM_ID_AI is 80 here, so the bands are up to 40, 41 to 80, 81 to 120 and 121 to 150. A
		// cost of 75 gives league 2, anything above 150 gives 0, and zero or negative costs give
		// 1.
		if (cost <= 40) {
			return 1;
		} else if (cost > 40 && cost <= TEAM_ID_AI) {
			return 2;
		} else if (cost > TEAM_ID_AI && cost <= 120) {
			return 3;
		} else if (cost > 120 && cost <= 150) {
			return 4;
		} else {
			return 0;
		}
	}
	
	// Map Id : 리그코드 + 모드코드 + 맵코드 => 4901 (std.3.1)
	public static int GetMapId(int league, int mode, int mapcode)
	{
		// The parts are joined as text: GetMapId(4, 3, 1) yields 431 and GetMapId(4, 3, 12) yields
		// 4312. int.Parse throws OverflowException if the joined text exceeds the int range.
		string strId = string.Format("{0}{1}{2}", league, mode, mapcode);
		return int.Parse(strId);
	}
	
	// 컴퓨터와 대전(소유 캐릭터와만 대전) : 50/53(팀배틀) + 맵코드 => 50(53)1
	public static int GetWithFriendMapId(bool bTeam, int mapcode) { 
		// Team battles use the prefix 53 and others use 50, so mapcode 1 gives 531 or 501.
		if(bTeam) {
			string strId = string.Format("53{0}", mapcode);
			return int.Parse(strId);
		} else {
			string strId = string.Format("50{0}", mapcode);
			return int.Parse(strId);
		}
	}
	
	// 결투장 : 리그 + 4 + 맵코드 (ushort)
	public static ushort GetVsFriendMapId(ushort nLeague, int mapcode)
	{
		// Joins the league, the digit 4 and the map code: league 2 with map code 1 gives 241.
		// ushort.Parse throws OverflowException when the result passes 65535.
		string strId = string.Format("{0}4{1}", nLeague, mapcode);
		return ushort.Parse(strId);
	}
}


public class GameResultComparer : IComparer<GameResult>
{
	/// <summary>
	/// Sorts by ascending rank, then by descending gameScore within the same rank, so the
	/// best-ranked, highest-scoring result comes first.
	/// </summary>
	public int Compare(GameResult a, GameResult b)
	{
		if (a.rank == b.rank)
			return a.gameScore > b.gameScore ? -1 : 1;
		return a.rank < b.rank ? -1 : 1;
	}
}

public class GameResult
{
	public int rank = 0;

	public long charIdx = 0;	// FB id or Temp id
	public int charId = 0;
	public int teamId;
	public int seq = 0;
	
	public int lordCardId = 0;

	public string charName = null;
	public string country = null;

	public bool win = false;
	
	public int gameMoney;
	public int coinMapMoney;
	public int gameScore = 0;
	public ushort royalseal;
	public ushort clearZones;
	
	public bool bankrupt = false;
	
	public ushort missionAddRate = 0;
	public ushort eventAddRate = 0;
	public ushort moneyAddRate = 0;



	/// <summary>
	/// clearZones packs four flags: bit 3 is Choc, bit 2 Wei, bit 1 Oh and bit 0 fortress. For
	/// clearZones = 10 (binary 1010), Choc and Oh report true, while Wei and fortress report false.
	/// </summary>
	public bool IsClearChoc() {

		ushort maskappliedValue  = (ushort)(clearZones >> 3);
		int bit = maskappliedValue & 0x0001;

		if(bit == 1){
			return true;
		}
		return false;
	
	}

	public bool IsClearWei() {
		ushort maskappliedValue  = (ushort)(clearZones >> 2);
		int bit = maskappliedValue & 0x0001;
		if(bit == 1){
			return true;
		}
		return false;
		
	}
	
	public bool IsClearOh() {
		ushort maskappliedValue  = (ushort)(clearZones >> 1);
		int bit = maskappliedValue & 0x0001;
		if(bit == 1){
			return true;
		}
		return false;
		
	}

	public bool IsClearFortress(){
		ushort maskappliedValue  = clearZones;
		int bit = maskappliedValue & 0x00001;
		if(bit == 1){
			return true;
		}
		return false;

	}

	/// <summary>
	/// Calls all four clear checks so the text shows every region flag alongside rank, win, name,
	/// money and score.
	/// </summary>
	public string DebugString()
	{
		return string.Format("[rank]{0},[win]{1},[char]{2},[gold]{3},[score]{4},[choc]{5},[wei]{6},[oh]{7},[fotress]{8}", 
		                         rank, win, charName, gameMoney, gameScore, IsClearChoc(),IsClearWei(),IsClearOh(),IsClearFortress());
	}
}


public class GameRewardItem
{
	/// <summary>
	/// The values nType takes.
	/// </summary>
	public const ushort NONE = 0;
	public const ushort MONEY = 1;
	public const ushort ROYALSEAL = 2;
	public const ushort GRADEUP = 3;
	public const ushort COMPOSITE = 4;
	public const ushort CARDPACK = 5;

	public ushort nType;
	public ushort nValue;
}
public class BattleResultInfo
{
	public int attackerId;
	public Card attackCard = null;
	public int zoneId = 0;
	public int defenderId;
	public bool bAttackerWin = false;
	public Card defenderCard = null;
	
	public string attackPlayer;
	public string defensePlayer;
	
	public int totalAttackPoint = 0;
	public int totalDefensePoint = 0;
	
	public bool attOptActivated = false;
	public bool defOptActivated = false;
	public bool attCriticalActivated = false;
	public bool defCriticalActivated = false;
	
	public string attTalk = null;
	public string defTalk = null;
    
	public string resultAtt = null;
	public string resultDef = null;
	
	public bool bSuddenAttack = false;
}

public class CharAddInfo
{
	public long characterIdx = 0; // FB graph id,
	public int charId = 0;
	public ushort seq = 0;
	public ushort charModel = 0;
	public string charName = null;
	public string country = null;
	public bool bLocalChar = false;
	public int money = 0;
	public int teamId;
	public int startZone = 0;
	public int currentZoneId = 0;

	public ushort arenaWinCount = 0; // 결투장 승수

	public CharAddInfo()
	{
		arenaWinCount = 0;
	}
}

public class LastAddZoneInfo
{
	public int	zId;		// 지역 id
	public int	nCardOid;	// 놓은 카드 object id
	public int	nCharId;	// 놓은 사람
}
