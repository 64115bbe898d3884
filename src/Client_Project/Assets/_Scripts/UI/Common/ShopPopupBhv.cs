/*
 * Drives a shop purchase popup with two panels: a confirm view filled from a ShopItemInfo, and a
 * warning panel in cashView shown when the user cannot afford the item. ShowConfirmView stores the
 * item and lays out the confirm view, and OnBuyBtnPressed and OnLackBtnPressed then read that
 * stored item, so they rely on ShowConfirmView having run first. The layout switches between a
 * fixed-size frame and a wider frame sized to the label table when a detail description exists.
 * For non-real-money items, the user's last purchase from AccountSystem decides whether the
 * repurchase price and a sale badge apply, and the badge prefab is loaded from an asset bundle.
 */
using UnityEngine;
using System.Collections;
using TapjoyUnity;

public class ShopPopupBhv : MonoBehaviour {

	public GameObject confirmView;
	public GameObject cashView;

	public ChangeGoodsAtlas itemImg;
	public ChangeGoodsAtlas addImg;
	public UISprite bgFrame;
	public UISprite coinImg;
	public UILabel popupTitleLabel;
	public UILabel titleLabel;
	public UILabel descLabel;
	public UILabel detailDescLabel;
	public UILabel priceLabel;
    public UILabel saleLabel;
	public UITable labels;
	public GameObject objSale;

	public UILabel warnTitle;
	public UILabel warnDesc;
	public UILabel warnBtn;

	private ShopItemInfo item;
	/// <summary>
	/// Sale badge instance added under objSale by LoadShopObject. It is destroyed on disable and
	/// also before a new badge is added, which keeps one badge at a time.
	/// </summary>
	private GameObject mObjSaleChild = null;

	/// <summary>
	/// Layout used when the item has no detail description. With a description, SetItemInfo uses
	/// width 942 and a height derived from the label table, and it shifts the image and labels
	/// left.
	/// </summary>
	private const int bgFrameOriginWidth = 892;
	private const int bgFrameOriginHeight = 378;
	private const float imgItemOriginPosX = -175f;
	private const float imgItemWithDescPosX = -295f;
	private const float labelsOriginPosX = -42f;
	private const float labelsWithDescPosX = -165f;

	void OnEnable() {
		// Drops the reference on re-enable, because OnDisable has already destroyed the badge it
		// pointed to.
		mObjSaleChild = null;
	}

	void OnDisable() {
		if (mObjSaleChild != null) {
			GameObject.DestroyImmediate (mObjSaleChild);
		}
	}

	public void ShowBuyCashPopup() {
		cashView.SetActive(true);
		confirmView.SetActive(false);
	}

	public void ShowConfirmView(ShopItemInfo shopitem) {
		cashView.SetActive(false);
		confirmView.SetActive(true);
		SetItemInfo(shopitem);
		popupTitleLabel.text = Localization.Get ("oui_shop_popup_buy");
	}

