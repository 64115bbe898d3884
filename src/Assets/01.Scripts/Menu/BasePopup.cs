/*
 * Keeps one static instance per popup type: Awake registers it, keeps its root alive across scene
 * loads and hides it, and the static Open and Close act on that instance. Opening stores the
 * callbacks and disables the current NGUI camera; closing reverses this and then calls the close
 * callback.
 */
using UnityEngine;

public class BasePopup : MonoBehaviour
{
	// set when a popup took the Escape key of this frame, so the lobby does not handle it too
	public static bool ESC_CLOSE_POPUP = false;
}

public class BasePopup<T> : BasePopup
	where T : BasePopup<T>
{
	protected static T _popup;

	protected OnPopupClose _closeCallback;
	protected OnPopupConfirm _confirmCallback;
	protected UICamera _uiCam;

	public static bool IsOpen {
		get {
			return _popup != null && _popup.gameObject.activeSelf;
		}
	}

	public static void Open()
	{
		// Needs an instance to have run Awake first, since _popup is null before that.
		_popup.OpenPopup();
	}

	public static void Close()
	{
		if (IsOpen) {
			_popup.ClosePopup();
		}
	}

	protected void Awake()
	{
		_popup = this as T;
		DontDestroyOnLoad(transform.root.gameObject);
		gameObject.SetActive(false);
	}

	protected void OnDestroy()
	{
		if (_popup == this) {
			_popup = null;
		}
	}

	protected void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			ESC_CLOSE_POPUP = true;
			ClosePopup();
		}
	}

	public void OpenPopup(OnPopupClose close = null, OnPopupConfirm confirm = null)
	{
		_closeCallback = close;
		_confirmCallback = confirm;

		gameObject.SetActive(true);
		OnOpen();
	}

	public void ClosePopup()
	{
		gameObject.SetActive(false);
		OnClose();

		// The fields are cleared before the call, so a callback that reopens the popup keeps the
		// callbacks it passes.
		OnPopupClose callback = _closeCallback;
		_closeCallback = null;
		_confirmCallback = null;
		if (callback != null) {
			callback();
		}
	}

	// hides the NGUI camera underneath while the popup is up
	protected virtual void OnOpen()
	{
		if (UICamera.current != null) {
			_uiCam = UICamera.current;
			_uiCam.enabled = false;
		}
	}

	protected virtual void OnClose()
	{
		if (_uiCam != null) {
			_uiCam.enabled = true;
		}
	}
}
