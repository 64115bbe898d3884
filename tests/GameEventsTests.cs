using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class GameEventsTests
{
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
}