	void SetItemInfo(ShopItemInfo itemInfo) {
		item = itemInfo;
		itemImg.SetImage(itemInfo.itemImgName);

        // nameconfirm, when set, replaces the plain name in the confirm title.
        if (string.IsNullOrEmpty(itemInfo.nameconfirm)){
            titleLabel.text = itemInfo.name;
        }
        else
        {
            titleLabel.text = itemInfo.nameconfirm;
        }
		Vector3 localPosItem = itemImg.transform.localPosition;
		Vector3 localPosLabel = labels.transform.localPosition;

        if (string.IsNullOrEmpty(itemInfo.detailDesc)) {
			NGUITools.SetActive (detailDescLabel.gameObject, false);
			// Reposition after hiding the detail label so the table closes its slot.
			labels.Reposition ();

			bgFrame.SetDimensions (bgFrameOriginWidth, bgFrameOriginHeight);

			localPosItem.x = imgItemOriginPosX;
			localPosLabel.x = labelsOriginPosX;
		} else {
			NGUITools.SetActive (detailDescLabel.gameObject, true);
			detailDescLabel.text = itemInfo.detailDesc;
			// The table is repositioned before measuring so the bounds include the new detail
			// text.
			labels.Reposition ();

			Bounds bound = NGUIMath.CalculateRelativeWidgetBounds (labels.transform);
			// Height is the measured table height plus 270, e.g. a table 150 units tall gives a
			// 942 x 420 frame.
			bgFrame.SetDimensions (942, (int)bound.size.y + 270);

			localPosItem.x = imgItemWithDescPosX;
			localPosLabel.x = labelsWithDescPosX;
		}

		itemImg.transform.localPosition = localPosItem;
		labels.transform.localPosition = localPosLabel;

		// Real-money items show no coin icon. The store price from IAPManager is shown as given,
		// and the table's iosPrice prefixed with a dollar sign is used when the store has no
		// entry.
		if (itemInfo.paymentType == ItemInfo.PType_Real) {
			NGUITools.SetActive (coinImg.gameObject, false);
			IAPItemInfo iapInfo = IAPManager.GetItem (itemInfo.shopItemIdx);
			if (iapInfo != null) {
				priceLabel.text = string.Format ("{0}", iapInfo.price);
			} else {
				priceLabel.text = string.Format ("${0}", itemInfo.iosPrice);
			}
		} else {
			NGUITools.SetActive(coinImg.gameObject, true);
			coinImg.spriteName = itemInfo.priceSprName;
			coinImg.MakePixelPerfect ();

			// If this item is the user's last purchase, the repurchase price applies, and a sale
			// badge with the rate shows only when the resale rate is positive.
			ShopItemInfo shopLastPurchaseItem = AccountSystem.Instance.GetLastPurchaseItem ();
			if (shopLastPurchaseItem != null && shopLastPurchaseItem.shopItemIdx == itemInfo.shopItemIdx) {
                int reSaleRate = shopLastPurchaseItem.GetReSaleRate();
                if ( reSaleRate > 0)
                {
                    objSale.SetActive(true);
                    StartCoroutine(LoadShopObject(objSale, "img_label_DC"));
                    saleLabel.text = reSaleRate.ToString();
                }
                else
                {
                    objSale.SetActive(false);
                }
				// #,### groups thousands, e.g. 12500 shows as 12,500.
				priceLabel.text = string.Format ("{0:#,###}", itemInfo.reprice);
			} else {
                objSale.SetActive(false);
                priceLabel.text = string.Format ("{0:#,###}", itemInfo.price);
			}
		}

		// Reads the field item, which SetItemInfo assigned from itemInfo at its start.
		if (!string.IsNullOrEmpty(item.addSpr)) {
			addImg.gameObject.SetActive (true);
			addImg.SetImage (item.addSpr);
		} else {
			addImg.gameObject.SetActive (false);
		}

		// Runs last so the free label overrides any price text set above.
		if( ItemInfo.IsDailyEventCardPack( itemInfo.itemId ) ) {
			priceLabel.text = Localization.Get( "oui_shop_free" );
		}

	}

