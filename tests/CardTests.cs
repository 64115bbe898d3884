// Decks, sockets, selling, upgrades, training and story mode, through the player and the server stand-in; then the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CardTests
{
	const string Deck = "\nclick btnDeck\nwait 1.5";
	const string Upgrade = "\nclick btnUpgrade\nwait 1.5";

	static (string player, string server) Run(string scenario, string actions) => Play.Run(scenario, Play.ToLobby + actions, Play.ReturningPhone);

	// the payload of each packet of that name the server received
	static List<byte[]> Received(string server, string packet) => Regex.Matches(server, "recv " + packet + @" \(\d+\), \d+ bytes: ([0-9A-F-]*)")
		.Select(m => m.Groups[1].Value.Length == 0 ? new byte[0] : m.Groups[1].Value.Split('-').Select(h => Convert.ToByte(h, 16)).ToArray()).ToList();

	// the list of longs at that offset (an int count, then the longs)
	static long[] Uids(byte[] payload, int offset) => Enumerable.Range(0, BitConverter.ToInt32(payload, offset)).Select(i => BitConverter.ToInt64(payload, offset + 4 + 8 * i)).ToArray();

	[Fact]
	public void TheCurrentDeckIsEditedAgainstTheMaxCostAndSaved()
	{
		var (player, server) = Run("deck.txt", Deck + "\nshow\nclick btnChangeGeneral\nwait 0.5\nclick thumbObjs/cardthumbnail[0]\nwait 0.3\nshow\nclick row[0]\nwait 0.3\nclick saveBtn\nwait 0.5\nshow" +
			"\nclick notiPopup/btnOk\nclick thumbObjs/cardthumbnail[19]\nwait 0.3\nclick row[9]\nwait 0.3\nshow\nclick saveBtn\nwait 1" +
			"\nclick btnChangeGeneral\nclick sortGradeBtn\nclick btnGradeSort\nkey Escape\nclick thumbObjs/cardthumbnail[0]\nwait 0.3\nshow");
		string[] shows = Play.Shows(player);
		// 20 generals of cost 1, less the lord's 10, against Lv 3's max cost
		Assert.Contains("costLabel label=\"[FFDB71]10[-]/14\"", shows[0]);
		Assert.Contains("deckNumber label=\"Deck 1/6\"", shows[0]);
		Assert.Equal(20, Regex.Matches(shows[0], "cardthumbnail\\(Clone\\)").Count);
		// the first thumbnail goes back to the list of 16 spare generals; the S general heading the list (cost 6) is too dear
		Assert.Contains("costLabel label=\"[FFDB71]9[-]/14\"", shows[1]);
		Assert.Contains("cardCount label=\"[FFDB71]16[-]\"", shows[1]);
		Assert.Contains("costLabel label=\"[FFDB71]15[-]/14\"", shows[2]);
		Assert.Contains("titleLabel label=\"The deck costs more than you can field.\"", shows[2]);
		// the S general, last by grade, makes way for a spare C general, and the deck is saved
		Assert.Contains("costLabel label=\"[FFDB71]10[-]/14\"", shows[3]);
		Assert.DoesNotContain("notiPopup", shows[3]);
		byte[] save = Received(server, "CG_UpdateCardSlotReq").Single();
		Assert.Equal(1, BitConverter.ToUInt16(save, 0));
		long[] uids = Uids(save, 2);
		Assert.Equal(20, uids.Length);
		Assert.Contains(122L, uids);
		Assert.Equal(19, uids.Intersect(Enumerable.Range(101, 20).Select(i => (long)i)).Count());
		// sorted by grade, closed and opened again
		Assert.Contains("cardListView\n      cardCount", shows[4]);
		Assert.DoesNotContain("NullReferenceException", player);
	}

	[Fact]
	public void ASavedDeckIsAppliedUnlessIncompleteOrInTraining()
	{
		var (player, server) = Run("deck.txt", Deck + "\nclick nextDeckButton\nwait 0.2\nclick nextDeckButton\nwait 0.2\nclick deckApplyButton\nwait 0.3\nshow" +
			"\nclick nextDeckButton\nwait 0.2\nclick deckApplyButton\nwait 0.3\nshow\nclick prevDeckButton\nwait 0.2\nclick prevDeckButton\nwait 0.2\nclick deckApplyButton\nwait 1.5\nshow");
		string[] shows = Play.Shows(player);
		Assert.Contains("deckNumber label=\"Deck 3/6\"", shows[0]);
		Assert.Contains("lbMsg label=\"The deck is not full.\"", shows[0]);
		Assert.Contains("deckNumber label=\"Deck 4/6\"", shows[1]);
		Assert.Contains("lbMsg label=\"A general of this deck is in training.\"", shows[1]);
		// deck 2's generals, then its lord, and back to the current deck
		var saves = Received(server, "CG_UpdateCardSlotReq");
		Assert.Equal(2, saves.Count);
		Assert.Equal(1, BitConverter.ToUInt16(saves[0], 0));
		Assert.Equal(Enumerable.Range(101, 20).Select(i => (long)i).OrderBy(u => u), Uids(saves[0], 2).OrderBy(u => u));
		Assert.Equal(ItemInfo.SLOT_LORD, BitConverter.ToUInt16(saves[1], 0));
		Assert.Equal(new[] { 1L }, Uids(saves[1], 2));
		Assert.Contains("deckNumber label=\"Deck 1/6\"", shows[2]);
	}

	[Fact]
	public void ADeckWithFewerCardsThanSlotsOpensAfterNewCards()
	{
		// the tutorial pack's general goes into the 3-card deck and the save's answer names it as updated; then the deck opens
		var (player, _) = Run("small_deck_updated.txt", "\nwaitfor box\ndrag box 0 30\nwait 1\nclick objUseDeckApply\nwait 0.5" + Deck + "\nshow");
		string show = Play.Shows(player).Single();
		Assert.Contains("deckNumber label=\"Deck 1/6\"", show);
		Assert.DoesNotContain("ArgumentOutOfRangeException", player);
		// opened: the lobby's blocking sprite is off again
		Assert.DoesNotContain("\n  deactiveSpr\n", show);
	}

	[Fact]
	public void RevertingALordChangeInASavedDeckGoesBackToThatDecksLord()
	{
		var (player, server) = Run("saved_deck_lord.txt", "\nwait 1" + Deck + "\nclick nextDeckButton\nwait 0.2\nclick btnChangeLord\nwait 0.5\nclick row[1]\nwait 0.3\nshow" +
			"\nclick revertBtn\nwait 0.3\nshow\nclick saveBtn\nwait 0.5");
		string[] shows = Play.Shows(player);
		// deck 2 (saved deck 1) has Lord of Wu; Cao Cao is picked, then the change is reverted and the deck saved
		Assert.Contains("deckNumber label=\"Deck 2/6\"", shows[0]);
		Assert.Matches("lordDetailView(\n .*)*?lbNames label=\"Cao Cao\"", shows[0]);
		Assert.Matches("lordDetailView(\n .*)*?lbNames label=\"Lord of Wu\"", shows[1]);
		byte[] save = Received(server, "CG_UpdateDeckNumberReq").Single();
		Assert.Equal(1, save[0]);
		Assert.Equal(1, BitConverter.ToUInt16(save, 1));
		Assert.Equal(new[] { 2L }, Uids(save, 3));
	}

	[Fact]
	public void AStarterComesOffAfterTheInfoViewShowedANonStarter()
	{
		var (player, server) = Run("deck_starters.txt", "\nwait 1" + Deck + "\nclick thumbObjs/cardthumbnail[19]\nwait 0.3\nshow\nclick btnStarting\nwait 0.3\nclick btnBack\nwait 0.3" +
			"\nclick thumbObjs/cardthumbnail[0]\nwait 0.3\nshow\nclick btnStarting\nwait 0.5");
		string[] shows = Play.Shows(player);
		// five already start, so the last general, Soldier 9, cannot; the view's card shows his portrait
		Assert.Matches("infoView(\n .*)*?lbStarting label=\"Starting\"(\n .*)*?sprCreature sprite=10000109(\n .*)*?lbNames label=\"Soldier 9\"", shows[0]);
		// the first general, a starter, comes off the starting five (slot 1); nothing else was sent
		Assert.Matches("infoView(\n .*)*?lbStarting label=\"Not starting\"(\n .*)*?sprCreature sprite=10000101\n", shows[1]);
		Play.Received(server, 1561, "01-00-65-00-00-00-00-00-00-00");
		Assert.Equal(1, Play.Count(server, "(1561)"));
	}

	[Fact]
	public void ASocketIsEquippedAndItsUnequipRefusedForWantOfCoin()
	{
		var (player, server) = Run("socket.txt", Deck + "\nclick btnEquipSocket\nwait 0.5\nclick row[2]\nwait 0.3\nclick sourceCardSlot\nwait 0.3\nclick row[1]\nwait 0.3\nclick equipBtn\nwait 1\nshow" +
			"\nclick targetCardSlot\nwait 0.3\nclick row[3]\nwait 0.3\nclick unEquipBtn\nwait 0.3\nshow\nclick confirmPopup/applyBtn\nwait 1\nshow");
		string[] shows = Play.Shows(player);
		byte[] equip = Received(server, "CG_SocketEquipReq").Single();
		Assert.Equal(140, BitConverter.ToInt64(equip, 0));
		Assert.Equal(300, BitConverter.ToInt64(equip, 8));
		Assert.Contains("helpLabel label=\"Pick a general, then an equipment card.\"", player);
		// equipped: the socket shows on the general with its option, and it can come off
		Assert.Contains("lbSourceDesc label=\"Attack +1\"\n      unEquipBtn", shows[0]);
		Assert.Contains("titleLabel label=\"Take the equipment off for 300 coin?\"", shows[1]);
		Assert.Equal(141, BitConverter.ToInt64(Received(server, "CG_SocketUnEquipReq").Single(), 0));
		Assert.Contains("lbMsg label=\"Not enough coin to take the equipment off.\"", shows[2]);
	}

	[Fact]
	public void AtMostFourteenCardsAreSoldWithTheRefundPreviewed()
	{
		string fifteen = string.Concat(Enumerable.Repeat("\nclick row[0]\nwait 0.1", 15));
		var (player, server) = Run("sell.txt", Deck + "\nclick btnSellCards\nwait 0.5" + fifteen + "\nshow\nclick btnSell\nwait 1\nshow");
		string[] shows = Play.Shows(player);
		// one of the 15 spare generals stays in the list; the 14 slots show theirs (general-card slots) and the refunds' sum
		Assert.Contains("cardCount label=\"[FFDB71]1[-]\"", shows[0]);
		Assert.Contains("refundCost label=\"1280\"", shows[0]);
		string slots = Regex.Match(shows[0], "\n    sellCardView(\n      .*)*").Value;
		Assert.Equal(14, Regex.Matches(slots, "nameLabel label=\"[A-Z]").Count);
		Assert.Equal(14, Uids(Received(server, "CG_CardRefundReq").Single(), 0).Length);
		Assert.Contains("refundCost label=\"0\"", shows[1]);
	}

	[Fact]
	public void AGeneralLevelsUpWithMaterialsAtTheirPrice()
	{
		var (player, server) = Run("card_levelup.txt", Upgrade + "\nclick targetCardSlot\nwait 0.3\nclick row[3]\nwait 0.3\nclick sourceCardSlot[0]\nwait 0.3\nclick row[0]\nwait 0.2\nclick row[0]\nwait 0.2\nshow" +
			"\nclick upgradeView/applyBtn\nwait 2\nshow");
		string[] shows = Play.Shows(player);
		// Captain Li, B Lv2 with 40 of 100 EXP; two Lv0 C materials give 10 EXP each at 200 coin each
		Assert.Contains("lbNames label=\"Captain Li\"", shows[0]);
		Assert.Contains("expGauge sprite= fill=0.4", shows[0]);
		Assert.Contains("expectedExpGauge sprite= fill=0.6", shows[0]);
		Assert.Contains("expectedLev label=\"2\"", shows[0]);
		Assert.Contains("expectedGold label=\"400\"", shows[0]);
		byte[] req = Received(server, "CG_GenCardLevupReq").Single();
		Assert.Equal(130, BitConverter.ToInt64(req, 0));
		Assert.Equal(new[] { 123L, 122L }, Uids(req, 8));
		Assert.Contains("expectedGold label=\"0\"", shows[1]);
	}

	[Fact]
	public void ALevelUpShortOfCoinOffersTheShop()
	{
		var (player, _) = Run("card_levelup.txt", Upgrade + "\nclick targetCardSlot\nwait 0.3\nclick row[0]\nwait 0.3\nclick sourceCardSlot[0]\nwait 0.3" +
			"\nclick row[0]\nwait 0.2\nclick row[0]\nwait 0.2\nclick row[0]\nwait 0.2\nclick upgradeView/applyBtn\nwait 0.5\nshow\nclick confirmPopup/applyBtn\nwait 1.5\nshow");
		string[] shows = Play.Shows(player);
		// three materials for an S general cost 3 x 2,000 of the 5,000 coin
		Assert.Contains("expectedGold label=\"6,000\"", shows[0]);
		Assert.Contains("titleLabel label=\"Not enough coin. Go to the shop?\"", shows[0]);
		Assert.Matches("(^|\n)  shopController\n", shows[1]);
	}

	[Fact]
	public void ALordAndASocketLevelUp()
	{
		var (player, server) = Run("card_levelup.txt", Upgrade + "\nclick subTabs[1]\nwait 0.3\nclick targetCardSlot\nwait 0.3\nclick row[0]\nwait 0.3\nclick sourceCardSlot[0]\nwait 0.3\nclick row[2]\nwait 0.3\nshow" +
			"\nclick upgradeView/applyBtn\nwait 9\nclick subTabs[2]\nwait 0.3\nclick targetCardSlot\nwait 0.3\nclick row[3]\nwait 0.3\nclick sourceCardSlot[0]\nwait 0.3\nclick row[0]\nwait 0.3\nshow\nclick upgradeView/applyBtn\nwait 2\nshow");
		string[] shows = Play.Shows(player);
		// a lord reaches its max level 1 with one lord material (500 coin)
		Assert.Contains("expectedLev label=\"Max\"", shows[0]);
		Assert.Contains("expectedGold label=\"500\"", shows[0]);
		byte[] lord = Received(server, "CG_LordCardLevupReq").Single();
		Assert.Equal(1, BitConverter.ToInt32(lord, 8));
		// a Lv0 B socket (shown as Lv1) with one C socket material: 10 of 80 EXP, 400 coin
		Assert.Contains("expectedLev label=\"1\"", shows[1]);
		Assert.Contains("expectedGold label=\"400\"", shows[1]);
		Assert.Contains("expectedExpGauge sprite= fill=0.13", shows[1]);
		byte[] socket = Received(server, "CG_SocketLevupReq").Single();
		Assert.Equal(302, BitConverter.ToInt64(socket, 0));
		Assert.Equal(1, BitConverter.ToInt32(socket, 8));
		Assert.Contains("expectedGold label=\"0\"", shows[2]);
	}

	[Fact]
	public void AGeneralWithAGradeUpCardAndALordGradeUpToTheNextGrade()
	{
		var (player, server) = Run("gradeup.txt", Upgrade + "\nclick upgradeTabs/toggle[2]\nwait 0.5\nclick genGradeUpView/targetCardSlot\nwait 0.3\nclick row[0]\nwait 0.3\nclick genGradeUpView/sourceCardSlot\nwait 0.3\nshow\nclick row[0]\nwait 0.3\nshow" +
			"\nclick genGradeUpView/applyBtn\nwait 5\nshow\nclick subTabs[1]\nwait 0.3\nclick lordGradeUpView/targetCardSlot\nwait 0.3\nclick row[0]\nwait 0.3\nclick lordGradeUpView/sourceCardSlot\nwait 0.3\nclick row[0]\nwait 0.3\nshow\nclick lordGradeUpView/applyBtn\nwait 5\nshow");
		string[] shows = Play.Shows(player);
		// the sources: the S grade-up card (item 180) and the same general 151
		Assert.Matches("row\n +specialCard\n +lbNames label=\"S Grade-up Card\"\n +sprFrame sprite=upgrade_s_frame\n +row\\(Clone\\)\n +genThumb\n +nameLabel label=\"Marshal Guan\"", shows[0]);
		Assert.Matches("targetCardSlot(\n .*)*?lbNames label=\"Marshal Guan\"(\n .*)*?sourceCardSlot(\n .*)*?lbNames label=\"S Grade-up Card\"(\n .*)*?resultCardSlot(\n .*)*?lbNames label=\"Grand Marshal Guan\"", shows[1]);
		Assert.Contains("price label=\"4,000\"", shows[1]);
		byte[] gen = Received(server, "CG_GenCardGradeUpReq").Single();
		Assert.Equal(new[] { 150L, 180L }, new[] { BitConverter.ToInt64(gen, 0), BitConverter.ToInt64(gen, 8) });
		Assert.Contains("lbNames label=\"Grand Marshal Guan\"", shows[2]);
		Assert.Contains("lbNames label=\"High Lord\"", shows[3]);
		Assert.Contains("price label=\"1,000\"", shows[3]);
		byte[] lord = Received(server, "CG_LordCardGradeupReq").Single();
		Assert.Equal(new[] { 4L, 5L }, new[] { BitConverter.ToInt64(lord, 0), BitConverter.ToInt64(lord, 8) });
		Assert.Matches("resultCardSlot(\n .*)*?lbNames label=\"High Lord\"", shows[4]);
	}

	[Fact]
	public void TwoMaxLevelGeneralsOfAGradeMakeANewCard_AndACompositeCardStandsForTheSecond()
	{
		var (player, server) = Run("composite.txt", Upgrade + "\nclick upgradeTabs/toggle[1]\nwait 0.5\nclick genCompositeView/targetCardSlot\nwait 0.3\nshow\nclick row[1]\nwait 0.3\nclick genCompositeView/sourceCardSlot\nwait 0.3\nclick row[0]\nwait 0.3\nshow" +
			"\nclick genCompositeView/applyBtn\nwait 6\nshow\nclick genCompositeView/targetCardSlot\nwait 0.3\nclick row[3]\nwait 0.3\nclick genCompositeView/sourceCardSlot\nwait 0.3\nclick row[0]\nwait 0.3\nshow");
		string[] shows = Play.Shows(player);
		// the max-level generals below SSS: the S, the two Bs and a C
		Assert.Matches("nameLabel label=\"Marshal Guan\"(\n .*)*?nameLabel label=\"Captain Zhao\"(\n .*)*?nameLabel label=\"Captain Zhao\"(\n .*)*?nameLabel label=\"Soldier 6\"", shows[0]);
		Assert.Contains("price label=\"1,000\"", shows[1]);
		byte[] req = Received(server, "CG_GenCardCompositeReq").Single();
		Assert.Equal(new[] { 131L, 132L }, new[] { BitConverter.ToInt64(req, 0), BitConverter.ToInt64(req, 8) });
		Assert.Matches("resultCardSlot(\n .*)*?lbNames label=\"General Ma\"", shows[2]);
		// the C general with the C composite card (item 181)
		Assert.Matches("sourceCardSlot(\n .*)*?SpecialCard\\(Clone\\)\n +lbNames label=\"C Composite Card\"\n +sprFrame sprite=compose_c_frame", shows[3]);
		Assert.Contains("price label=\"500\"", shows[3]);
	}

	[Fact]
	public void ASocketIsExtractedFromAGeneralAndItsLevelsShown()
	{
		var (player, server) = Run("extract.txt", Upgrade + "\nclick upgradeTabs/toggle[3]\nwait 0.5\nclick socketExtractView/sourceCardSlot\nwait 0.3\nclick row[0]\nwait 0.3" +
			"\nclick socketExtractView/applyBtn\nwait 3\nclick socketExtractView/resultCardSlot\nwait 0.5\nshow");
		string[] shows = Play.Shows(player);
		Assert.Equal(151, BitConverter.ToInt64(Received(server, "CG_SocketExtractReq").Single(), 0));
		Assert.Matches("resultCardSlot(\n .*)*?lbNames label=\"Iron Sword\"", shows[0]);
		Assert.Contains("titles label=\"Lv.1\"\n          descs label=\"Attack +1\"", shows[0]);
		Assert.Contains("titles label=\"Lv.3\"\n          descs label=\"Attack +3\"", shows[0]);
	}

	[Fact]
	public void ATrainingRunsIsCollectedAndAnotherStarts()
	{
		var (player, server) = Run("training.txt", "\nclick btnTraining\nwait 1\nshow\nwait 7\nclick slot1/slotObj/btnSlot\nwait 7\nshow" +
			"\nclick slot1/slotObj/btnSlot\nwait 0.3\nclick row[6]\nwait 0.5\nclick slot1/slotObj/btnTrain\nwait 0.3\nshow\nclick trainingTypes[1]\nwait 0.3\nshow\nclick btnConfirm\nwait 1\nshow");
		string[] shows = Play.Shows(player);
		// slot 1 trains general 125 for a few more seconds; slot 2 waits for 6 more days of attendance
		Assert.Matches("lbDesc label=\"Training\n0:0\\d\"", shows[0]);
		Assert.Contains("lockObj\n      objMessage\n        lbAttend label=\"Attend 6 more days to open this slot.\"", shows[0]);
		Assert.Equal(125, BitConverter.ToInt64(Received(server, "CG_GenCardUnTrainingReq").Single(), 0));
		Assert.Contains("descLabel label=\"Your general found a treasure!\"", shows[1]);
		Assert.Contains("itemLabel label=\"500 coin\"", shows[1]);
		// a C general: type 100 costs 100 and gives 20 EXP, type 200 costs 200 and gives 40 (of 50)
		Assert.Contains("lbPrice label=\"100\"", shows[2]);
		Assert.Contains("sprExpectedExp sprite= fill=0.4", shows[2]);
		Assert.Contains("lbPrice label=\"200\"", shows[3]);
		Assert.Contains("sprExpectedExp sprite= fill=0.8", shows[3]);
		byte[] req = Received(server, "CG_GenCardTrainingReq").Single();
		Assert.Equal(122, BitConverter.ToInt64(req, 0));
		Assert.Equal(1000, BitConverter.ToUInt16(req, 8));
		Assert.Equal(200, BitConverter.ToUInt16(req, 10));
		Assert.Matches("lbDesc label=\"Training\n7:5\\d\"", shows[4]);
	}

	[Fact]
	public void StoryStagesShowTheirMarksAndOneStarts()
	{
		var (player, server) = Run("story.txt", "\nclick btnJeaya\nwait 3\nshow\nclick items[2]\nwait 0.5\nshow\nclick btnStart\nwait 1");
		string[] shows = Play.Shows(player);
		// 901 cleared, 902 played (the next one's open effect goes on 903), 904 and 905 locked
		Assert.Contains("    items\n      clearObj\n      sprTitle sprite=\n    items\n      clearEff\n      sprTitle sprite=\n    items\n      openEff\n      sprTitle sprite=\n" +
			"    items\n      lockObj\n      sprTitle sprite=\n    items\n      lockObj\n", shows[0]);
		Assert.Contains("lbTitle label=\"Stage 3\"", shows[1]);
		Assert.Contains("lbObjective label=\"Win with three stars (3)\"", shows[1]);
		Assert.Contains("lbReward label=\"X3000\"", shows[1]);
		byte[] join = Received(server, "CG_JOIN_GAME_REQ").Single();
		Assert.Equal(new byte[] { 0, 0, 1, 0, 0x87, 0x03 }, join);
	}
}

