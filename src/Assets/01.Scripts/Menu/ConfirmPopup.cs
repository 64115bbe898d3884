/*
 * A single shared popup shows either a one-button notice or a two-button buy confirmation. Each
 * static opener switches the matching layout on and the other off, sets hideCam and the texts on
 * the same _popup instance, and then calls OpenPopup. The button handlers report the choice
 * through the stored confirm callback before closing. The base open and close behaviour runs only
 * when hideCam is set.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Receives true from OnConfirmPressed and false from OnCancelPressed.
/// </summary>
public delegate void OnPopupConfirm(bool yesOrNo);

public class ConfirmPopup : BasePopup<ConfirmPopup>
{
    [Header("[ Confirm ]")]
    public GameObject   goConfirm;
    public Text         confirm;
    public Text         cancel;

    [Header("[ Noti ]")]
    public GameObject   goNoti;
	public Text			notiOk;

	[Header("[ Msg ]")]
    public Text         msg;

    /// <summary>
    /// Set by every opener before OpenPopup, so it always reflects the latest call. OnOpen and
    /// OnClose read it.
    /// </summary>
    private bool        hideCam = false;
	

    /// <summary>
    /// strMsg is shown as given, not looked up as a localization key. Notices default to hideUicam
    /// false, while buy confirms default to true.
    /// </summary>
    public static void OpenNoti(string strMsg, bool hideUicam = false)
    {
        _popup.goConfirm.SetActive(false);
        _popup.goNoti.SetActive(true);
        _popup.hideCam = hideUicam;
        _popup.msg.text = strMsg;
		_popup.notiOk.text = Localization.Get("oui_noti_popup_default_ok");

        _popup.OpenPopup();
    }
	/// <summary>
	/// Same as OpenNoti, but passes a close callback as OpenPopup's first argument instead of a
	/// confirm callback.
	/// </summary>
	public static void OpenNoti2(string strMsg, bool hideUicam,OnPopupClose callback)
	{
		_popup.goConfirm.SetActive(false);
		_popup.goNoti.SetActive(true);
		_popup.hideCam = hideUicam;
		_popup.msg.text = strMsg;
		_popup.notiOk.text = Localization.Get("oui_noti_popup_default_ok");

		_popup.OpenPopup(callback);
	}
    public static void OpenBuyGoldConfirm(OnPopupConfirm callback1, bool hideUicam = true)
    {
        _popup.goConfirm.SetActive(true);
        _popup.goNoti.SetActive(false);
        _popup.hideCam = hideUicam;
        _popup.msg.text = Localization.Get("oui_confirm_popup_nogold_title");
		_popup.confirm.text = Localization.Get("oui_noti_popup_default_buy");
		_popup.cancel.text = Localization.Get("oui_noti_popup_default_cancel");

        // Passes null for the close callback so that only the yes/no callback is registered.
        _popup.OpenPopup(null, callback1);
    }
	/// <summary>
	/// Unlike OpenNoti, msg here is a localization key that is resolved through Localization.Get.
	/// </summary>
	public static void OpenBuyGoodsConfirm(string msg, OnPopupConfirm callback1, bool hideUicam = true)
	{
		_popup.goConfirm.SetActive(true);
		_popup.goNoti.SetActive(false);
		_popup.hideCam = hideUicam;
		_popup.msg.text = Localization.Get(msg);
		_popup.confirm.text = Localization.Get("oui_noti_popup_default_buy");
		_popup.cancel.text = Localization.Get("oui_noti_popup_default_cancel");

		_popup.OpenPopup(null, callback1);
	}

    /// <summary>
    /// The base open step is skipped entirely unless hideCam was set by the opener.
    /// </summary>
    protected override void OnOpen()
    {
        if (hideCam)
        {
            base.OnOpen();
        }
    }

    protected override void OnClose()
    {
        if (hideCam)
        {
            base.OnClose();
        }
    }

    /// <summary>
    /// Reports the choice before ClosePopup, so the callback runs while the popup is still open.
    /// </summary>
    public void OnConfirmPressed()
    {
        if (_confirmCallback != null)
        {
            _confirmCallback(true);
        }

        ClosePopup();
    }

    public void OnCancelPressed()
    {
        if (_confirmCallback != null)
        {
            _confirmCallback(false);
        }

        ClosePopup();
    }
}
