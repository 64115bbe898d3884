/*
 * Shows a localized tip, either until hidden or once per key for a set time, remembered in
 * PlayerPrefs; showTip off suppresses both.
 */
using UnityEngine;

public class TipController : MonoBehaviour
{
    public GameObject objTip;
    public UILabel lbTip;

    public bool showTip = true;

    void Awake()
    {
        objTip.SetActive(false);
    }

    public void ShowGameTip(string key)
    {
        if (!showTip)
        {
            return;
        }

        // Cancels a pending timed hide so a new tip is not cut short.
        CancelInvoke("HideGameTip");
        lbTip.text = Localization.Get(key);
        objTip.SetActive(true);
    }

    public bool ShowOnceGameTip(string key, float duration)
    {
        string prefKey = string.Format("GameTip_{0}", key);
        if (!showTip || PlayerPrefs.GetInt(prefKey, 0) == 1)
        {
            return false;
        }

        // Stored before showing, so the key never shows again even if hidden early.
        PlayerPrefs.SetInt(prefKey, 1);
        ShowGameTip(key);
        Invoke("HideGameTip", duration);
        return true;
    }

    public void HideGameTip()
    {
        CancelInvoke("HideGameTip");
        objTip.SetActive(false);
    }
}
