using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

public class GameEventsTests
{
	// from the lobby to the local player's first roll of a 2-player game (jobsE's e1_board.txt: GameTests' ToFirstTurn, then the dice held)
	const string ToGame = Play.ToLobby + "\nclick btnMatch\nwait 3.5\nclick btnLeagueLord\nclick btnUnification\nclick mode2P/playModes\nclick btnGameStart\nwait 9";
	const string Roll = "\npress rollDiceButton\nwait 0.5\nrelease rollDiceButton";
	const string FirstRoll = ToGame + "\nclick card1\nwait 5" + Roll;
	// E4's occupation of zone 7 played out, round 2's dice up, rolled
	const string SecondRoll = FirstRoll + "\nwait 4\nclick handCard1\nwait 8" + Roll;

	// Each `show`, as the player printed it
	static List<string> Shows(string player) =>
		Regex.Split(player, @"^\[DOTween\]\n", RegexOptions.Multiline).Skip(1).ToList();

	[Fact]
	public void F3_AGameFinishedWhileAwayShowsItsResultInTheLobbyUntilClosed()
	{
		var (player, server) = Play.Run("f3_last_play.txt", Play.ToLobby + "\nshow\nclick btnExit\nwait 0.3\nshow", Play.ReturningPhone);
		var shows = Shows(player);
		Assert.Equal(2, shows.Count);
		Login.InOrder(shows[0], "HUD\n  last_play_popup(Clone)\n", "sprResult sprite=result_win", "lbRp label=\"1,250\"", "lbMoney label=\"30,000\"",
			"lbRoyalSeal label=\"X2\"", "sprRoyalSeal sprite=letter_royalseal");
		Assert.DoesNotContain("last_play_popup", shows[1]);
		Assert.Contains("[Tapjoy] TrackEvent Economy-Get/GetRoyalSeal LastGameResult", player);
		Assert.Contains("send GC_DISCONNECTED_GAME_RESULT_NOTI", server);
	}

	[Fact]
	public void E21_TheLobbyGuidanceLocksTheMatchLeadsToTheDeckAndCanBeSkipped()
	{
		var (player, server) = Play.Run("e21_lobby_guidance.txt", Play.ToLobby + "\nshow\nclick objDlg\nwait 1.2\nshow\nclick confirmRedPopup/applyBtn\nwait 0.5\nshow",
			Play.ReturningPhone);
		var shows = Shows(player);
		Assert.Equal(3, shows.Count);
		Assert.Contains("btnMatch\n      objGlowLock\n", shows[0]);
		Assert.DoesNotContain("objGlow\n", shows[0]);
		Assert.Contains("tutorialLabel label=\"Well fought, my lord! Your cards make your army: let us look at your deck.\"", shows[0]);
		Assert.Contains("btnDeck\n      objGlow\n", shows[1]);
		Assert.Contains("btnMatch\n      objGlowLock\n", shows[1]);
		Login.InOrder(shows[1], "tutorialLabel label=\"If you know the way already, you may leave the guidance here.\"",
			"confirmRedPopup\n    descLabel label=\"Skip the tutorial?\"", "lbApply label=\"Yes\"", "lbCancel label=\"No\"");
		Assert.DoesNotContain("objGlow", shows[2]);
		Assert.DoesNotContain("objDlg", shows[2]);
		Assert.DoesNotContain("confirmRedPopup", shows[2]);
		Login.InOrder(player, "TrackEvent NewUserFunnel2/05_tutorial_deck", "TrackEvent NewUserFunnel2/06_tutorial_deck_focus");
		Login.InOrder(server, "recv CG_SkipTutorialReq", "send GC_SKIP_TUTORIAL_RES");
		Assert.DoesNotContain("Exception", player);
	}

	[Fact]
	public void E13_TheAltarAsksForAWindAndTheChosenWindBlows()
	{
		var (player, server) = Play.Run("e13_altar.txt", FirstRoll + "\nwait 3\nshow\nclick btnNorthWest\nwait 1\nshow", Play.ReturningPhone);
		var shows = Shows(player);
		Login.InOrder(shows[0], "AltarChoice_popup(Clone)", "lbSouthEast label=\"South-east wind\"", "lbNorthWest label=\"North-west wind\"", "objCurrentSouthEast");
		Assert.DoesNotContain("windNorthWest", shows[0]);
		Assert.Contains("recv CG_SelectAltarReq (1318), 8 bytes: 02-00", server);
		Assert.DoesNotContain("AltarChoice_popup", shows[1]);
		Assert.Contains("windNorthWest", shows[1]);
		Assert.DoesNotContain("windSouthEast", shows[1]);
	}

