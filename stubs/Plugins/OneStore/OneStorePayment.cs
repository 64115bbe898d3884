// Stand-in for the ONE store in-app payment service that the game's Android activity hosts (PaymentRequest, CommandRequest on UnityPlayer.currentActivity; answers by UnitySendMessage to the "AndroidBridge" object): it sells the shop's real-money items and never takes a payment, every payment is answered as cancelled, unless a test sets Paid.
using System.Text.Json.Nodes;
using UnityEngine;

public static class OneStorePayment
{
	public const string Receiver = "AndroidBridge";

	// Set by tests only: the store then takes the payment and answers PurchaseSuccess.
	public static bool Paid = false;

	static int txCount = 0;

	// The store's methods live on the game's Android activity (UnityPlayer.currentActivity), which is there from the start.
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void RegisterOnActivity()
	{
		AndroidJavaObject.RegisterJavaMethod("com.unity3d.player.UnityPlayer", "currentActivity", "PaymentRequest", args => args.Length > 2 ? PaymentRequest((string)args[0], (string)args[1], (string)args[2]) : PaymentRequest((string)args[0], (string)args[1]));
		AndroidJavaObject.RegisterJavaMethod("com.unity3d.player.UnityPlayer", "currentActivity", "CommandRequest", args => CommandRequest((string)args[0], (string)args[1], (string)args[2], (int)args[3]));
	}

	public static int PaymentRequest(string appId, string productId)
	{
		return PaymentRequest(appId, productId, string.Empty);
	}

	public static int PaymentRequest(string appId, string productId, string payload)
	{
		if (!Paid)
		{
			JsonObject cancelled = new JsonObject();
			cancelled["api_version"] = "1";
			cancelled["identifier"] = productId;
			cancelled["method"] = "payment";
			cancelled["result"] = "cancelled";
			Debug.Log("[OneStore] payment for " + productId + " not paid");
			Send("PurchaseComplete", cancelled);
			return 0;
		}

		++txCount;
		JsonObject purchase = new JsonObject();
		purchase["appid"] = appId;
		purchase["txid"] = string.Format("TX{0:D8}", txCount);
		purchase["signdata"] = string.Format("{0}|{1}|{2}|{3}", appId, purchase["txid"].GetValue<string>(), productId, payload);
		Debug.Log("[OneStore] payment for " + productId + " paid");
		Send("PurchaseSuccess", purchase);
		return 0;
	}

	public static int CommandRequest(string appId, string itemId, string method, int flag)
	{
		JsonArray products = new JsonArray();
		if (method == "request_product_info")
		{
			foreach (ShopItemInfo info in ShopItemTable.mItems.Values)
			{
				if (info.paymentType != ItemInfo.PType_Real)
					continue;
				JsonObject product = new JsonObject();
				product["id"] = info.shopItemIdx.ToString();
				product["price"] = info.price.ToString();
				products.Add(product);
			}
		}

		Debug.Log("[OneStore] " + method + ": " + products.Count + " products, no purchases");
		JsonObject result = new JsonObject();
		result["product"] = products;
		JsonObject answer = new JsonObject();
		answer["method"] = method;
		answer["result"] = result;
		Send("CommandComplete", answer);
		return 0;
	}

	static void Send(string method, JsonObject message)
	{
		GameObject receiver = GameObject.Find(Receiver);
		if (receiver != null)
			receiver.SendMessage(method, message.ToJsonString());
	}
}
