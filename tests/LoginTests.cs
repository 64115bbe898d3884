// Start, sign-in, login, lobby entry, localisation, tables, heartbeat, connection loss and account state, played as a person would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Script text shared by the tests that start a phone with no stored state, where Play.Run gets no
/// third argument.
/// </summary>
static class Login
{
	// A fresh phone's taps from the start to the title's start button: storage permission, terms, download notice
	public const string FreshToStart = "wait 3\nclick Agree\nwait 1\nclick Agree\nwait 1\nclick btnOk\nwait 3";
}

public class LoginTests
{
	[Fact]
	public void TheSplashAsksForStorageThenOpensTheTitleAndSchedulesComebackReminders()
	{
		// the patch number comes from the bundle_no.txt beside the server list
		string remote = Directory.CreateTempSubdirectory("remote").FullName;
		// Writing 7 is why the voice bundle is expected from remote/bundles/7 rather than the
		// bundles/1 of a default run.
		File.WriteAllText(Path.Combine(remote, "bundle_no.txt"), "7");
		// There is no server script and no stored state, since the run stops before btnStart. The
		// fourth argument points MainConfig.urlPrefix at the temporary folder through a file URL.
		var (player, _) = Play.Run(null, "wait 3\nshow\nclick Agree\nwait 1\nshow\nclick Agree\nwait 1\nclick btnOk\nwait 1", null, "MainConfig.urlPrefix = file://" + remote + "/");
		// Each part must come after the one before: the logo scene, both comeback reminders, the
		// storage request, then the title with its version, terms and download.
		Play.InOrder(player, "scene 0 \"logo\" loaded",
			"[AndroidLocalNotification] scheduled 1", "Your generals are waiting for you!",
			"[AndroidLocalNotification] scheduled 2", "It's been two days, my lord.",
			"permissionStorageTitle text=\"Storage permission\"", "scene 1 \"title\" loaded", "label=\"Version 1.0.0\"", "UseTermsPopup\n  goFrame",
			"Start Download", "remote/bundles/7/voice served");
	}

	[Fact]
	public void TheTitleTurnsAwayAPhoneOutsideJapanOrTaiwanAndWaitsForANetwork()
	{
		// Storage is already granted, so the title comes first. With the system language set to
		// English, the region check refuses and quits before the terms or the social sign-in.
		var (player, _) = Play.Run(null, "wait 3\nshow\nclick OK\nwait 1", "AndroidPermission.Storage\ti\t1\n", "Application.systemLanguage = English");
		Play.InOrder(player, "scene 1 \"title\" loaded", "msg text=\"This game is not available in your region.\"", "Application.Quit");
		Assert.DoesNotContain("UseTermsPopup\n  goFrame", player);
		Assert.DoesNotContain("[SocialManager] Init", player);

		(player, _) = Play.Run(null, "wait 3.5\nshow", "AndroidPermission.Storage\ti\t1\nROLLDICE_AGREE_TERMS\ti\t1\n", "Application.internetReachability = NotReachable");
		// In this run the terms are agreed as well, so the network check is reached and stops the
		// start with its message.
		Assert.Contains("lbMsg label=\"No network connection. Please check your network and try again.\"", player);
		Assert.DoesNotContain("[SocialManager] Init", player);
	}

	[Fact]
	public void WithoutPlatformSignInAFreshPhoneSignsInAsAGuest()
	{
		// With no stored state, the platform sign-in reports false, so a guest account name is
		// made before the auth request.
		var (player, server) = Play.Run("guest_to_lobby.txt", Login.FreshToStart + "\nclick btnStart\nwait 1.5");
		Play.InOrder(player, "[SocialManager] Init, signed in : False", "AccountName created", "SendServerAuth AccountType 98");
		// CA_ValidateAuthReq: the guest's account name (device id + time), then the guest account type 98
		Assert.Matches(@"recv CA_VALIDATE_AUTH_REQ \(107\), \d+ bytes: (..-)+62-00\n", server);
		Assert.Contains("scene 2 \"main_lobby\" loaded", player);
	}

