/*
 * Runs the in-app purchase flow between the server, an AndroidBridge component and AccountSystem.
 * PayloadRequest asks the server for a purchase key, and OnPacket routes the reply to
 * OnPurchaseKeyRes. That method stores the product id and payload and asks the bridge to buy.
 * OnSuccessPurchaseProduct builds a PurchaseDataEntry from the stored pair, adds it to
 * AccountSystem's purchase list and submits the receipt. A successful receipt reply removes that
 * entry again and shows a popup. Product-list replies trigger QueryInventory, and SetInAppItems
 * fills the static product map.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPManager : AppSingleton<IAPManager>
{
    const string STORE_APP_ID = "YOUR_STORE_APP_ID";

    /// <summary>
    /// Static, so the map is shared across instances. It is keyed by productId, and GetItem looks
    /// up the decimal text of a shop index, so it only finds entries whose productId is that text.
    /// </summary>
    static Dictionary<string, IAPItemInfo> mItems = new Dictionary<string, IAPItemInfo>();

    public bool isInit = false;
    public PurchaseDataEntry LastEntry = null;

    AndroidBridge mBridge = null;
    /// <summary>
    /// Hold the latest purchase-key reply's values until OnSuccessPurchaseProduct reads them; a
    /// second key reply before that overwrites them.
    /// </summary>
    string mProductId = string.Empty;
    string mPayload = string.Empty;

    public string OneStoreAppID
    {
        get { return STORE_APP_ID; }
    }

    public static IAPItemInfo GetItem(int shopItemIdx)
    {
        IAPItemInfo info = null;
        // An unknown index leaves info null, and null is returned.
        mItems.TryGetValue(shopItemIdx.ToString(), out info);
        return info;
    }

    void Awake()
    {
        // The bridge's GameObject survives scene loads, so the bridge outlives any one scene.
        GameObject go = new GameObject("AndroidBridge");
        DontDestroyOnLoad(go);
        mBridge = go.AddComponent<AndroidBridge>();
        mBridge.Init();
    }

    public void QueryInventory()
    {
        mBridge.RequestProductsInfo(OneStoreAppID);
    }

    public void SetInAppItems(List<IAPItemInfo> items)
    {
        // Replaces the whole map; for duplicate productIds the last item wins. isInit is set even
        // for an empty list.
        mItems.Clear();
        foreach (IAPItemInfo item in items)
        {
            mItems[item.productId] = item;
        }
        isInit = true;
    }

    public void RestorePurchase()
    {
        mBridge.RequestPurchaseHistory(OneStoreAppID);
    }

    public void PayloadRequest(ShopItemInfo item)
    {
        CG_IAPPurchaseKeyReq req = new CG_IAPPurchaseKeyReq();
        req.nShopIdx = item.shopItemIdx;
        req.SendPacket();
    }

    public void OnSuccessPurchaseProduct(string txid, string signdata, string signature)
    {
        PurchaseDataEntry entry = new PurchaseDataEntry();
        entry.payload = mPayload;
        entry.signature = signdata;
        entry.purchaseData = txid;
        entry.productId = mProductId;

        AppSingleton<AccountSystem>.Instance.SetPurchaseList(entry);
        LastEntry = entry;

        // szPurchaseData carries signdata and szOrderID carries txid, through the entry's
        // signature and purchaseData fields.
        CG_IAPReceiptSubmitReq pkt = new CG_IAPReceiptSubmitReq();
        pkt.szPayload = entry.payload;
        pkt.szPurchaseData = entry.signature;
        pkt.szSignature = signature;
        pkt.szProductID = entry.productId;
        pkt.szOrderID = entry.purchaseData;
        pkt.SendPacket();
    }

    public void OnPacket(SCPacket pkt)
    {
        GCProtocol proto = (GCProtocol)pkt.proto;

        switch (proto)
        {
            case GCProtocol.GC_IAP_PRODUCTS_RES:
            case GCProtocol.GC_IAP_NEW_PRODUCTS_RES:
                // Both product replies only trigger a store query through the bridge; their
                // contents are not read here.
                QueryInventory();
                break;
            case GCProtocol.GC_IAP_PURCHASE_KEY_RES:
                OnPurchaseKeyRes(pkt);
                break;
            case GCProtocol.GC_IAP_RECEIPT_SUBMIT_RES:
                OnReceiptSubmitRes(pkt);
                break;
        }
    }

    void OnPurchaseKeyRes(SCPacket pkt)
    {
        GC_IAPPurchaseKeyRes packet = pkt as GC_IAPPurchaseKeyRes;

        if (packet.nGReturnCode != (int)EN.GErrorCode.RETURN_SUCCESS)
        {
            Debug.LogWarning("[IAPManager] purchase key refused : " + packet.nGReturnCode);
            return;
        }

        // The product id sent to the store is the shop index as decimal text, matching the keys
        // GetItem expects.
        mProductId = packet.nShopIdx.ToString();
        mPayload = packet.szPayload;
        mBridge.PurchaseProduct(OneStoreAppID, mProductId, mPayload);
    }

    void OnReceiptSubmitRes(SCPacket pkt)
    {
        GC_IAPReceiptSubmitRes packet = pkt as GC_IAPReceiptSubmitRes;

        if (packet.nGReturnCode != (int)EN.GErrorCode.RETURN_SUCCESS)
        {
            Debug.LogWarning("[IAPManager] receipt refused : " + packet.nGReturnCode);
            return;
        }

        // Without a recorded entry, for example when no purchase succeeded in this session, only
        // the popup is shown.
        if (LastEntry != null)
        {
            AppSingleton<AccountSystem>.Instance.RemovePurchaseList(LastEntry);
            LastEntry = null;
        }

        if (LobbyStage.Instance != null)
        {
            LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_noti_popup_purchase_success"), "oui_noti_popup_default_ok", 2f);
        }
    }
}
