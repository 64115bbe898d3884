// The account, transfer code, web pages, lobby chat, royal seals, cross promotion, fragment exchange, weekly dungeon,
// level-up, collection book, sound settings, music and effects, played as a person would; then the rules they rest on.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Putting the class in the xUnit collection named by Play.Statics keeps its tests from running in
/// parallel with other classes of that collection, such as CardRuleTests. That matters because
/// LoadTables sets the static Resources.Root and the table Init calls fill static tables.
/// </summary>
[Collection(Play.Statics)]
public class AccountTests
{
	/// <summary>
	/// Returns the text after the first occurrence of part. Chained calls step through successive
	/// snapshots of the same screen, so After(After(x, "A"), "A") is the text after the second "A".
	/// For example, After("a-b-c", "-") gives "b-c".
	/// </summary>
	static string After(string output, string part)
	{
		// Ordinal comparison matches the exact characters whatever the current culture is.
		int at = output.IndexOf(part, StringComparison.Ordinal);
		// The assert must come before the Substring. Without it a missing part gives at = -1, and
		// Substring(part.Length - 1) would quietly return the wrong slice instead of failing.
		Assert.True(at >= 0, "missing: " + part);
		return output.Substring(at + part.Length);
	}

	/// <summary>
	/// Action scripts are newline-separated commands such as click, type, wait, waitfor, key and
	/// show. Each test appends its own commands, starting with "\n".
	/// </summary>
	const string Options = Play.ToLobby + "\nclick btnOption\nwait 0.5";

	[Fact]
	public void LinkingAGuestFailsAsTheSignInServicesAreNotReachedAndDeletingIsHidden()
	{
		// Opens Connect Account twice from the options, once for Google and once for Apple, taking
		// a snapshot before and after each try.
		var (player, server) = Play.Run("account.txt",
			Options + "\nshow\nclick objConnAccount\nclick btnConnOk\nclick btnGoogleLogin\nwait 0.3\nshow\nclick objConnAccount\nclick btnConnOk\nclick btnAppleLogin\nwait 0.3\nshow",
			Play.ReturningPhone);
		// Shows splits the player's output into one snapshot per show command, in script order.
		// Here shows[0] is the options screen before any login is tried.
		var shows = Play.Shows(player);
		// A guest's options list only the connect and transfer entries; the logout and withdraw
		// buttons are absent.
		Assert.Contains("    main\n      objConnAccount\n      goTransfer\n", shows[0]);
		Assert.DoesNotContain("objLogout", shows[0]);
		Assert.DoesNotContain("objWithrawBtn", shows[0]);
		// Google: the login select closes, nothing is linked; Apple: the failure is told
		Assert.Contains("optionController", shows[1]);
		Assert.DoesNotContain("objLoginSelect", shows[1]);
		Assert.Contains("normalNotiPopup", shows[2]);
		Assert.Contains("lbMsg label=\"Could not sign in to the game service.\"", shows[2]);
		Assert.DoesNotContain("CG_UpdateSocialReq", server);
	}

	[Fact]
	public void ALinkedAccountLogsOutBackToTheTitleWhichSignsInAFreshGuest()
	{
		// Each saved pref is a tab-separated line of name, type letter and value, as the appended
		// lines below show. Replace changes nothing if the text is absent, so this depends on
		// ReturningPhone holding exactly these two strings.
		string google = Play.ReturningPhone.Replace("LastAccountType\ti\t98", "LastAccountType\ti\t2").Replace("guest-1001", "VSG_g1001");
		var (player, _) = Play.Run("account.txt", Options + "\nshow\nclick objLogout\nclick btnLogoutOk\nwait 3", google);
		Assert.Contains("    main\n      objLogout\n", player);
		// InOrder requires these entries in this order: the lobby unloads to the title, a new
		// guest account is created, and only then does the notice page load.
		Play.InOrder(player, "scene 2 \"main_lobby\" loaded", "scene 1 \"title\" loaded", "AccountName created", "[UniWebView] Load https://game.example/notice/?");
	}