	[Fact]
	public void TheFirstStartDownloadsTheDataWithProgressThenOffersTheStartButton()
	{
		// The show a tenth of a second after btnOk catches the progress label mid-download; End
		// Download must come before the start button appears.
		var (player, _) = Play.Run(null, "wait 3\nclick Agree\nwait 1\nclick Agree\nwait 1\nshow\nclick btnOk\nwait 0.1\nshow\nwait 3\nshow");
		Play.InOrder(player, "lbMsg label=\"Game data will now be downloaded.\"", "Start Download",
			"progressLabel label=\"Downloading game data (", "/16)\"",
			"remote/bundles/1/voice served", "End Download",
			"npaLogin\n      btnStart");
	}
}

public class LoginServerTests
{
	[Fact]
	public void ATransferCodeSignsTheAccountInThroughTheAuthServer()
	{
		// Six seconds reach the title's buttons on a returning phone. The transfer form then takes
		// a lower-case code and a password before buttonStart.
		var (player, server) = Play.Run("transfer_sign_in.txt",
			"wait 6\nclick btnTransfer\nwait 0.3\nshow\ntype inputTransferCode ab12cd\ntype inputTransferPwd secret\nclick buttonStart\nwait 2\nshow", Play.ReturningPhone);
		Assert.Contains("goTransfer\n    inputTransferCode", player);
		// CA_TransferAuthReq: account name, the code (upper case), the password, the account type
		Play.InOrder(server, "recv CA_CHECK_GUID_REQ", "recv CA_TRANSFER_AUTH_REQ",
			Play.Hex("guest-1001") + "-06-00-" + Play.Hex("AB12CD") + "-06-00-" + Play.Hex("secret") + "-62-00",
			"send AC_VALIDATE_AUTH_RES", "[game] recv CG_CHECK_AUTH_REQ", Play.Hex("passport-transfer-1001"));
		// Each string goes out after its length in two bytes, low byte first: 06-00 for the six
		// characters of AB12CD and of secret. The transfer request takes the place of the validate
		// request, yet the game server still gets the passport the auth server returns.
		Assert.DoesNotContain("recv CA_VALIDATE_AUTH_REQ", server);
		Assert.Contains("lbNickName label=\"Guest1001\"", player);
	}

	[Fact]
	public void TheServerListSendsAnOldVersionToTheStoreAndClosesAServiceWithNoServerOn()
	{
		string remote = Directory.CreateTempSubdirectory("remote").FullName;
		string settings = "MainConfig.urlPrefix = file://" + remote + "/";
		// The list asks for 1.2.0 while the title shows Version 1.0.0, so btnOk on the update
		// message opens the store page and the server script never sees a client.
		File.WriteAllText(Path.Combine(remote, "auth_server_list.xml"),
			"<list version=\"1.2.0\" notice=\"oui_title_server_check\"><white_list/><auth_servers><server ip=\"127.0.0.1\" port=\"1\" state=\"on\" whitelist=\"off\"/></auth_servers></list>");
		var (player, server) = Play.Run("guest_to_lobby.txt", "wait 6\nclick btnStart\nwait 0.5\nshow\nclick btnOk\nwait 0.3", Play.ReturningPhone, settings);
		Assert.Contains("lbMsg label=\"A new version is available. Please update the game.\"", player);
		Assert.Contains("Application.OpenURL https://game.example/sns/googleplay.php", player);
		Assert.DoesNotContain("client connected", server);

		// The version now matches, but the first server is off and the other is on only for the
		// white list, which names just tester. The guest gets the maintenance message, and the
		// game quits.
		File.WriteAllText(Path.Combine(remote, "auth_server_list.xml"),
			"<list version=\"1.0.0\" notice=\"oui_title_server_check\"><white_list><account name=\"tester\"/></white_list><auth_servers><server ip=\"127.0.0.1\" port=\"1\" state=\"off\" whitelist=\"off\"/><server ip=\"127.0.0.1\" port=\"1\" state=\"on\" whitelist=\"on\"/></auth_servers></list>");
		(player, server) = Play.Run("guest_to_lobby.txt", "wait 6\nclick btnStart\nwait 0.5\nshow\nclick btnOk\nwait 0.3", Play.ReturningPhone, settings);
		Play.InOrder(player, "lbMsg label=\"The server is under maintenance. Please try again later.\"", "Application.Quit");
		Assert.DoesNotContain("client connected", server);
	}

