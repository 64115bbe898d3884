/*
 * End-to-end tests of lobby and in-game events, each running the client against a server script
 * file with a command script and checking its show snapshots and the protocol log. GameEvents
 * holds shared prefixes that chain: ToGame reaches the first turn of a 2-player game, FirstRoll
 * picks a card and rolls, SecondRoll plays an occupation and rolls again, so a server script must
 * answer each step in that order. The tests are split into lobby, board and end-of-game classes.
 * Some start several Play.Run calls as tasks and await them one by one, so their scripts run at
 * the same time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;
using static GameEvents;

/// <summary>
/// Imported with using static, so the tests use ToGame, Roll and Shows without a prefix.
/// </summary>
static class GameEvents
{
	// from the lobby to the local player's first roll of a 2-player game (board.txt: GameTests' ToFirstTurn, then the dice held)
	public const string ToGame = Play.ToLobby + "\nclick btnMatch\nwait 3.5\nclick btnLeagueLord\nclick btnUnification\nclick mode2P/playModes\nclick btnGameStart\nwait 9";
	/// <summary>
	/// The dice button is pressed, held half a second, then released; the roll follows the release.
	/// </summary>
	public const string Roll = "\npress rollDiceButton\nwait 0.5\nrelease rollDiceButton";
	public const string FirstRoll = ToGame + "\nclick card1\nwait 5" + Roll;
	// the occupation of zone 7 played out as in occupy.txt, round 2's dice up, rolled
	public const string SecondRoll = FirstRoll + "\nwait 4\nclick handCard1\nwait 8" + Roll;

	// Each `show`, as the player printed it
	public static List<string> Shows(string player) => Play.Shows(player).ToList();
}

// The lobby parts: a result from away, the guidance, watching, rejoining and the tutorial match.
public class GameEventsLobbyTests
{
	[Fact]
	public void AGameFinishedWhileAwayShowsItsResultInTheLobbyUntilClosed()
	{
		// Two snapshots: the lobby with the result popup, then after its exit button.
		var (player, server) = Play.Run("last_play.txt", Play.ToLobby + "\nshow\nclick btnExit\nwait 0.3\nshow", Play.ReturningPhone);
		var shows = Shows(player);
		Assert.Equal(2, shows.Count);
		Play.InOrder(shows[0], "HUD\n  last_play_popup(Clone)\n", "sprResult sprite=result_win", "lbRp label=\"1,250\"", "lbMoney label=\"30,000\"",
			"lbRoyalSeal label=\"X2\"", "sprRoyalSeal sprite=letter_royalseal");
		Assert.DoesNotContain("last_play_popup", shows[1]);
		// The seals won are tracked under the last game's result, and the server log shows the
		// notification it sent.
		Assert.Contains("[Tapjoy] TrackEvent Economy-Get/GetRoyalSeal LastGameResult", player);
		Assert.Contains("send GC_DISCONNECTED_GAME_RESULT_NOTI", server);
	}

	[Fact]
	public void TheLobbyGuidanceLocksTheMatchLeadsToTheDeckAndCanBeSkipped()
	{
		// Shows the lobby, taps the guidance dialog, opens the deck, then confirms the skip popup.
		var (player, server) = Play.Run("lobby_guidance.txt", Play.ToLobby + "\nshow\nclick objDlg\nwait 1.2\nshow\nclick btnDeck\nwait 0.5\nshow\nclick confirmRedPopup/applyBtn\nwait 0.5\nshow",
			Play.ReturningPhone);
		var shows = Shows(player);
		Assert.Equal(4, shows.Count);
		// The match button carries only the lock glow and no plain glow in the first snapshot.
		Assert.Contains("btnMatch\n      objGlowLock\n", shows[0]);
		Assert.DoesNotContain("objGlow\n", shows[0]);
		Assert.Contains("tutorialLabel label=\"Well fought, my lord! Your cards make your army: let us look at your deck.\"", shows[0]);
		Assert.Contains("btnDeck\n      objGlow\n", shows[1]);
		Assert.Contains("btnMatch\n      objGlowLock\n", shows[1]);
		Play.InOrder(shows[1], "tutorialLabel label=\"If you know the way already, you may leave the guidance here.\"",
			"confirmRedPopup\n    descLabel label=\"Skip the tutorial?\"", "lbApply label=\"Yes\"", "lbCancel label=\"No\"");
		// the deck button, its guidance's handler first on its list, opens the deck screen all the same
		Assert.DoesNotContain("deckController", shows[1]);
		Assert.Contains("deckController\n    btnBack", shows[2]);
		Assert.DoesNotContain("objGlow", shows[3]);
		Assert.DoesNotContain("objDlg", shows[3]);
		Assert.DoesNotContain("confirmRedPopup", shows[3]);
		Play.InOrder(player, "TrackEvent NewUserFunnel2/05_tutorial_deck", "TrackEvent NewUserFunnel2/06_tutorial_deck_focus");
		Play.InOrder(server, "recv CG_SkipTutorialReq", "send GC_SKIP_TUTORIAL_RES");
		// Any exception in the player's log fails the test.
		Assert.DoesNotContain("Exception", player);
	}

	[Fact]
	public void ANewCharactersFirstMatchIsTheTutorialWhoseMessagesHighlightAndResume()
	{
		// Starts without the lobby prefix: a new character, a chosen lord and a typed name;
		// waitfor blocks until the named object appears.
		var (player, server) = Play.Run("tutorial.txt", "wait 6\nclick btnStart\nwaitfor btnOh\nclick btnOh\nwait 0.5\nclick btnSelectLord\nwait 0.3\ntype inputName NewGuest"
			+ "\nclick btnNickOk\nwait 9\nshow\nclick NewTutorialMsg(Clone)\nwait 1\nshow", Play.ReturningPhone);
		var shows = Shows(player);
		Assert.Contains("recv CG_JOIN_GAME_REQ (1040), 12 bytes: 00-00-01-00-85-03", server);
		Assert.DoesNotContain("main_lobby", player);
		// The pattern allows any indented children under card1 before tutorial_focus, but the
		// focus must be its child before card2 begins.
		Assert.Matches("card1\n(      .*\n)*      tutorial_focus\\(Clone\\)\n    card2", shows[0]);
		Assert.Contains("NewTutorialMsg(Clone)\n    sprBG sprite=\n    objDlg", shows[0]);
		Assert.Contains("tutorialLabel label=\"My lord, welcome to the land! First, pick a general: the stronger one moves first.\"", shows[0]);
		// Tapping the message resumes the tutorial and the server sends the next step.
		Play.InOrder(server, "recv CG_RESUME_TUTORIAL_REQ", "send GC_SEND_TUTORIAL_NOTI (1067), 19 bytes: int:1002");
		Assert.Contains("objDlgMini\n      tutorialLabelMini label=\"Hold the dice button and let go to roll.\"", shows[1]);
		Assert.Contains("[Tapjoy] TrackEvent NewUserFunnel2/02_tutorial_first_turn", player);
	}

	[Fact]
	public void APlayerWhoHasPlayedTheTutorialMapCanLeaveItForTheLobby()
	{
		// Waits for the exit button on the tutorial message, confirms leaving, then waits for the
		// lobby controller.
		var (player, server) = Play.Run("tutorial_exit.txt", "wait 6\nclick btnStart\nwaitfor btnOh\nclick btnOh\nwait 0.5\nclick btnSelectLord\nwait 0.3\ntype inputName NewGuest"
			+ "\nclick btnNickOk\nwaitfor NewTutorialMsg(Clone)/objExitButton\nclick NewTutorialMsg(Clone)/objExitButton\nwait 0.3\nshow\nclick btnExitYes\nwaitfor mainController\nwait 2\nshow", Play.ReturningPhone);
		var shows = Shows(player);
		Assert.Contains("tutorialLabel label=\"My lord, welcome to the land! First, pick a general: the stronger one moves first.\"\n      objSelective\n    objExitButton\n    objExitPopup\n      btnExitYes", shows[0]);
		// Leaving the room sends the player back to the lobby, which then asks for the ranking.
		Play.InOrder(server, "recv CG_LEAVE_GAMEROOM_REQ", "send GC_LEAVE_GAMEROOM_NOTI", "recv CG_GetRankingReq");
		// the lobby of the lord he chose (23000100 at level 1) asks for his mail (CG_GetMailsReq)
		Play.Received(server, 1412);
		Assert.Contains("lbNickName label=\"NewGuest\"", shows[1]);
		Assert.Contains("lbLordName label=\"Sun Quan\"", shows[1]);
		Assert.DoesNotContain("NewTutorialMsg", shows[1]);
	}

	[Fact]
	public void AChatLinkWatchesTheGameWithItsHandsAndTheObserversChat()
	{
		// The first chat-link tap finds the game over and the message is dismissed; the second tap
		// watches, then a chat line is typed.
		var (player, server) = Play.Run("observe.txt", Play.ToLobby + "\nwait 1\nclick chatLobbyController\nwait 0.5\nshow\nclick btnOk\nclick chatLobbyController\nwait 5\nshow"
			+ "\ntype inputChat go Lee go\nwait 0.5\nshow", Play.ReturningPhone);
		var shows = Shows(player);
		Assert.Contains("lbMsg label=\"The game you wanted to watch is over.\"", shows[0]);
		// Play.Hex prints a string's bytes as the server log does, here after a length prefix;
		// watching is asked once per tap.
		Assert.Equal(2, Play.Count(server, "recv CG_ObserveRoomReq (1031), 11 bytes: 03-00-" + Play.Hex("Lee")));
		Play.InOrder(server, "send GC_OBSERVE_ROOM_RES (1055), 7 bytes: bool:true", "recv CG_ObserveGameReq");
		Assert.Contains("game_chat_controller(Clone)\n    lbChat label=\"Choi : Lee will win this\"", shows[1]);
		Assert.Contains("zone07\n      nameOccupyObj\n      sprColor sprite=zone_color_1", shows[1]);
		Play.InOrder(shows[1], "nameLabel label=\"Park\"", "objHand\n      hand1\n        MiniCard(Clone)", "nameLabel label=\"Soldier 13\"",
			"nameLabel label=\"Lee\"", "objHand\n      hand1\n        MiniCard(Clone)", "nameLabel label=\"Soldier 3\"");
		Assert.Contains("recv CG_SendChatObserverNoti (1314), 17 bytes: 09-00-" + Play.Hex("go Lee go"), server);
		Assert.Contains("lbChat label=\"Choi : Lee will win this\nGuest1001 : go Lee go\"", shows[2]);
		Assert.DoesNotContain("at GameStage.LoadMap", player);
	}

	[Fact]
	public void SigningInDuringARunningGameRejoinsItAsItStands()
	{
		// Starts from the title with no lobby script: the server puts the player back into his
		// game.
		var (player, server) = Play.Run("rejoin.txt", "wait 6\nclick btnStart\nwait 8\nshow", Play.ReturningPhone);
		Play.InOrder(server, "send GC_INTRUDE_GAME_NOTI", "recv CG_IntrudeGameReq", "send GC_SYNC_GAME_NOTI");
		// The lobby scene never loads during a rejoin.
		Assert.DoesNotContain("main_lobby", player);
		string board = Shows(player).Last();
		Assert.Contains("roundLabel label=\"2\"", board);
		Assert.Contains("zone07\n      nameOccupyObj\n      sprColor sprite=zone_color_1", board);
		Assert.Contains("zone11\n      nameOccupyObj\n      sprColor sprite=zone_color_2", board);
		// Hand slots 1 to 4 hold Soldier 3 to 6, i + 2 for each slot.
		for (int i = 1; i <= 4; i++)
			Assert.Contains($"handCard{i}\n      objCardDock\n        cardPoolablePrefab(Clone)\n          lbNames label=\"Soldier {i + 2}\"", board);
		Assert.Contains("nameLabel label=\"Guest1001\"\n    assetLabel label=\"Assets  200万\"\n    goldLabel label=\"194P\"", board);
		Assert.Contains("rollDiceButton", board);
	}
}

// Events on the board: arena, altar, recruiting, chat, a zone looked at, news.
public class GameEventsBoardTests
{
	[Fact]
	public void TheArenaFightsTheCardsAndTheWinnerPicksARewardZone()
	{
		// After the second roll lands on the arena, a hand card is chosen, its fight plays out,
		// and zone 7 is tapped as the reward.
		var (player, server) = Play.Run("arena.txt", SecondRoll + "\nwait 4\nshow\nclick handCard1\nwaitfor cardPos3\nshow\nwait 8\nshow\ntap zone07\nwait 1\nshow", Play.ReturningPhone);
		var shows = Shows(player);
		Play.InOrder(shows[0], "nameObj label=\"Arena\"\n    zone15", "EventArena(Clone)");
		Assert.Contains("title label=\"Choose a general for the arena\"", shows[0]);
		Assert.Contains("recv CG_USE_EVENT_ARENA_REQ (1125), 10 bytes: 04-00-00-00", server);
		// The chosen card and the rival's sit in their own arena slots.
		Assert.Matches("cardPos1\n      dock1\n        cardPoolablePrefab\\(Clone\\)\n          lbNames label=\"Soldier 4\"", shows[1]);
		Assert.Matches("cardPos3\n      dock3\n        cardPoolablePrefab\\(Clone\\)\n          lbNames label=\"Soldier 13\"", shows[1]);
		Assert.DoesNotContain("EventArena(Clone)", shows[2]);
		Play.InOrder(shows[2], "ZoneSelector(Clone)", "descLabel label=\"Choose one of your zones for the reward\"", "titleLabel label=\"Arena reward\"");
		Assert.Contains("recv CG_REWARD_EVENT_ARENA_REQ (1181), 10 bytes: 07-00-00-00", server);
		Assert.DoesNotContain("ZoneSelector(Clone)", shows[3]);
	}

	[Fact]
	public void TheAltarAsksForAWindAndTheChosenWindBlows()
	{
		// After the first roll lands on the altar, the north-west wind is picked.
		var (player, server) = Play.Run("altar.txt", FirstRoll + "\nwait 3\nshow\nclick btnNorthWest\nwait 1\nshow", Play.ReturningPhone);
		var shows = Shows(player);
		Play.InOrder(shows[0], "nameObj label=\"Altar\"\n    zone09", "AltarChoice_popup(Clone)", "lbSouthEast label=\"South-east wind\"", "lbNorthWest label=\"North-west wind\"", "objCurrentSouthEast");
		Assert.DoesNotContain("windNorthWest", shows[0]);
		Assert.Contains("recv CG_SelectAltarReq (1318), 8 bytes: 02-00", server);
		Assert.DoesNotContain("AltarChoice_popup", shows[1]);
		Assert.Contains("windNorthWest", shows[1]);
		Assert.DoesNotContain("windSouthEast", shows[1]);
	}

	[Fact]
	public void AStakedGeneralIsTradedForARecruit()
	{
		// Lands on the gamble zone and stakes the first hand card.
		var (player, server) = Play.Run("gamble.txt", FirstRoll + "\nwait 4\nshow\nclick handCard1\nwait 4\nshow", Play.ReturningPhone);
		var shows = Shows(player);
		Play.InOrder(shows[0], "title label=\"Choose a general to stake\"", "handCard1\n      objCardDock\n        cardPoolablePrefab(Clone)\n          lbNames label=\"Soldier 2\"",
			"GambleMessage(Clone)", "lbGamble label=\"Stake a general: you may recruit a better one, or lose him.\"");
		Assert.Contains("recv CG_USE_EVENTGAMBLE_REQ (1120), 10 bytes: 02-00-00-00", server);
		Assert.DoesNotContain("GambleMessage", shows[1]);
		Assert.Contains("lbNames label=\"Soldier 7\"", shows[1]);
		Assert.DoesNotContain("lbNames label=\"Soldier 2\"", shows[1]);
	}

	[Fact]
	public void APhraseAndAnEmoteShowInThePlayersBubbles()
	{
		// Opens the chat picker, sends a phrase, then a second phrase and an emote.
		var (player, server) = Play.Run("game_chat.txt", ToGame + "\nclick card1\nwait 5\nclick btnChatSelect\nwait 0.3\nshow\nclick chatHello\nwait 1.5\nshow"
			+ "\nclick btnChatSelect\nclick chatLuck\nclick btnChatSelect\nclick chatSmile\nwait 0.5", Play.ReturningPhone);
		var shows = Shows(player);
		Play.InOrder(shows[0], "chatSelect", "chatHello\n      textLabel label=\"Greetings!\"", "chatLuck\n      textLabel label=\"Good luck!\"", "chatSmile\n      emoticonSpr sprite=emo_smile");
		// each item sends its own chat: Greetings 1, then Good luck 2 and the smile 11
		Play.InOrder(server, "recv CG_SEND_CHAT_GAME_NOTI (1185), 10 bytes: 01-00-00-00", "recv CG_SEND_CHAT_GAME_NOTI (1185), 10 bytes: 02-00-00-00",
			"recv CG_SEND_CHAT_GAME_NOTI (1185), 10 bytes: 0B-00-00-00");
		Assert.DoesNotContain("chatSelect", shows[1]);
		// The rival's bubble shows only the emote; the player's own shows his phrase and the
		// rival's reply.
		Assert.Contains("nameLabel label=\"Rival\"\n    assetLabel label=\"Assets  200万\"\n    goldLabel label=\"200P\"\n    chatLabel label=\"\"\n    chatSpr sprite=emo_smile", shows[1]);
		Assert.Contains("nameLabel label=\"Guest1001\"\n    assetLabel label=\"Assets  200万\"\n    goldLabel label=\"200P\"\n    chatLabel label=\"Greetings!\nThe river favours the bold.\"", shows[1]);
	}

	[Fact]
	public void AZoneIsInspectedAndRecommendedAndALordCardPeeked()
	{
		// Taps zone 12, holds the selector to open its info, recommends it, then opens the lord
		// panel, whose card closes after 1.5 seconds.
		var (player, server) = Play.Run("zone_info.txt", FirstRoll + "\nwait 3\ntap zone12\npress ZoneInfoSelector\nwait 0.3\nshow\nclick btnRecommend\nwait 0.3"
			+ "\nclick PlayerInfoLeftTop(Clone)/btnPlayerInfo\nwait 0.3\nshow\nwait 1.5\nshow", Play.ReturningPhone);
		var shows = Shows(player);
		Play.InOrder(shows[0], "zoneInfoWindow\n    info\n      lbZoneName label=\"Hanzhong\"", "sprNation sprite=nation_oh", "lbPlayerName label=\"None\"", "lbPriceBuy label=\"7万\"", "btnRecommend");
		Assert.Contains("recv CG_RECOMM_ZONE_REQ (1179), 10 bytes: 0C-00-00-00", server);
		Assert.DoesNotContain("zoneInfoWindow", shows[1]);
		Assert.Contains("zone12\n      nameOccupyObj\n      sprColor sprite=zone_color_0\n      sprRace sprite=nation_oh\n      objRecommend", shows[1]);
		Assert.Contains("chatLabel label=\"Let us take Hanzhong!\"", shows[1]);
		Assert.Contains("LordCard(Clone)", shows[1]);
		Assert.Contains("lbNames label=\"Lord of Wu\"", shows[1]);
		Assert.DoesNotContain("LordCard(Clone)", shows[2]);
	}

	[Fact]
	public async Task TheBoardsNewsShowMissionsAbilityHonourCoinMapFortressSupportSocketsAndTakeTheQuest()
	{
		// The second server script runs as a background task while the first runs here; it is
		// awaited after the first's checks.
		var fortress = Task.Run(() => Play.Run("fortress_sockets.txt", FirstRoll + "\nwaitfor Zone_support(Clone)\nshow", Play.ReturningPhone));
		var (player, server) = Play.Run("board_notices.txt", FirstRoll + "\nwaitfor honor_trail(Clone)\nshow\nwaitfor lvEffObj(Clone)\nshow\nwait 1.5", Play.ReturningPhone);
		var shows = Shows(player);
		Play.InOrder(player, "[Notice] Mission: hold a zone of Wu before round 5!", "BGMPlayer(s) plays bgm_coinmap", "[Notice] Mission cleared!");
		Assert.Contains("Ability_DiceControl_R(Clone)", shows[0]);
		Assert.Contains("nameLabel label=\"Guest1001\"", shows[0]);
		// The pattern lets any indented lines sit between honorBhv and its gauge, whose fill must
		// read 0.02.
		Assert.Matches("honorBhv\n(      .*\n)*      guage sprite=guage_honor_bar02 fill=0.02\n      lvLabel label=\"11万\"", shows[0]);
		// the honour's rise flies from the zone to his panel, which climbs to level 4
		Assert.Contains("honor_trail(Clone)", shows[0]);
		Assert.Matches("honorBhv\n(      .*\n)*      lvLabel label=\"14万\"\n      lvEffObj\\(Clone\\)", shows[1]);
		Assert.DoesNotContain("Exception", player);
		Play.InOrder(server, "send GC_START_EVENTQUEST_NOTI", "recv CG_USE_EVENTQUEST_REQ (1132), 7 bytes: 01", "send GC_END_MISSION_NOTI");

		// on the support zone: its tip and troops, the support shown on the fortress (zone 7); both sockets sound, the ambush one shows too
		(player, server) = await fortress;
		shows = Shows(player);
		Assert.Contains("lbTip label=\"Support your fortress to raise its toll.\"", shows[0]);
		Assert.Matches("zone05\n(      .*\n)*      objFortSupport\n(      .*\n)*      nameObj label=\"Supply\nCamp\"\n(      .*\n)*      new_troops_lt\\(Clone\\)", shows[0]);
		Assert.Matches("zone07\n(      .*\n)*      sprColor sprite=zone_yose_color_0", shows[0]);
		Assert.Contains("Zone_support(Clone)", shows[0]);
		Assert.Contains("item_active_zone(Clone)", shows[0]);
		// The socket sound must play twice in the player's log.
		Assert.Equal(2, Regex.Matches(player, "plays socketActivated").Count);
		Assert.DoesNotContain("Exception", player);
	}
}

// The end of a lord or a game: bankruptcy, go or stop, leaving, results.
public class GameEventsEndTests
{
	[Fact]
	public async Task ALordShortOfMoneySellsZonesOrGoesBankruptAndIsPunishedOrForgiven()
	{
		// Three scripts run at the same time: selling zones, punishing a bankrupt rival and being
		// let go.
		var sell = Task.Run(() => Play.Run("sell_zones.txt", SecondRoll + "\nwait 4\nshow\ntap zone07\nwait 0.3\nshow\ntap zone07\nwait 0.3\nclick btnAuto\nwait 0.3\nshow\nclick btnComplete\nwait 1\nshow", Play.ReturningPhone));
		var punish = Task.Run(() => Play.Run("forgive.txt", SecondRoll + "\nwait 7\nshow\nclick killButton\nwait 2\nshow", Play.ReturningPhone));
		var forgiven = Task.Run(() => Play.Run("forgiven.txt", SecondRoll + "\nwait 4\nclick btnBankrupt\nwait 1.5\nshow\nclick btnDeny\nwait 1.5\nshow", Play.ReturningPhone));

		var (player, server) = await sell;
		var shows = Shows(player);
		// The first snapshot shows the debt before any zone is picked.
		Play.InOrder(shows[0], "HandOverSelector(Clone)", "titleLabel label=\"Not enough money: sell zones to pay\"", "lackLabel label=\"3万\"", "balanceLabel label=\"0\"", "SellArrow(Clone)");
		// a tap on his zone sells it (the arrow goes), a second tap takes it back; auto picks it again
		Play.InOrder(shows[1], "lackLabel label=\"0\"", "balanceLabel label=\"5千\"");
		Assert.DoesNotContain("SellArrow", shows[1]);
		Play.InOrder(shows[2], "lackLabel label=\"0\"", "balanceLabel label=\"5千\"");
		Assert.Contains("recv CG_SELL_ZONE_REQ (1184), 18 bytes: 02-00-00-00-01-00-00-00-07-00-00-00", server);
		Assert.DoesNotContain("HandOverSelector", shows[3]);
		Assert.Contains("zone07\n      nameOccupyObj\n      sprColor sprite=zone_color_0", shows[3]);

		(player, server) = await punish;
		shows = Shows(player);
		Play.InOrder(shows[0], "Forgive_Popup(Clone)", "descLabel label=\"[000000]Rival[-] cannot pay. Punish or let go?\"", "killBtnLabel label=\"Punish\"", "killMoneyLabel label=\"200万\"", "forgiveBtnLabel label=\"Let go\"");
		Assert.Contains("recv CG_FORGIVE_BANKRUPT_REQ (1153), 7 bytes: 00", server);
		Assert.DoesNotContain("Forgive_Popup", shows[1]);
		Assert.Contains("lbTip label=\"You punished the bankrupt lord.\"", shows[1]);
		Assert.Contains("lbMsg label=\"[000000]Rival[-] is bankrupt: [000000]Guest1001[-] takes all he had.\"", shows[1]);
		Assert.Contains("lbMsg label=\"[000000]Guest1001[-] punishes [000000]Rival[-].\"", shows[1]);

		(player, server) = await forgiven;
		shows = Shows(player);
		// The player declares bankruptcy, then is let go by the rival.
		Assert.Contains("recv CG_BANKRUPT_REQ (1171)", server);
		Assert.Contains("ForgiveDenyPopup\n  btnDeny\n  btnBankrupt", shows[0]);
		Assert.Contains("lbMsg label=\"[000000]Rival[-] lets [000000]Guest1001[-] go.\"", shows[0]);
		Assert.Contains("recv CG_FORGIVE_DENY_REQ (1155), 7 bytes: 00", server);
		Assert.DoesNotContain("ForgiveDenyPopup", shows[1]);
	}

	[Fact]
	public void AMonopolyIsAnnouncedAndTheOwnerStops()
	{
		// The hand card completes Wei's zones, the go or stop popup opens, and stop is picked.
		var (player, server) = Play.Run("gostop.txt", SecondRoll + "\nwait 4\nclick handCard1\nwait 1\nshow\nclick stopButton\nwait 1\nshow", Play.ReturningPhone);
		var shows = Shows(player);
		Assert.Contains("monopolyWei", shows[0]);
		Assert.Contains("msg label=\"[000000]Guest1001[-] holds all of Wei: a monopoly!\"", shows[0]);
		Play.InOrder(shows[0], "GoStop_Popup(Clone)", "lbLastReward label=\"Reward x5\"", "lbCurrentReward label=\"Reward x1\"", "lbGo label=\"Go on\"", "lbStop label=\"Stop and win\"");
		Assert.Contains("recv CG_GoStopGameReq (1307), 7 bytes: 00", server);
		Assert.DoesNotContain("GoStop_Popup", shows[1]);
		Assert.Contains("msg label=\"[000000]Guest1001[-] stops and takes the win.\"", shows[1]);
	}

	[Fact]
	public async Task GivingUpAWeeklyDungeonOrBeingPutOutLeavesForTheLobby()
	{
		// A weekly dungeon rejoined from the title: the lobby button, No, then the lobby button
		// again with Yes.
		var giveUp = Task.Run(() => Play.Run("give_up.txt", "wait 6\nclick btnStart\nwait 8\nshow\nclick btn_lobby\nwait 0.3\nshow\nclick btnNo\nwait 0.3\nshow"
			+ "\nclick btn_lobby\nclick btnYes\nwait 2\nshow", Play.ReturningPhone));
		var forced = Task.Run(() => Play.Run("forced_leave.txt", FirstRoll + "\nwait 1.5\nshow", Play.ReturningPhone));

		var (player, server) = await giveUp;
		var shows = Shows(player);
		Assert.Contains("roundLabel label=\"11\"", shows[0]);
		Assert.Contains("btn_lobby\n      BG sprite=\n      lbLobby label=\"Lobby\"", shows[0]);
		Assert.Contains("exitDlg\n      btnYes\n      btnNo", shows[1]);
		Assert.DoesNotContain("exitDlg", shows[2]);
		// Only one leave request: the first No cancels the dialog.
		Assert.Single(Regex.Matches(server, "recv CG_LEAVE_GAMEROOM_REQ"));
		Assert.Contains("LobbyStage\n  mainController", shows[3]);

		(player, server) = await forced;
		Play.InOrder(server, "send GC_LEAVEFORCE_GAMEROOM_NOTI", "recv CG_LEAVE_GAMEROOM_REQ", "send GC_LEAVE_GAMEROOM_NOTI", "recv CG_GetRankingReq");
		// The game scene loads before the lobby scene.
		Play.InOrder(player, "scene 3 \"game_stage\" loaded", "scene 2 \"main_lobby\" loaded");
		Assert.Contains("LobbyStage\n  mainController", Shows(player).Last());
	}

	[Fact]
	public async Task TheResultShowsTheWinTheBonusBoxTheRanksAndLeadsBackToTheLobby()
	{
		// The losing result runs as a background task alongside the winning one.
		var lost = Task.Run(() => Play.Run("lost.txt", SecondRoll + "\nwaitfor result_window(Clone)\nwait 0.5\nshow", Play.ReturningPhone));
		// After stopping, a bonus box is picked, the window closed, a rival's info opened, added
		// as a friend, and the lobby pressed.
		var (player, server) = Play.Run("result.txt", SecondRoll + "\nwait 4\nclick handCard1\nwait 1\nclick stopButton\nwait 7\nshow\nclick box2\nwait 1\nshow"
			+ "\nclick btnClose\nwait 3\nshow\nclick rankitem(Clone)/btnFriendInfo\nwait 0.3\nshow\nclick addFriendBtn\nwait 0.3\nclick btnLobby\nwait 2", Play.ReturningPhone);
		var shows = Shows(player);
		Play.InOrder(shows[0], "result_window(Clone)", "resultWin sprite=result_win", "result_bonus_window(Clone)", "lbTitle label=\"Pick a box\"");
		Play.InOrder(shows[1], "box2\n      reward2 sprite=gold_2\n      eff2", "sprSelectReward sprite=gold_2", "lbGetReward label=\"You got 500 coins!\"");
		Play.InOrder(shows[2], "objPlayEnd\n      objRankDock\n        myrankitem(Clone)", "sprRank sprite=result_no1", "lbName label=\"Guest1001\"", "lbRp label=\"35\"",
			"lbMoney label=\"1,200\"", "lbMonopolyBonus label=\"X2\"", "lbExtraBonus label=\"500\"", "exclusiveWei\n            sprBg sprite=result_minibg_a",
			"rankitem(Clone)", "sprRank sprite=result_no2", "lbName label=\"Rival\"", "lbRp label=\"5\"", "btnLobby");
		Assert.DoesNotContain("result_bonus_window", shows[2]);
		Play.InOrder(shows[3], "frienddeck_popup(Clone)", "userName label=\"Rival\"", "sprFlag sprite=KR");
		Play.InOrder(server, "send GC_END_GAME_NOTI", "recv CG_AddGameFriendsReq (1454), 13 bytes: 05-00-" + Play.Hex("Rival"), "recv CG_LEAVE_GAMEROOM_REQ", "send GC_LEAVE_GAMEROOM_NOTI");
		Play.InOrder(player, "scene 3 \"game_stage\" loaded", "scene 2 \"main_lobby\" loaded");
		// the loser's result (Rival, of another team, won) shows the loss
		(player, _) = await lost;
		Assert.Contains("resultLose sprite=result_lose\n    resultWin\n", Shows(player)[0]);
	}

	[Fact]
	public void ARivalLookedAtAfterAnAILordIsStillAskedAsAFriend()
	{
		// Opens the first rank row, an AI lord, then the second; the add must still go to the
		// human rival.
		var (player, server) = Play.Run("result_ai_and_human.txt", SecondRoll + "\nwait 4\nclick handCard1\nwait 1\nclick stopButton\nwait 7\nclick box2\nwait 1\nclick btnClose\nwait 3"
			+ "\nclick rankitem/btnFriendInfo[0]\nwait 0.3\nclick rankitem/btnFriendInfo[1]\nwait 0.3\nshow\nclick addFriendBtn\nwait 0.3", Play.ReturningPhone);
		Assert.Contains("userName label=\"Rival\"", Shows(player)[0]);
		Assert.Contains("recv CG_AddGameFriendsReq (1454), 13 bytes: 05-00-" + Play.Hex("Rival"), server);
	}

	[Fact]
	public void ABankruptLordLeavesWithHisOwnResult()
	{
		var (player, server) = Play.Run("bankrupt_result.txt", SecondRoll + "\nwait 4\nclick btnBankrupt\nwait 2\nshow\nclick btn_lobby\nwait 0.5\nshow\nclick btnLobby\nwait 2", Play.ReturningPhone);
		var shows = Shows(player);
		Assert.Contains("btn_lobby\n      lbLobby label=\"Lobby\"", shows[0]);
		// he is the bankrupt one: Rival takes all he had
		Assert.Contains("lbTip label=\"You are bankrupt: all you had is taken.\"", shows[0]);
		Assert.Contains("lbMsg label=\"[000000]Guest1001[-] is bankrupt: [000000]Rival[-] takes all he had.\"", shows[0]);
		Play.InOrder(shows[1], "result_bankrupt_window(Clone)\n    objRankDock\n      myrankitem(Clone)", "sprRank sprite=result_no2", "lbName label=\"Guest1001\"",
			"lbRp label=\"150\"", "lbMoney label=\"80\"");
		Play.InOrder(server, "recv CG_BANKRUPT_REQ", "send GC_REWARD_BANKRUPT_NOTI", "recv CG_LEAVE_GAMEROOM_REQ");
		// The lobby scene loads twice: before the game and after leaving it.
		Assert.Equal(2, Play.Count(player, "scene 2 \"main_lobby\" loaded"));
	}
}
