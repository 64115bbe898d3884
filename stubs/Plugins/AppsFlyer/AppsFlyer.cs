// Stand-in for the AppsFlyer Unity SDK: the analytics service is not reached; setup and events are logged, and no conversion data comes back.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
	public static void setIsDebug(bool shouldEnable)
	{
		Debug.LogFormat("[AppsFlyer] setIsDebug {0}", shouldEnable);
	}

	public static void init(string devKey)
	{
		Debug.LogFormat("[AppsFlyer] init {0}", devKey);
	}

	public static void setAppID(string appID)
	{
		Debug.LogFormat("[AppsFlyer] setAppID {0}", appID);
	}

	public static void setGCMProjectNumber(string googleGCMNumber)
	{
		Debug.LogFormat("[AppsFlyer] setGCMProjectNumber {0}", googleGCMNumber);
	}

	public static void loadConversionData(string callbackObject)
	{
		Debug.LogFormat("[AppsFlyer] loadConversionData for {0}", callbackObject);
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		List<string> values = new List<string>();
		foreach (KeyValuePair<string, string> pair in eventValues)
			values.Add(pair.Key + "=" + pair.Value);
		Debug.LogFormat("[AppsFlyer] trackRichEvent {0} {1}", eventName, string.Join("&", values.ToArray()));
	}
}