	[Fact]
	public void ATransferCodeRegisteredInTheOptionsSignsInAnotherPhoneAtTheTitle()
	{
		// The first register attempt uses mismatched passwords and the second uses matching ones,
		// with a snapshot after each.
		var (player, server) = Play.Run("transfer_register.txt",
			Options + "\nclick goTransfer\nclick btnTransferConfirmOk\ntype inputTransferRegPwd1 pw1234\ntype inputTransferRegPwd2 pw9999\nclick buttonTransferReg\nshow\ntype inputTransferRegPwd2 pw1234\nclick buttonTransferReg\nwait 0.5\nshow",
			Play.ReturningPhone);
		// different passwords: nothing is sent, the form stays
		Assert.Contains("CanvasViewPopup\n  goTransferReg\n    inputTransferRegPwd1 input=\"pw1234\"\n    inputTransferRegPwd2 input=\"pw9999\"", player);
		// Only the matching attempt reaches the server, so exactly one transfer request is logged.
		Assert.Equal(1, Regex.Matches(server, "recv CG_TransferAccountReq").Count);
		Assert.Contains(Play.Hex("pw1234"), server);
		// The transfer code is read back from the field where the game displays it after the
		// server's answer.
		string code = Regex.Match(player, "inputTransferGetCode input=\"(\\w+)\"").Groups[1].Value;
		Assert.Equal("K7Q2M9XA", code);

		// A second phone with a different guest id waits at the title and types the code in lower
		// case. The next assertion expects the code's upper-case bytes, so the input must be
		// upper-cased before it is sent.
		var (other, server2) = Play.Run("transfer_register.txt",
			"wait 6\nclick btnTransfer\ntype inputTransferCode " + code.ToLowerInvariant() + "\ntype inputTransferPwd pw1234\nclick buttonStart\nwait 2",
			Play.ReturningPhone.Replace("guest-1001", "guest-2002"));
		// The request carries the guest id, then 08-00 (a little-endian length of 8 for the
		// eight-character code), the code, then 06-00 (length 6 for "pw1234") and the password.
		Play.InOrder(server2, "recv CA_TRANSFER_AUTH_REQ", Play.Hex("guest-2002") + "-08-00-" + Play.Hex(code) + "-06-00-" + Play.Hex("pw1234"), "send AC_VALIDATE_AUTH_RES");
		Assert.Contains("scene 2 \"main_lobby\" loaded", other);
	}