	[Fact]
	public void TheGameServerHandshakeLoadsTheAccount()
	{
		var (player, server) = Play.Run("guest_to_lobby.txt", "wait 6\nclick btnStart\nwait 1", Play.ReturningPhone);
		// The game server's check repeats the rolldice-packet string and then sends the passport
		// after its length, 13-00, that is 0x13 = 19 characters of passport-guest-1001. The user
		// info request and the three answers that load the account follow.
		Play.InOrder(server, "[auth] recv CA_CHECK_GUID_REQ", Play.Hex("rolldice-packet"), "[auth] send AC_VALIDATE_AUTH_RES",
			"[game] client connected", "[game] recv CG_CHECK_AUTH_REQ", Play.Hex("rolldice-packet") + "-13-00-" + Play.Hex("passport-guest-1001"),
			"[game] send GC_CHECK_AUTH_RES", "[game] recv CG_GetUserInfoReq (1416), 7 bytes: 01",
			"send GC_GET_USER_INFO_RES", "send GC_UPDATE_INVENTORY_NOTI", "send GC_MOVE_LOGIN_USER_NOTI");
		Play.InOrder(player, "OnConnect AuthServer", "Game localhost, ip=127.0.0.1", "OnConnected", "[Tapjoy] SetUserID 1001",
			"[AppsFlyer] trackRichEvent Login uid=1001&nickname=Guest1001", "GC_MoveLoginUserNoti");
	}

	[Fact]
	public void ADroppedAccountIsToldSoAndIsNotLoaded()
	{
		// The server script answers with E_DUPLICATE_ACCOUNT. The game shows the deleted-account
		// message, asks for no user info and never loads the lobby.
		var (player, server) = Play.Run("account_drop.txt", "wait 6\nclick btnStart\nwait 1\nshow", Play.ReturningPhone);
		Assert.Contains("lbMsg label=\"Your account has been deleted.\"", player);
		Assert.Contains("int:EN.GErrorCode.E_DUPLICATE_ACCOUNT", server);
		Assert.DoesNotContain("recv CG_GetUserInfoReq", server);
		Assert.DoesNotContain("main_lobby", player);
	}

	[Fact]
	public void ANewAccountChoosesALordAndANicknameAndStartsItsFirstMatch()
	{
		// The three nicknames try two characters, eight Korean characters and NewGuest, going back
		// after each error.
		var (player, server) = Play.Run("new_account.txt",
			"wait 6\nclick btnStart\nwaitfor cuts\nshow\nwaitfor btnOh\nclick btnOh\nwait 0.5\nshow\nclick btnSelectLord\nwait 0.3\n" +
			"type inputName A.\nclick btnNickOk\nwait 0.2\nshow\nclick btnNickBack\n" +
			"type inputName 가나다라마바사아\nclick btnNickOk\nwait 0.2\nshow\nclick btnNickBack\n" +
			"type inputName NewGuest\nclick btnNickOk\nwait 1", Play.ReturningPhone);
		// the opening plays its cuts, then the lord choice shows
		string opening = Play.Shows(player).First();
		// The first show is the one taken once the cuts appear, before any lord choice.
		Assert.Contains("HUD\n  opening(Clone)\n    cuts", opening);
		Assert.DoesNotContain("lordSelectController", opening);
		Play.InOrder(player, "lordSelectController\n    btnWei\n    btnChoc\n    btnOh",
			"lbName label=\"Sun Quan\"", "lbStory label=\"The lord of Wu holds the great river and its fleets.\"",
			"errTitle text=\"Nickname too short\"", "errTitle text=\"Nickname too long\"",
			"[AppsFlyer] trackRichEvent Register uid=", "nickname=NewGuest");
		// CG_CreateCharacterReq: nickname, country, lord 23000100; then the tutorial match (CG_JOIN_GAME_REQ)
		Play.InOrder(server, "send GC_CHECK_AUTH_RES", "int:EN.GErrorCode.RETURN_CHARINFO_NOT_FOUND",
			"recv CG_CreateCharacterReq", "08-00-" + Play.Hex("NewGuest") + "-02-00-" + Play.Hex("JP") + "-24-F4-5E-01",
			"send GC_CREATE_CHARACTER_RES", "recv CG_GetUserInfoReq", "recv CG_JOIN_GAME_REQ");
		// 08-00 and 02-00 are the lengths of NewGuest and JP, in the same two-byte form as the
		// transfer request. There is only one create request, because the two refused nicknames
		// are caught in the game and never sent.
		Assert.Equal(1, Play.Count(server, "recv CG_CreateCharacterReq"));
	}

