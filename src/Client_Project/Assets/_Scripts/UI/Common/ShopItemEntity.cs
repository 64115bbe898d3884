/*
 * Shows one shop product as a row in a scrolling list. SetItemInfo resets the row, starts
 * asynchronous asset-bundle loads for the product prefab, event label and extra image, and then
 * sets the price, bonus, title, description, event badge, VIP state and daily-free-pack state.
 * LoadShopObject places each loaded prefab under its anchor and keeps one instance per slot in
 * mObjItem, mObjAddItem and mObjEventLabel; UnLoadAsset destroys all three when the row is
 * destroyed. A daily card pack that has already been claimed shows a countdown to the next UTC
 * midnight, driven by SetRemainTime, which restarts itself.
 */
using UnityEngine;
using System.Collections;

public class ShopItemEntity : cUIScrollListBase {

	public GameObject objAddImg;
	public UISprite bgPriceSprite;
	public UISprite bgBonus;
	public GameObject objEventLabel;
	public UILabel titleLabel;
	public UILabel priceLabel;
	public UILabel bonusLabel;
	public UILabel descLabel;
	public GameObject objVip;
	public UILabel vipRemainLabel;
	public UILabel vipTitleLabel;
	public UILabel vipDescLabel;
	public UIButton btnItem;
	public GameObject bonusObj;
	public GameObject[] eventObjs;

	/// <summary>
	/// Set only by SetItemInfo. While it is null, LoadAsset does nothing, and BuyItem expects it to
	/// be set.
	/// </summary>
	private ShopItemInfo item;

	/// <summary>
	/// Each of these holds the instance spawned under one anchor, so a reload can destroy the old
	/// instance before it adds the new one.
	/// </summary>
	private GameObject mObjItem = null;
	private GameObject mObjAddItem = null;
	private GameObject mObjEventLabel = null;

	private Coroutine remainTimeCoroutine;

	void OnDestroy() {
		UnLoadAsset();
	}

	private void UnLoadAsset() {
		if (mObjItem != null) {
			GameObject.DestroyImmediate(mObjItem);
		}

		if (mObjAddItem != null) {
			GameObject.DestroyImmediate(mObjAddItem);
		}

		if (mObjEventLabel != null) {
			GameObject.DestroyImmediate(mObjEventLabel);
		}
	}

	private void LoadAsset() {
		// Unity cannot run coroutines on an inactive GameObject, so the loads are skipped when the
		// row is hidden.
		if (item != null && gameObject.activeInHierarchy) {
			StartCoroutine(LoadShopObject (gameObject, item.itemImgName));

			// When the new item has no event or extra sprite, any instance left from a previous
			// item is removed.
			if (!string.IsNullOrEmpty(item.eventSpr)) {
				StartCoroutine(LoadShopObject (objEventLabel, item.eventSpr));
			} else {
				if (mObjEventLabel != null) {
					GameObject.DestroyImmediate (mObjEventLabel);
				}
			}

			if (!string.IsNullOrEmpty(item.addSpr)) {
				StartCoroutine(LoadShopObject (objAddImg, item.addSpr));
			} else {
				if (mObjAddItem != null) {
					GameObject.DestroyImmediate(mObjAddItem);
				}
			}
		}
	}

	public ShopItemInfo GetShopItem() {
		return this.item;
	}

