/*
 * End-to-end tests that drive the client with a newline-separated command script (click, type,
 * wait, show) against a scripted server, then check the printed UI snapshots and the server's
 * received packets; the last two tests check friend timing and response decoding directly. Each
 * scripted test calls Play.Run with a server script file, the commands and the phone's stored
 * preferences, and gets back the player's log and the server's log. ToFriends and ToRequests
 * extend Play.ToLobby, so every friends test reaches the screen by the same path. The decoding
 * test builds packets with the Received helper and WriteFriend and feeds them to the response
 * classes' FromStream.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class FriendsTests
{
	/// <summary>
	/// The scripts are plain string concatenation, so each prefix's waits must be long enough for
	/// the server's answers to arrive before the next appended command runs.
	/// </summary>
	const string ToFriends = Play.ToLobby + "\nclick btnFriend\nwait 2";
	const string ToRequests = ToFriends + "\nclick tabRequests/tabs\nwait 0.5";

	[Fact]
	public void TheFriendsTabListsFriendsAndSendsGiftsTakesRoyalSealsAndDeletes()
	{
		// The script shows the list, sorts by name twice so the second tap reverses the order,
		// sorts by last visit, sends one gift, sends to all, trades friendship points for seals,
		// then tries two deletions: the first is confirmed, the second hits the day's limit.
		var (player, server) = Play.Run("friends.txt", ToFriends + "\nshow\nclick btnSortName\nclick btnSortName\nwait 0.2\nshow\nclick btnSortVisit\nwait 0.2\nshow\nclick giftBtn\nclick sendAllButton\nclick royalSealBtn\nwait 0.5\nshow" +
			"\nclick deleteBtn[1]\nwait 0.2\nshow\nclick btnDeleteOk\nwait 0.5\nshow\nclick deleteBtn\nclick btnDeleteOk\nwait 0.5\nshow", Play.ReturningPhone);
		// InOrder requires each fragment to appear after the previous one in the player's log, so
		// the first list must read Alice then Bob, the second name sort must reverse it, and the
		// visit sort must restore it.
		Play.InOrder(player, "tabFriends\n      tabs toggle=True", "rsCountLabel label=\"1\"", "nickname label=\"Alice\"", "leagueDesc label=\"King League\"",
			"nickname label=\"Bob\"", "leagueDesc label=\"Lord League\"", "friendCount label=\"2\"", "fpLabel label=\"12\"",
			// by name, twice: the other way round; by last visit: Alice was in last
			"nickname label=\"Bob\"", "nickname label=\"Alice\"", "nameArrow sprite=", "nickname label=\"Alice\"", "nickname label=\"Bob\"", "visitArrow sprite=",
			// after the gift, send-all and the royal seal exchange
			"lbMsg label=\"Your friendship points became royal seals.\"", "giftHours label=\"23\nHours\"", "giftHours label=\"23\nHours\"",
			// deleting Bob: the confirmation, then his row goes; the next deletion hits the day's limit
			"popup\n", "nickname label=\"Bob\"", "msg label=\"Remove this friend?\"",
			"lbMsg label=\"You cannot remove more friends today.\"");
		// Received checks the server log for a packet with this protocol number and, when bytes
		// are given, exactly this payload; without bytes only the number must appear.
		Play.Received(server, 1460, "D1-07-00-00-00-00-00-00");
		Play.Received(server, 1581);
		Play.Received(server, 1476);
		Play.Received(server, 1458, "D2-07-00-00-00-00-00-00");
		// Only the final snapshot is counted: one friend row remains, because the second deletion
		// was refused.
		string afterDelete = Play.Shows(player).Last();
		Assert.Equal(1, Play.Count(afterDelete, "friendRow(Clone)"));
	}

	[Fact]
	public void FindingPlayersAndSendingRequestsShowsEachAnswer()
	{
		// Appended after each action so the 0.3-second wait lets the answer arrive before show
		// prints its message.
		string add = "\nwait 0.3\nshow";
		// Searches an existing nickname and adds it, searches one that does not exist, refreshes
		// the recommendations, then adds the first and second recommended players; each add gets a
		// different answer from the server script.
		var (player, server) = Play.Run("friends.txt", ToRequests + "\nshow\ntype searchInput Frank\nclick btnSearch\nwait 0.3\nclick addFreidnBtn" + add +
			"\ntype searchInput Nobody\nclick btnSearch" + add + "\nclick btnRefresh\nwait 0.3\nclick addFreidnBtn" + add + "\nclick addFreidnBtn[1]" + add,
			Play.ReturningPhone);
		// The recommendation list appears twice, on opening and after the refresh, and the four
		// messages come in the order the adds were made.
		Play.InOrder(player, "recommand(Clone)", "nickname label=\"Erin\"", "recommand(Clone)", "nickname label=\"Hugo\"",
			"lbMsg label=\"Your friend request has been sent.\"", "lbMsg label=\"No player has that nickname.\"",
			"lbMsg label=\"You have the most friends you can have.\"", "lbMsg label=\"That player has the most friends they can have.\"");
		// The search and the first add carry the same payload, the typed nickname as the server
		// log prints it; the second add targets a recommended player.
		Play.Received(server, 1466, "05-00-46-72-61-6E-6B");
		Play.Received(server, 1454, "05-00-46-72-61-6E-6B");
		Play.Received(server, 1454, "04-00-45-72-69-6E");
		// Count looks for the number in parentheses as the server log prints it, so exactly two
		// 1462 requests must have been received.
		Assert.Equal(2, Play.Count(server, "(1462)"));
		// a sent request refreshes the sent list: once on opening, once after Frank
		Assert.Equal(2, Regex.Matches(server, @"recv [^\n]*\(1448\)").Count);
	}

	[Fact]
	public void ReceivedRequestsShowOnTheBadgeAndAreAcceptedOrRejected()
	{
		// The lobby is shown before opening friends so the badge count is read in the lobby; then
		// accept is tapped twice on the first row, and the second row is rejected.
		var (player, server) = Play.Run("friends.txt", Play.ToLobby + "\nwait 0.5\nshow\nclick btnFriend\nwait 1.5\nclick tabRequests/tabs\nwait 0.5" +
			"\nclick btnAccept\nwait 0.3\nclick btnAccept\nwait 0.3\nshow\nclick btnReject[1]\nwait 0.3\nshow", Play.ReturningPhone);
		// The badge counts three pending requests; the first accept is refused because the other
		// side is full, and the count inside colour tags drops to 2, then to 1 after the
		// rejection.
		Play.InOrder(player, "goFriendBadge\n    acceptFriendCount label=\"3\"",
			"lbMsg label=\"That player has the most friends they can have.\"", "nickname label=\"Dave\"", "nickname label=\"Gina\"",
			"listCount label=\"[6d3113]2[-]\"", "listCount label=\"[6d3113]1[-]\"");
		// The final list keeps only the untouched request; both handled names are gone.
		string last = Play.Shows(player).Last();
		Assert.Contains("nickname label=\"Dave\"", last);
		Assert.DoesNotContain("nickname label=\"Gina\"", last);
		Assert.DoesNotContain("nickname label=\"Carol\"", last);
		// Both answers use 1456 and differ in their last byte, which separates accept from reject.
		Play.Received(server, 1456, "B9-0B-00-00-00-00-00-00-01");
		Play.Received(server, 1456, "BB-0B-00-00-00-00-00-00-00");
	}

	[Fact]
	public void AFriendsDeckShowsTheLordTwentyCardsLeagueAndCountry()
	{
		// Opens a friend's deck, taps add, which is disabled for an existing friend, then starts a
		// friend battle.
		var (player, server) = Play.Run("friends.txt", ToFriends + "\nclick friendCardBtn\nwait 0.5\nshow\nclick addFriendBtn\nclick btnBattleFriend\nwait 0.3",
			Play.ReturningPhone);
		Play.InOrder(player, "friendDeckPopup\n    countryLoader\n      sprFlag sprite=US", "creatureSprite sprite=10000101",
			"userName label=\"Alice\"", "leagueLabel label=\"King League\"", "objLordDock\n      LordCard(Clone)", "sprCreature sprite=22000100",
			"fightFriendLabel label=\"Fight (3 left today)\"");
		// The text is cut from the popup's start to its userName label so that only the deck's
		// thumbnails are counted, 20 of them.
		string popup = player.Substring(player.IndexOf("friendDeckPopup"));
		Assert.Equal(20, Play.Count(popup.Substring(0, popup.IndexOf("userName")), "cardthumbnail(Clone)"));
		Play.Received(server, 1464, "D1-07-00-00-00-00-00-00");
		// Alice is a friend already: the add button is off
		Assert.Equal(0, Play.Count(server, "(1454)"));
		Play.Received(server, 1535);
		// The battle's outcome must reach the player's log, so the battle ran to its end.
		Assert.Contains("FriendCardBattle win True my3, enemy2", player);
	}

	[Fact]
	public void LeaderboardsByLeagueAndPageTheFriendsBoardRewardTiersAndTheClaim()
	{
		// Visits the boards in a fixed order: Lord board, a ranked player's deck, reward tab and
		// claim, friends board, Lord again, King, then back to the lobby and the platform's
		// leaderboard button.
		var (player, server) = Play.Run("leaderboard.txt", Play.ToLobby + "\nclick btnLeaderBoard\nwait 2\nshow\nclick deckBtn\nwait 0.3\nclick btnDeckClose\nclick tabGetReward/tabs\nwait 0.2\nshow" +
			"\nclick getRewardBtn\nwait 0.5\nclick tabFriend/tabs\nwait 0.8\nshow\nclick tabLord/tabs\nwait 0.8\nshow\nclick tabKing/tabs\nwait 0.8\nshow" +
			"\nclick btnRankBack\nwait 1.5\nclick btnGameCenter\nwait 0.2\nshow\nclick btnLeaderboard\nwait 0.2\nshow", Play.ReturningPhone);
		Play.InOrder(player, "tabLord\n      tabs toggle=True", "nickname label=\"Kang\"", "nickname label=\"Moon\"",
			"title label=\"1 place\"", "amount label=\"300\"", "title label=\"Top 50%\"", "amount label=\"20\"",
			"rankLabel label=\"[201812]7[-]\"", "percentLabel label=\"28%\"", "amountLabel label=\"1860\"", "leagueLabel label=\"Lord League rewards\"", "countLabel label=\"1\"",
			"ranks label=\"12등\"", "amounts label=\"100\"",
			"lbMsg label=\"Your ranking reward has been sent to your mailbox.\"", "nickname label=\"Alice\"", "nickname label=\"Guest1001\"",
			"nickname label=\"Heo\"", "nickname label=\"King1\"", "nickname label=\"King3\"", "leagueLabel label=\"King League rewards\"",
			"gameCenterPopup");
		var shows = Play.Shows(player);
		// Snapshot indices follow the shows in the script: 0 is the first Lord page with 20 rows,
		// 2 the friends board with 2, 3 the Lord board again with 25 after the second page
		// request, 4 the King board with 3.
		Assert.Equal(20, Play.Count(shows[0], "rankRow(Clone)"));
		Assert.Equal(2, Play.Count(shows[2], "rankRow(Clone)"));
		Assert.Equal(25, Play.Count(shows[3], "rankRow(Clone)"));
		Assert.Equal(3, Play.Count(shows[4], "rankRow(Clone)"));
		// back on the Lord tab from the friends board, the percentile shows again
		Assert.Contains("percentLabel label=\"28%\"", shows[3]);
		// the platform board: not signed in, so nothing opens and the popup closes
		Assert.DoesNotContain("gameCenterPopup", shows[6]);
		// Three page requests: two for the same league with different range fields, one for the
		// other league; each must match byte for byte.
		Play.Received(server, 1468, "01-00-01-00-00-00-00-00-00-00-14-00-00-00-00-00-00-00");
		Play.Received(server, 1468, "01-00-15-00-00-00-00-00-00-00-29-00-00-00-00-00-00-00");
		Play.Received(server, 1468, "02-00-01-00-00-00-00-00-00-00-14-00-00-00-00-00-00-00");
		Play.Received(server, 1472);
		Play.Received(server, 1470);
		// a ranked player's deck: Kang's
		Play.Received(server, 1464, "89-13-00-00-00-00-00-00");
	}

	[Fact]
	public void TheRewardIsClaimedWhenAnEarlierLeagueRankedAndTheLastHadNoScore()
	{
		// The script ranks the player only in an earlier league and gives the last one no score;
		// the claim request must go out all the same.
		var (_, server) = Play.Run("reward_one_league_of_two.txt", Play.ToLobby + "\nclick btnLeaderBoard\nwait 1\nclick tabGetReward/tabs\nwait 0.2\nclick getRewardBtn\nwait 0.5", Play.ReturningPhone);
		Play.Received(server, 1472);
	}

	[Fact]
	public void OptionSwitchesStartFromPlayerPrefsAndTheNotificationOneGoesToTheServer()
	{
		// a guest's phone where notifications were switched off before: the switch turns them back on; the guest's id is copied
		var (player, server) = Play.Run("options.txt", Play.ToLobby + "\nclick btnOption\nwait 0.5\nshow\nclick btnNotification\nclick btnRecommend\nclick btnGameTip\nwait 0.2\nshow\nclick btnCopyId\nwait 0.3"
			+ "\nclick Korean\nshow\nclick btnOptionClose\nwait 0.5\nkey Escape\nwait 0.3\nshow",
			Play.ReturningPhone + "isGuest\ts\ttrue\nNotificationYN\ti\t0\n");
		// the check marks: first as the phone kept them, then switched
		Play.InOrder(player, "notiCheck\n", "recommendCheck sprite=", "gameTipCheck sprite=", "notiCheck sprite=", "recommendCheck\n", "gameTipCheck\n");
		// The copy button passes the guest's id to the activity layer, which logs it.
		Assert.Contains("userId label=\"guest-1001\"", player);
		Assert.Contains("[Activity] CopyText guest-1001", player);
		// 1507 is received once, after the switch, so only the notification option reaches the
		// server; the recommend and tip switches stay on the phone.
		Play.Received(server, 1507, "01");
		Assert.Equal(1, Play.Count(server, "(1507)"));
		// the languages of the localisation, the phone's one chosen; Korean picked, the open window and the lobby speak it
		Play.InOrder(player, "Language(Clone)\n        grid\n          English label=\"English\" toggle=False\n          Korean label=\"Korean\" toggle=False\n          Japanese label=\"Japanese\" toggle=True");
		Play.InOrder(player, "lbOptionTitle label=\"Options\"", "lbOptionTitle label=\"옵션\"");
		// Snapshot 3 comes after closing the options and pressing Escape: the quit dialog is in
		// Korean, so the change reaches screens opened later.
		Assert.Contains("lbQuit label=\"게임을 종료하시겠습니까?\"", Play.Shows(player)[3]);
	}

	[Fact]
	public void ACouponShorterThan16IsRefusedAndAGoodOneShowsTheServersMessage()
	{
		// First only two of the four fields are filled, eight characters, and the code is refused
		// on the phone; then the rest are filled and sent twice, the second time already used.
		var (player, server) = Play.Run("options.txt", Play.ToLobby + "\nclick btnOption\nwait 0.5\nclick couponObj\nwait 0.2" +
			"\ntype code1/inputCoupon ABCD\ntype code2/inputCoupon EFGH\nclick btnUseCoupon\nwait 0.3\nshow\nclick OK" +
			"\ntype code3/inputCoupon JKLM\ntype code4/inputCoupon NPQR\nclick btnUseCoupon\nwait 0.5\nshow\nclick OK\nclick btnUseCoupon\nwait 0.5\nshow",
			Play.ReturningPhone);
		// After the refusal the filled field keeps its text.
		Play.InOrder(player, "msg text=\"Please enter the 16-character coupon code.\"", "inputCoupon input=\"EFGH\"",
			"msg text=\"The coupon has been used. Check your mailbox.\"", "msg text=\"This coupon has already been used.\"");
		// Only two coupon requests reach the server, so the short code never leaves the phone.
		Assert.Equal(2, Play.Count(server, "(1622)"));
		Play.Received(server, 1622, "10-00-41-42-43-44-45-46-47-48-4A-4B-4C-4D-4E-50-51-52");
	}

	[Fact]
	public void ThePickedCountryIsSentAndTheFlagFollowsTheServer()
	{
		// Opens the country list, picks its third row, confirms and closes the options.
		var (player, server) = Play.Run("options.txt", Play.ToLobby + "\nclick btnOption\nwait 0.5\nclick btnCountry\nwait 0.2\nshow" +
			"\nclick countryRow[2]\nwait 0.2\nshow\nclick btnCountryOk\nwait 0.5\nclick btnOptionClose\nwait 0.3\nshow", Play.ReturningPhone);
		// The list lists codes in order, the confirmation repeats the picked one, and after
		// closing the player's own flag shows it.
		Play.InOrder(player, "lbCountry label=\"GU\"", "lbCountry label=\"KR\"", "lbCountry label=\"JP\"",
			"countrySelectConfirm\n      btnCountryOk\n      btnCountryCancel\n      lbCountry label=\"JP\"",
			"myInfo\n      countryLoader\n        sprFlag sprite=JP");
		Play.Received(server, 1569, "02-00-4A-50");
	}

	[Fact]
	public void DuringTheInviteEventTheInviteTabOpensFirstAndSharesTheInviteLink()
	{
		// With the invite event in the server script, opening friends lands on the invite tab.
		var (player, _) = Play.Run("friends_invite.txt", Play.ToLobby + "\nwait 1\nclick btnFriend\nwait 1.5\nshow\nclick btnInvite\nwait 0.2", Play.ReturningPhone);
		// The shared text is built from the player's nickname and id.
		Play.InOrder(player, "tabInvite\n      tabs toggle=True", "inviteFriendView\n      btnInvite\n      inviteCount label=\"Friends invited: 0\"",
			"[Activity] ShareText Guest1001 invites you to play! https://game.example/sns/invite.php?player_id=guest-1001");
	}

	[Fact]
	public void AGiftWaits24HoursAndAFriendSignedInWithinTwoHoursIsOnline()
	{
		// Gift sent 23 hours ago: not allowed; 25 hours ago: allowed. SetSendGiftTime stamps the
		// present, so sending is blocked again.
		var friend = new FriendInfo { SendGiftDate = DateTime.UtcNow.AddHours(-23) };
		Assert.False(friend.CanSendGift());
		friend.SendGiftDate = DateTime.UtcNow.AddHours(-25);
		Assert.True(friend.CanSendGift());
		friend.SetSendGiftTime();
		Assert.False(friend.CanSendGift());

		// Logout a day ago and login an hour ago gives zero, online; a login three hours ago or
		// two days ago gives about 24 hours, the age of the logout. The 23.9 to 24.1 range absorbs
		// time passing during the test.
		friend.LastLogout = DateTime.UtcNow.AddDays(-1);
		friend.LastLogin = DateTime.UtcNow.AddHours(-1);
		Assert.Equal(TimeSpan.Zero, friend.GetLastVisit());
		friend.LastLogin = DateTime.UtcNow.AddHours(-3);
		Assert.InRange(friend.GetLastVisit().TotalHours, 23.9, 24.1);
		friend.LastLogin = DateTime.UtcNow.AddDays(-2);
		Assert.InRange(friend.GetLastVisit().TotalHours, 23.9, 24.1);
	}

	/// <summary>
	/// Writes a packet with the protocol id and the caller's body, then rebuilds a new packet from
	/// its bytes so FromStream reads from the start, as with a packet off the wire.
	/// </summary>
	static NxPacket Received(GCProtocol id, Action<NxPacket> write)
	{
		var packet = new NxPacket((ushort)id);
		write(packet);
		return new NxPacket(packet.ToArray());
	}

	/// <summary>
	/// Writes one friend record in the decoder's field order; the test reads back the index, name,
	/// league (3), the card id 10000101 with its ushort level 2, and SendGiftDate from the first of
	/// the two trailing dates.
	/// </summary>
	static void WriteFriend(NxPacket p, long idx, string name)
	{
		p.Write(idx); p.Write(name); p.Write("KR"); p.Write(new DateTime(2026, 12, 1).ToOADate()); p.Write(new DateTime(2026, 12, 2).ToOADate());
		p.Write(3); p.Write(22000100); p.Write(10000101); p.Write((ushort)2); p.Write(0); p.Write((ushort)0); p.Write(true);
		p.Write(new DateTime(2026, 11, 30).ToOADate()); p.Write(new DateTime(2026, 1, 1).ToOADate());
	}

	[Fact]
	public void AnAnswerToAFriendRequestOrACouponCarriesItsFriendOrItemOnlyWhenItSucceeds()
	{
		var accepted = new GC_AcceptGameFriendsRes();
		// Return code 1 and a count of 1: one friend is decoded with the fields written by
		// WriteFriend.
		accepted.FromStream(Received(GCProtocol.GC_ACCEPT_GAME_FRIEND_RES, p => { p.Write(1); p.Write(1); WriteFriend(p, 3001, "Carol"); }));
		var carol = Assert.Single(accepted.FriendsList);
		Assert.Equal((3001L, "Carol", 3, 10000101, (ushort)2), (carol.nCharacterIdx, carol.szCharacterName, carol.nLeague, carol.rentCard.nItemId, carol.rentCard.nItemLev));
		Assert.Equal(new DateTime(2026, 11, 30), carol.SendGiftDate);

		var refused = new GC_AcceptGameFriendsRes();
		// Same body under another return code: the list stays empty, so friends are read only on
		// success.
		refused.FromStream(Received(GCProtocol.GC_ACCEPT_GAME_FRIEND_RES, p => { p.Write(17003); p.Write(1); WriteFriend(p, 3002, "Dave"); }));
		Assert.Equal(17003, refused.nGReturnCode);
		Assert.Empty(refused.FriendsList);

		var found = new GC_FindGameFriendsRes();
		// A failing find code leaves the character's name null even though a name follows in the
		// packet.
		found.FromStream(Received(GCProtocol.GC_FIND_GAME_FRIEND_RES, p => { p.Write(17001); p.Write(4003L); p.Write("Frank"); }));
		Assert.Null(found.character.szCharacterName);

		var used = new GC_UseCouponRes();
		// Success carries the item, read back as id 10000101 and quantity 1; the used-coupon
		// answer leaves the item's id at 0.
		used.FromStream(Received(GCProtocol.GC_USE_COUPON_RES, p => { p.Write(1); p.Write("oui_coupon_result_ok"); p.Write(5001L); p.Write((ushort)0); p.Write(10000101); p.Write((ushort)1); p.Write(0.0); }));
		Assert.Equal(("oui_coupon_result_ok", 10000101, (ushort)1), (used.szMsg, used.item.nItemId, used.item.nQuantity));
		var usedBefore = new GC_UseCouponRes();
		usedBefore.FromStream(Received(GCProtocol.GC_USE_COUPON_RES, p => { p.Write(2); p.Write("oui_coupon_result_used"); p.Write(5001L); p.Write((ushort)0); p.Write(10000101); }));
		Assert.Equal(("oui_coupon_result_used", 0), (usedBefore.szMsg, usedBefore.item.nItemId));
	}
}
