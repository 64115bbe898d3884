/*
 * Schedules two one-time Android comeback notifications, one day and two days ahead, and marks
 * each as sent in PlayerPrefs so later Init calls skip it.
 */
using UnityEngine;

public class RollDiceLocalPush
{
    public static bool bSendComback1 = false;
    public static bool bSendComback2 = false;

    public static void Init()
    {
        // A stored nonzero value means the notification was already scheduled on an earlier run.
        bSendComback1 = PlayerPrefs.GetInt("Send_Comeback1", 0) == 0 ? false : true;
        bSendComback2 = PlayerPrefs.GetInt("Send_Comeback2", 0) == 0 ? false : true;

        SendComback1();
        SendComback2();
    }

    // 1일 미접속시.
    private static void SendComback1()
    {
        if (bSendComback1 == true)
        {
            return;
        }

        // Any pending notification with id 1 is cancelled before scheduling; the delay 60*60*24 is
        // 86400, the seconds in one day.
        AndroidLocalNotification.CancelNotification(1);
        AndroidLocalNotification.SendNotification(1, 60 * 60 * 24, Application.productName,
            Localization.Get("oui_local_push_comeback1", true), (Color32)Color.white, true, true, true, "ic_launcher", AndroidLocalNotification.NotificationExecuteMode.Inexact);
        // Once this is stored, later Init calls return early for this notification.
        PlayerPrefs.SetInt("Send_Comeback1", 1);
    }

    //2일 미접속시.
    private static void SendComback2()
    {
        if (bSendComback2 == true)
        {
            return;
        }

        AndroidLocalNotification.CancelNotification(2);
        // The delay 60*60*24*2 is 172800, two days of seconds, and id 2 keeps this notification
        // apart from the first.
        AndroidLocalNotification.SendNotification(2, 60 * 60 * 24 * 2, Application.productName,
            Localization.Get("oui_local_push_comeback2", true), (Color32)Color.white, true, true, true, "ic_launcher", AndroidLocalNotification.NotificationExecuteMode.Inexact);
        PlayerPrefs.SetInt("Send_Comeback2", 1);

    }



}
