/*
 * Runs the title screen: a random title fades in, a gauge tracks loading, and a dotted
 * server-connect message animates. SetTitleLoad, driven by the auth step, either hides the screen
 * or shows the progress state or the login buttons. The ready state fills the gauge, picks the
 * mobile or PC login, and later reveals labels and a fresh tip.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class TitleLoading : MonoBehaviour {

	public GameObject pcLogin;
	public GameObject npaLogin;
	public GameObject progressPanel;
	public GameObject objLabels;
	public UISprite gaugeSprite;
	public UILabel progressLabel;
	public UILabel srvMsgLabel;
	public UIInput userNameInput;
	public UILabel lbTip;
	public WidgetFadeInOutController[] defaultTitleControllers;

	private int srvConnMsgProgress = 0;
	private int getFriendProgress = 0;

	private string strSrvConnMsg = string.Empty;
	private string strGetFriendMsg = string.Empty;

	private WidgetFadeInOutController _selectedTitle;

	void Start () {
		lbTip.text = Localization.GetTitleTip ();
		strSrvConnMsg = Localization.Get ("oui_title_connect_server");
		strGetFriendMsg = Localization.Get ("oui_title_patch_userinfo");

		_selectedTitle = defaultTitleControllers [Util.RandInt (defaultTitleControllers.Length)];
		_selectedTitle.gameObject.SetActive (true);
		_selectedTitle.FadeIn (1f);
	}

	void OnEnable() {
		InvokeRepeating("UpdateMessage", 0.1f, 0.5f);
	}

	void OnDisable() {
		CancelInvoke("UpdateMessage");
	}

	public void ClearMessage() {
		progressLabel.text = string.Empty;
		srvMsgLabel.text = string.Empty;
	}
	
	private void UpdateMessage() {
		// The dotted message animates only while progressLabel is disabled, which SetTitleLoad
		// does when login is ready.
		if (progressLabel.enabled)
			return;
		
		if (string.IsNullOrEmpty (strSrvConnMsg))
			return;

		int moveIdx = srvConnMsgProgress % 4;
		
		string strMessage = strSrvConnMsg;
		
		for (int i=0; i<moveIdx; i++) {
			if (Localization.language == "Chinese" || Localization.language == "Taiwanese") {
				strMessage += "。";
			}
			else {
				strMessage += ".";
			}
		}
		
		// The counter advances after the text is built, so the first tick shows no dots, then 1,
		// 2, 3, repeating.
		srvConnMsgProgress++;
		
		srvMsgLabel.text = strMessage;
	}

	public void SetTitleLoad(enAuthStep authStep) {
		if (authStep == enAuthStep.NoAuth || authStep == enAuthStep.NeedToLogout) {
			gameObject.SetActive (false);
		} else {
			gameObject.SetActive (true);
			// Login buttons appear only once data is patched and no automatic reconnect is set;
			// otherwise the progress panel shows with the gauge reset to zero.
			if( authStep == enAuthStep.DataPatched && !AccountSystem.Instance.AutoReconnect ) {
				progressLabel.enabled = false;
				SetReadyToLogin(true);
			} else {
				progressPanel.SetActive(true);
				SetReadyToLogin(false);
			}
		}
	}

	public void UpdateProgress(float val) {
		if (!progressPanel.activeInHierarchy) {
			progressPanel.SetActive(true);
		}
	
		gaugeSprite.fillAmount = val;
	}

	public void UpdateProgressLabel(string msg) {
		progressLabel.text = msg;
	}

	/// <summary>
	/// Hides both login buttons and re-enables the server message that SetReadyToLogin hid.
	/// </summary>
	public void SetTryLogin() {
		pcLogin.SetActive(false);
		npaLogin.SetActive (false);
		srvMsgLabel.enabled = true;
	}

	private void SetReadyToLogin(bool bLogin) {
		if (bLogin) {
			gaugeSprite.fillAmount = 1f;

			// Mobile platforms get the npaLogin button, and all others get pcLogin.
			if (GameDefine.IsMobilePlatform ()) {
				pcLogin.SetActive(false);
				npaLogin.SetActive(true);
			} else {
				pcLogin.SetActive(true);
				npaLogin.SetActive(false);
			}

			srvMsgLabel.enabled = false;

			StartCoroutine( LoadTitle() );
		} else {
			gaugeSprite.fillAmount = 0f;

			pcLogin.SetActive(false);
			npaLogin.SetActive (false);
		}
	}

	IEnumerator LoadTitle() {
		// Labels appear 0.5 s after the ready state, and the tip is refreshed 1.5 s after that.
		yield return new WaitForSeconds( 0.5f );

		objLabels.SetActive( true );
		
		yield return new WaitForSeconds( 1.5f );

		lbTip.text = Localization.GetTitleTip ();
	}
}