	[Fact]
	public void TheLobbyShowsTheAccountsNicknameLevelLordAndCurrencies()
	{
		var (player, server) = Play.Run("guest_to_lobby.txt", Play.ToLobby + "\nshow", Play.ReturningPhone);
		Play.InOrder(player, "scene 2 \"main_lobby\" loaded", "LobbyStage\n  mainController",
			"lbLordName label=\"Cao Cao\"", "lbNickName label=\"Guest1001\"", "lbLevel label=\"Lv 3\"",
			"moneyAmount label=\"5,000\"", "cashAmount label=\"20\"", "friendshipAmount label=\"0\"");
		Play.InOrder(server, "send GC_MOVE_LOGIN_USER_NOTI", "recv CG_GetRankingReq", "recv CG_IAPNewProductsReq");
		Assert.DoesNotContain("Exception", player);
	}
}

public class ConnectionTests
{
	[Fact]
	public void TheHeartbeatGoesOnWhicheverConnectionIsOpen()
	{
		// auth_heartbeat keeps the run on the auth server. It needs at least two heartbeats there
		// and nothing from the game server except its listening line, which Replace removes.
		var (_, server) = Play.Run("auth_heartbeat.txt", "wait 6\nclick btnStart\nwait 2.5", Play.ReturningPhone);
		// Passing the server log as the message prints it when the count falls short.
		Assert.True(Play.Count(server, "[auth] recv CA_HEARTBEAT_REQ") >= 2, server);
		Assert.DoesNotContain("[game]", server.Replace("[game] listening", ""));

		(_, server) = Play.Run("guest_to_lobby.txt", Play.ToLobby + "\nwait 1", Play.ReturningPhone);
		Assert.True(Play.Count(server, "[game] recv CG_HEARTBEAT_REQ") >= 2, server);
		// Only the log after the game connection is counted. Without that line IndexOf gives -1,
		// and Substring throws.
		Assert.Equal(0, Play.Count(server.Substring(server.IndexOf("[game] client connected")), "[auth] recv CA_HEARTBEAT_REQ"));
	}

	[Fact]
	public void WhenTheGameServerDropsTheGameSignsInAgain()
	{
		// The game server script closes the connection after the lobby loads. The ten seconds let
		// the game sign in again through the auth server, so two game checks appear.
		var (player, server) = Play.Run("connection_loss.txt", Play.ToLobby + "\nwait 2\nshow\nwait 10", Play.ReturningPhone);
		Play.InOrder(server, "[game] closing the connection", "[auth] client connected", "[auth] recv CA_VALIDATE_AUTH_REQ",
			"[game] recv CG_CHECK_AUTH_REQ", "send GC_MOVE_LOGIN_USER_NOTI");
		Assert.Equal(2, Play.Count(server, "[game] recv CG_CHECK_AUTH_REQ"));
		Play.InOrder(player, "NetworkSystem state Connected OnSocketError (RemoteDisconnected)", "LoadingPopup\n  background",
			"OnConnect AuthServer", "OnConnected");
	}