[Collection(Play.Statics)]
public class CardRuleTests
{
	static CardRuleTests()
	{
		Resources.Root = Path.Combine(Play.Root, "src", "Resources");
		CardTable.Init();
		LordCardTable.Init();
		SocketTable.Init();
		TrainingTable.Init();
		StoryModeTable.Init();
		CharLevUpTable.Init();
	}

	static InventoryItem Item(long uid, ushort slot, int id, ushort lev = 0) => new InventoryItem { nUid = uid, nSlotId = slot, nItemId = id, nItemLev = lev };

	[Fact]
	public void TheDeckCostIsTheGradesCostLessTheLordsAndTheCapComesWithTheLevel()
	{
		Assert.Equal(new[] { 1, 2, 4, 6, 8, 10 }, new[] { enCardGrade.C, enCardGrade.B, enCardGrade.A, enCardGrade.S, enCardGrade.SS, enCardGrade.SSS }.Select(GameDefine.GetCardCost));
		var user = new User();
		user.SetInventory(new List<InventoryItem> { Item(1, ItemInfo.SLOT_LORD, 22000100, 1), Item(2, ItemInfo.SLOT_DECK1, 10000101), Item(3, ItemInfo.SLOT_DECK1_STARTING, 13000101), Item(4, 0, 12000101), Item(5, ItemInfo.SLOT_TRAIN1, 10000102) });
		// the deck holds slots 1 and 2 (C + S); the lord takes 10 off
		Assert.Equal(7, user.GetDeckBaseCardCost());
		Assert.Equal(-3, user.GetDeckCardCost());
		// the cap (User.MaxCost) is the level's total cost, the last level's beyond it
		Assert.Equal(CharLevUpTable.GetCharLevUpInfo(3).totalcost, CharLevUpTable.GetMaxCost(3));
		Assert.Equal(CharLevUpTable.mCharLevUps.Last().totalcost, CharLevUpTable.GetMaxCost(CharLevUpInfo.MaxLevel + 5));
	}