	[Fact]
	public void E16_AMonopolyIsAnnouncedAndTheOwnerStops()
	{
		var (player, server) = Play.Run("e16_gostop.txt", SecondRoll + "\nwait 4\nclick handCard1\nwait 1\nshow\nclick stopButton\nwait 1\nshow", Play.ReturningPhone);
		var shows = Shows(player);
		Assert.Contains("monopolyWei", shows[0]);
		Assert.Contains("msg label=\"[000000]Guest1001[-] holds all of Wei: a monopoly!\"", shows[0]);
		Login.InOrder(shows[0], "GoStop_Popup(Clone)", "lbLastReward label=\"Reward x5\"", "lbCurrentReward label=\"Reward x1\"", "lbGo label=\"Go on\"", "lbStop label=\"Stop and win\"");
		Assert.Contains("recv CG_GoStopGameReq (1307), 7 bytes: 00", server);
		Assert.DoesNotContain("GoStop_Popup", shows[1]);
		Assert.Contains("msg label=\"[000000]Guest1001[-] stops and takes the win.\"", shows[1]);
	}

	[Fact]
	public async Task E15_ALordShortOfMoneySellsZonesOrGoesBankruptAndIsPunishedOrForgiven()
	{
		var sell = Task.Run(() => Play.Run("e15_sell_zones.txt", SecondRoll + "\nwait 4\nshow\nclick btnAuto\nwait 0.3\nshow\nclick btnComplete\nwait 1\nshow", Play.ReturningPhone));
		var punish = Task.Run(() => Play.Run("e15_forgive.txt", SecondRoll + "\nwait 7\nshow\nclick killButton\nwait 2\nshow", Play.ReturningPhone));
		var forgiven = Task.Run(() => Play.Run("e15_forgiven.txt", SecondRoll + "\nwait 4\nclick btnBankrupt\nwait 1.5\nshow\nclick btnDeny\nwait 1.5\nshow", Play.ReturningPhone));

		var (player, server) = await sell;
		var shows = Shows(player);
		Login.InOrder(shows[0], "HandOverSelector(Clone)", "titleLabel label=\"Not enough money: sell zones to pay\"", "lackLabel label=\"30K\"", "balanceLabel label=\"0\"", "SellArrow(Clone)");
		Login.InOrder(shows[1], "lackLabel label=\"0\"", "balanceLabel label=\"5K\"");
		Assert.Contains("recv CG_SELL_ZONE_REQ (1184), 18 bytes: 02-00-00-00-01-00-00-00-07-00-00-00", server);
		Assert.DoesNotContain("HandOverSelector", shows[2]);
		Assert.Contains("zone07\n      nameObj\n      nameOccupyObj\n      sprColor sprite=zone_color_0", shows[2]);

		(player, server) = await punish;
		shows = Shows(player);
		Login.InOrder(shows[0], "Forgive_Popup(Clone)", "descLabel label=\"[000000]Rival[-] cannot pay. Punish or let go?\"", "killBtnLabel label=\"Punish\"", "killMoneyLabel label=\"2000K\"", "forgiveBtnLabel label=\"Let go\"");
		Assert.Contains("recv CG_FORGIVE_BANKRUPT_REQ (1153), 7 bytes: 00", server);
		Assert.DoesNotContain("Forgive_Popup", shows[1]);
		Assert.Contains("lbMsg label=\"[000000]Rival[-] is bankrupt: [000000]Guest1001[-] takes all he had.\"", shows[1]);
		Assert.Contains("lbMsg label=\"[000000]Guest1001[-] punishes [000000]Rival[-].\"", shows[1]);

		(player, server) = await forgiven;
		shows = Shows(player);
		Assert.Contains("recv CG_BANKRUPT_REQ (1171)", server);
		Assert.Contains("ForgiveDenyPopup\n  btnDeny\n  btnBankrupt", shows[0]);
		Assert.Contains("lbMsg label=\"[000000]Rival[-] lets [000000]Guest1001[-] go.\"", shows[0]);
		Assert.Contains("recv CG_FORGIVE_DENY_REQ (1155), 7 bytes: 00", server);
		Assert.DoesNotContain("ForgiveDenyPopup", shows[1]);
	}
}
