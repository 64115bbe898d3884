/*
 * Shows a three-item monthly sale popup in one of two modes, lobby event or shop, filling its
 * labels, prices and images from localization notices. Either SetLobbyInfo or SetShopInfo must run
 * first: it activates the object, stores the close callback, reads item ids and the purchase cap,
 * then calls UpdateBuyButtons and LoadImgObject. Pressing an item starts a store payment and
 * records which event and slot was chosen; OnBuyConfirm later sends that event to the server and
 * raises the local count. While enabled the window is registered with the lobby as a modal, and
 * every close path runs the callback before deactivating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MonthlySaleWindow : SceneSingleton<MonthlySaleWindow>, ILobbyModal
{
	public UILabel title;
	public UILabel desc1;
	public UILabel desc2;
	public UITexture[] texItems;
	public UILabel[] descItems;
	public UILabel[] buyItems;
	public UIButton[] buyItemButtons;

	/// <summary>
	/// Per-item purchase cap read from the mode's count notice; falls back to 1 when that notice is
	/// not an integer.
	/// </summary>
	int nBuyLimit;
	bool _isShop;
	OnPoupClosed _callback;

	/// <summary>
	/// Event id and 1-based slot of the last pressed item; both are reset to 0 on open, so a
	/// confirm before any press sends event 0 and raises no counter.
	/// </summary>
	int _lastBuyEvent;
	int _lastBuyIndex;

	/// <summary>
	/// Purchases already made per slot, loaded from monthly event values 6–8 in lobby mode or 9–11
	/// in shop mode.
	/// </summary>
	int nLimit1 = 1;
	int nLimit2 = 1;
	int nLimit3 = 1;

	/// <summary>
	/// Shop item id per slot; a value of 0 or less marks the slot as empty.
	/// </summary>
	int[] _shopIndexes = new int[3];

	void OnEnable()
	{
		if (LobbyStage.Instance != null)
			LobbyStage.Instance.AddModal(this);
	}

	void OnDisable()
	{
		if (LobbyStage.Instance != null)
			LobbyStage.Instance.RemoveModal(this);
	}

	public bool IsOpend()
	{
		return this.gameObject.activeInHierarchy;
	}

	public void OnHide()
	{
		OnClose();
	}

	public bool OnBackButtonPressed()
	{
		OnClose();
		return true;
	}

	public void SetLobbyInfo(OnPoupClosed callback)
	{
		this.gameObject.SetActive(true);
		_callback = callback;
		_isShop = false;
		_lastBuyEvent = 0;
		_lastBuyIndex = 0;

		title.text = Localization.GetNotice("notice_event_monthly_title");
		desc1.text = Localization.GetNotice("notice_event_monthly_desc1");
		desc2.text = Localization.GetNotice("notice_event_monthly_desc2");
		
		if (int.TryParse(Localization.GetNotice("notice_event_monthly_count"), out nBuyLimit) == false)
			nBuyLimit = 1;

		for (int i = 0; i < 3; ++i)
		{
			descItems[i].text = Localization.GetNotice(string.Format("notice_event_monthly_item{0}", (i + 1)));
			_shopIndexes[i] = int.Parse(Localization.GetNotice(string.Format("notice_event_monthly_item_idx{0}", (i + 1))));
			// A positive id whose item IAPManager cannot find leaves that slot's label and button
			// as they were.
			if (_shopIndexes[i] > 0)
			{
				var shopItem = IAPManager.GetItem(_shopIndexes[i]);
				if (shopItem != null)
				{
					buyItems[i].text = string.Format(Localization.GetNotice("notice_event_monthly_price"), shopItem.price);
					buyItemButtons[i].isEnabled = true;
				}
			}
			else
			{
				buyItems[i].text = string.Empty;
				buyItemButtons[i].isEnabled = false;
			}
		}

		nLimit1 = AccountSystem.User.GetMonthlyEventValue(6); 
		nLimit2 = AccountSystem.User.GetMonthlyEventValue(7); 
		nLimit3 = AccountSystem.User.GetMonthlyEventValue(8);

		// Runs after the loop so the cap can only switch off buttons the loop enabled; with a cap
		// of 1 and a count of 1, that slot is disabled.
		UpdateBuyButtons();

		LoadImgObject(false);
	}

	public void SetShopInfo(OnPoupClosed callback)
	{
		this.gameObject.SetActive(true);
		_callback = callback;
		_isShop = true;
		_lastBuyEvent = 0;
		_lastBuyIndex = 0;

		title.text = Localization.GetNotice("notice_event_monthly_shop_title");
		desc1.text = Localization.GetNotice("notice_event_monthly_shop_desc1");
		desc2.text = Localization.GetNotice("notice_event_monthly_shop_desc2");
		
		if (int.TryParse(Localization.GetNotice("notice_event_monthly_shop_count"), out nBuyLimit) == false)
			nBuyLimit = 1;

		for (int i = 0; i < 3; ++i)
		{
			descItems[i].text = Localization.GetNotice(string.Format("notice_event_monthly_shop_item{0}", (i + 1)));
			_shopIndexes[i] = int.Parse(Localization.GetNotice(string.Format("notice_event_monthly_shop_item_idx{0}", (i + 1))));
			if (_shopIndexes[i] > 0)
			{
				var shopItem = IAPManager.GetItem(_shopIndexes[i]);
				if (shopItem != null)
				{
					buyItems[i].text = string.Format(Localization.GetNotice("notice_event_monthly_price"), shopItem.price);
					buyItemButtons[i].isEnabled = true;
				}
			}
			else
			{
				buyItems[i].text = string.Empty;
				buyItemButtons[i].isEnabled = false;
			}
		}

		nLimit1 = AccountSystem.User.GetMonthlyEventValue(9);
		nLimit2 = AccountSystem.User.GetMonthlyEventValue(10);
		nLimit3 = AccountSystem.User.GetMonthlyEventValue(11);

		UpdateBuyButtons();

		LoadImgObject(true);
	}

	/// <summary>
	/// Only disables, never re-enables, so the Set methods are what turn buttons back on.
	/// </summary>
	void UpdateBuyButtons()
	{
		if (nLimit1 >= nBuyLimit)
			buyItemButtons[0].isEnabled = false;
		if (nLimit2 >= nBuyLimit)
			buyItemButtons[1].isEnabled = false;
		if (nLimit3 >= nBuyLimit)
			buyItemButtons[2].isEnabled = false;
	}
	
	void OnClick()
	{
		OnClose();
	}
	
	public void OnBuyConfirm()
	{
		CG_BuyMonthlySalesReq req = new CG_BuyMonthlySalesReq();
		req.monthlyEvent = _lastBuyEvent;
		req.SendPacket();

		// Mirrors the purchase locally so the button greys out at the cap without reloading counts
		// from the account.
		if (_lastBuyIndex == 1)
			++nLimit1;
		else if (_lastBuyIndex == 2)
			++nLimit2;
		else if (_lastBuyIndex == 3)
			++nLimit3;

		UpdateBuyButtons();
	}

	public void OnItem1Pressed()
	{
		// When the table has no entry nothing happens and the previous event and slot stay
		// recorded; slot 1 maps to event 9 in shop mode and 6 in lobby mode, the same ids its
		// count was read from.
		ShopItemInfo shopItem = ShopItemTable.Get(_shopIndexes[0]);
		if (shopItem != null)
		{
			AppSingleton<IAPManager>.Instance.PayloadRequest(shopItem);
			if (_isShop)
				_lastBuyEvent = 9;
			else
				_lastBuyEvent = 6; 
			_lastBuyIndex = 1;
		} 
	}
	
	public void OnItem2Pressed()
	{
		ShopItemInfo shopItem = ShopItemTable.Get(_shopIndexes[1]);
		if (shopItem != null)
		{
			AppSingleton<IAPManager>.Instance.PayloadRequest(shopItem);
			if (_isShop)
				_lastBuyEvent = 10;
			else
				_lastBuyEvent = 7;
			_lastBuyIndex = 2;
		}
	}
	
	public void OnItem3Pressed()
	{
		ShopItemInfo shopItem = ShopItemTable.Get(_shopIndexes[2]);
		if (shopItem != null)
		{
			AppSingleton<IAPManager>.Instance.PayloadRequest(shopItem);
			if (_isShop)
				_lastBuyEvent = 11;
			else
				_lastBuyEvent = 8;
			_lastBuyIndex = 3;
		}
	}

	void OnClose()
	{
		// The callback runs while the window is still active; deactivating afterwards triggers
		// OnDisable, which removes the modal.
		if (_callback != null)
			_callback();
		this.gameObject.SetActive(false);
	}
	
	public void OnDesc2Pressed()
	{
		CanvasViewPopup.LoadLaw();
	}
	
	public void OnClosePressed()
	{
		OnClose();
	}
	
	void LoadImgObject(bool bShop)
	{
		for (int i = 0; i < 3; ++i)
		{
			string temp = string.Empty;
			if (bShop)
				temp = Localization.GetNotice(string.Format("notice_event_monthly_shop_img{0}", i + 1));
			else
				temp = Localization.GetNotice(string.Format("notice_event_monthly_img{0}", i + 1));

			string url = string.Format("{0}{1}", MainConfig.RESOURCE_URL, temp);
			
			// Loads finish asynchronously, so the slot index travels with the request to tell the
			// callback which texture to set.
			Hashtable hash = new Hashtable();
			hash.Add("i", i);
			
			LeanLoader.load(url, 
			                new LLOptions().setOnLoad(onItemImageLoaded)
			                .setOnLoadParam(hash)
			                .setUseCache(true)
			                .setCacheLife(86400));
		}
		
	}
	
	void onItemImageLoaded(Texture2D tex, Dictionary<string, object> hash)
	{
		// Reads back the slot index stored by LoadImgObject.
		int i = Convert.ToInt32(hash["i"]);
		texItems[i].mainTexture = tex;
	}

}