	[Fact]
	public void TheDailyNoticeWaitsForTomorrowOnceTickedAndThePagesOpenTheirAddresses()
	{
		// The same linked-account prefs as the logout test, so that logging out at the end returns
		// to the title.
		string google = Play.ReturningPhone.Replace("LastAccountType\ti\t98", "LastAccountType\ti\t2").Replace("guest-1001", "VSG_g1001");
		// Every web page opened from the options is awaited and then closed through its frame's
		// Close button.
		const string close = "\nwaitfor goFrame\nclick goFrame/Close";
		// The script ticks the title notice, reaches the lobby, opens the support, privacy, terms
		// and community pages, then opens the notice and leaves it with the back key, and finally
		// logs out. The zh_TW locale and the appended last-notice pref are part of the setup.
		var (player, _) = Play.Run("account.txt", "waitfor toggleNotice\nshow\nclick toggleNotice\nclick goFrame/Close\nwaitfor btnStart\nclick btnStart\nwaitfor mainController\nwait 2\nclick btnOption\nwait 0.5"
			+ "\nclick btnCS\nwaitfor goFrame\nshow\nclick goFrame/Close\nclick btnPrivacy" + close + "\nclick btnUseTerms" + close + "\nclick btnOptionCommunity" + close
			+ "\nclick btnOptionClose\nclick btnNotice\nwaitfor goFrame\nkey Escape\nwait 0.3\nshow\nclick btnOption\nwait 0.5\nclick objLogout\nclick btnLogoutOk\nwait 3",
			google + "LastNoticeDate\ts\t2026-01-01\n", locale: "zh_TW");
		var shows = Play.Shows(player);
		// the notice of the day loads at the title: its frame with "not today", ticked
		Play.InOrder(player, "scene 1 \"title\" loaded", "[UniWebView] Load https://game.example/notice/?", "[UniWebView] Reload https://game.example/notice/?");
		// The first snapshot is taken before the tick, so the toggle still reads False.
		Assert.Contains("CanvasViewPopup\n  goFrame\n    rtWebView\n    title text=\"Notice\"\n    Close\n    goCheck\n      toggleNotice toggle=False", shows[0]);
		// This is the log line the tick produces.
		Assert.Contains("Checkbox True", player);
		// the options' pages: the loading popup closes and the page shows in the frame
		string lobby = After(player, "scene 2 \"main_lobby\" loaded");
		Assert.Contains("CanvasViewPopup\n  goFrame\n    rtWebView\n    title text=\"Customer service\"\n    Close\n", shows[1]);
		// The loading popup must be gone once the customer service page shows.
		Assert.DoesNotContain("LoadingPopup", shows[1]);
		// The contact address carries the player's user id and name as query parameters; the other
		// pages load fixed addresses in the order they were clicked.
		Play.InOrder(lobby, "[UniWebView] Load https://game.example/contact/?user_id=1001&user_name=Guest1001&",
			"[UniWebView] Load http://www.studio.example/project8/privacy-policy",
			"[UniWebView] Load http://www.studio.example/dice/use-policy",
			"[UniWebView] Load http://www.google.com",
			"[UniWebView] Load https://game.example/notice/?");
		// the back key closes only the notice's page
		Assert.DoesNotMatch("goFrame|Quit the game", shows[2]);
		// back at the title after logging out, the notice ticked today does not load again
		string title = After(lobby, "scene 1 \"title\" loaded");
		// After logout the title signs in a fresh guest, which the linked-account logout test also
		// checks.
		Assert.Contains("AccountName created", title);
		Assert.DoesNotContain("[UniWebView] Load", title);
		// nor at the next start, the phone since set to Japanese
		var (next, _) = Play.Run("account.txt", "waitfor btnStart\nwait 0.5", Play.Prefs, locale: "ja_JP");
		// This third run starts at the title under a different locale. No exception and no page
		// load together show that the ticked notice stays suppressed.
		Assert.DoesNotContain("Exception", next);
		Assert.DoesNotContain("[UniWebView] Load", next);
	}

	[Fact]
	public void LobbyChatShowsTheTickerSendsChecksMovesChannelFiltersByCountryAndFollowsLinks()
	{
		// The script opens the ticker link, cancels the popup, opens the chat window, follows
		// Lee's name link, and sends three messages. It then switches the country filter off,
		// follows Kim's link, and tries channels 1000 and 77.
		var (player, server) = Play.Run("lobby_chat.txt", Play.ToLobby +
			"\nwait 1\nclick chatLobbyController\nshow\nclick confirmNormalPopup/cancelBtn[0]\nclick btnChat\nwait 0.3\nshow\nclick item index:0/lbName\ntype inputSendChat good game\ntype inputSendChat you are an idiot\ntype inputSendChat this message is far too long to send\nwait 0.5\nshow" +
			"\nclick countryToggle\nwait 0.3\nshow\nclick item index:1/lbMsg[0]\nclick btnMoveChannel\ntype inputMoveChannel 1000\nshow\ntype inputMoveChannel 77\nwait 0.5\nshow",
			Play.ReturningPhone);
		// the ticker has the last message of the player's country, whose revenge link asks to confirm a revenge match
		Assert.Contains("chatLobbyController\n    lbMsg label=\"[201812]Park : beat me again\"", player);
		// Clicking the ticker on its revenge link brings up the confirmation before anything else.
		Assert.Contains("descLabel label=\"Take your revenge in a 1:1 match?\"", Play.Shows(player)[0]);
		// the window opens in channel 12 with the messages of the player's country only
		string window = After(player, "chat_window(Clone)\n");
		// The window opens on channel 12 with the country filter on.
		Assert.Contains("lbChnlNo label=\"12\"", window);
		Assert.Contains("countryToggle toggle=True", window);
		// The check stops at UxManager so that only the chat window's part of the snapshot is
		// searched. If UxManager were missing, IndexOf would return -1 and Substring would throw.
		Assert.DoesNotContain("watch my game", window.Substring(0, window.IndexOf("UxManager")));
		// Lee's name is a link to his deck (CG_GetFriendsCardReq, his charIdx 2003)
		Play.Received(server, 1464, "D3-07-00-00-00-00-00-00");
		// sent: only the first; the forbidden word and the over-28 message are refused in the chat as notices
		Assert.Single(Regex.Matches(server, "recv CG_SendChatChannelNoti"));
		// The accepted message's bytes appear in the single send request.
		Assert.Contains(Play.Hex("good game"), server);
		// After the second chat_window marker comes the snapshot taken after the three sends.
		string sent = After(window, "chat_window(Clone)\n");
		// Your own line is labelled "(me)", and the two refused messages show as notice rows on
		// the notice background.
		Play.InOrder(sent, "lbName label=\"Guest1001 (me)\"\n          lbMsg label=\"good game\"",
			"lbNotiMsg label=\"The message contains a forbidden word.\"\n          sprBg sprite=bg_notice",
			"lbNotiMsg label=\"A message can be 28 characters at most.\"");
		// all countries: the other country's message, with its link to watch the game
		string all = After(sent, "chat_window(Clone)\n");
		Play.InOrder(all, "countryToggle toggle=False", "item index:1\n          lbName label=\"Kim\"\n          lbMsg label=\"watch my game\"", "sprFlag sprite=KR");
		// The payload begins 03-00, the little-endian length 3 of "Kim", followed by the name's
		// bytes.
		Assert.Contains("recv CG_ObserveRoomReq (1031), 11 bytes: 03-00-" + Play.Hex("Kim"), server);
		// channel 1000 is refused; 77 is asked for and entered
		Assert.Contains("lbDesc label=\"Enter a channel from 1 to 999.\"", all);
		// 0x4D is 77 as a little-endian int. Channel 1000 is out of range, so it never reaches the
		// server and only one move request is logged.
		Assert.Single(Regex.Matches(server, "recv CG_ChatChannelMoveReq \\(1439\\), 10 bytes: 4D-00-00-00"));
		Assert.Contains("lbChnlNo label=\"77\"", After(all, "chat_window(Clone)\n"));
	}

