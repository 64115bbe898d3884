/*
 * Connects the game to an Android in-app purchase plugin through the current Unity activity. Init
 * attaches the thread and caches the activity object, and the request methods call Java methods on
 * it. The public methods that take a string receive JSON results. Product info results become IAP
 * item entries handed to IAPManager, and purchase results are forwarded to IAPManager. Any stored
 * purchase is resubmitted to the server as a receipt packet. TPurchase and TResult read named
 * fields out of parsed JSON.
 */
using UnityEngine;
using System.Collections.Generic;

public class AndroidBridge : MonoBehaviour
{

    AndroidJavaObject AndroidPlugin;

    /// <summary>
    /// Must run before any request method. Until Initiate succeeds, AndroidPlugin stays null and
    /// every request returns 0 without calling Java.
    /// </summary>
    public void Init()
    {
        AndroidJNI.AttachCurrentThread();
        Initiate();
    }

    void Destroy()
    {
        if (AndroidPlugin != null)
        {
            AndroidPlugin.Dispose();
        }
    }

    /// <summary>
    /// Returns 0 when the activity was obtained, and -1 off Android or when currentActivity is
    /// null; Init ignores the result.
    /// </summary>
    int Initiate()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (playerClass != null)
            {
                AndroidPlugin = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                if (AndroidPlugin == null)
                    return -1;

                return 0;
            }
        }

        return -1;
    }

    public void CommandComplete(string strParam)
    {
        SimpleJSON.JSONNode dict = SimpleJSON.JSON.Parse(strParam);
        // Runs on every command result, whatever its method, before the product info check.
        RestorePurchase();
        if (dict["method"].Value == "request_product_info")
        {
            SimpleJSON.JSONNode productInfo = dict["result"]["product"];
            SetItmeList(productInfo);
        }
    }

    public void RestorePurchase()
    {
        // Only the first stored purchase is resubmitted per call; an empty list sends nothing.
        List<PurchaseDataEntry> purchseList = AppSingleton<AccountSystem>.Instance.GetPurchases();

        if (purchseList.Count == 0)
            return;

        AppSingleton<IAPManager>.Instance.LastEntry = purchseList[0];

        CG_IAPReceiptSubmitReq pkt = new CG_IAPReceiptSubmitReq();
        pkt.szPurchaseData = purchseList[0].signature;
        pkt.szSignature = string.Empty;
        pkt.szOrderID = purchseList[0].purchaseData;
        pkt.szProductID = purchseList[0].productId;
        pkt.szPayload = purchseList[0].payload;
        pkt.SendPacket();
    }

    private void SetItmeList(SimpleJSON.JSONNode str)
    {
        Debug.LogWarning(str);

        List<IAPItemInfo> iappackages = new List<IAPItemInfo>();


        foreach (SimpleJSON.JSONNode item in str.Childs)
        {
            IAPItemInfo iteminfo = new IAPItemInfo();

            iteminfo.productId = item["id"].Value;
            // int.Parse throws if price is not a whole-number string, so one bad entry stops the
            // whole list from reaching IAPManager.
            iteminfo.cost = int.Parse(item["price"].Value);
            // Every item gets the same fixed currency code, whatever the payload says.
            iteminfo.currencyCode = "KRW";

            iappackages.Add(iteminfo);
        }

        AppSingleton<IAPManager>.Instance.SetInAppItems(iappackages);
    }

    public void PurchaseComplete(string strParam)
    {
    }

    //구매요청
    public int CallPaymentRequest()
    {
        if (AndroidPlugin != null)
        {
            int returnVal = AndroidPlugin.Call<int>("PaymentRequest", "YOUR_STORE_APP_ID", "YOUR_STORE_PRODUCT_ID");
            return returnVal;
        }

        return 0;
    }

    public int CallCommandRequest(string itemId)
    {
        if (AndroidPlugin != null)
        {
            // Passes the given item id where RequestProductsInfo passes an empty string, and uses
            // the purchase-history command.
            int returnVal = AndroidPlugin.Call<int>("CommandRequest", AppSingleton<IAPManager>.Instance.OneStoreAppID, itemId, "request_purchase_history", 0);
            return returnVal;
        }

        return 0;
    }

    public int RequestProductsInfo(string appId)
    {
        if (AndroidPlugin != null)
        {
            int returnVal = AndroidPlugin.Call<int>("CommandRequest", appId, "", "request_product_info", 0);
            return returnVal;
        }

        return 0;
    }

    public int RequestPurchaseHistory(string appId)
    {
        if (AndroidPlugin != null)
        {
            int returnVal = AndroidPlugin.Call<int>("CommandRequest", appId, "", "request_purchase_history", 0);
        }

        return 0;
    }

    public int PurchaseProduct(string appId, string productId, string payload)
    {
        if (AndroidPlugin != null)
        {
            // Returns the plugin's result, or 0 when no activity object is cached.
            int returnVal = AndroidPlugin.Call<int>("PaymentRequest", appId, productId, payload);
            return returnVal;
        }

        return 0;
    }

    public void PurchaseSuccess(string str)
    {
        SimpleJSON.JSONNode dict = SimpleJSON.JSON.Parse(str);
        TPurchase purchase = new TPurchase(dict);

        // Forwards the transaction id and the signed data; the third argument is always empty
        // here.
        AppSingleton<IAPManager>.Instance.OnSuccessPurchaseProduct(purchase.txid, purchase.signdata, string.Empty);
    }
}

public class TPurchase
{
    public TPurchase(SimpleJSON.JSONNode dict)
    {
        // Each field is read by key from the parsed JSON and cast to string.
        this.appid = (string)dict["appid"];
        this.txid = (string)dict["txid"];
        this.signdata = (string)dict["signdata"];
    }

    public string appid { get; private set; }
    public string txid { get; private set; }
    public string signdata { get; private set; }

    public override string ToString()
    {
        return string.Format("<TPurchase> appId: {0}, txid: {1}, signdata: {2}", this.appid, this.txid, this.signdata);
    }
}

public class TResult
{
    public TResult(SimpleJSON.JSONNode dict)
    {
        // Reads the four top-level keys of a plugin command result as strings.
        this.apiVersion = (string)dict["api_version"];
        this.identifier = (string)dict["identifier"];
        this.method = (string)dict["method"];
        this.result = (string)dict["result"];
    }

    public string apiVersion { get; private set; }
    public string identifier { get; private set; }
    public string method { get; private set; }
    public string result { get; private set; }

    public override string ToString()
    {
        return string.Format("<TResult> apiVersion : {0}, identifier : {1}, method : {2}, result : {3}", this.apiVersion, this.identifier, this.method, this.result);
    }
}
