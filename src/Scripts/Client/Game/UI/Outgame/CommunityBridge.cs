/*
 * Opens community screens: one call defers to CanvasViewPopup, the other opens a LINE message URL
 * with the text placed in it as given.
 */
using UnityEngine;

public class CommunityBridge
{
    const string LINE_MSG_TEXT_URL = "line://msg/text/{0}";

    public static void officialCommunityHandler()
    {
        CanvasViewPopup.LoadCommunity();
    }

    public static void OpenLineApp_android(string text)
    {
        Application.OpenURL(string.Format(LINE_MSG_TEXT_URL, text));
    }
}
