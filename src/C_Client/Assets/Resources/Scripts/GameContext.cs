/*
 * Holds static game-wide state that any code can read and write: the current stage, scene objects,
 * local and special characters, camera references, event coin settings, arena flags and how the
 * local player last lost. InitContext restores most of it to defaults. ObserverName, PortalZoneId,
 * ZoneCount and pvp are not touched there and keep their values.
 */
using UnityEngine;

public class GameContext 
{
	public static GameStage gameStage = null;

	public static bool IsObserver = false;
	public static string ObserverName = string.Empty;
	public static GameObject boardObj = null;
	public static GameObject cameraObj = null;
	public static GameObject gameResult = null;
	public static GameObject localPlayerObj= null;
	public static Transform tfLocalBankrupt = null;
	public static LocalPlayer localPlayer = null;
	public static RestZoneEffBhv restEff = null;
	
	public static Indicator indicator = null; // 지시자 
	/// <summary>
	/// Starts at Character.INVALID_ID and returns to it in InitContext; localTeamId goes back to -1
	/// at the same time.
	/// </summary>
	public static int localCharId = Character.INVALID_ID;
	public static int localTeamId = -1;
	
	public static Character localCharacter = null; // Local Character
	public static Character systemCharacter = null;
	public static Character lastAttacker = null;

	public static CameraController cameraController = null;
	public static GameObject serverApp = null;
	public static Camera mainCamera = null;

	
	public static int EventCoinRate = 1;
	public static bool EventCoinPlayFriend = false;

	// static stashing current portal zone id
	public static int PortalZoneId = -1;
	public static int ZoneCount = 0;
	public static int RandomBuffCount = 0;
	
	// 결투장 배틀중 패배
	public static bool IsArenalBattle = false;
	public static bool isArenaDefense = false;

	// lastLoseType 
	public const int Lose_BankruptByTribe = 0;
	public const int Lose_BankruptByUser = 1;
	public const int Lose_KilledByTribe = 2;
	public const int Lose_KilledByUser = 3;
	public const int Lose_Round = 4; // 4라운드 종료..
	/// <summary>
	/// Holds one of the Lose_ constants above. bRecordlastLose is a separate flag, and InitContext
	/// resets both together.
	/// </summary>
	public static int lastLoseType = Lose_BankruptByTribe;
	
	public static bool bRecordlastLose = false;

	public static bool pvp = false;
	
	/// <summary>
	/// Drops every scene reference so objects from a finished game are no longer reachable through
	/// these statics, and sets EventCoinRate back to 1 rather than 0.
	/// </summary>
	public static void InitContext()
	{
		gameStage = null;
		boardObj = null;
		cameraObj = null;
		gameResult = null;
		localPlayerObj= null;
		tfLocalBankrupt = null;
		localPlayer = null;
		restEff = null;
		
		indicator = null; // 지시자 
		
		IsObserver = false;
		localCharId = Character.INVALID_ID;
		localTeamId = -1;
		localCharacter = null; // Local Character
		systemCharacter = null;
		lastAttacker = null;
		cameraController = null;
		serverApp = null;
		mainCamera = null;
		
		
		EventCoinRate = 1;
		EventCoinPlayFriend = false;

		RandomBuffCount = 0;
		IsArenalBattle = false;
		isArenaDefense = false;

		// lastLoseType 
		lastLoseType = Lose_BankruptByTribe;
		bRecordlastLose = false;
	}
}
