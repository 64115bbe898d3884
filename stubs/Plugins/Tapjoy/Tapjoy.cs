// Stand-in for the Tapjoy Unity SDK (TapjoyUnity.Tapjoy): the ad/analytics service is not reached; what the game sends is logged, and no connect or currency event comes back.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string, int> OnEarnedCurrency;

		public static void TrackEvent(string category, string name, long value)
		{
			Debug.LogFormat("[Tapjoy] TrackEvent {0}/{1} {2}", category, name, value);
		}

		public static void TrackEvent(string category, string name, string parameter1)
		{
			Debug.LogFormat("[Tapjoy] TrackEvent {0}/{1} {2}", category, name, parameter1);
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2)
		{
			Debug.LogFormat("[Tapjoy] TrackEvent {0}/{1} {2} {3}", category, name, parameter1, parameter2);
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
		{
			Debug.LogFormat("[Tapjoy] TrackEvent {0}/{1} {2} {3} {4}", category, name, parameter1, parameter2, value);
		}

		public static void SetUserID(string userId)
		{
			Debug.LogFormat("[Tapjoy] SetUserID {0}", userId);
		}

		public static void SetUserLevel(int userLevel)
		{
			Debug.LogFormat("[Tapjoy] SetUserLevel {0}", userLevel);
		}

		public static void SetUserCohortVariable(int variableIndex, string value)
		{
			Debug.LogFormat("[Tapjoy] SetUserCohortVariable {0} {1}", variableIndex, value);
		}
	}
}