	[Fact]
	public void AGameServerThatCannotBeReachedOnceIsTriedAgainThroughTheAuthServer()
	{
		var (player, server) = Play.Run("game_server_unreachable_once.txt", "wait 6\nclick btnStart\nwait 5\nshow", Play.ReturningPhone);
		// There are two validate requests: the first game server connect fails, and the second
		// pass through the auth server reaches it.
		Assert.Equal(2, Play.Count(server, "[auth] recv CA_VALIDATE_AUTH_REQ"));
		Play.InOrder(server, "[game] recv CG_CHECK_AUTH_REQ", "send GC_MOVE_LOGIN_USER_NOTI");
		Assert.Contains("lbNickName label=\"Guest1001\"", player);
	}

	[Fact]
	public void AForcedLogoutSendsThePlayerBackToTheTitleToSignInAgain()
	{
		// After the forced logout the title shows its start button again. The second btnStart
		// signs in anew, so the move-login notice is sent twice.
		var (player, server) = Play.Run("forced_logout.txt", "wait 6\nclick btnStart\nwait 3\nshow\nclick btnStart\nwait 1.5", Play.ReturningPhone);
		Play.InOrder(player, "scene 2 \"main_lobby\" loaded", "scene 1 \"title\" loaded", "npaLogin\n      btnStart", "OnConnect AuthServer");
		Play.InOrder(server, "send GC_FORCE_LOGOUT_NOTI", "[game] client closed the connection", "[auth] client connected", "[game] recv CG_CHECK_AUTH_REQ");
		Assert.Equal(2, Play.Count(server, "send GC_MOVE_LOGIN_USER_NOTI"));
	}

	[Fact]
	public void APhonePutAwayDuringAGameLetsGoAndRejoinsTheGameWhenBack()
	{
		// The pause closes the game connection. On resume the game signs in, is told of its
		// running game, rejoins it and gets the sync.
		var (player, server) = Play.Run("game_pause.txt", GameTests.ToGame + "\nclick card1\nwait 3\npause\nwait 1\nresume\nwait 10\nshow", Play.ReturningPhone);
		Play.InOrder(server, "recv CG_GET_FIRST_TURN_REQ", "[game] client closed the connection", "[auth] client connected",
			"send GC_INTRUDE_GAME_NOTI", "recv CG_IntrudeGameReq", "send GC_SYNC_GAME_NOTI");
		Assert.Contains("roundLabel label=\"2\"", Play.Shows(player).Last());
	}

	[Fact]
	public void TheLobbyFollowsTheAccountStateTheServerSends()
	{
		// The first show carries the values loaded at login; the second carries those the server
		// script sends two seconds later.
		var (player, _) = Play.Run("state_sync.txt", "wait 6\nclick btnStart\nwait 1\nshow\nwait 2\nshow", Play.ReturningPhone);
		Play.InOrder(player, "moneyAmount label=\"5,000\"", "cashAmount label=\"20\"", "friendshipAmount label=\"0\"",
			"moneyAmount label=\"7,500\"", "cashAmount label=\"35\"", "friendshipAmount label=\"12\"");
	}
}

public class UnreachableServerTests
{
	[Fact]
	public void AnAuthServerThatCannotBeReachedSendsThePlayerBackToTheTitleAfterThreeRetries()
	{
		// With no server script nothing answers, and the 29 seconds leave room for the first
		// connect and every reconnect before the message appears.
		var (player, _) = Play.Run(null, "wait 6\nclick btnStart\nwait 29\nshow", Play.ReturningPhone);
		Play.InOrder(player, "OnConnectFailed", "Auth ReConnect 1", "Auth ReConnect 2", "Auth ReConnect 3", "Auth ReConnect 4",
			"AuthSystem Reconnect Fail 3 time over..", "lbMsg label=\"Could not connect to the server.\"");
		Assert.Equal(4, Play.Count(player, "OnConnectFailed"));
	}
}

/// <summary>
/// xUnit runs the tests of one collection one at a time, so these tests, which set static state
/// such as Resources.Root and Localization.language, do not overlap other tests in Play.Statics.
/// </summary>
[Collection(Play.Statics)]
public class LoginDataTests
{
	static LoginDataTests()
	{
		Resources.Root = Path.Combine(Play.Root, "src", "Resources");
	}

