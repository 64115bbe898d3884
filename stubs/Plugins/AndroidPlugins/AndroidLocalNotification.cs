// Stand-in for the Android local-notification plug-in (AndroidLocalNotification): records what is scheduled and cancelled and logs it; nothing is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidLocalNotification
{
	public enum NotificationExecuteMode
	{
		Inexact
	}

	static readonly Dictionary<int, string> scheduled = new Dictionary<int, string>();

	public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode)
	{
		scheduled[id] = string.Format("{0} at {1:u}: {2} / {3}", id, DateTime.UtcNow.AddSeconds(delay), title, message);
		Debug.Log("[AndroidLocalNotification] scheduled " + scheduled[id]);
	}

	public static void CancelNotification(int id)
	{
		scheduled.Remove(id);
		Debug.Log("[AndroidLocalNotification] cancelled " + id);
	}

	public static void ClearBadge()
	{
		Debug.Log("[AndroidLocalNotification] badge cleared");
	}
}
