// Stand-in for the Tapjoy Unity SDK's placements (TapjoyUnity.TJPlacement): the ad service is not reached, so a content request fails at once and no content is ever available.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentReady;
		public static event Action<TJPlacement> OnContentShow;
		public static event Action<TJPlacement> OnContentDismiss;
		public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
		public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

		readonly string name;

		TJPlacement(string name)
		{
			this.name = name;
		}

		public static TJPlacement CreatePlacement(string placementName)
		{
			return new TJPlacement(placementName);
		}

		public string GetName()
		{
			return name;
		}

		public void RequestContent()
		{
			Debug.LogFormat("[Tapjoy] RequestContent {0}", name);
			// The failure handler runs before RequestContent returns, whereas the real SDK reports
			// the outcome later, after contacting Tapjoy's servers.
			if (OnRequestFailure != null)
				OnRequestFailure(this, "Tapjoy service is not reachable");
		}

		public bool IsContentAvailable()
		{
			return false;
		}

		public bool IsContentReady()
		{
			return false;
		}

		public void ShowContent()
		{
			Debug.LogFormat("[Tapjoy] ShowContent {0}: no content", name);
		}
	}

	public class TJActionRequest
	{
		public string requestID;
		public string token;

		public void Completed()
		{
			Debug.LogFormat("[Tapjoy] ActionRequest {0} completed", requestID);
		}
	}
}