	[Fact]
	public void ATickerCardLinkAfterARevengeLinkDoesNotAskForARevenge()
	{
		// The ticker's last message here is a card link that follows a revenge link in the
		// scenario.
		var (player, _) = Play.Run("ticker_card_link.txt", Play.ToLobby + "\nwait 1\nclick chatLobbyController\nshow", Play.ReturningPhone);
		// The card name is wrapped in a colour tag and a [-] closer in the ticker label.
		Assert.Contains("chatLobbyController\n    lbMsg label=\"[201812]Lee : [6D3113]Soldier 1[-]\"", player);
		// Clicking the ticker must not bring up the revenge confirmation.
		Assert.DoesNotContain("Take your revenge in a 1:1 match?", Play.Shows(player)[0]);
	}

	[Fact]
	public void ARoyalSealBoxNeedsEnoughSealsAndShowsWhatCameOut()
	{
		// The script opens the seal list, tries box 3 then box 2, closes the result, opens the
		// help, and leaves it with the back key.
		var (player, server) = Play.Run("royal_seal.txt",
			Play.ToLobby + "\nclick btnRoyalSeal\nwait 0.5\nshow\nclick btnBox3\nclick btnBox2\nwait 0.5\nshow\nclick btnResultClose\nshow\nclick btnRoyalSealHelp\nshow\nkey Escape\nwait 0.2\nshow", Play.ReturningPhone);
		// With 2 seals, boxes 3 and 4 carry the impossibles marker, so only boxes 1 and 2 can be
		// bought.
		Assert.Contains("currentRSLabel label=\"X2\"\n    btnRoyalSealBack\n    rsItemView\n      btnBox1\n      btnBox2\n      btnBox3\n        impossibles\n      btnBox4\n        impossibles", player);
		// box 3 needs 3 seals: refused; box 2 is asked for by its index
		Assert.Single(Regex.Matches(server, "recv CG_PurchaseBoxGachaponReq"));
		// The payload is a zero-based little-endian int, so 01-00-00-00 asks for the second box.
		Assert.Contains("recv CG_PurchaseBoxGachaponReq (1493), 10 bytes: 01-00-00-00", server);
		string result = After(player, "rsResultView\n");
		// The result view opens on box 2's silver sprite and the reward it rolled.
		Assert.StartsWith("      sprBox sprite=box_silver\n      objResult\n        lbResult label=\"3,000 coins\"", result);
		// Closing the result brings the box list back.
		Assert.Contains("    rsItemView\n      btnBox1", After(result, "royalSealController\n"));
		// the help: each box's coins, gold, peaches and cards
		Assert.Contains("popupHelp\n      items label=\"100~300\n0\n1~2\n", Play.Shows(player)[3]);
		// over the list, which the back key brings back
		Assert.DoesNotContain("rsItemView", Play.Shows(player)[3]);
		// After Escape closes the help, the list of boxes is back in place.
		Assert.Contains("btnRoyalSealBack\n    rsItemView\n      btnBox1", Play.Shows(player)[4]);
	}