	[Fact]
	public void TrainingPriceAndExpGoByGradeAndTypeHundreds()
	{
		Assert.Equal(100, TrainingTable.GetPrice(enCardGrade.C, ItemInfo.TRAIN_TYPE1));
		Assert.Equal(20, TrainingTable.GetExp(enCardGrade.C, ItemInfo.TRAIN_TYPE1));
		Assert.Equal(1200, TrainingTable.GetPrice(enCardGrade.S, ItemInfo.TRAIN_TYPE3));
		Assert.Equal(240, TrainingTable.GetExp(enCardGrade.S, ItemInfo.TRAIN_TYPE3));
		// a type with an extra reward (x01) prices as its hundred; an unknown one is free and gives nothing
		Assert.Equal(TrainingTable.GetPrice(enCardGrade.B, ItemInfo.TRAIN_TYPE2), TrainingTable.GetPrice(enCardGrade.B, 201));
		Assert.Equal(0, TrainingTable.GetPrice(enCardGrade.C, 900));
		Assert.Equal(0, TrainingTable.GetExp(enCardGrade.SSS, ItemInfo.TRAIN_TYPE1));
		// progress: none at the start, half way, done once the end has passed
		Assert.Equal(0, ItemInfo.TrainRemainRate(ItemInfo.TRAIN_TYPE1, DateTime.UtcNow.AddSeconds(ItemInfo.TRAIN_DURATION1 + 5)));
		Assert.InRange(ItemInfo.TrainRemainRate(ItemInfo.TRAIN_TYPE2, DateTime.UtcNow.AddSeconds(ItemInfo.TRAIN_DURATION2 / 2)), 49, 51);
		Assert.Equal(100, ItemInfo.TrainRemainRate(ItemInfo.TRAIN_TYPE4, DateTime.UtcNow.AddSeconds(-1)));
	}