	public void SetItemInfo(ShopItemInfo info) {
		// Stops the countdown left from a previous item so it cannot overwrite this item's price
		// label.
		if (remainTimeCoroutine != null) {
			StopCoroutine(remainTimeCoroutine);
		}

		// Restores the default visibility, because the VIP and daily-pack branches below hide
		// these parts.
		NGUITools.SetActive(objVip, false);
		priceLabel.gameObject.SetActive (true);
		bgPriceSprite.enabled = true;
		btnItem.enabled = true;

		this.item = info;
		LoadAsset ();

		bgPriceSprite.spriteName = item.priceSprName;
		if (info.productType == ItemInfo.PType_Gold) {
			bgPriceSprite.enabled = false;
		}
		bgPriceSprite.UpdateAnchors();
		bgPriceSprite.MakePixelPerfect();
		SetItemImage(item.itemImgName);

		if (info.productType == ItemInfo.PType_Gold) {
			// Uses the store price string from IAPManager when there is one; otherwise it shows
			// "$" followed by iosPrice.
			IAPItemInfo iapInfo = IAPManager.GetItem (info.shopItemIdx);
			if (iapInfo != null) {
				priceLabel.text = string.Format ("{0}", iapInfo.price);
			} else {
				priceLabel.text = string.Format ("${0}", info.iosPrice);
			}
		} else {
			ShopItemInfo shopLastPurchaseItem = AccountSystem.Instance.GetLastPurchaseItem ();
			// The last purchased item shows reprice instead of price. The "#,###" format turns
			// 1234567 into "1,234,567", and 0 into an empty string.
			if (shopLastPurchaseItem != null && shopLastPurchaseItem.shopItemIdx == info.shopItemIdx) {
				priceLabel.text = string.Format ("{0:#,###}", item.reprice);
			} else {
				priceLabel.text = string.Format ("{0:#,###}", item.price);
			}
		}

		// The bonus badge appears only when the bonus is nonzero, the item is not a VIP card and
		// it has no description. Showing the badge hides the description.
		if (item.bonus == 0 ||
			ItemInfo.IsVIPCard (item.itemId) ||
			!string.IsNullOrEmpty (item.desc)) {
			bonusObj.SetActive (false);
		} else {
			NGUITools.SetActive (descLabel.gameObject, false);
			bonusObj.SetActive (true);
			bonusLabel.text = string.Format ("+ {0:#,###}", item.bonus);

			if (item.productType == ItemInfo.PType_Coin) {
				bgBonus.SetDimensions (130, 98);
			} else {
				bgBonus.MakePixelPerfect ();
			}
		}

		// Maps the event state to a slot in eventObjs. Best and New_Best share slot 3, slot 1 is
		// never chosen, and any other state leaves -1, which turns every badge off.
		int index = -1;
		switch(item.eventState) {
		case ShopItemInfo.EventState_New:
			index = 0;
			break;
		case ShopItemInfo.EventState_Best:
		case ShopItemInfo.EventState_New_Best:
			index = 3;
			break;
		case ShopItemInfo.EventState_Hot:
			index = 2;
			break;
		case ShopItemInfo.EventState_Sale:
			index = 4;
			break;
		}

		for(int i=0; i<eventObjs.Length; i++)
			NGUITools.SetActive (eventObjs[i], (i == index));
		
		if ( item.productType == 100 ) {
			titleLabel.text = item.name;
			NGUITools.SetActive (descLabel.gameObject, true);
			descLabel.text = item.desc;

		} else if ( ItemInfo.IsCountItem( item.itemId ) ) {
			titleLabel.text =	string.Format( Localization.Get( "oui_shop_countitem_title" ), item.name, item.quantity );
			NGUITools.SetActive (descLabel.gameObject, true);
			descLabel.text = item.desc;
		} else {
			titleLabel.text = item.name;
			descLabel.text = item.desc;
			if( string.IsNullOrEmpty( item.desc ) ) {
				NGUITools.SetActive (descLabel.gameObject, false);
			} else {
				NGUITools.SetActive (descLabel.gameObject, true);
			}
		}

		// For a VIP card the user already owns, the row shows the days left and the "Buy" image
		// variant, hides the price and description, and disables the button. The day count is
		// truncated, so 2.9 days left shows as 2.
		if (ItemInfo.IsVIPCard (item.itemId)) {
			InventoryItem vip = AccountSystem.User.GetVIPCard (item.itemId);
			if (vip != null) {
				titleLabel.text = string.Format (Localization.Get ("oui_shop_vip_cash_title"), item.bonus);

				System.DateTime RemainTime = vip.ExpiredTime;

				int RemainDay = (int)(RemainTime - System.DateTime.UtcNow).TotalDays;
				vipRemainLabel.text = string.Format (Localization.Get ("oui_shop_vip_remainday"), RemainDay);

				StartCoroutine(LoadShopObject(gameObject, item.itemImgName + "Buy"));
				SetItemImage (item.itemImgName + "Buy");

				NGUITools.SetActive (objVip, true);
				bgPriceSprite.enabled = false;
				priceLabel.gameObject.SetActive(false);
				NGUITools.SetActive (descLabel.gameObject, false);
				btnItem.enabled = false;
			} else {
				descLabel.text = item.desc;
				NGUITools.SetActive (descLabel.gameObject, true);
				NGUITools.SetActive (objVip, false);
				btnItem.enabled = true;
			}
		}

		// The daily card pack is free while the daily event value is 0. Otherwise the button
		// counts down to tomorrow's UTC midnight; at 22:15 UTC that is 1 hour 45 minutes.
		if( ItemInfo.IsDailyEventCardPack( item.itemId ) ) {
			bgPriceSprite.enabled = false;

			if( AccountSystem.User.GetDailyEventValue( AccountSystem.DailyEvent_Index_FreeCardPack ) == 0 ) {
				btnItem.enabled = true;
				priceLabel.text = Localization.Get( "oui_shop_free" );
			} else {
				System.DateTime tomorrow = System.DateTime.UtcNow.AddDays( 1 );
				System.DateTime midnight = new System.DateTime( tomorrow.Year, tomorrow.Month, tomorrow.Day, 0, 0, 0 );

				remainTimeCoroutine = StartCoroutine( SetRemainTime( midnight ) );
			}

		}
	}