	[Fact]
	public void ACrossPromotionCodeTellsEachRefusalThenListsTheCouponOnceTaken()
	{
		// Each code is typed, shown, its popup closed and the promotion reopened. The five refusal
		// codes come first and the accepted "OK" comes last.
		string actions = Play.ToLobby + "\nclick btnSpecial\nwait 0.3\nshow";
		foreach (var code in new[] { "P0", "P1", "P3", "P4", "P10", "OK" })
			actions += "\ntype inputCode " + code + "\nwait 0.4\nshow\nclick btnCompleteOk\nclick btnSpecial";
		var (player, server) = Play.Run("promotion.txt", actions + "\nwait 0.5\nshow", Play.ReturningPhone);
		Assert.Contains("  promoEvent\n    btnPromoClose\n    inputObj\n      inputCode\n", player);
		// The refusal messages appear in the same order as the codes P0, P1, P3, P4 and P10. After
		// "OK" the progress view lists the coupons.
		Play.InOrder(player,
			"desc3 label=\"Check the code and enter it again.\"",
			"desc3 label=\"This code was already registered.\"",
			"desc3 label=\"No character in the partner game.\"",
			"desc3 label=\"This character already finished the promotion.\"",
			"desc3 label=\"The promotion is over.\"",
			"title label=\"Promotion started\"",
			"processObj\n      firstCoupon label=\"DICE-FIRST-WIN\"\n      finalCoupon label=\"5 more wins\"");
		// Each code is sent with a two-byte length first: 02-00 for "P0".
		Assert.Contains("recv CG_RegCrossPromotionStateReq (1518), 10 bytes: 02-00-" + Play.Hex("P0"), server);
		// Once "OK" is accepted, the client asks for the promotion state and then the coupon list;
		// the partner's name comes back in the server log after these.
		Play.InOrder(server, Play.Hex("OK"), "recv CG_CrossPromotionStateReq", "recv CG_CrossPromotionCouponListReq", Play.Hex("PARTNER1"));
	}

	[Fact]
	public void FragmentsExchangeForASpecialCardOnlyWhenThereAreEnough()
	{
		// Both the SS and the S exchange buttons are pressed before the confirm popup is answered.
		var (player, server) = Play.Run("exchange.txt",
			Play.ToLobby + "\nwait 0.5\nclick btnExchange\nwait 0.3\nclick gradeupSS/gradeupButton[0]\nclick gradeupS/gradeupButton[0]\nwait 0.2\nshow\nclick btnExchangeOk\nwait 0.5\nshow",
			Play.ReturningPhone);
		string before = After(player, "  exchangeController\n");
		// There are 150 grade-up fragments and 40 composite fragments at the start.
		Assert.Contains("gradeupCurrentAmount label=\"Fragments: 150\"\n    compositeCurrentAmount label=\"Fragments: 40\"", before);
		Assert.Contains("gradeupS\n      gradeupFrgmtAmount label=\"100 grade-up fragments\"\n      gradeupCardAmount label=\"Owned: 0\"\n      gradeupCardAmtSpr sprite=label_b", before);
		Assert.Contains("confirmPopup\n      lbDesc label=\"Exchange fragments for the S grade-up card?\"\n      lbAmount label=\"100 grade-up fragments\"", before);
		// SS (200) is not enough: only S is asked for (type 1, grade 3)
		Assert.Single(Regex.Matches(server, "recv CG_ExchangeSpecialCardReq"));
		// With 150 fragments the SS card's 200 is refused without a request, so the single request
		// is for S.
		Assert.Contains("recv CG_ExchangeSpecialCardReq (1563), 14 bytes: 01-00-00-00-03-00-00-00", server);
		string after = After(before, "  exchangeController\n");
		// 150 fragments less the 100 spent leaves 50.
		Assert.Contains("gradeupCurrentAmount label=\"Fragments: 50\"", after);
		// The owned count goes from 0 to 1, and its label sprite changes from label_b to label_r.
		Assert.Contains("gradeupS\n      gradeupFrgmtAmount label=\"100 grade-up fragments\"\n      gradeupCardAmount label=\"Owned: 1\"\n      gradeupCardAmtSpr sprite=label_r\n      gradeupButton\n      gradeupEff", after);
	}