	[Fact]
	public void LevelsCapByCardKindAndTheLevelUpRowsWalkToTheCap()
	{
		Assert.True(Item(1, 0, 10000101, 4).IsMaxLevel());
		Assert.False(Item(1, 0, 10000101, 3).IsMaxLevel());
		Assert.True(Item(1, 0, 22000100, 1).IsMaxLevel());
		Assert.False(Item(1, 0, 22000100, 0).IsMaxLevel());
		Assert.True(Item(1, 0, 50000101, 2).IsMaxLevel());
		Assert.False(Item(1, 0, 50000101, 1).IsMaxLevel());
		var general = Item(1, 0, 11000101, 2);
		general.cardInfo = CardTable.Get(general.nItemId);
		Assert.Equal(new[] { 2, 3 }, CardTable.GetCardLevupList(general).Select(l => l.level));
		Assert.Equal(200, CardTable.GetCardLevup(general).LevUpCoin);
		Assert.Equal(1, CardTable.GetCardLevup(Item(1, 0, 11000101, 4)).isMax);
		Assert.Equal(new[] { 0, 1 }, SocketTable.GetSocketLevupList(Item(1, 0, 50000102)).Select(l => l.level));
		Assert.Equal(300, SocketTable.GetSocketLevup(Item(1, ItemInfo.SLOT_SOCKETED, 50000101)).unequip);
	}

