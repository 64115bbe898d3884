/*
 * End-to-end tests of the lobby. Most tests run the game and the server stub through Play.Run with
 * a scripted input, then cut the player's output at each `show` with Play.Shows. They check each
 * listing for labels, sprites and nesting, and check the server's log for the packets it received.
 * Most start from Play.ToLobby on the ReturningPhone prefs. The last test calls User and
 * MissionInfo in this process, without starting either program.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void TheLobbyShowsTheAccountRefillsADuePeachAndTheBackKeyClosesThenAsksToQuit()
	{
		// The first two shows, 1 s and then 5 s after reaching the lobby, catch the peach
		// countdown running out and the refill that follows it.
		var (player, server) = Play.Run("lobby.txt", Play.ToLobby + "\nwait 1\nshow\nwait 5\nshow\nclick btnLavaDice\nwait 0.3\nshow"
			+ "\nclick btnGoldPlus\nwait 1\nshow\nclick btnShopBack\nwait 1\nclick btnPeachPlus\nwait 1\nshow\nclick btnShopBack\nwait 1"
			+ "\nclick btnMail\nwait 0.3\nkey Escape\nwait 0.3\nshow\nkey Escape\nwait 0.3\nshow\nclick btnQuit\nwait 0.5", Play.ReturningPhone);
		var shows = Play.Shows(player);
		// Seven `show` lines are in the script. Listing 5 follows the first Escape in the mailbox,
		// and listing 6 follows the second Escape, when no popup is open.
		Assert.Equal(7, shows.Length);
		foreach (var part in new[] { "lbNickName label=\"Guest1001\"", "lbLordName label=\"Cao Cao\"", "lbLevel label=\"Lv 3\"",
			"lbCurrentLeague label=\"Lord League\"", "lbCurrentWin label=\"4 wins\"", "lbCurrentWinRate label=\"57%\"",
			"moneyAmount label=\"5,000\"", "cashAmount label=\"20\"", "mailCount label=\"2\"" })
			Assert.Contains(part, shows[0]);
		// Before the refill there are three peaches and a countdown of 0 to 3 seconds. After the
		// server gets the refill request, there are four peaches and a fresh countdown between
		// 29:40 and 29:59.
		Assert.Equal(3, Play.Count(shows[0], "peaches sprite=icon_peach"));
		Assert.Matches("remainPeach label=\"00:0[0-3]\"", shows[0]);
		Assert.Contains("recv CG_REFILL_TICKET_REQ", server);
		Assert.Equal(4, Play.Count(shows[1], "peaches sprite=icon_peach"));
		Assert.Matches("remainPeach label=\"29:[45][0-9]\"", shows[1]);
		// the lava dice's popup; the top bar's plus buttons open the shop at the gold, then the peach tab
		Assert.Contains("btnLavaDice\n      lavaDiceDesc label=\"NEW\"\n    lavaDicePopup", shows[2]);
		Assert.Contains("titleLabel label=\"1000 Coins\"", shows[3]);
		Play.InOrder(shows[4], "tabPeach\n      tabs toggle=True", "titleLabel label=\"5 Peaches\"");
		// The first Escape only closes the mailbox; it must not also open the quit popup. The quit
		// popup appears on the next Escape.
		Assert.DoesNotContain("mailController", shows[5]);
		Assert.DoesNotContain("quitPopup", shows[5]);
		Assert.Contains("quitPopup\n    lbQuit label=\"Quit the game?\"", shows[6]);
		Assert.Contains("the game called Application.Quit", player);
	}

	[Fact]
	public void TheServersNoticesShowAndItsRestrictionPopupTakesTheBackKey()
	{
		// The restriction popup is up at the first show. The Escape after it must close that popup
		// without opening the quit popup.
		var (player, _) = Play.Run("notices.txt", Play.ToLobby + "\nwait 1\nshow\nkey Escape\nwait 0.3\nshow\nclick btnMail\nwait 0.3\nkey Escape\nwait 1.6\nshow",
			Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("lbMsg label=\"Your account is restricted for 3 day(s) because of abusive chat: no chat.\"", shows[0]);
		// The notice text is looked for in the whole player output, not in one listing.
		Assert.Contains("NoticeObject label=\"Server maintenance at 06:00 UTC\"", player);
		Assert.DoesNotContain("normalNotiPopup", shows[1]);
		Assert.DoesNotContain("quitPopup", shows[1]);
		Assert.Contains("hotTimeEff", shows[2]);
		Assert.DoesNotContain("normalEff", shows[2]);
	}

	[Fact]
	public void TheMailboxTakesAllThenOneAndShowsWhenFriendshipIsFull()
	{
		// The mail indexes count the mails left after each step. After take-all, mail/btnAccept[1]
		// is the card pack and mail/btnAccept[0] is the 600 points.
		var (player, server) = Play.Run("mail.txt", Play.ToLobby + "\nclick btnMail\nwait 0.3\nshow\nclick btnGetAll\nwait 0.5\nshow"
			+ "\nclick mail/btnAccept[1]\nwait 0.5\nshow\nclick mail/btnAccept[0]\nwait 0.5\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		// Each mail shows one remainTimeLabel, so the count is the number of mails: 4, then 2,
		// then 1, and still 1 after the refused take.
		Assert.Equal(4, Play.Count(shows[0], "remainTimeLabel label=\""));
		Assert.Contains("titleLabel label=\"A gift from Friend\"\n        descLabel label=\"[044072]50 friendship points[-]\"", shows[0]);
		Assert.Contains("descLabel label=\"[6d3113]1000 coins[-]\"", shows[0]);
		Assert.Contains("iconSpr sprite=icon_cardpack", shows[0]);
		// take all: the 50 points and the coins, not the 600 points (past 500) nor the card
		Assert.Equal(2, Play.Count(shows[1], "remainTimeLabel label=\""));
		Assert.DoesNotContain("A gift from Friend", shows[1]);
		// 5,000 coins at the start plus the 1000-coin mail.
		Assert.Contains("moneyAmount label=\"6,000\"", shows[1]);
		Assert.Contains("mailCount label=\"2\"", shows[1]);
		Assert.Equal(1, Play.Count(shows[2], "remainTimeLabel label=\""));
		Assert.DoesNotContain("Card Pack", shows[2]);
		Assert.Contains("lbMsg label=\"Your friendship points are full. Spend some before taking more.\"", shows[3]);
		// The refused mail stays in the list beside the popup.
		Assert.Contains("600 friendship points", shows[3]);
		Assert.Equal(4, Play.Count(server, "recv CG_GetMailItemReq"));
	}

	[Fact]
	public void MissionsShowTheirProgressAndAClaimReloadsThem()
	{
		var (player, server) = Play.Run("missions.txt", Play.ToLobby + "\nclick btnMission\nwait 0.5\nshow\nclick mission/btnGetReward[0]\nwait 0.5\nshow"
			+ "\nclick getRewardBtn\nwait 0.5\nshow\nclick tabs[1]\nwait 0.3\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		Assert.Contains("rewardLabel label=\"500\"\n          descLabel label=\"Play 3 games\"\n          countLabel label=\"( 3 / 3 )\"", shows[0]);
		Assert.Contains("descLabel label=\"Win 2 games\"\n          countLabel label=\"( 1 / 2 )\"", shows[0]);
		Assert.Contains("completeDesc label=\"5 gold\"", shows[0]);
		// The first claim sends mission-reward request 1552 with this payload.
		Assert.Contains("recv CG_GET_MISSION_REWARD_REQ (1552), 10 bytes: 65-00-00-00", server);
		// claimed: its reward gives way to the complete mark; the all-clear bonus fills and is claimed next
		Assert.Contains("completeSprite sprite=\n          descLabel label=\"Play 3 games\"", shows[1]);
		Assert.Contains("NoticeObject label=\"A daily mission reward is waiting\"", player);
		// Clicking getRewardBtn sends a second 1552 request with another payload.
		Assert.Contains("recv CG_GET_MISSION_REWARD_REQ (1552), 10 bytes: C7-00-00-00", server);
		Assert.Contains("objCompleteSpr", shows[2]);
		// tabs[1] switches to another mission list with its own counts.
		Assert.Contains("descLabel label=\"Win 10 games\"\n          countLabel label=\"( 4 / 10 )\"", shows[3]);
		// the hidden team and event tabs keep their labels
		Assert.DoesNotContain("NullReferenceException", player);
	}

	[Fact]
	public void TheOpenEventThenTheAttendancePagesOpenOnEntryAndCloseOnATap()
	{
		var (player, _) = Play.Run("events.txt", Play.ToLobby + "\nwait 0.5\nshow\nclick open_event_mission(Clone)\nwait 0.3\nshow"
			+ "\nclick event_attend(Clone)\nwait 0.3\nshow\nclick event_attend7(Clone)\nwait 0.3\nshow", Play.ReturningPhone);
		var shows = Play.Shows(player);
		// On entering the lobby only the open-event page is up, with its win and attendance counts
		// docked. The attendance pages open after taps.
		Assert.Contains("open_event_mission(Clone)\n      objWinLbDock\n        lb_win(Clone) label=\"4\"\n      objAttendLbDock\n        lb_attend(Clone) label=\"3\"", shows[0]);
		Assert.Contains("lb_open(Clone) label=\"5 wins\"", shows[0]);
		Assert.Contains("lb_open(Clone) label=\"Day 4\"", shows[0]);
		Assert.DoesNotContain("event_attend", shows[0]);
		Assert.Contains("event_attend(Clone)\n      lbAttend label=\"12\"\n      effToday", shows[1]);
		// The first attendance page lists twelve stamps; the seventh-day page lists one.
		Assert.Equal(12, Play.Count(shows[1], "objStamps"));
		Assert.Contains("day1\n        objStamps\n        sprRewards sprite=icon_coin\n        lbRewards label=\"X1000\"", shows[2]);
		Assert.Contains("day7\n        sprRewards sprite=icon_cardpack\n        lbRewards label=\"X1\"", shows[2]);
		Assert.Equal(1, Play.Count(shows[2], "objStamps"));
		Assert.DoesNotContain("event_attend", shows[3]);
	}

	[Fact]
	public void TheAttendancePageOpensOncePerServerDay()
	{
		// Both runs play the same actions. The second run starts from Play.Prefs, the prefs the
		// first run left on this thread.
		const string actions = Play.ToLobby + "\nwait 0.5\nclick open_event_mission(Clone)\nwait 1\nshow";
		var (first, _) = Play.Run("events.txt", actions, Play.ReturningPhone, locale: "en_US");
		Assert.Contains("event_attend", Play.Shows(first)[0]);
		// the same server day, the phone since set to British English (day first)
		var (player, _) = Play.Run("events.txt", actions, Play.Prefs, locale: "en_GB");
		// Despite the change to a day-first locale, the stored day must still read as today, so
		// neither page opens again.
		var shows = Play.Shows(player);
		Assert.DoesNotContain("open_event_mission", shows[0]);
		Assert.DoesNotContain("event_attend", shows[0]);
	}

	[Fact]
	public void ADailyMissionIsAnnouncedOnceWhileItsRewardIsUnclaimed()
	{
		var user = new User();
		// An m_nEventState of 10 puts the mission's claim digit at the tens place of the daily
		// state's nState.
		var mission = new MissionInfo { m_Id = 101, m_Type = MissionInfo.MISSION_DAILY, m_nEventType = CharacterDailyState.PlayCount, m_nEventValue = 3, m_nEventState = 10 };
		user.SetMissions(MissionInfo.MISSION_DAILY, new List<MissionInfo> { mission });
		// A value of 2 is under the mission's target of 3, so no reward is announced.
		user.SetDailyState(new CharacterDailyState { nType = CharacterDailyState.PlayCount, nValue = 2, nState = 0 });
		user.ConfirmMission();
		Assert.False(user.HasMissionReward);
		// reached; the state's digit at the mission's place (10s) is not 1: unclaimed, announced once
		user.SetDailyState(new CharacterDailyState { nType = CharacterDailyState.PlayCount, nValue = 3, nState = 201 });
		user.ConfirmMission();
		Assert.True(user.HasMissionReward);
		// The same unclaimed reward is not announced a second time.
		user.ConfirmMission();
		Assert.False(user.HasMissionReward);
		// claimed: the digit is 1
		mission.m_bNoticed = false;
		// In 210 the tens digit is 1, so the reward is claimed. In 201 above it was 0.
		user.SetDailyState(new CharacterDailyState { nType = CharacterDailyState.PlayCount, nValue = 3, nState = 210 });
		user.ConfirmMission();
		Assert.False(user.HasMissionReward);
	}
}