	[Fact]
	public void TheWeeklyDungeonShowsTodaysMapAndRewardByLeagueAndStartsItsGame()
	{
		// The script opens the weekly dungeon, picks the King league and starts the game.
		var (player, server) = Play.Run("weekly_dungeon.txt",
			Play.ToLobby + "\nwait 0.5\nclick btnWeeklyDungeon\nwait 1.2\nclick leagueKing\nwait 0.2\nshow\nclick btnWeeklyStart\nwait 3", Play.ReturningPhone);
		// DayOfWeek runs from Sunday = 0 to Saturday = 6 and indexes both name arrays. It is read
		// in UTC.
		int day = (int)DateTime.UtcNow.DayOfWeek;
		string[] days = { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" }, names = { "sunday", "monday", "tuesday", "wednesday", "thursday", "friday", "saturday" };
		// League 2 is the one the King toggle selects; the row gives the map id the start request
		// must carry.
		var row = WeeklyRow(day, 2);
		string screen = After(player, "  weeklyDungeonController\n");
		// Today's tab is on with 3 of 3 plays left, and the map for today is loaded under it.
		Assert.Contains("week" + days[day] + " toggle=True\n      weekStates label=\"(3/3)\"\n    map" + days[day] + "\n      objMaps\n        week_" + names[day] + "(Clone)", screen);
		Assert.Contains("leagueLord toggle=False\n    leagueKing toggle=True", screen);
		// Starting the King league's run costs 2 peaches.
		Assert.Contains("objStart\n      btnWeeklyStart\n      spUsePeach sprite=peach\n      lbUsePeach label=\"2\"", screen);
		Assert.Contains("scene 3 \"game_stage\" loaded", player);
		// The map id is sent as two little-endian bytes followed by 00. For example, map 1201
		// (0x04B1) would be logged as B1-04-00.
		Assert.Contains("recv CG_PLAYWEEK_GAME_REQ (1178), 9 bytes: " + BitConverter.ToString(BitConverter.GetBytes((ushort)row.mapId)) + "-00", server);
		// The play request is followed by the server's map-load request and the client's answer,
		// which leads into the game scene.
		Play.InOrder(server, "recv CG_PLAYWEEK_GAME_REQ", "send GC_START_MAPLOAD_REQ", "recv CG_START_MAP_LOAD_RES");
	}

	[Fact]
	public void ALevelUpInTheLobbyCongratulatesThenShowsThisLevelsRewardThenTheNext()
	{
		// Snapshots are taken right after reaching the lobby, two seconds later, and after closing
		// the congratulation.
		var (player, _) = Play.Run("level_up.txt",
			Play.ToLobby + "\nwait 0.5\nshow\nwait 2\nshow\nclick btnCurrLevelUpControllerClose\nwait 0.3\nshow", Play.ReturningPhone);
		// The level-up effect is created under objControllers.
		Assert.Contains("objControllers\n    Lord_levelUp(Clone)", player);
		// This level's reward view comes first, followed by the next level's reward view.
		Play.InOrder(player, "currLevelupController\n    lbTitle label=\"Congratulations! You reached level 59.\"\n    sprItem\n      gold_3(Clone)\n    lbRewardName label=\"     5900 Coins\"\n    lbRewardDesc label=\"Deck cost +2\"",
			"levelupController\n    lbTitle label=\"Level 60 reward\"\n    sprItem\n      cash_2(Clone)\n    lbRewardName label=\"60 Gold\"\n    lbRewardDesc label=\"+2 deck cost\"");
		// The next-level view's title reads "Next level".
		Assert.Contains("btnLevelUpControllerClose\n    topTitle label=\"Next level\"", player);
	}

	[Fact]
	public void TheCollectionBookListsEachTabByGradeWithOwnedCardsMarked()
	{
		// The script opens the lords' grade A list, opens one lord, closes it with Escape and
		// moves to the next tab.
		var (player, _) = Play.Run("account.txt",
			Play.ToLobby + "\nclick btnCollection\nwait 1.2\nclick btnA\nwait 0.3\nshow\nclick lordRow[1]\nwait 0.2\nshow\nkey Escape\nclick btnRight\nwait 0.3\nshow", Play.ReturningPhone);
		// This is the text after the first collection snapshot, the grade A lords.
		string lords = After(player, "  collectionController\n");
		// the lords of grade A: only the guest's own (Cao Cao, 22000100) is marked owned
		Play.InOrder(lords, "sprTitle sprite=title_lord", "btnA\n      lbGrade label=\"\"\n      sprGrades sprite=btn_lord_current",
			"lbNames label=\"Liu Bei\"", "sprCreature sprite=22000100", "lbNames label=\"Cao Cao\"\n              lbOptions label=\"Deck cost +10\"\n          objHasLord\n        lordRow(Clone)",
			"lbNames label=\"Lord of Wu\"", "lbNames label=\"Sun Quan\"");
		// The count stops at objControllers so that only the list itself is searched. Exactly one
		// lord there is marked owned.
		Assert.Single(Regex.Matches(lords.Substring(0, lords.IndexOf("objControllers")), "objHasLord"));
		// Clicking the second row opens a popup holding that lord's card.
		Assert.Contains("lordPopup\n      objLordDock\n        LordCard(Clone)", After(lords, "  collectionController\n"));
		// the generals tab opens on grade C, none owned
		string generals = After(After(lords, "  collectionController\n"), "  collectionController\n");
		Assert.Contains("sprTitle sprite=title_general", generals);
		// On the generals tab the C button shows its grade letter and the current-tab sprite.
		Assert.Contains("btnC\n      lbGrade label=\"C\"\n      sprGrades sprite=btn_general_current", generals);
		Assert.Contains("genRow(Clone)\n          objCardDocks\n            cardthumbnail(Clone)", generals);
		// No general in the list carries the owned mark.
		Assert.DoesNotContain("objHasCards\n", generals.Substring(0, generals.IndexOf("objControllers")));
	}

	[Fact]
	public void TheSoundSlidersAndSwitchesStartFromTheSavedVolumesAndSetTheMusic()
	{
		// Appending the volume prefs to the returning phone makes the sliders start at music 0.5
		// and effects 0.
		string saved = Play.ReturningPhone + "bgm_volume\tf\t0.5\nFX Volume\tf\t0\n";
		var (player, _) = Play.Run("account.txt",
			Options + "\nshow\ntype bgmSlider 0\nwait 1.5\nshow\ntype bgmSlider 0.3\ntype fxSlider 0.8\nwait 1.5\nshow", saved);
		var shows = Play.Shows(player);
		// Each switch follows its slider: an effects volume of 0 leaves fxToggle off.
		Assert.Contains("bgmSlider slider=0.5\n    fxSlider slider=0\n    bgmToggle toggle=True\n    fxToggle toggle=False", shows[0]);
		Assert.Contains("BGMPlayer(s) audio=bgm_lobby playing", shows[0]);
		// music slider to 0: its switch goes off and the music fades out
		Assert.Contains("bgmSlider slider=0\n    fxSlider slider=0\n    bgmToggle toggle=False", shows[1]);
		// The music keeps playing at volume 0 instead of stopping.
		Assert.Contains("BGMPlayer(s) audio=bgm_lobby playing volume=0\n", shows[1]);
		// back up: both switches on, the music at 0.3 of its 0.7 maximum
		Assert.Contains("bgmSlider slider=0.3\n    fxSlider slider=0.8\n    bgmToggle toggle=True\n    fxToggle toggle=True", shows[2]);
		// A slider value of 0.3 times the 0.7 maximum gives a volume of 0.21.
		Assert.Contains("BGMPlayer(s) audio=bgm_lobby playing volume=0.21\n", shows[2]);
	}

	[Fact]
	public void MusicFollowsTheScenesAndEffectsPlayAtTheEffectsVolume()
	{
		// The game script from GameTests is run with an effects volume of 0.4 saved.
		var (player, _) = Play.Run("board.txt", GameTests.ToGame + "\nclick card1\nwait 2", Play.ReturningPhone + "FX Volume\tf\t0.4\n");
		// Each scene starts its own looping music, and every effect and voice plays at the saved
		// 0.4.
		Play.InOrder(player, "scene 1 \"title\" loaded", "[AudioSource] BGMPlayer(s) plays bgm_title (loop)",
			"scene 2 \"main_lobby\" loaded", "[AudioSource] BGMPlayer(s) plays bgm_lobby (loop)",
			"[AudioSource] Channel (vsBtn) plays vsBtn at volume 0.4",
			"scene 3 \"game_stage\" loaded", "[AudioSource] BGMPlayer(s) plays bgm_redwall (loop)", "[AudioSource] Channel (receiveCards) plays receiveCards at volume 0.4",
			// GC_START_GAME_NOTI: the voice of the start, then of the player's place in the order
			"[AudioSource] currentVoice plays gameStart once at volume 0.4", "[AudioSource] currentVoice plays sequence once at volume 0.4");
	}

	// ---- the rules these rest on

	static void LoadTables()
	{
		// Table loading reads from the project's Resources folder on disk. Root is static, which
		// is why the class sits in the shared collection.
		Resources.Root = Path.Combine(Play.Root, "src", "Resources");
	}

	/// <summary>
	/// The row key is the weekday digit followed by the league digit. For example, week 3 with
	/// league 2 is "32".
	/// </summary>
	static WeeklyDungeonInfo WeeklyRow(int week, int league)
	{
		LoadTables();
		// Init runs before Get so that the table is filled from the folder set just above.
		WeeklyDungeonTable.Init();
		return WeeklyDungeonTable.Get(string.Format("{0}{1}", week, league));
	}

	[Fact]
	public void ChatForbidsAWordAtTheStartOfAnyWordAndTurnsTokensIntoLinks()
	{
		// The words are read from the resource file after Init, and the checks below depend on its
		// contents.
		LoadTables();
		ForbiddenTable.Init();
		ForbiddenTable.ReadWords(Resources.Load("forbidden/forbidden_words", typeof(TextAsset)) as TextAsset);
		// Matching ignores the extra space, and a word that begins with the forbidden word, like
		// the plural here, still counts.
		Assert.True(ForbiddenTable.HasForbiddenWord("you  idiots"));
		// Case does not matter.
		Assert.True(ForbiddenTable.HasForbiddenWord("You IDIOTS"));
		// The word matches only at the start of a word, not in the middle.
		Assert.False(ForbiddenTable.HasForbiddenWord("anidiot"));

		// An observer token becomes its bare text and marks the message as a link.
		var observer = Util.ReplaceObserverToken("<observer:watch my game>");
		Assert.True(observer.link);
		Assert.Equal("watch my game", observer.msg);
		// A message without the token is not a link.
		Assert.False(Util.ReplaceRevengeToken("hi all").link);
		var user = Util.ReplaceUserToken("from <user:Kim>");
		Assert.Equal(("from Kim", true), (user.msg, user.link));
		// each token ends at its own '>', so two tokens in a message stay apart
		Assert.Equal("Kim and Lee", Util.ReplaceUserToken("<user:Kim> and <user:Lee>").msg);
		// Only the item token is replaced, giving the card id and level; the user token after it
		// stays untouched.
		var card = Util.ReplaceItemToken("<item:10000101,1> for <user:Kim>");
		Assert.Equal((10000101, 1), (card.cardId, card.cardLv));
		// The card name ends with the colour closer [-], followed by the unchanged rest of the
		// message.
		Assert.EndsWith("[-] for <user:Kim>", card.msg);
	}
}