	[Fact]
	public void ASocketOfTheAmbushImmunityAddsItsValueToStrength()
	{
		var socket = new SocketCard(50000103, 1);
		Assert.Equal(2, socket.AddST);
		Assert.Equal(0, socket.AddHP);
	}

	[Fact]
	public void AGeneralGradesUpToTheSamePortraitOneGradeHigher()
	{
		Assert.Equal(14000101, CardTable.GetGradeUpCard(CardTable.Get(13000101)));
		Assert.Equal(-1, CardTable.GetGradeUpCard(CardTable.Get(14000101)));
		Assert.Equal(-1, CardTable.GetGradeUpCard(null));
		Assert.Equal(4000, CardTable.GetCardGradeup("33").GradeUpCoin);
		Assert.Equal(enCardGrade.S, Item(1, 0, ItemInfo.GenGradeUpSCardID).GetSpecialCardGrade());
		Assert.Equal(enCardGrade.B, Item(1, 0, ItemInfo.GenCompositeBCardID).GetSpecialCardGrade());
		Assert.Equal(enCardGrade.C, Item(1, 0, 10000101).GetSpecialCardGrade());
	}

	[Fact]
	public void StoryStagesOpenOneAfterAnotherAndClearWithTheirRating()
	{
		var user = new User();
		var infos = user.GetStoryInfos(1);
		Assert.Equal(new[] { 901, 902, 903, 904, 905 }, infos.Select(i => i.mapId));
		// nothing played: the first is open (and counts as played), the second opens after it, the rest are locked
		Assert.Equal(new[] { false, false, true, true, true }, infos.Select(i => i.locked));
		user.SetMapPlayInfos(new List<MapPlayInfo> { new MapPlayInfo { nMapId = 901, nMapRating = 3 }, new MapPlayInfo { nMapId = 902, nMapRating = 1 }, new MapPlayInfo { nMapId = 905, nMapRating = 3 } });
		infos = user.GetStoryInfos(1);
		Assert.Equal(new[] { false, false, false, true, false }, infos.Select(i => i.locked));
		// the reward is got at the stage's rating, but never on a repeatable stage
		Assert.Equal(new[] { true, false, false, false, false }, infos.Select(i => i.getreward));
		Assert.Null(StoryModeTable.Get(2));
	}
}