	/// <summary>
	/// Each run computes the time left, updates the label and waits, then starts a new copy of
	/// itself. The copy is stored in remainTimeCoroutine so that SetItemInfo can stop the newest
	/// one.
	/// </summary>
	private IEnumerator SetRemainTime( System.DateTime midnight ) {
		System.DateTime now					= System.DateTime.UtcNow;
		System.TimeSpan remainTime = midnight  - now;

		if( midnight > now ) {

			btnItem.enabled = false;

			// Shows hours and minutes. With 1h45m30s left, the label shows "01:45" and the
			// coroutine waits 30 seconds, or 60 seconds when the seconds part is 0.
			if( remainTime.TotalHours > 0 ) {
				priceLabel.text = Localization.Get( "oui_shop_vip_title" ) + " " + string.Format( "{0}:{1}", ((int)remainTime.TotalHours).ToString( "00" ), remainTime.Minutes.ToString( "00" ) );
				yield return new WaitForSeconds( ( remainTime.Seconds == 0 ) ? 60 : remainTime.Seconds );
			} else {
				priceLabel.text = Localization.Get( "oui_shop_vip_title" ) + " " + string.Format( "{0}:{1}", ((int)remainTime.TotalMinutes).ToString( "00" ), remainTime.Seconds.ToString( "00" ) );
				yield return new WaitForSeconds( 1.0f );
			}

			remainTimeCoroutine = StartCoroutine( SetRemainTime( midnight ) );
		} else {
			// Once midnight has passed, the button is enabled again and the price label reads
			// free, without checking the daily event value again.
			btnItem.enabled = true;
			priceLabel.text = Localization.Get( "oui_shop_free" );
		}
	}

	private void SetItemImage(string sprName) {
		btnItem.normalSprite = sprName;
		btnItem.hoverSprite = sprName;
	}

	public void BuyItem() {
		// The daily card pack sends its purchase request straight away, with no confirmation
		// popup.
		if( ItemInfo.IsDailyEventCardPack( item.itemId ) ) {

			CG_PurchaseShopItemReq req	= new CG_PurchaseShopItemReq();
			req.nShopItemIndex			= item.shopItemIdx;
			req.SendPacket();
			return;
		}

		if (item.productType == ItemInfo.PType_FriendName &&
			item.itemId == ItemInfo.NickNameChangeID) {
			LobbyStage.Instance.shopController.OnChangeNickName ();
		} else if (item.productType != ItemInfo.PType_Gold) {
			LobbyStage.Instance.shopController.popup.gameObject.SetActive(true);
			// The popup takes its item from the ShopItemEntity on UIButton.current, so this only
			// works when BuyItem runs from a click on a button that carries this component.
			LobbyStage.Instance.shopController.popup.ShowConfirmView(UIButton.current.GetComponent<ShopItemEntity>().GetShopItem());
		} else {
			if (ItemInfo.IsVIPCard (item.itemId)) {
				// A VIP card cannot be bought while the user holds any VIP card; a message popup
				// is shown instead.
				if (AccountSystem.User.HasVIPCard ()) {
					LobbyStage.Instance.ShowMsgPopup(Localization.Get ("oui_noti_popup_purchase_vip_exists"), "oui_noti_popup_default_ok", 2f);
					return;
				}
			}
			
			LobbyStage.Instance.shopController.popup.gameObject.SetActive(true);
			LobbyStage.Instance.shopController.popup.ShowConfirmView(UIButton.current.GetComponent<ShopItemEntity>().GetShopItem());
		}
	}

	/// <summary>
	/// Loads the named prefab from the "shopitem" bundle; if no request is returned, the method
	/// ends without doing anything. After the load, it picks a slot by matching the parent against
	/// the three anchors, destroys that slot's old instance and adds the new one. A parent that
	/// matches no anchor gets nothing.
	/// </summary>
	IEnumerator LoadShopObject(GameObject objParent, string childName) {
		AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync("shopitem", childName, typeof(GameObject));
		if (request == null)
			yield break;

		yield return StartCoroutine(request);

		if (objParent == gameObject) {
			if (mObjItem != null) {
				GameObject.DestroyImmediate (mObjItem);
			}

			mObjItem = Util.AddChildLocal (objParent, ((GameObject)request.GetAsset<GameObject>()));
		} else if (objParent == objAddImg) {
			if (mObjAddItem != null) {
				GameObject.DestroyImmediate (mObjAddItem);
			}

			mObjAddItem = Util.AddChildLocal (objParent, ((GameObject)request.GetAsset<GameObject>()));
		} else if (objParent == objEventLabel) {
			if (mObjEventLabel != null) {
				GameObject.DestroyImmediate (mObjEventLabel);
			}

			mObjEventLabel = Util.AddChildLocal (objParent, ((GameObject)request.GetAsset<GameObject>()));
		}
	}
}
