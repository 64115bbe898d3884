/*
 * Drives the game end to end through Play.Run: each test feeds a script of clicks, waits and show
 * commands to the player against a named server scenario on a returning phone's prefs. It then
 * checks the listings printed by each show, in turn, and the packets the server logged receiving.
 * The MatchPlay prefixes lead from the lobby to the match window and on to its start dock, so
 * later scripts pick up where those end. Two tests instead call game code in this process, for map
 * id arithmetic and for the team coin rules on a User.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public abstract class MatchPlay
{
	// the lobby's match button, then the league and map choice of a Lord-league guest
	protected const string ToMatch = Play.ToLobby + "\nclick btnMatch\nwait 4";
	/// <summary>
	/// Runs on from ToMatch by choosing the Lord league and the Unification map, which opens the
	/// start dock; scripts built on it then click its mode toggles and btnGameStart.
	/// </summary>
	protected const string ToStartDock = ToMatch + "\nclick btnLeagueLord\nclick btnUnification\nwait 0.2";
}

// The match window and a public match; the rules under them
public class MatchTests : MatchPlay
{
	[Fact]
	public void TheMatchWindowGatesLeaguesByLevelAndLeagueAndSendsTheChosenMapAndMode()
	{
		// Four shows, read back in order: the window as opened, after the King tap, after the Red
		// Wall tap and after Unification; btnWarnClose1 shuts the level warning before the Lord
		// tap.
		var (player, server) = Play.Run("match_window.txt", ToMatch + "\nshow\nclick btnLeagueKing\nshow\nclick btnWarnClose1\nclick btnLeagueLord" +
			"\nclick btnRedWall\nwait 0.2\nshow\nclick btnUnification\nwait 0.2\nshow\nclick mode2P/playModes\nclick btnGameStart\nwait 0.5", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Equal(4, shows.Length);
		Assert.Contains("  mapSelect\n    objLeagueSelect\n      btnLeagueLord\n      btnLeagueKing\n", shows[0]);
		// Lv 3 is below the King league's level 7
		Assert.Contains("objLeagueWarn1\n      lbLeagueWarn1 label=\"Your level is too low for this league.\"", shows[1]);
		// the Red Wall is shut to the Lord league: its tap leaves the map choice open
		Assert.Contains("    objMapSelect\n      btnRedWall\n", shows[2]);
		// Neither the map's new badge nor the start dock appears, so the refused map is not taken
		// as the choice.
		Assert.DoesNotContain("objRedWallNew", shows[2]);
		Assert.DoesNotContain("objStartDock", shows[2]);
		// Before any mode tap the team mode is the one toggled on; the later 2-player tap turns it
		// off, which is why the packet reads not team.
		Play.InOrder(shows[3], "lbMapTitle label=\"Unification\"", "modeTeam\n        playModes toggle=True\n          selectSprite", "btnGameStart\n        lbGameStart label=\"Start\"");
		Assert.DoesNotContain("  mapSelect\n", shows[3]);
		// public, not team, 2 players, map 102 (league 1, mode 0, Unification)
		Play.Received(server, 1040, "00-00-02-00-66-00");
	}

	[Fact]
	public void AKingLeaguePlayerIsKeptToTheirLeagueAndMayPlayTheRedWall()
	{
		// Three shows: the Lord tap's own-league warning, the Emperor tap's level warning, then
		// the King league's maps; each warning is closed by its own button before the next tap.
		var (player, server) = Play.Run("king_league.txt", ToMatch + "\nclick btnLeagueLord\nshow\nclick btnWarnClose2\nclick btnLeagueEmperor\nshow" +
			"\nclick btnWarnClose1\nclick btnLeagueKing\nwait 0.2\nshow\nclick btnRedWall\nclick mode3P/playModes\nclick btnGameStart\nwait 0.5", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("objLeagueWarn2\n      lbLeagueWarn2 label=\"You can only play in your own league.\"", shows[0]);
		// Lv 10 is below the Emperor league's level 14
		Assert.Contains("objLeagueWarn1\n      lbLeagueWarn1 label=\"Your level is too low for this league.\"", shows[1]);
		// Unlike the Lord league in the previous test, here the Red Wall shows its inner
		// objRedWall and its new badge.
		Assert.Contains("btnRedWall\n        objRedWall\n", shows[2]);
		Assert.Contains("objRedWallNew", shows[2]);
		// public, not team, 3 players, map 211 (league 2, mode 1, Red Wall)
		Play.Received(server, 1040, "00-00-03-00-D3-00");
	}

	[Fact]
	public void WithNoPeachTheMatchButtonOffersTheShop()
	{
		// Without peaches btnMatch opens a confirm popup instead of the match window; its cancel
		// button is labelled Shop, so cancelBtn leads to the shop.
		var (player, server) = Play.Run("no_peach.txt", Play.ToLobby + "\nclick btnMatch\nwait 0.5\nshow\nclick cancelBtn\nwait 1.5\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Play.InOrder(shows[0], "confirmNormalPopup", "descLabel label=\"You have no peach left to play a match.\"", "lbApply label=\"OK\"", "lbCancel label=\"Shop\"");
		Assert.DoesNotContain("matchController", shows[0]);
		Assert.Contains("  shopController\n", shows[1]);
		Assert.DoesNotContain("(1444)", server);
	}

	[Fact]
	public void APublicMatchFillsTheWaitingRoomCountsDownAndLoadsTheGameStage()
	{
		// The first show, 2 s after the start, finds the waiting room full; the second, 6 s later,
		// comes after the game stage has loaded.
		var (player, server) = Play.Run("match_to_game.txt", ToStartDock + "\nclick mode2P/playModes\nclick btnGameStart\nwait 2\nshow\nwait 6\nshow",
			Play.ReturningPhone);
		var shows = Play.Shows(player);
		Play.InOrder(shows[0], "singleMatch\n      objDlg\n        desc label=\"The match is starting!\"", "userName label=\"Guest1001\"", "userName label=\"Rival\"",
			"count sprite=result_no");
		Assert.Contains("UnityPlayer: scene 3 \"game_stage\" loaded", player);
		Assert.Contains("\nGameStage\n", shows[1]);
		// the team coins, hidden in a 2-player room, still take their owners (as in team_coin.txt)
		Assert.DoesNotContain("NullReferenceException", player);
		// The join, then the server's map-load request, then the player's answer, in that order in
		// the server log.
		Play.InOrder(server, "recv CG_JOIN_GAME_REQ (1040), 12 bytes: 00-00-02-00-66-00", "send GC_START_MAPLOAD_REQ", "recv CG_START_MAP_LOAD_RES (1188)");
	}

	[Fact]
	public void AHostWaitingAloneStartsWithAIAfterTheWait()
	{
		// Shows at 1 s, while still searching, and at 22.5 s, after the 20 s wait has run out; the
		// last 6 s let the game stage load.
		var (player, server) = Play.Run("start_with_ai.txt", ToStartDock + "\nclick mode2P/playModes\nclick btnGameStart\nwait 1\nshow\nwait 21.5\nshow\nwait 6",
			Play.ReturningPhone);
		var shows = Play.Shows(player);
		Play.InOrder(shows[0], "desc label=\"Looking for players...\"", "userName label=\"Guest1001\"", "slotBG sprite=search_lord", "cancelBtn");
		Play.InOrder(shows[1], "desc label=\"The match is starting!\"", "userName label=\"Computer\"");
		// the host's start with AI comes after the 20 s wait of a 2-player room
		var join = DateTime.Parse(Regex.Match(server, @"\[([\d:.]+)\] \[game\] recv CG_JOIN_GAME_REQ").Groups[1].Value);
		// Both times are read from the bracketed timestamp on the server's log lines; the
		// forced-ready notice with payload 01 is the start with AI, where the friend room test's
		// 00 starts without it.
		var force = DateTime.Parse(Regex.Match(server, @"\[([\d:.]+)\] \[game\] recv CG_FORCE_READYGAME_Noti \(1173\), 7 bytes: 01\n").Groups[1].Value);
		// For example, a join logged at 10:00:01.2 and a forced start at 10:00:21.4 give 20.2 s,
		// inside the range.
		Assert.InRange((force - join).TotalSeconds, 19.5, 23);
		Assert.Contains("UnityPlayer: scene 3 \"game_stage\" loaded", player);
		// An empty payload string, unlike null, makes Received require a newline straight after
		// the bytes field, so the map-load answer must carry no payload.
		Play.Received(server, 1188, "");
	}

	[Fact]
	public void NoTicketCancelAndNoPlayerEndTheWait()
	{
		// Four shows: the ticket error with no room opened, the waiting room, the window after
		// Start with AI and cancel, and the no-players error after a second start.
		var (player, server) = Play.Run("match_errors.txt", ToStartDock + "\nclick mode2P/playModes\nclick btnGameStart\nwait 0.5\nshow\nclick btnOk" +
			"\nclick btnGameStart\nwait 0.5\nshow\nclick btnStartWithAI\nclick cancelBtn\nwait 0.5\nshow\nclick mode2P/playModes\nclick btnGameStart\nwait 0.5\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("lbMsg label=\"You have no peach left to play a match.\"", shows[0]);
		Assert.DoesNotContain("singleMatch", shows[0]);
		Play.InOrder(shows[1], "singleMatch", "userName label=\"Guest1001\"", "cancelBtn");
		// cancelled: the room is left and the match window is back
		Assert.DoesNotContain("singleMatch", shows[2]);
		Assert.Contains("objStartDock", shows[2]);
		// the window is reset to the team mode alone; a tap on 2 players turns it off, and the start asks for 2 players
		Assert.Contains("modeTeam\n        playModes toggle=True", shows[2]);
		Assert.Single(Regex.Matches(shows[2], "playModes toggle=True"));
		// After the 2-player tap only that toggle is on, and the start then ends with the
		// no-players message.
		Assert.Contains("mode2P\n        playModes toggle=True", shows[3]);
		Assert.Single(Regex.Matches(shows[3], "playModes toggle=True"));
		Assert.Contains("lbMsg label=\"No players were found. Please try again.\"", shows[3]);
		// the host's tap on "start with AI" asks at once, before the wait
		Play.InOrder(server, "send GC_READY_GAME_NOTI (1170), 14 bytes: int:19002", "recv CG_JOIN_GAME_REQ", "(1173), 7 bytes: 01", "recv CG_LEAVE_GAMEROOM_REQ (1174)",
			"recv CG_JOIN_GAME_REQ (1040), 12 bytes: 00-00-02-00-66-00", "send GC_READY_GAME_NOTI (1170), 14 bytes: int:19003");
	}

	[Fact]
	public void MapIdsJoinLeagueModeAndMap()
	{
		// The asserted ids put the league in the hundreds and the mode in the tens, with the map
		// in the units: league 1, mode 0, Unification gives 102; league 4, mode 3, Red Wall gives
		// 431.
		Assert.Equal(102, GameDefine.GetMapId(1, 0, (int)WORLD_TYPE.UNIFICATION));
		Assert.Equal(431, GameDefine.GetMapId(4, 3, (int)WORLD_TYPE.RED_WALL));
		// Friend rooms give 53x for a team and 50x otherwise, with the second argument in the
		// units.
		Assert.Equal(531, GameDefine.GetWithFriendMapId(true, 1));
		Assert.Equal(502, GameDefine.GetWithFriendMapId(false, 2));
		// The duel is mode 4, as in the challenge test's map 142, so league 2 on the Red Wall
		// gives 241.
		Assert.Equal((ushort)241, GameDefine.GetVsFriendMapId(2, (int)WORLD_TYPE.RED_WALL));
	}

	[Fact]
	public void TheTeamCoinInForceIsTheGoldOneThenMineAndIsKeptInPlayerPrefs()
	{
		var user = new User();
		user.SetUserAuth(1001, "guest-1001", "Guest1001");
		// The list's order sets the seats: 3003 at 0, the signed-in 1001 at 1, 2002 at 2.
		user.ReloadMatchRoomList(new List<RoomUserInfo>
		{
			new RoomUserInfo { nCharacterIdx = 3003, szCharacterName = "Other" },
			new RoomUserInfo { nCharacterIdx = 1001, szCharacterName = "Guest1001" },
			new RoomUserInfo { nCharacterIdx = 2002, szCharacterName = "Partner" },
		});
		// seat 1's partner is seat 0; seat 2 is the other team
		user.UseTeamCoin(new Dictionary<long, int> { { 1001, ItemInfo.itemIdTeamEventCoin }, { 3003, ItemInfo.itemIdTeamEventGoldCoin } });
		// A gold coin wins over a plain one, even over the player's own: owner 3003 with the gold
		// coin.
		Assert.Equal(new KeyValuePair<long, int>(3003, ItemInfo.itemIdTeamEventGoldCoin), user.GetTeamCoinInfo());
		user.UseTeamCoin(new Dictionary<long, int> { { 1001, ItemInfo.itemIdTeamEventCoin }, { 3003, ItemInfo.itemIdTeamEventCoin } });
		Assert.Equal(new KeyValuePair<long, int>(1001, ItemInfo.itemIdTeamEventCoin), user.GetTeamCoinInfo());
		// The pref keeps the owner and the item id joined by a comma, the plain coin being
		// 70000004.
		Assert.Equal("1001,70000004", PlayerPrefs.GetString(User.TeamCoinPrefKey));
		user.UseTeamCoin(new Dictionary<long, int> { { 2002, ItemInfo.itemIdTeamEventGoldCoin } });
		// A coin from seat 2, on the other team, is not taken, so the result falls back to 0 and
		// 0.
		Assert.Equal(new KeyValuePair<long, int>(0, 0), user.GetTeamCoinInfo());
		user.ClearTeamCoin();
		Assert.False(PlayerPrefs.HasKey(User.TeamCoinPrefKey));
	}
}

// Playing with friends, invitations, challenges, the loadout and team coins
public class MatchFriendTests : MatchPlay
{
	[Fact]
	public void AFriendRoomInvitesSwitchesModeStartsAndGoesBackToSolo()
	{
		// Five shows: the new room, the invite list after sending, the room after closing the
		// list, the team search after the second start, and the mode view after cancelling.
		var (player, server) = Play.Run("friend_room.txt", ToStartDock + "\nclick withFriend/playWiths\nwait 0.5\nshow" +
			"\nclick slot2/roomFriendList/objInvite/btnInvite\nwait 0.3\nclick btnSendInvite\nwait 0.3\nclick applyBtn\nwait 0.5\nshow" +
			"\nclick btnCloseInvite\nwait 3.2\nclick freeForAll/friendModes\nwait 0.3\nclick btnGameStart\nwait 0.3\nshow" +
			"\nclick team/friendModes\nwait 3.3\nclick btnGameStart\nwait 0.5\nshow\nclick cancelBtn\nwait 0.5\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		// the room: the guest as host in the first slot, the empty ones with their invite button
		Play.InOrder(shows[0], "roomView", "slot1\n          roomFriendList\n", "lbName label=\"Guest1001\"", "slot2\n          roomFriendList\n            objInvite\n              btnInvite");
		// the invite list: Friend2002 invited, then in the room (no more invite for them)
		Play.InOrder(shows[1], "lbMsg label=\"Your invitation has been sent.\"", "lbName label=\"Friend2002\"", "friendView\n      dragPanel\n        inviteRow(Clone)",
			"userName label=\"Friend2002\"");
		Assert.Contains("roomView", shows[2]);
		Play.InOrder(shows[3], "teamMatch\n      objDlg\n        desc label=\"Looking for players...\"", "userName label=\"Guest1001\"", "userName label=\"Friend2002\"");
		// In team mode the start opens the team search with both players and leaves the room view.
		Assert.DoesNotContain("roomView", shows[3]);
		Assert.DoesNotContain("teamMatch", shows[4]);
		Assert.Contains("modeView", shows[4]);
		Play.InOrder(server, "(1040), 12 bytes: 01-01-02-00-14-02",            // private team room for 2, map 532
			"(1486), 20 bytes: 0A-00-46-72-69-65-6E-64-32-30-30-32-01-01", // invite Friend2002
			"(1029), 9 bytes: 00-F6-01",                                    // free-for-all, map 502
			"(1173), 7 bytes: 00",                                          // its start, without AI
			"(1029), 9 bytes: 01-14-02",                                    // team again, map 532
			"(1027), 9 bytes: 01-14-02",                                    // its start: the public team matching
			"recv CG_LEAVE_GAMEROOM_REQ (1174)");
	}

	[Fact]
	public void ADeclinedInvitationTellsTheServer()
	{
		// The scenario sends an invitation once the lobby is up; the first show has its popup, and
		// the second follows the decline.
		var (player, server) = Play.Run("match_invite.txt", Play.ToLobby + "\nshow\nclick btnInviteCancel\nwait 0.5\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Play.InOrder(shows[0], "matchInvitePopup\n    lbTitle label=\"Friend2002 invites you to a match.\"", "btnInviteOk", "btnInviteCancel");
		Assert.DoesNotContain("matchInvitePopup", shows[1]);
		Play.Received(server, 1489, "00");
		Assert.DoesNotContain("(1490)", server);
	}

	[Fact]
	public void AnAcceptedInvitationSignsInAgainAndEntersTheRoom()
	{
		// Accepting signs in again before the room is joined; the 6 s wait lets both finish before
		// the show.
		var (player, server) = Play.Run("match_invite.txt", Play.ToLobby + "\nclick btnInviteOk\nwait 6\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Play.InOrder(shows[0], "matchController", "roomView", "slot1\n          roomFriendList\n", "lbName label=\"Friend2002\"", "slot2\n          roomFriendList\n",
			"lbName label=\"Guest1001\"");
		// not the host: no invite buttons
		Assert.DoesNotContain("objInvite", shows[0]);
		Assert.Equal(2, Play.Count(server, "recv CG_CHECK_AUTH_REQ"));
		// The server's move-login notice, with the invite login type, comes before the invited
		// room request.
		Play.InOrder(server, "send GC_MOVE_LOGIN_USER_NOTI (1418), 10 bytes: ushort:EAppScene.LobbyScene ushort:GameDefine.LOGINTYPE_INVITE", "recv CG_InvitedRoomReq (1490)");
		Assert.DoesNotContain("(1489)", server);
	}

	[Fact]
	public void AChallengeFromAFriendsDeckOpensTheMapChoiceAndPlaysTheDuel()
	{
		// The first show has the challenge confirm over the friend's deck popup; after applying,
		// the match window's league choice opens, and the Lord and Unification taps start the
		// duel.
		var (player, server) = Play.Run("challenge.txt", Play.ToLobby + "\nclick btnFriend\nwait 1.5\nclick friendCardBtn\nwait 1\nclick fightFriendBtn\nwait 0.3\nshow" +
			"\nclick applyBtn\nwait 3.5\nshow\nclick btnLeagueLord\nclick btnUnification\nwait 7", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Play.InOrder(shows[0], "descLabel label=\"Challenge this player to a 1:1 match?\"", "friendDeckPopup", "userName label=\"Alice\"");
		Play.InOrder(shows[1], "matchController", "mapSelect\n    objLeagueSelect");
		// not a friend's target (0), no revenge, map 142 (league 1, duel, Unification)
		Play.Received(server, 1035, "00-00-00-00-00-00-00-00-00-8E-00");
		Assert.Contains("UnityPlayer: scene 3 \"game_stage\" loaded", player);
	}

	[Fact]
	public void ARevengeLinkInTheChatPlaysTheRevengeAgainstItsSender()
	{
		// Tapping the chat line with the revenge link opens the revenge confirm; the map choice
		// that follows picks the map.
		var (player, server) = Play.Run("revenge.txt", Play.ToLobby + "\nwait 0.5\nclick chatLobbyController\nwait 0.3\nshow\nclick applyBtn\nwait 3.5" +
			"\nclick btnLeagueLord\nclick btnUnification\nwait 1", Play.ReturningPhone);
		Play.InOrder(Play.Shows(player)[0], "descLabel label=\"Take your revenge in a 1:1 match?\"", "lbApply label=\"Revenge\"",
			"chatLobbyController\n    lbMsg label=\"[201812]Kim : I won! Take your revenge\"");
		// Kim (2002) as the target, revenge, map 142
		Play.Received(server, 1035, "D2-07-00-00-00-00-00-00-01-8E-00");
	}

	[Fact]
	public void AFriendsCardIsTakenThenCoolsDownAndASpellCardIsBoughtOnceThereIsCoin()
	{
		// Six shows: the friend card list, its confirm, the dock with the lent card, the list
		// during the cooldown, the first spell card buy refused, and the second one bought.
		var (player, server) = Play.Run("loadout.txt", ToStartDock + "\nclick friendCardDock\nwait 0.5\nshow\nclick objSelectBtn\nwait 0.3\nshow" +
			"\nclick btnUseFriendCard\nwait 0.5\nshow\nclick friendCardDock\nwait 0.5\nshow\nclick btnCloseFriendCard\nclick itemCardDock\nclick btnBuyItemCard\nwait 0.5\nshow" +
			"\nclick itemCardDock\nclick btnBuyItemCard\nwait 0.5\nshow",
			Play.ReturningPhone);
		var shows = Play.Shows(player);
		Play.InOrder(shows[0], "friendCardView\n      dragPanel\n        cardRow(Clone)\n          objSelectBtn", "userName label=\"Friend2002\"");
		Assert.Contains("lbTitle label=\"Take Friend2002's card into the match?\"", shows[1]);
		// the lent card sits in the dock
		Play.InOrder(shows[2], "friendCardDock\n        Card(Clone)", "lbAtt label=\"6\"", "lbDef label=\"16\"");
		// used just now: 12 hours before it can be taken again
		Play.InOrder(shows[3], "cardRow(Clone)\n          lbRemain label=\"11hour\"");
		Assert.DoesNotContain("objSelectBtn", shows[3]);
		Assert.Contains("objItemCardUse\n      lbItemCardUse label=\"Not enough coin to buy a spell card.\"", shows[4]);
		// bought: the spell card comes into the dock
		Play.InOrder(shows[5], "itemCardDock\n        spellitem_card(Clone)", "nameLabel label=\"Beauty\"");
		// The lent card request names the friend by the same 8-byte id, 2002, as the revenge
		// test's target.
		Play.Received(server, 1482, "D2-07-00-00-00-00-00-00");
		// Both buy taps reach the server, so the first refusal comes back from it and not from a
		// local balance check.
		Assert.Equal(2, Play.Count(server, "recv CG_PurchaseSpellItemReq (1484)"));
	}

	[Fact]
	public void TeamCoinsShowTheirOwnerAndAPartnersCoinBarsMine()
	{
		// Shows: both coins empty, coin12 after the player's tap, then after the second tap with
		// the partner's gold coin in coin15, then the warning on a third tap.
		var (player, server) = Play.Run("team_coin.txt", ToStartDock + "\nclick btnGameStart\nwait 0.5\nshow\nclick coin12/teamCoin\nwait 0.3\nshow" +
			"\nclick coin12/teamCoin\nwait 0.3\nshow\nclick coin12/teamCoin\nwait 0.3\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Play.InOrder(shows[0], "coin12\n      teamCoin label=\"\"", "coin15\n      teamCoin label=\"\"");
		Assert.Contains("coin12\n      teamCoin label=\"Guest1001\"", shows[1]);
		// taken back out, while the partner put the gold coin in
		Play.InOrder(shows[2], "coin12\n      teamCoin label=\"\"", "coin15\n      teamCoin label=\"Friend2002\"");
		Assert.Contains("lbMsg label=\"Friend2002 has already used a team coin.\"", shows[3]);
		Play.InOrder(server, "(1044), 10 bytes: 84-1D-2C-04", "(1044), 10 bytes: 00-00-00-00");
		// The third tap, barred by the partner's coin, sends no request.
		Assert.Equal(2, Play.Count(server, "recv CG_USE_TEAMCOIN"));
	}
}
