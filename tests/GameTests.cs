/*
 * Runs a scripted two-player match through Play.Run and checks each step. Play.Run takes a server
 * script file name and a command script of clicks, taps, presses, key presses, waits and show
 * dumps, and returns the player's log and the server's log. Command scripts are built by joining
 * the newline-led constants ToGame, ToFirstTurn, Roll and ToRound2, so each test starts from the
 * state an earlier stage reaches. Tests read Play.Shows, indexed by the order of the show
 * commands, and check UI labels and the server's recv and send lines with their message ids and
 * payload bytes. GameRuleTests instead calls zone, money and buff code directly, after pointing
 * Resources at the source tree.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// A two-player game from the match (match_to_game.txt) through its first turns, and the rules they rest on.
public class GameTests
{
	// from the lobby: a public 2-player match on Unification, which the server starts at once (as in match_to_game.txt)
	internal const string ToGame = Play.ToLobby + "\nclick btnMatch\nwait 3.5\nclick btnLeagueLord\nclick btnUnification\nclick mode2P/playModes\nclick btnGameStart\nwait 9";
	// the first-turn card tapped, the first-turn result played out: the dice button is up
	internal const string ToFirstTurn = ToGame + "\nclick card1\nwait 5";
	/// <summary>
	/// Press, wait and release hold the dice button for half a second instead of tapping it. Like
	/// every stage constant, it starts with a newline so it can be appended directly.
	/// </summary>
	internal const string Roll = "\npress rollDiceButton\nwait 0.5\nrelease rollDiceButton";

	[Fact]
	public void TheMatchLoadsTheBoardWithPiecesPanelsAndLordCards()
	{
		// The server side follows board.txt. ReturningPhone is passed to every run in this
		// document.
		var (player, server) = Play.Run("board.txt", ToGame + "\nshow", Play.ReturningPhone);
		Assert.Contains("recv CG_START_MAP_LOAD_RES", server);
		Assert.Contains("scene 3 \"game_stage\" loaded", player);
		// Last() takes the dump from the final show command, which here is the only one.
		string board = Play.Shows(player).Last();
		Assert.Contains("redwall(Clone)", board);
		Assert.Contains("zone19", board);
		Assert.Contains("tfLeftEdge\n      nameObj label=\"Xuchang\"\n    zone07", board);
		// Splitting on the clone name yields one more piece than there are matches, so the
		// subtraction counts the occurrences. Two pieces give three parts and a count of 2.
		Assert.Equal(2, board.Split("char0001(Clone)").Length - 1);
		Assert.Contains("PlayerInfoRightBottom(Clone)\n    nameLabel label=\"Guest1001\"", board);
		Assert.Contains("PlayerInfoLeftTop(Clone)\n    nameLabel label=\"Rival\"", board);
		Assert.Contains("photo sprite=22000100_s", board);
		Assert.Contains("photo sprite=22000200_s", board);
		Assert.Contains("goldLabel label=\"200P\"", board);
	}

	[Fact]
	public void TheFirstTurnCardDecidesWhoStartsAndLeavesAHandOfFour()
	{
		// The three shows capture the card pick before the tap, the first-turn result two seconds
		// after it, and the dealt hand three seconds later. They are read as shows[0] to shows[2].
		var (player, server) = Play.Run("board.txt", ToGame + "\nshow\nclick card1\nwait 2\nshow\nwait 3\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("card1\n      cardPoolablePrefab(Clone)\n        lbNames label=\"Soldier 1\"", shows[0]);
		Assert.Contains("card5\n      cardPoolablePrefab(Clone)\n        lbNames label=\"Soldier 5\"", shows[0]);
		Assert.Contains("recv CG_GET_FIRST_TURN_REQ (1049), 10 bytes: 01-00-00-00", server);
		Assert.Contains("names label=\"[D9BC67]Guest1001[-]\"", shows[1]);
		Assert.Contains("names label=\"Rival\"", shows[1]);
		Assert.Contains("lbTip label=\"You move first!\"", shows[1]);
		Assert.DoesNotContain("firstTurn2", shows[2]);
		// The picked card 1 is not dealt, so hand slot i holds Soldier i+1. Slots 1 to 4 hold
		// Soldiers 2 to 5.
		for (int i = 1; i <= 4; i++)
			Assert.Contains($"handCard{i}\n      objCardDock\n        cardPoolablePrefab(Clone)\n          lbNames label=\"Soldier {i + 1}\"", shows[2]);
		Assert.Contains("send GC_SET_REMAINCARD_NOTI (1094), 17 bytes: int:1 bool:true int:1 ushort:3", server);
		Assert.Contains("rollDiceButton", shows[2]);
	}

	[Fact]
	public void HoldingTheDiceMovesDoublesPassesStartAndAutoPlays()
	{
		// Two held rolls are made. The first is followed by a show at 1.3 seconds, which catches
		// the doubles dialog. The second passes start, and the third show comes after autoplay is
		// switched on.
		var (player, server) = Play.Run("turn.txt", ToFirstTurn + Roll + "\nwait 1.3\nshow\nwait 3" + Roll + "\nwait 6\nshow\nclick objAuto\nwait 2\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("diceNum label=\"12\"", shows[0]);
		Assert.Contains("doubleDlg", shows[0]);
		// The regex fixes every payload byte except the one after the FF run, which may be
		// anything from 40 to FF. The held roll therefore passes for any value in that range,
		// while the autoplayed roll sends zero in that place.
		Assert.Matches(@"recv CG_ROLL_DICE_REQ \(1083\), 23 bytes: (00-){9}FF-FF-FF-FF-[4-9A-F][0-9A-F]-00-00-00", server);
		Assert.Contains("roundLabel label=\"2\"", shows[1]);
		Assert.Contains("nameLabel label=\"Guest1001\"\n    assetLabel label=\"Assets  210万\"\n    goldLabel label=\"210P\"", shows[1]);
		Assert.Contains("recv CG_SetAutoPlayReq (1537)", server);
		// This roll comes from autoplay, not from a press: the dice button is gone from the last
		// show.
		Assert.Contains("recv CG_ROLL_DICE_REQ (1083), 23 bytes: 00-00-00-00-00-00-00-00-00-FF-FF-FF-FF-00-00-00-00", server);
		Assert.Contains("nameLabel label=\"Guest1001\"", shows[2]);
		Assert.DoesNotContain("rollDiceButton", shows[2]);
	}

	[Fact]
	public void AHandCardOccupiesTheEmptyZone()
	{
		// The first show catches the occupy card deck before handCard1 is tapped. The second,
		// eight seconds later, shows the zone owned and the hand redealt.
		var (player, server) = Play.Run("occupy.txt", ToFirstTurn + Roll + "\nwait 4\nshow\nclick handCard1\nwait 8\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("title label=\"Choose a general to occupy this zone\"", shows[0]);
		Assert.Contains("recv CG_OCCUPY_ZONE_REQ (1177), 14 bytes: 07-00-00-00-02-00-00-00", server);
		Assert.Contains("zone07\n      nameOccupyObj\n      sprColor sprite=zone_color_1", shows[1]);
		Assert.Contains("nameLabel label=\"Guest1001\"\n    assetLabel label=\"Assets  200万\"\n    goldLabel label=\"194P\"", shows[1]);
		// The hand is cut from its Card_decks root up to the next LeftTop root, so card names
		// elsewhere in the dump cannot satisfy the checks. If either marker is absent, IndexOf
		// returns -1 and Substring throws, failing the test.
		string hand = shows[1].Substring(shows[1].IndexOf("Card_decks(Clone)"));
		hand = hand.Substring(0, hand.IndexOf("\nLeftTop"));
		foreach (int card in new[] { 3, 4, 5, 6 })
			Assert.Contains($"lbNames label=\"Soldier {card}\"", hand);
		// Soldier 2 was played from slot 1, so it must be gone. Soldiers 3 to 6 remain after a
		// refill.
		Assert.DoesNotContain("Soldier 2", hand);
	}

	[Fact]
	public void TheZoneOfferedAloneIsTakenWithTheOccupyButton()
	{
		var (player, server) = Play.Run("occupy_only.txt", ToFirstTurn + Roll + "\nwait 4\nshow\nclick btnOccupy\nwait 3\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		// InOrder checks that these fragments appear in this order within the dump, tying the city
		// name and the 7P price to the occupy-only panel.
		Play.InOrder(shows[0], "CardDecks_occupy(Clone)", "lbCity label=\"Chenliu\"", "objOccupyOnlyZone\n      lbMoneyOnlyZone label=\"7P\"\n      btnOccupy\n      btnPass");
		Assert.Contains("recv CG_OCCUPY_ONLY_ZONE_REQ (1176)", server);
		Assert.DoesNotContain("CardDecks_occupy", shows[1]);
		Assert.Contains("zone07\n      nameOccupyObj\n      sprColor sprite=zone_color_1", shows[1]);
		Assert.Contains("goldLabel label=\"193P\"", shows[1]);
	}

	/// <summary>
	/// Roll, occupy with the first hand card and wait, so the next roll in a test is the player's
	/// turn in round 2.
	/// </summary>
	internal const string ToRound2 = ToFirstTurn + Roll + "\nwait 4\nclick handCard1\nwait 9";

	[Fact]
	public void LandingOnTheRivalsZonePaysItsToll()
	{
		// The server side follows toll.txt. The one show comes six seconds after the round-2 roll
		// lands.
		var (player, server) = Play.Run("toll.txt", ToRound2 + Roll + "\nwait 6\nshow", Play.ReturningPhone);
		string shown = Play.Shows(player).Last();
		Assert.Contains("send GC_CHANGE_MONEY_NOTI (1048), 19 bytes: int:1 int:1910000 int:60000 bool:true", server);
		Assert.Contains("nameLabel label=\"Guest1001\"\n    assetLabel label=\"Assets  197万\"\n    goldLabel label=\"191P\"", shown);
		Assert.Contains("bgRank sprite=rank_r\n    frame sprite=\n    photo sprite=22000100_s\n    sprLordGrade sprite=lord_lv_a\n    rank sprite=rank_na_02", shown);
		Assert.Contains("BattleChoice_popup(Clone)", shown);
		// the Rival's zone shows its toll on the board
		Assert.Matches("zone11\n(      .*\n)*      priceObj label=\"3P\"", shown);
	}

	[Fact]
	public void FightingForTheZoneBattlesWithAHandCard()
	{
		// occupyButton accepts the fight offered by the battle choice popup. handCard1 then picks
		// the attacking general, and the show catches the battle scene.
		var (player, server) = Play.Run("battle.txt", ToRound2 + Roll + "\nwait 6\nshow\nclick occupyButton\nwait 3\nclick handCard1\nwait 4\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		// The price line must follow the question, in the same popup.
		Play.InOrder(shows[0], "descLabel label=\"Fight for Chengdu?\"", "remainLabel label=\"179万 left after buying\"");
		Assert.Contains("[AudioSource] Channel (audioClip) plays audioClip", player);
		Assert.Contains("recv CG_BUY_ZONEBATTLE_REQ (1150), 7 bytes: 01", server);
		Assert.Contains("recv CG_START_BATTLE_REQ (1122), 14 bytes: 0B-00-00-00-04-00-00-00", server);
		Assert.Contains("goBattle", shows[1]);
		Assert.Contains("attName label=\"Guest1001\"", shows[1]);
		Assert.Contains("defName label=\"Rival\"", shows[1]);
		Assert.DoesNotContain("BattleChoice_popup", shows[1]);
	}

}

/// <summary>
/// Battle, sudden attack, tribe, build-up, card swap and start-zone tests, all reusing the
/// GameTests stage constants.
/// </summary>
public class GameBattleTests
{
	[Fact]
	public void TheRivalsAttackIsMetWithADefenceCardAndHeld()
	{
		// The rival attacks Chenliu after the player occupies it. Four shows follow the report,
		// the defence deck, the battle and the board afterwards.
		var (player, server) = Play.Run("defence.txt", GameTests.ToFirstTurn + GameTests.Roll + "\nwait 4\nclick handCard1\nwait 1\nshow\nwait 5\nshow\nclick handCard1\nwait 3\nshow\nwait 5\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("Report_window(Clone)\n    descLabel label=\"[000000]Rival[-] attacks Chenliu!\"", shows[0]);
		Assert.Contains("CardDecks_defense(Clone)\n    lbCityName label=\"Chenliu\"", shows[1]);
		Assert.Contains("title label=\"Choose a general to defend this zone\"", shows[1]);
		Assert.Contains("recv CG_START_BATTLE_DEFENSE_REQ (1187), 10 bytes: 04-00-00-00", server);
		Assert.Contains("goBattle", shows[2]);
		Assert.Contains("lbTip label=\"Your defence held: the zone is still yours.\"", shows[2]);
		// By the last show the battle has closed and zone07 still carries the player's colour,
		// zone_color_1.
		Assert.DoesNotContain("goBattle", shows[3]);
		Assert.Contains("zone07\n      nameOccupyObj\n      sprColor sprite=zone_color_1", shows[3]);
	}

	[Fact]
	public void ASuddenAttackTakesTheZoneTappedWithCardsWeighedByItsRace()
	{
		// Tapping zone11 picks the target in the ZoneSelector. handCard2 then picks the attacker,
		// and ten seconds pass before the board is shown.
		var (player, server) = Play.Run("sudden.txt", GameTests.ToRound2 + GameTests.Roll + "\nwait 4\nshow\ntap zone11\nwait 3\nshow\nclick handCard2\nwait 10\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("ZoneSelector(Clone)\n    descLabel label=\"Choose an enemy zone to attack by surprise\"\n    titleLabel label=\"Sudden attack\"", shows[0]);
		Assert.Contains("recv CG_SELECT_SUDDENATTACK_REQ (1183), 10 bytes: 0B-00-00-00", server);
		Assert.Contains("title label=\"Choose a general for the sudden attack\"", shows[1]);
		// on the Oh zone a Choc card (st 9, hp 12) fights at 80%, an Oh card (st 8, hp 11) at 120%
		Assert.Contains("lbNames label=\"Soldier 4\"\n          lbAtt label=\"7\"\n          lbDef label=\"10\"", shows[1]);
		// The labels match the rates rounded to the nearest whole number: 9×0.8=7.2 gives 7,
		// 12×0.8=9.6 gives 10, 8×1.2=9.6 gives 10 and 11×1.2=13.2 gives 13.
		Assert.Contains("lbNames label=\"Soldier 3\"\n          lbAtt label=\"10\"\n          lbDef label=\"13\"", shows[1]);
		Assert.Contains("recv CG_START_SUDDENATTACK_REQ (1189), 10 bytes: 03-00-00-00", server);
		Assert.DoesNotContain("goBattle", shows[2]);
		Assert.Contains("zone11\n      nameOccupyObj\n      sprColor sprite=zone_color_1", shows[2]);
	}

	[Fact]
	public void ATribeZoneIsFoughtForAndTaken()
	{
		// The first show follows the occupy button, while the tribe's zone card deck is open.
		// handCard3 then starts the battle.
		var (player, server) = Play.Run("tribe.txt", GameTests.ToFirstTurn + GameTests.Roll + "\nwait 6\nclick occupyButton\nwait 3\nshow\nclick handCard3\nwait 4\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("Tribe(Clone)", shows[0]);
		Assert.Contains("tribe_troops_rb(Clone)\n    zone08", shows[0]);
		Play.InOrder(shows[0], "CardDecks_zone(Clone)", "lbNames label=\"Soldier 16\"", "lbZoneName label=\"Nanman\"", "lbPlayerName label=\"Nanman tribe\"", "goldLabel label=\"196P\"");
		Assert.Contains("recv CG_START_BATTLE_REQ (1122), 14 bytes: 07-00-00-00-04-00-00-00", server);
		Play.InOrder(shows[1], "attName label=\"Guest1001\"", "defName label=\"Nanman tribe\"", "Zone_occupy(Clone)");
		// Either tip is accepted, since the check is a regex alternation.
		Assert.Matches("lbTip label=\"(The tribe is subdued|The chieftain yields)", shows[1]);
		Assert.Contains("nameLabel label=\"Guest1001\"\n    assetLabel label=\"Assets  210万\"\n    goldLabel label=\"203P\"", shows[1]);
	}

	[Fact]
	public void AnOwnedZoneIsBuiltUpByTheChosenSteps()
	{
		// level3 selects the build-up steps: the required amount drops from 35万 to 14万 between the
		// first two shows, before btnComplete sends the request.
		var (player, server) = Play.Run("zone_levelup.txt", GameTests.ToRound2 + GameTests.Roll + "\nwait 4" + GameTests.Roll + "\nwait 5\nshow\nclick level3\nwait 0.3\nshow\nclick btnComplete\nwait 3\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("cityName label=\"Chenliu\"", shows[0]);
		Assert.Contains("necessaryAmt label=\"35万\"", shows[0]);
		Assert.Contains("necessaryAmt label=\"14万\"", shows[1]);
		Assert.Contains("recv CG_LEVUP_ZONE_REQ (1147), 15 bytes: 00-07-00-00-00-01-00-00-00", server);
		Assert.DoesNotContain("Upgrade_popup", shows[2]);
		Assert.Contains("nameLabel label=\"Guest1001\"\n    assetLabel label=\"Assets  210万\"\n    goldLabel label=\"190P\"", shows[2]);
	}

	[Fact]
	public void TheBackKeyLeavesTheTutorialsBuildUpWithoutAnExitButtonOpen()
	{
		// With Escape as the only input after the window opens, no build-up request may reach the
		// server, and the window still names Chenliu.
		var (player, server) = Play.Run("levelup_tutorial.txt", GameTests.ToRound2 + GameTests.Roll + "\nwait 4" + GameTests.Roll + "\nwait 5\nkey Escape\nwait 1\nshow", Play.ReturningPhone);
		Assert.DoesNotContain("recv CG_LEVUP_ZONE_REQ", server);
		Assert.Contains("cityName label=\"Chenliu\"", Play.Shows(player)[0]);
	}

	[Fact]
	public void TheZonesCardIsSwappedForAHandCard()
	{
		// handCard1 is put on zone07, and Soldier 2 comes back to the hand in its place.
		var (player, server) = Play.Run("swap.txt", GameTests.ToRound2 + GameTests.Roll + "\nwait 4" + GameTests.Roll + "\nwait 5\nshow\nclick handCard1\nwait 4\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("CardDecks_zone(Clone)\n    objCardDock\n      cardPoolablePrefab(Clone)\n        lbNames label=\"Soldier 2\"", shows[0]);
		Assert.Contains("title label=\"Choose a general to put on this zone\"", shows[0]);
		Assert.Contains("recv CG_CHANGE_CARD_REQ (1085), 14 bytes: 07-00-00-00-04-00-00-00", server);
		Assert.DoesNotContain("CardDecks_zone", shows[1]);
		// The hand is cut from Card_decks to the end of the dump, so the zone deck's own Soldier 2
		// cannot satisfy the check after the deck closes.
		string hand = shows[1].Substring(shows[1].IndexOf("Card_decks(Clone)"));
		Assert.Contains("lbNames label=\"Soldier 2\"", hand);
		Assert.DoesNotContain("Soldier 4", hand);
	}

	[Fact]
	public void TheStartZoneLevelsUpTheZoneTapped()
	{
		// Tapping zone07 in the selector picks the player's own zone to level up. Zone07 is
		// checked in the first show for its highlight.
		var (player, server) = Play.Run("start_levelup.txt", GameTests.ToRound2 + GameTests.Roll + "\nwait 4" + GameTests.Roll + "\nwait 5\nshow\ntap zone07\nwait 3\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("ZoneSelector(Clone)\n    descLabel label=\"Choose one of your zones to build up\"\n    titleLabel label=\"Level up\"", shows[0]);
		Assert.Contains("sprRace sprite=nation_wei\n      objRegion\n      objHighLight", shows[0]);
		Assert.Contains("recv CG_LEVUP_START_REQ (1175), 10 bytes: 07-00-00-00", server);
		// The selector is matched together with its description line, so only the open dialog
		// counts.
		Assert.DoesNotContain("ZoneSelector(Clone)\n    descLabel", shows[1]);
		Assert.Contains("nameLabel label=\"Guest1001\"\n    assetLabel label=\"Assets  210万\"\n    goldLabel label=\"190P\"", shows[1]);
	}

}

public class GameZoneEventTests
{
	[Fact]
	public void TheRestZoneOffersOnlyTheChoicesThePlayerCanTake()
	{
		// btnSelect3 is clicked first and btnSelect1 half a second later. Only the second click
		// should reach the server.
		var (player, server) = Play.Run("rest.txt", GameTests.ToFirstTurn + GameTests.Roll + "\nwait 4\nshow\nclick btnSelect3\nwait 0.5\nclick btnSelect1\nwait 2\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("RestZoneChoice_popup(Clone)\n    btnSelect1\n    btnSelect2\n    btnSelect3", shows[0]);
		// The click on btnSelect3 must send nothing, which is how the test shows that choice was
		// not on offer.
		Assert.DoesNotContain("recv CG_SELECT_RESTZONE_REQ (1182), 10 bytes: 02-00-00-00", server);
		Assert.Contains("recv CG_SELECT_RESTZONE_REQ (1182), 10 bytes: 00-00-00-00", server);
		Assert.DoesNotContain("RestZoneChoice_popup", shows[1]);
		Assert.Contains("RestZoneEffects(Clone)\n        bumperyear", shows[1]);
	}

	[Fact]
	public void TheTollFreeEquipmentSpellIsUsedOnYes()
	{
		// btnYes answers the toll-free prompt. The panel afterwards shows no money taken.
		var (player, server) = Play.Run("equip.txt", GameTests.ToRound2 + GameTests.Roll + "\nwait 4\nshow\nclick btnYes\nwait 2\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("titleLabel label=\"Toll-free\"", shows[0]);
		Assert.Contains("equipSpellName label=\"Toll-free Pass\"", shows[0]);
		Assert.Contains("recv CG_USE_EQUIP_TOLLFREE_REQ (1100), 7 bytes: 01", server);
		Assert.DoesNotContain("equipSpellBhv", shows[1]);
		Assert.DoesNotContain("Toll-free Pass", shows[1]);
		Assert.Contains("nameLabel label=\"Guest1001\"\n    assetLabel label=\"Assets  200万\"\n    goldLabel label=\"194P\"", shows[1]);
	}

	[Fact]
	public void TheSpellShieldBlocksTheRivalsSpellOnYes()
	{
		// The player occupies with handCard1, the rival casts Plague, and the shield prompt is
		// shown eight seconds later before btnYes.
		var (player, server) = Play.Run("equip_defence.txt", GameTests.ToFirstTurn + GameTests.Roll + "\nwait 4\nclick handCard1\nwait 8\nshow\nclick btnYes\nwait 2\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("titleLabel label=\"Spell Shield\"\n      descLabel label=\"Block the Plague cast on Chenliu?\"", shows[0]);
		Assert.Contains("equipSpellName label=\"Spell Shield\"", shows[0]);
		// defender 1, use
		Assert.Contains("recv CG_USE_EQUIP_DEFENSE_REQ (1103), 11 bytes: 01-00-00-00-01", server);
		Assert.DoesNotContain("equipSpellBhv", shows[1]);
		Assert.DoesNotContain("Spell Shield", shows[1]);
		Assert.Contains("eff_spelldefense(Clone)", shows[1]);
	}

	[Fact]
	public void TheEscapePassLeavesTheRestZoneOnYes()
	{
		// btnSelect1 is the first rest-zone choice. The Escape Pass prompt follows five seconds
		// later.
		var (player, server) = Play.Run("equip_rest.txt", GameTests.ToFirstTurn + GameTests.Roll + "\nwait 4\nclick btnSelect1\nwait 5\nshow\nclick btnYes\nwait 2\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("titleLabel label=\"Escape\"\n      descLabel label=\"Use it and leave the rest zone now?\"", shows[0]);
		Assert.Contains("equipSpellName label=\"Escape Pass\"", shows[0]);
		// While the prompt is open the dice button is hidden. It returns once the pass is used.
		Assert.DoesNotContain("rollDiceButton", shows[0]);
		Assert.Contains("recv CG_USE_EQUIP_RESTZONE_REQ (1106), 7 bytes: 01", server);
		Assert.DoesNotContain("equipSpellBhv", shows[1]);
		Assert.DoesNotContain("Escape Pass", shows[1]);
		Assert.Contains("eff_exitrestzone(Clone)", shows[1]);
		Assert.Contains("rollDiceButton", shows[1]);
	}

	[Fact]
	public void ThePortalTakesThePlayerToTheZoneHeTaps()
	{
		// zone14 is tapped first and zone16 half a second later. Only the second tap may produce a
		// portal request.
		var (player, server) = Play.Run("portal.txt", GameTests.ToFirstTurn + GameTests.Roll + "\nwait 4\nshow\ntap zone14\nwait 0.5\ntap zone16\nwait 3\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("ZoneSelector(Clone)\n    descLabel label=\"Choose the zone the portal leads to\"\n    titleLabel label=\"Portal\"", shows[0]);
		// The payload is a little-endian int: 0E is 14 and 10 is 16, the two tapped zones.
		Assert.DoesNotContain("recv CG_USE_PORTAL_REQ (1109), 10 bytes: 0E-00-00-00", server);
		Assert.Contains("recv CG_USE_PORTAL_REQ (1109), 10 bytes: 10-00-00-00", server);
		Assert.DoesNotContain("ZoneSelector(Clone)\n    descLabel", shows[1]);
	}

}

public class GameSpellTests
{
	[Fact]
	public void ASpellDrawnOnTheSpellZoneStrikesTheZoneTapped()
	{
		// The shows follow, in order: the drawn spell, the target selector, the board after zone11
		// is struck, then the zone info windows of zone11, zone07 and zone12. Each window is
		// opened by pressing ZoneInfoSelector after a tap.
		var (player, server) = Play.Run("spell.txt", GameTests.ToRound2 + GameTests.Roll + "\nwait 3\nshow\nwait 4\nshow\ntap zone11\nwait 2\nshow"
			+ "\ntap zone11\npress ZoneInfoSelector\nwait 0.3\nshow\nwait 2.5\ntap zone07\npress ZoneInfoSelector\nwait 0.3\nshow\nwait 2.5\ntap zone12\npress ZoneInfoSelector\nwait 0.3\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("nameLabel label=\"Plague\"", shows[0]);
		Assert.DoesNotContain("Spell_Open(Clone)", shows[1]);
		Assert.Contains("ZoneSelector(Clone)\n    descLabel label=\"Choose an enemy zone to strike\"\n    titleLabel label=\"Plague\"", shows[1]);
		// sender, spellid 310, targetchar 2 (the zone's owner), targetzone 11, targetzone2 -1, targetcard 999
		Assert.Contains("recv CG_USE_SPELL_REQ (1097), 26 bytes: 36-01-00-00-02-00-00-00-0B-00-00-00-FF-FF-FF-FF-E7-03-00-00", server);
		Assert.Contains("eff_plague_buff(Clone)", shows[2]);
		// the board's toll of 3万 is halved too (1万5千: 1P in the board's short form)
		Assert.Matches("zone11\n(      .*\n)*      priceObj label=\"3P\"", shows[1]);
		// The same zone's toll label before the strike (shows[1]) and after it (shows[2]).
		Assert.Matches("zone11\n(      .*\n)*      priceObj label=\"1P\"", shows[2]);
		Assert.DoesNotContain("ZoneSelector(Clone)\n    descLabel", shows[2]);
		// under the plague the zone's toll is half its 3万
		Play.InOrder(shows[3], "lbZoneName label=\"Chengdu\"", "lbPriceValue label=\"1万5千\"", "lbBuff label=\"[DA4040]Toll 50%[-]\"");
		// his own zone's window has no price to buy; an empty zone's, opened after it, shows its construct price again
		Assert.Contains("lbZoneName label=\"Chenliu\"", shows[4]);
		// shows[4] is the player's own Chenliu window, which has no buy price. shows[5], for the
		// empty Hanzhong, has one.
		Assert.DoesNotContain("lbPriceBuy", shows[4]);
		Play.InOrder(shows[5], "zoneInfoWindow\n    info\n      lbZoneName label=\"Hanzhong\"", "lbPriceBuy label=\"7万\"");
	}

	[Fact]
	public void ADrawnEquipmentSpellReplacesTheOneHeldOnGet()
	{
		// btnGet takes the drawn Spell Shield in place of the held Toll-free Pass.
		var (player, server) = Play.Run("spell_replace.txt", GameTests.ToRound2 + GameTests.Roll + "\nwait 4\nshow\nclick btnGet\nwait 2\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("Spell_Open(Clone)", shows[0]);
		Assert.Contains("nameLabel label=\"Spell Shield\"", shows[0]);
		Assert.Contains("objSpellReplace\n      btnGet\n      btnPass", shows[0]);
		Assert.Contains("equipSpellName label=\"Toll-free Pass\"", shows[0]);
		// spellid 406, change
		Assert.Contains("recv CG_CHANGE_SPELL_REQ (1172), 11 bytes: 96-01-00-00-01", server);
		// The only request for this spell must be the one ending in 01. A request ending in 00
		// must not be sent.
		Assert.DoesNotContain("recv CG_CHANGE_SPELL_REQ (1172), 11 bytes: 96-01-00-00-00", server);
		Assert.DoesNotContain("Spell_Open(Clone)", shows[1]);
		Assert.Contains("equipSpellName label=\"Spell Shield\"", shows[1]);
		Assert.DoesNotContain("Toll-free Pass", shows[1]);
	}

	[Fact]
	public void ASpellOnAPlayerIsCastOnTheRivalTapped()
	{
		// btn_chr picks the rival in the player-target dialog. The spell opens its target dialog
		// directly, without Spell_Open.
		var (player, server) = Play.Run("spell_player.txt", GameTests.ToRound2 + GameTests.Roll + "\nwait 7\nshow\nclick btn_chr\nwait 2\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.DoesNotContain("Spell_Open(Clone)", shows[0]);
		Assert.Contains("SpellUserSelectDlg(Clone)\n    titleLabel label=\"Beauty\"\n    descLabel label=\"Choose a rival to charm\"", shows[0]);
		Assert.Contains("choice\n      btn_chr", shows[0]);
		// sender, spellid 301, targetchar 2, targetzone -1, targetzone2 -1, targetcard 999
		Assert.Contains("recv CG_USE_SPELL_REQ (1097), 26 bytes: 2D-01-00-00-02-00-00-00-FF-FF-FF-FF-FF-FF-FF-FF-E7-03-00-00", server);
		Assert.DoesNotContain("SpellUserSelectDlg", shows[1]);
		Assert.DoesNotContain("btn_chr", shows[1]);
	}

	[Fact]
	public void ASpellOnAZoneAndACardSwapsTheZonesGeneralForTheCardTapped()
	{
		// Tapping zone07 picks the player's own zone, and handCard1 picks the general to put on
		// it. Three shows capture each step.
		var (player, server) = Play.Run("spell_card.txt", GameTests.ToRound2 + GameTests.Roll + "\nwait 7\nshow\ntap zone07\nwait 1\nshow\nclick handCard1\nwait 4\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("CardChangeSelector(Clone)\n    descLabel label=\"Choose one of your zones\"\n    titleLabel label=\"Exchange\"", shows[0]);
		Assert.Contains("CardChangeSelector(Clone)\n    descLabel label=\"Choose the general to put on it\"", shows[1]);
		Assert.Contains("CardDecks_zone(Clone)\n    objCardDock\n      cardPoolablePrefab(Clone)\n        lbNames label=\"Soldier 2\"", shows[1]);
		// sender, spellid 320, targetchar 1 (the zone's owner), targetzone 7, targetzone2 -1, targetcard 4
		Assert.Contains("recv CG_USE_SPELL_REQ (1097), 26 bytes: 40-01-00-00-01-00-00-00-07-00-00-00-FF-FF-FF-FF-04-00-00-00", server);
		Assert.DoesNotContain("CardChangeSelector(Clone)\n    descLabel", shows[2]);
		// The hand is cut from Card_decks onward, so the zone deck shown earlier cannot match.
		string hand = shows[2].Substring(shows[2].IndexOf("Card_decks(Clone)"));
		Assert.Contains("lbNames label=\"Soldier 2\"", hand);
		Assert.DoesNotContain("Soldier 4", hand);
	}

	// ---- rules

}

/// <summary>
/// GameRuleTests sets static state, Resources.Root and Localization.language. Putting the class in
/// the Play.Statics collection keeps xUnit from running it alongside other classes in that
/// collection.
/// </summary>
[Collection(Play.Statics)]
public class GameRuleTests
{
	/// <summary>
	/// Builds a ZoneInfo for board position zoneId from the table row infoId. The row gives its
	/// type, race and level-up flag, then its level values. Root is set and the table initialised
	/// on every call, so each test can use it alone.
	/// </summary>
	static ZoneInfo Zone(int zoneId, int infoId)
	{
		UnityEngine.Resources.Root = Path.Combine(Play.Root, "src", "Resources");
		ZoneInfoTable.Init();
		ZoneBasicInfo basic = ZoneInfoTable.Get(infoId);
		var zone = new ZoneInfo(zoneId, (enZoneMainType)basic.type, (enRaceType)basic.racetype, basic.canLevelup);
		zone.SetZoneValues(basic.valueInfos);
		return zone;
	}

	[Fact]
	public void TollIsTheZonesLevelValueByItsRateWaivedWhenTollFreeAndCapped()
	{
		// Zone(11, 12) uses row 12 for zone 11. Its construct price is 60000 and its toll at the
		// starting rate is 30000.
		ZoneInfo zone = Zone(11, 12);
		Assert.Equal(60000, zone.ConstructMoney());
		Assert.Equal(30000, zone.TollMoney(null));
		Assert.Equal(30000, zone.TollWinMoney(null));
		// The rate reads as a percent: 30000 at 250 gives 30000×250/100 = 75000.
		zone.mTollRate = 250;
		Assert.Equal(75000, zone.TollMoney(null));
		// At this rate the toll would be 30000×1000000/100 = 300000000. The capped result is
		// 99990000.
		zone.mTollRate = 1000000;
		Assert.Equal(99990000, zone.TollMoney(null));
		zone.mTollFree = true;
		Assert.Equal(0, zone.TollMoney(null));
		Assert.Equal(0, zone.TollWinMoney(null));
		// Row 1, placed at zone 0, has no toll.
		Assert.Equal(0, Zone(0, 1).TollMoney(null));
	}

	[Fact]
	public void PanelMoneyReadsInMillionsInEnglishAndInTenThousandsOtherwise()
	{
		// DisplayMoneyPlayerInfo is read under two languages. The saved language is restored in
		// finally, so a failed assertion does not leave the static changed for later tests.
		UnityEngine.Resources.Root = Path.Combine(Play.Root, "src", "Resources");
		string language = Localization.language;
		try
		{
			Localization.language = "English";
			// In English, 2100000 reads as 2.1M and 5000 as 5K. Amounts under a thousand are left
			// as digits.
			Assert.Equal("2.1M", Util.DisplayMoneyPlayerInfo(2100000));
			Assert.Equal("5K", Util.DisplayMoneyPlayerInfo(5000));
			Assert.Equal("500", Util.DisplayMoneyPlayerInfo(500));
			Localization.language = "Korean";
			// Otherwise the units are 만 (10000) and 천 (1000): 2100000 is 210만 and 5000 is 5천.
			Assert.Equal("210만", Util.DisplayMoneyPlayerInfo(2100000));
			Assert.Equal("5천", Util.DisplayMoneyPlayerInfo(5000));
			Assert.Equal("500", Util.DisplayMoneyPlayerInfo(500));
		}
		finally
		{
			Localization.language = language;
		}
	}

	[Fact]
	public void AZoneBuffReadsAsARateGoodFromAHundredPercent()
	{
		UnityEngine.Resources.Root = Path.Combine(Play.Root, "src", "Resources");
		BuffTable.Init();
		// A toll-rate buff of 50 reads as the rate 0.5, not as a flat amount (accumType 0). Being
		// under 100 percent, it is not good.
		BuffStr halved = ZoneAddBuff.BuffDesc(enBuffType.CharIncRateToll, 50);
		Assert.Equal(0, halved.accumType);
		Assert.Equal(0.5f, halved.fval);
		Assert.False(halved.good);
		// At 150, above 100 percent, the same buff counts as good.
		Assert.True(ZoneAddBuff.BuffDesc(enBuffType.CharIncRateToll, 150).good);
	}
}