	/// <summary>
	/// Each currency branch recomputes the price with the same last-purchase rule as SetItemInfo,
	/// so the check matches the shown price. On a shortfall the popup switches to the warning
	/// panel, requests a named placement through AccountSystem and returns without buying.
	/// </summary>
	public void OnBuyBtnPressed() {
		if (item.paymentType == ItemInfo.PType_Coin) {
			long price = item.price;
			ShopItemInfo shopLastPurchaseItem = AccountSystem.Instance.GetLastPurchaseItem ();
			if (shopLastPurchaseItem != null && shopLastPurchaseItem.shopItemIdx == item.shopItemIdx) {
				price = item.reprice;
			}

			// e.g. Coin 900 against a price of 1,000 shows the no-coin warning and stops here.
			if (AccountSystem.User.Coin < price) {
				confirmView.SetActive(false);
				cashView.SetActive(true);
				popupTitleLabel.text = Localization.Get ("oui_shop_popup_noti");
				warnTitle.text = Localization.Get("oui_confirm_popup_nocoin_title");
				warnDesc.text = Localization.Get("oui_confirm_popup_nocoin_desc");
				warnBtn.text = Localization.Get ("oui_confirm_popup_nocoin_apply");

				AccountSystem.Instance.RequestPlacement ("NotEnoughCoin");
				return;
			}
		} else if (item.paymentType == ItemInfo.PType_Gold) {
			long price = item.price;
			ShopItemInfo shopLastPurchaseItem = AccountSystem.Instance.GetLastPurchaseItem ();
			if (shopLastPurchaseItem != null && shopLastPurchaseItem.shopItemIdx == item.shopItemIdx) {
				price = item.reprice;
			}

			if (AccountSystem.User.CashAll < price) {
				confirmView.SetActive(false);
                cashView.SetActive(true);
				popupTitleLabel.text = Localization.Get ("oui_shop_popup_noti");
				warnTitle.text = Localization.Get("oui_confirm_popup_nogold_title");
				warnDesc.text = Localization.Get("oui_confirm_popup_nogold_desc");
				warnBtn.text = Localization.Get ("oui_confirm_popup_nocoin_apply");

				AccountSystem.Instance.RequestPlacement ("NotEnoughGold");
				return;
			}
		} else if (item.paymentType == ItemInfo.PType_FriendShip) {
			long price = item.price;
			ShopItemInfo shopLastPurchaseItem = AccountSystem.Instance.GetLastPurchaseItem ();

			if (shopLastPurchaseItem != null && shopLastPurchaseItem.shopItemIdx == item.shopItemIdx) {
				price = item.reprice;
			}

			if (AccountSystem.User.Friendship < price) {
				confirmView.SetActive(false);
				cashView.SetActive(true);
				popupTitleLabel.text = Localization.Get ("oui_shop_popup_noti");
				warnTitle.text = Localization.Get("oui_noti_popup_nofriendship_title");
				warnDesc.text = Localization.Get("oui_noti_popup_nofriendship_desc");
				warnBtn.text = Localization.Get("oui_noti_popup_btn");

				AccountSystem.Instance.RequestPlacement ("NotEnoughFriendShip");
				return;
			}

		}

		// Game currencies are bought with a server packet, and real-money items go through
		// IAPManager's payload request.
		if( item.paymentType != ItemInfo.PType_Real ) {
			CG_PurchaseShopItemReq req = new CG_PurchaseShopItemReq();
			req.nShopItemIndex = item.shopItemIdx;
			req.SendPacket();
		} else {
			AppSingleton<IAPManager>.Instance.PayloadRequest(item);
		}

		// The item is recorded as purchased and the popup closes right after the request is sent,
		// without waiting for a reply.
		AccountSystem.Instance.SetPurchasedItem (item);
		gameObject.SetActive(false);

		// Analytics events: one spend event chosen by payment type, then one gain event chosen by
		// product type.
		if (item.paymentType == ItemInfo.PType_Coin) {
			Tapjoy.TrackEvent ("Economy-Use", "UseCoin", "Shop", item.name, 0);
		} else if (item.paymentType == ItemInfo.PType_Gold) {
			Tapjoy.TrackEvent ("Economy-Use", "UseGold", "Shop", item.name, 0);
		} else if (item.paymentType == ItemInfo.PType_FriendShip) {
			Tapjoy.TrackEvent ("Economy-Use", "UseFriendship", "Shop", item.name, 0);
		}

		if (item.productType == ItemInfo.PType_Coin) {
			Tapjoy.TrackEvent ("Economy-Get", "GetCoin", "Shop", item.name, 0);
		} else if (item.productType == ItemInfo.PType_Gold) {
			// VIP cards get a "(VIP)" suffix on the gold gain event.
			if (ItemInfo.IsVIPCard (item.itemId))
				Tapjoy.TrackEvent ("Economy-Get", "GetGold", "Shop", item.name + "(VIP)", 0);
			else
				Tapjoy.TrackEvent ("Economy-Get", "GetGold", "Shop", item.name, 0);
		}
	}

	/// <summary>
	/// Sends coin shortfalls to the gold tab and gold shortfalls to the cash tab; any other payment
	/// type only closes the popup.
	/// </summary>
	public void OnLackBtnPressed() {
		if (item.paymentType == ItemInfo.PType_Coin) {
			LobbyStage.Instance.MoveToShop (ShopTabState.Gold);			
		}
		else if (item.paymentType == ItemInfo.PType_Gold) {
			LobbyStage.Instance.MoveToShop (ShopTabState.Cash);
		}
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Loads the named prefab from the shopitem bundle, replaces any earlier badge and parents the
	/// new one under objParent. A null request ends the coroutine with nothing added.
	/// </summary>
	private IEnumerator LoadShopObject(GameObject objParent, string childName) {
		AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync("shopitem", childName, typeof(GameObject));
		if (request == null)
			yield break;

		yield return StartCoroutine(request);

		if (mObjSaleChild != null) {
			GameObject.DestroyImmediate (mObjSaleChild);
		}
		mObjSaleChild = Util.AddChildLocal(objParent, ((GameObject)request.GetAsset<GameObject>()));
	}
}
