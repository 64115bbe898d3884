/*
 * Checks the shop in two ways. Most tests run the game on a shop scenario and read its listings
 * and the server log. The last test loads the shop table in this process and drives the store
 * purchase bookkeeping directly. Because that test touches the game's statics, the class is in the
 * collection that runs such classes one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection(Play.Statics)]
public class ShopTests
{
	/// <summary>
	/// Opens the shop from the lobby and waits 1.5 s before the first tap.
	/// </summary>
	const string ToShop = Play.ToLobby + "\nclick btnShop\nwait 1.5";

	[Fact]
	public void TheShopShowsItsTabsFromTheTableWithTheStorePrices()
	{
		// Three shows: the gacha tab, then after the line-up and the top bar's gold plus, then
		// after Escape on the terms page.
		var (player, server) = Play.Run("shop.txt", ToShop + "\nshow\nclick cardpackLineup\nclick shopController/topView/btnCashPlus\nshow\nclick terms\nwaitfor goFrame\nkey Escape\nwait 0.3\nshow", Play.ReturningPhone);
		Play.InOrder(player, "tabGacha\n      tabs toggle=True", "titleLabel label=\"Card Pack\"", "priceLabel label=\"1,000\"",
			"titleLabel label=\"10-Card Pack\"", "titleLabel label=\"Daily Free Pack\"", "priceLabel label=\"Free\"",
			"titleLabel label=\"100 Gold\"", "priceLabel label=\"KRW 1,100\"", "priceLabel label=\"KRW 5,500\"");
		Assert.Contains("event_buy(Clone)", player);
		Assert.Contains("msg text=\"Guest data is lost if the game is deleted, or the device is changed.\"", player);
		Assert.Contains("recv CG_IAPNewProductsReq", server);
		// one tab on at a time; the card packs' line-up, then the terms of the cash tab
		Assert.Contains("tabGacha\n      tabs toggle=False", Play.Shows(player)[1]);
		Play.InOrder(player, "[UniWebView] Load https://game.example:443/notice/n9.html", "[UniWebView] Load http://www.studio.example/project8/astc");
		// the top bar's peaches and gold plus button (the cash tab), the tabs' labels; the back key closes only the legal notice's page
		Play.InOrder(player, "peaches sprite=icon_peach", "tabCash\n      tabs toggle=True\n      tabLabels label=\"Gold\"");
		// Escape closes only the terms page: neither its frame nor the lobby is in the last
		// listing.
		Assert.DoesNotMatch("goFrame|mainController", Play.Shows(player)[2]);
	}

	[Fact]
	public void BuyingWithGameCurrencyChecksTheBalanceAndShowsEachAnswer()
	{
		// Each buyFirst taps the first shop item and buys it, answered in turn by complete, not on
		// sale and limit reached; the fourth buy taps the cloned item.
		string buyFirst = "\nclick shopItem\nclick btnBuy\nwait 0.3\nshow";
		var (player, server) = Play.Run("shop.txt",
			ToShop + "\nclick tabGold/tabs" + buyFirst + buyFirst + buyFirst + "\nclick shopItem(Clone)\nclick btnBuy\nwait 0.3\nshow",
			Play.ReturningPhone);
		Play.InOrder(player, "lbMsg label=\"Purchase complete.\"", "lbMsg label=\"This item is not on sale.\"",
			"lbMsg label=\"You have reached the purchase limit for this item.\"",
			"popupTitleLabel label=\"Notice\"", "warnTitle label=\"Not enough gold\"", "warnBtn label=\"Go to shop\"");
		// the 50-gold item is refused before asking the server: 20 gold
		Assert.Equal(3, Play.Count(server, "recv CG_PURCHASE_SHOP_ITEM_REQ"));
	}

	[Fact]
	public void ARealMoneyItemAndRestoreGoThroughTheStoreWhichLeavesThemUnpaid()
	{
		// The cash item opens a confirm; the store leaves the payment unpaid, and restore asks for
		// the purchase history.
		var (player, server) = Play.Run("shop.txt",
			ToShop + "\nclick tabCash/tabs\nclick shopItem\nwait 0.2\nshow\nclick btnBuy\nwait 0.5\nclick btnRestore\nwait 0.5\nshow",
			Play.ReturningPhone);
		Play.InOrder(player, "confirmView\n        titleLabel label=\"100 Gold\"\n        priceLabel label=\"KRW 1,100\"",
			"[OneStore] payment for 1301 not paid", "[OneStore] request_purchase_history", "cashAmount label=\"20\"");
		// The key is asked for, but with the payment unpaid no receipt is submitted.
		Assert.Contains("recv CG_IAPPurchaseKeyReq", server);
		Assert.DoesNotContain("CG_IAPReceiptSubmitReq", server);
	}

	[Fact]
	public void CardPacksOpenByDragAndShowTheirCardsByGradeAndLevel_OneMoreBuysAgain_AResultIsShared_ASelectPackOpensAsTheChosenNation()
	{
		// Opens a pack by drag, buys one more, steps on with nextBtn through the next result,
		// shares it, then buys the select pack and picks Wei before opening it.
		var (player, server) = Play.Run("cardpack.txt",
			ToShop + "\nclick shopItem\nclick btnBuy\nwait 0.5\nshow\ndrag box 0 30\nwait 1\nshow\nclick oneMoreTimeBtn\nwait 0.5\ndrag box 0 30\nwait 2.5\nshow\nclick nextBtn\nwait 2.5\nshow" +
			"\nclick goShareButton\nclick closeBtn\nwait 0.5\nshow\ndrag box 0 30\nwait 1\nclick closeBtn\nclick shopItem[4]\nclick btnBuy\nwaitfor btnWei\nclick btnWei\nshow\ndrag box 0 30\nwait 1\nshow\nclick closeBtn\nwait 0.5\nshow",
			Play.ReturningPhone);
		Play.InOrder(player, "descLabel label=\"Card Pack\"", "lbNames label=\"General Ma\"\n            sprFrame sprite=lv_a_frame", "gradeAEff", "oneMoreTimePrice label=\"900\"",
			"lbNames label=\"Soldier 1\"\n            sprFrame sprite=lv_c_frame", "lbNames label=\"Captain Li\"\n            objLevels\n            sprFrame sprite=lv_b_frame",
			"lbNames label=\"Marshal Guan\"\n            sprFrame sprite=lv_s_frame", "nextBtn", "lbNames label=\"Soldier 4\"", "lbNames label=\"High Lord\"", "lbNames label=\"Steel Armor\"", "lbNames label=\"Soldier 7\"", "closeBtn", "goShareButton",
			"[Activity] ShareTextWithImage Look at the cards I opened in Roll Dice!", "descLabel label=\"Card Pack\"",
			"descLabel label=\"Wei Card Pack\"", "btnWei\n          sprSelectTabs sprite=tab_select", "lbNames label=\"Captain Li\"");
		Assert.DoesNotContain("gachaPopup", Play.Shows(player).Last());
		Play.InOrder(server, "recv CG_PURCHASE_SHOP_ITEM_REQ", "recv CG_OpenCardPackReq (1474), 14 bytes: F5-01", "recv CG_PURCHASE_SHOP_ITEM_REQ (1624), 10 bytes: E9-03",
			"recv CG_OpenCardPackReq (1474), 14 bytes: F6-01", "recv CG_PURCHASE_SHOP_ITEM_REQ (1624), 10 bytes: ED-03",
			// pack 504 as Wei's pack 30000312
			"recv CG_OpenSelectCardPackReq (1541), 18 bytes: F8-01-00-00-00-00-00-00-B8-C4-C9-01");
	}

	[Fact]
	public void TheTutorialPackHasNoCloseButtonAndPutsItsCardIntoTheDeck()
	{
		var (player, server) = Play.Run("tutorial_pack.txt", Play.ToLobby + "\nwaitfor box\ndrag box 0 30\nwait 1\nshow\nclick objUseDeckApply\nwait 0.5\nshow", Play.ReturningPhone);
		string[] shows = Play.Shows(player);
		// The lazy repeat spans only the following lines that start with a space, so the apply
		// button sits below the card within this listing.
		Assert.Matches("lbNames label=\"General Ma\"(\n .*)*?objUseDeckApply", shows[0]);
		Assert.DoesNotContain("closeBtn", shows[0]);
		Assert.DoesNotContain("gachaPopup", shows[1]);
		// deck 1: its first two generals 101 and 102, then the pack's 701 in place of 103
		Play.Received(server, 1410, "01-00-03-00-00-00-65-00-00-00-00-00-00-00-66-00-00-00-00-00-00-00-BD-02-00-00-00-00-00-00");
	}

	[Fact]
	public void ANicknameChangeIsCheckedPricedSentAndShownOnTheProfile()
	{
		// Walks the checks: an empty name, a too long name, Hero77 priced at 100, a first confirm
		// refused for gold, then a second confirm after which the profile shows Hero77.
		var (player, server) = Play.Run("nickname.txt",
			ToShop + "\nclick tabEtc/tabs\nclick shopItem\nwait 0.3\nclick btnNickOk\nshow\nclick btnNickBack" +
			"\ntype inputName AVeryLongNickname1\nclick btnNickOk\nshow\nclick btnNickBack" +
			"\ntype inputName Hero77\nclick btnNickOk\nshow\nclick btnNickConfirm\nwait 0.4\nshow\nclick btnNickBack\nclick btnNickOk\nclick btnNickConfirm\nwait 0.4\nclick btnShopBack\nwait 1\nshow",
			Play.ReturningPhone);
		Play.InOrder(player, "errTitle text=\"No nickname\"", "errTitle text=\"Nickname too long\"",
			"confirmName text=\"Hero77\"\n    price text=\"100\"", "errTitle text=\"Not enough gold\"", "lbNickName label=\"Hero77\"");
		// Both confirms reach the server, so the gold refusal comes from it.
		Assert.Equal(2, Play.Count(server, "recv CG_ChangeNicknameReq"));
	}

	[Fact]
	public void PlacementsAreRequestedAndHaveNoContent()
	{
		var (player, server) = Play.Run("offers.txt", ToShop + "\nclick tabGold/tabs\nclick shopItem\nclick btnBuy\nwait 0.5", Play.ReturningPhone);
		Play.InOrder(player, "[Tapjoy] RequestContent EnterLobby", "HandleOnPlacementRequestFailure(EnterLobby",
			"[Tapjoy] RequestContent EnterShop", "[Tapjoy] RequestContent AfterPurchaseOffer", "HandleOnPlacementRequestFailure(AfterPurchaseOffer");
		Assert.DoesNotContain("ShowContent", player);
		Assert.Contains("send GC_SEND_PLACEMENT_RES", server);
	}

	/// <summary>
	/// Points Resources at the repository's src/Resources, then loads the card localization and the
	/// shop table, so ShopItemTable is filled in this process.
	/// </summary>
	static void LoadShopTable()
	{
		Resources.Root = Path.Combine(Play.Root, "src", "Resources");
		Localization.LoadCardCSV(Resources.Load("xml/Localization_card", typeof(TextAsset)) as TextAsset);
		ShopItemTable.Init();
	}

	[Fact]
	public void AStorePurchaseIsKeptUntilTheServerTakesItsReceiptAndIsSubmittedAgainOnRestore()
	{
		LoadShopTable();
		IAPManager iap = AppSingleton<IAPManager>.Instance;
		// kept is the account's live list, so the asserts see its changes; before allows for
		// entries already left by earlier use of the statics.
		List<PurchaseDataEntry> kept = AppSingleton<AccountSystem>.Instance.GetPurchases();
		int before = kept.Count;
		var key = new GC_IAPPurchaseKeyRes { nGReturnCode = GReturnCode.SUCCESS, nShopIdx = 1302, szPayload = "payload-1302" };

		iap.OnPacket(key);
		Assert.Equal(before, kept.Count);

		// Paid is static, so finally sets it back to false even if the call throws.
		OneStorePayment.Paid = true;
		try
		{
			iap.OnPacket(key);
		}
		finally
		{
			OneStorePayment.Paid = false;
		}
		PurchaseDataEntry entry = kept.Last();
		Assert.Equal(before + 1, kept.Count);
		Assert.Equal(("1302", "payload-1302"), (entry.productId, entry.payload));
		// The entry keeps the key's product id and payload and a transaction id starting with TX,
		// and is written to the Purchases pref.
		Assert.StartsWith("TX", entry.purchaseData);
		Assert.Contains("payload-1302", PlayerPrefs.GetString("Purchases"));

		// A failing return code keeps the entry for a later submit.
		iap.OnPacket(new GC_IAPReceiptSubmitRes { nGReturnCode = 11000 });
		Assert.Contains(entry, kept);

		iap.LastEntry = null;
		// Restore starts from the first kept entry, made LastEntry.
		iap.RestorePurchase();
		Assert.Same(kept[0], iap.LastEntry);

		iap.LastEntry = entry;
		// Success removes LastEntry from both the list and the pref.
		iap.OnPacket(new GC_IAPReceiptSubmitRes { nGReturnCode = GReturnCode.SUCCESS });
		Assert.DoesNotContain(entry, kept);
		Assert.DoesNotContain("payload-1302", PlayerPrefs.GetString("Purchases"));
	}
}