	[Fact]
	public void LocalisationReadsTheLanguageColumnTheDownloadedCardNamesAndTheMoneyFormat()
	{
		Localization.LoadCSV(Resources.Load("xml/Localization_general", typeof(TextAsset)) as TextAsset, false);
		Localization.LoadCardCSV(Resources.Load("xml/Localization_card", typeof(TextAsset)) as TextAsset);
		// The downloaded card names are read over the shipped ones, as bytes from the remote
		// folder.
		Localization.ReLoadCardCSV(File.ReadAllBytes(Path.Combine(Play.Root, "src", "Resources", "remote", "Localization_updatecard.csv")));
		string language = Localization.language;
		// language is static, so the finally block puts it back for whichever test runs next.
		try
		{
			Localization.language = "Korean";
			Assert.Equal("서버에 접속할 수 없습니다.", Localization.Get("oui_title_connect_fail"));
			Assert.Equal("조조", Localization.GetCard("22000100"));
			Assert.Equal("2만5천", Util.DisplayMoney(25000));      // money in ten-thousands and thousands
			Localization.language = "English";
			Assert.Equal("25K", Util.DisplayMoney(25000));          // in thousands
			Assert.Equal("1.5M", Util.DisplayMoney(1500000));
			Localization.language = "Japanese";     // a column of the money units only: the first (English) for the rest
			Assert.Equal("Could not connect to the server.", Localization.Get("oui_title_connect_fail"));
			Assert.Equal("3万5千", Util.DisplayMoney(35000));
			Assert.Equal("Cao Cao", Localization.GetCard("22000100"));
			Assert.Equal("Card Pack", Localization.GetCard("30000301"));
			// A missing key comes back as itself from Get, but as an empty string from GetCard.
			Assert.Equal("no_such_key", Localization.Get("no_such_key"));
			Assert.Equal("", Localization.GetCard("no_such_card"));
			Assert.Contains("JP", Localization.Countries);
		}
		finally
		{
			Localization.language = language;
		}
	}

	[Fact]
	public void TheShippedTablesLoadInTheOrderTheLoginLoadsThem()
	{
		// the login's own table loading, up to its first wait (the forbidden-word bundles)
		var initGameRule = (System.Collections.IEnumerator)typeof(AccountSystem).GetMethod("InitGameRule", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(AppSingleton<AccountSystem>.Instance, null);
		initGameRule.MoveNext();

		Assert.NotNull(ChatTable.Get(1));
		Assert.Equal(enRaceType.Oh, CardTable.Get(23000100).race);
		// the lords a new account chooses from
		Assert.All(new[] { 22000100, 21000100, 23000100 }, id => Assert.Equal(id, LordCardTable.Get(id, 0).OriginCard.cardId));
		Assert.Equal(100, CharLevUpTable.mCharLevUps.Count);
		Assert.Equal(3, CharLevUpTable.GetCharLevUpInfo(3).lev);
		Assert.NotNull(ZoneInfoTable.Get(1));
		Assert.NotNull(ZonePosTable.Get(1, 0));
		Assert.NotEmpty(WeeklyDungeonTable.mDungeons);
	}
}

public class LongPauseTests
{
	[Fact]
	public void BackFromMoreThanFiveMinutesAwayTheLobbySignsInAgain()
	{
		// the pause is timed by the wall clock, so the test waits it out: its own class, to run beside the others
		var (player, server) = Play.Run("guest_to_lobby.txt", Play.ToLobby + "\npause\nwait 301\nresume\nwait 3\nshow", Play.ReturningPhone);
		// Past five minutes away, the game drops its own connection, then signs in through the
		// auth server and loads the lobby again with a second move-login notice.
		Play.InOrder(server, "send GC_MOVE_LOGIN_USER_NOTI", "[game] client closed the connection", "[auth] client connected",
			"[game] recv CG_CHECK_AUTH_REQ", "send GC_MOVE_LOGIN_USER_NOTI");
		Play.InOrder(player, "NetworkSystem OnLocalDisconnected", "OnConnect AuthServer", "OnConnected", "lbNickName label=\"Guest1001\"");
	}
}
