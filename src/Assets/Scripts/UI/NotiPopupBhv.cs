/*
 * Notice popup: SetDesc or SetDesc2 fills both labels and shows it, OnEnable registers it with
 * LobbyStage when one exists, and the button hides it and runs any callback from SetDesc2.
 */
using UnityEngine;

public class NotiPopupBhv : MonoBehaviour, ILobbyModal {
	public UILabel lbMsg;
	public UILabel lbButton;
	public UIButton btnOk;
	public float durationTime = 2.0f;

	TweenScale ts;
	OnNotiPopupClosed _closeCallback = null;

	void Awake() 
	{
		ts = GetComponentInChildren<TweenScale>();
	}

	void OnEnable() 
	{
		// 로비 스테이지인 경우만
		if(LobbyStage.Instance != null)
			LobbyStage.Instance.AddModal(this);
	}

	public bool IsOpend()
	{
		return this.gameObject.activeInHierarchy;
	}

	public void OnHide()
	{
		gameObject.SetActive(false);
	}

	public bool OnBackButtonPressed() 
	{
		// Reports the back press as handled only while the popup is visible.
		if(gameObject.activeInHierarchy == true) {
			gameObject.SetActive(false);
			return true;
		}

		return false;
	}

	void _Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetDesc(string desc, string btnname, float duration = 2.0f)
	{
		lbMsg.text = desc;
		lbButton.text = btnname;
		durationTime = duration;
		// Drops a callback left by an earlier SetDesc2 call so this button press runs nothing.
		_closeCallback = null;
		gameObject.SetActive(true);
	}
	public void SetDesc2(string desc, string btnname, OnNotiPopupClosed callback)
	{
		lbMsg.text = desc;
		lbButton.text = btnname;
		gameObject.SetActive(true);
		_closeCallback = callback;

	}

	public void OnButtonPressed() 
	{
		// Hiding first lets the callback reopen the popup.
		NGUITools.SetActive(this.gameObject, false);
		if(_closeCallback != null)
			_closeCallback();
	}
}
