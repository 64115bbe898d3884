/*
 * Drives a shared popup layer that shows web pages in one UniWebView, runs the account-transfer
 * login and registration panels, and fades a full-screen overlay while scenes load. Static
 * wrappers forward to the singleton instance, and each does nothing when no instance exists. Every
 * web loader sets _bLoadRequest before the page loads, and OnLoadComplete reveals the view and
 * frame only while that flag is set. Any panel or page that opens disables the current UICamera,
 * and every way of closing one re-enables the same stored camera.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;
using DG.Tweening;

public class CanvasViewPopup : Singleton<CanvasViewPopup>
{
	[Header("[ WebView ]")]
	public GameObject goFrame;
	public RectTransform rtWebView;
	public UniWebView generalWebView;
	public GameObject goCheck;
	public Toggle toggleNotice;
	public Text title;

	[Header("[ Transfer Login]")]
	public GameObject goTransfer;
	public InputField inputTransferCode;
	public InputField inputTransferPwd;
	public Button buttonStart;

	[Header("[ Transfer Register]")]
	public GameObject goTransferConfirm;
	public GameObject goTransferReg;
	public GameObject goTransferRegFinal;
	public InputField inputTransferRegPwd1;
	public InputField inputTransferRegPwd2;
	public Button buttonTransferReg;
	public InputField inputTransferGetCode;

	/// <summary>
	/// Cached UICamera that HideUICamera disabled; it stays set after re-enabling, so calling
	/// EnableUICamera again is harmless.
	/// </summary>
	private enOpenURL		_openURL;
	private UICamera _uiCam;

	/// <summary>
	/// Day the notice was last ticked as seen; the epoch default means it has not been ticked.
	/// </summary>
	System.DateTime _dateLastNoticeChecked;

	/// <summary>
	/// True from a load request until its first load-complete callback, so later reloads or
	/// navigation never reopen the frame.
	/// </summary>
	bool _bLoadRequest;
	OnPopupConfirm _transferCallback;

	[Header("[ Transition ]")]
	public Image overlay;

	#region Static Interface
	public static CanvasViewPopup Instance { get { return _instance; } }

	public static void LoadNotice(bool bForce = false)
	{
		if (_instance != null)
		{
			_instance.LoadNoticeWebView();
		}
	}

	/// <summary>
	/// Closes the notice if it is showing; if the page is still loading, clears the pending flag so
	/// the view stays hidden when the load finishes.
	/// </summary>
	public static void HideNotice()
	{
		if (_instance != null)
		{
			if (_instance.goFrame.activeInHierarchy)
			{
				_instance.OnClosePressed();
			}
			else if (_instance._bLoadRequest)
			{
				if (BasePopup<LoadingPopup>.IsOpen)
					BasePopup<LoadingPopup>.Close();
				_instance._bLoadRequest = false;
			}
		}
	}

	public static void LoadNotice2()
	{
		if (_instance != null)
		{
			_instance.LoadNoticeWebView2();
		}
	}

	public static void LoadPrivacy()
	{
		if (_instance != null)
		{
			_instance.LoadPrivacyWebView();
		}
	}

	public static void LoadLaw()
	{
		if (_instance != null)
		{
			_instance.LoadLawWebView();
		}
	}

	public static void LoadCardpackLineup()
	{
		if (_instance != null)
		{
			_instance.LoadCardpackLineupWebView();
		}
	}

	public static void LoadTerms ()
	{
		if (_instance != null)
		{
			_instance.LoadTermWebView();
		}
	}

	public static void LoadCS()
	{
		if (_instance != null)
		{
			_instance.LoadCustomerWebView();
		}
	}

	public static void LoadCommunity()
	{
		if (_instance != null)
		{
			_instance.LoadCommunityWebView();
		}
	}

	public static void OpenTransferLogin(OnPopupConfirm callback)
	{
		if (_instance != null)
		{
			_instance.OpenTransfer(callback);
		}
	}

	public static void OpenTransferRegister()
	{
		if (_instance != null)
		{
			_instance.OpenTransferReg();
		}
	}

	public static void LoadLevel(string level)
	{
		if (_instance != null)
		{
			_instance.LoadLevelAsync(level);
		}
	}

	/// <summary>
	/// Returns true only when a transfer panel consumed the back press, so the caller can skip its
	/// own back handling.
	/// </summary>
	public static bool BackButtonPressed()
	{
		if (_instance != null)
		{
			return _instance._BackButtonPressed();
		}
		return false;
	}
	#endregion

	protected override void OnInit()
	{
		base.OnInit();

		// CanvasScaler 처리 
		var scalers = FindObjectsOfType<CanvasScaler>();
		for (int i =0; i < scalers.Length; ++i)
		{
			var scaler = scalers [i];
			var scale = scaler.referenceResolution;
			float sw = Screen.width / scale.x;
			float sh = Screen.height / scale.y;
			if (sw >= sh) {
				scaler.referenceResolution = new Vector2 (scale.x * (scale.y / Screen.height), scale.y);
				scaler.matchWidthOrHeight = 1.0f;
			}
			else {
				scaler.referenceResolution = new Vector2 (scale.x, scale.y * (scale.x / Screen.width));
				scaler.matchWidthOrHeight = 0.0f;
			}
		}

		// 공지 확인 기록을 파싱합니다.
		_dateLastNoticeChecked = System.DateTime.Parse (PlayerPrefs.GetString ("LastNoticeDate", "1970-01-01"));

		int l_top, l_bottom, l_left, l_right;

		// Insets are 10% of the screen height top and bottom and 1% of the width at the sides,
		// truncated to ints. For example, 1920 tall by 1080 wide gives 192, 192, 10, 10.
		float fTop = (UniWebViewHelper.screenHeight * 0.1f);
		float fBot = (UniWebViewHelper.screenHeight * 0.1f);
		float fSid = (UniWebViewHelper.screenWidth * 0.01f);

		l_top = (int)fTop;
		l_bottom = (int)fBot;
		l_left = (int)fSid;
		l_right = (int)fSid;

		generalWebView.insets = new UniWebViewEdgeInsets (l_top, l_left, l_bottom, l_right);

		// Each handler added here is removed in OnClose, so the two lists must stay paired.
		generalWebView.OnLoadComplete += OnLoadComplete;
		generalWebView.OnReceivedMessage += OnReceivedMessage;
		generalWebView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
		generalWebView.OnWebViewShouldClose += OnWebViewShouldClose;
		generalWebView.OnReceivedKeyCode += OnReceivedKeyCode;
		generalWebView.SetShowSpinnerWhenLoading (false);

		_bLoadRequest = false;
	}

	protected override void OnClose()
	{
		generalWebView.OnLoadComplete -= OnLoadComplete;
		generalWebView.OnReceivedMessage -= OnReceivedMessage;
		generalWebView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
		generalWebView.OnWebViewShouldClose -= OnWebViewShouldClose;
		generalWebView.OnReceivedKeyCode -= OnReceivedKeyCode;
	}

	void LoadNoticeWebView()
	{
		// 확인해야 할 날짜를 계산합니다.
		int days = (System.DateTime.UtcNow.Date - _dateLastNoticeChecked.Date).Days;

		if (days <= 0)
			return;

		title.text = Localization.Get ("oui_web_notice_title");
		goCheck.SetActive (true);

		generalWebView.Load ("https://game.example/notice/?");

		_bLoadRequest = true;
		// Reloads the page 0.1 s after Load. This loader opens no LoadingPopup, so the page
		// appears only when the load completes.
		Invoke ("ReloadNoticeWebView", 0.1f);
	}

	void ReloadNoticeWebView()
	{
		generalWebView.Reload ();
	}

	void LoadNoticeWebView2()
	{
		title.text = Localization.Get ("oui_web_notice_title");
		goCheck.SetActive (true);
		generalWebView.Load ("https://game.example/notice/?");

		LoadingPopup.Open("Loading", true);
		_bLoadRequest = true;
	}

	void LoadTermWebView()
	{
		title.text = Localization.Get ("oui_web_terms_title");
		goCheck.SetActive (false);

		generalWebView.Load ("http://www.studio.example/dice/use-policy");

		LoadingPopup.Open("Loading", true);
		_bLoadRequest = true;
	}

	void LoadPrivacyWebView ()
	{
		title.text = Localization.Get ("oui_web_privacy_title");
		goCheck.SetActive (false);

		generalWebView.Load ("http://www.studio.example/project8/privacy-policy");

		LoadingPopup.Open("Loading", true);
		_bLoadRequest = true;
	}

	void LoadLawWebView()
	{
		title.text = Localization.Get ("oui_web_law_title");
		goCheck.SetActive (false);

		generalWebView.Load ("http://www.studio.example/project8/astc");

		LoadingPopup.Open("Loading", true);
		_bLoadRequest = true;
	}

	void LoadCardpackLineupWebView()
	{
		title.text = Localization.Get ("oui_shop_cardpack_lineup");

		generalWebView.Load ("https://game.example:443/notice/n9.html");

		LoadingPopup.Open("Loading", true);
		_bLoadRequest = true;
	}

	void LoadCustomerWebView()
	{
		title.text = Localization.Get ("oui_web_cs_title");
		goCheck.SetActive (false);

		// The user's index, nickname, device model, OS and app version go into the query
		// unescaped, in this order.
		string url = string.Format ("https://game.example/contact/?user_id={0}&user_name={1}&model={2}&os={3}&game_ver={4}", AccountSystem.User.CharacterIdx, AccountSystem.User.NickName, 
			SystemInfo.deviceModel, SystemInfo.operatingSystem, Application.version);

		generalWebView.Load (url);

		LoadingPopup.Open("Loading", true);
		_bLoadRequest = true;
	}

	void LoadCommunityWebView()
	{
		title.text = Localization.Get ("oui_web_community_title");
		goCheck.SetActive (false);
		generalWebView.Load ("http://www.google.com");
		_bLoadRequest = true;
	}

	/// <summary>
	/// On success with a pending request, closes the loading popup, shows the view with a 0.4 s
	/// transition and activates the frame. On failure it only clears the flag and the popup, so
	/// nothing is shown.
	/// </summary>
	void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
		if (success) {
			if (_bLoadRequest) {
				_bLoadRequest = false;
				BasePopup<LoadingPopup>.Close ();
				webView.Show (false, UniWebViewTransitionEdge.None, 0.4f, null);
				if (goFrame != null) {
					goFrame.SetActive (true);
					HideUICamera ();
				}
			}
		} else if (_bLoadRequest) {
			_bLoadRequest = false;
			if (BasePopup<LoadingPopup>.IsOpen)
				BasePopup<LoadingPopup>.Close ();
		}
	}

	private void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
	{
		string eventName = string.Empty;
		// Rebuilds every message argument as "&key=value", including event_name. For example,
		// {a:1} gives "&a=1".
		StringBuilder sb = new StringBuilder();
		foreach (string key in message.args.Keys)
		{
			if (key.Equals("event_name"))
			{
				eventName = message.args[key];
			}

			sb.AppendFormat("&{0}={1}", key, message.args[key]);
		}

		Debug.LogFormat("OnReceivedMessage : {0}", message.rawMessage);

		if (message.path.Equals("www.facebook.com"))
		{
			// The leading '&' is trimmed so the share link's query starts with the first argument.
			FB.ShareLink(new System.Uri(string.Format("https://{0}?{1}", message.path, sb.ToString().TrimStart('&'))), string.Empty, string.Empty);
			return;
		}
		else if (message.rawMessage.Contains("uniwebview://msg/text"))
		{ 
			// Drops the first 22 characters of the raw message and splits the rest on '#'. The
			// bridge is called only when there are exactly two parts.
			string tmpString = message.rawMessage.Substring(22);
			string[] arrData = tmpString.Split (new char[]{ '#' });
			if (arrData.Length == 2) 
			{
				CommunityBridge.OpenLineApp_android (arrData[0]);
			}
			return;
		}

		// Event Name이 있을 경우
		if(!string.IsNullOrEmpty(eventName))
		{
			// Before tracking, event_name is removed from the arguments and uid and pid are added,
			// both set to the character index. The query string built earlier still contains
			// event_name.
			message.args.Remove("event_name");
			message.args.Add("uid", AccountSystem.User.CharacterIdx.ToString());
			message.args.Add("pid", AccountSystem.User.CharacterIdx.ToString());
			AppsFlyer.trackRichEvent(eventName, message.args);
		}

		string OpenURL = string.Format("https://{0}?uid={1}&pid={2}{3}", message.path, AccountSystem.User.CharacterIdx, AccountSystem.User.CharacterIdx, sb.ToString());

		Application.OpenURL(OpenURL);
	}

	private void OnEvalJavaScriptFinished(UniWebView webView, string result)
	{
		Debug.Log("OnEvalJavaScriptFinished");
	}

	private bool OnWebViewShouldClose(UniWebView webView)
	{
		// Returning false keeps the view open when it asks to close; closing goes through
		// OnClosePressed instead.
		return false;
	}

	private void OnReceivedKeyCode(UniWebView webView, int keyCode)
	{
		Debug.LogFormat("OnReceivedKeyCode : {0}", keyCode);
		// Key code 4 closes the page only while the frame is showing.
		if (keyCode == 4 && goFrame.activeInHierarchy)
		{
			OnClosePressed();
		}
	}

	public void OnClosePressed()
	{
		// The camera is re-enabled only when the frame exists, matching OnLoadComplete, which
		// hides it only in that case.
		if (goFrame != null)
		{
			goFrame.SetActive(false);
			EnableUICamera();
		}

		generalWebView.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
	}

	private void HideUICamera()
	{
		if (UICamera.current != null)
		{
			_uiCam = UICamera.current;
			_uiCam.enabled = false;
		}
	}

	private void EnableUICamera()
	{
		if (_uiCam != null)
		{
			_uiCam.enabled = true;
		}
	}

	private bool _BackButtonPressed()
	{
		// Panels are checked in this order and only the first active one is closed. The transfer
		// login and web frame are handled by Update's Escape check instead.
		if (goTransferConfirm.activeInHierarchy)
		{
			goTransferConfirm.SetActive(false);
			EnableUICamera();
			return true;
		}

		if (goTransferRegFinal.activeInHierarchy)
		{
			goTransferRegFinal.SetActive(false);
			EnableUICamera();
			return true;
		}

		if (goTransferReg.activeInHierarchy)
		{
			goTransferReg.SetActive(false);
			EnableUICamera();
			return true;
		}

		return false;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (goFrame.activeInHierarchy)
			{
				OnClosePressed();
			}
			if (goTransfer.activeInHierarchy)
			{
				OnTransferClosePressed();
			}			
		}
	}

	public void OnNoticeCheckChanged()
	{
		if (toggleNotice.isOn)
		{
			_dateLastNoticeChecked = System.DateTime.UtcNow;
			// Stored as an invariant "yyyy-MM-dd" string so the parse in OnInit reads it back as
			// the same day.
			PlayerPrefs.SetString ("LastNoticeDate", _dateLastNoticeChecked.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
		}
		else
		{
			// 날짜를 고정된 날짜로 초기화합니다.
			_dateLastNoticeChecked = System.DateTime.Parse ("1970-01-01");
			PlayerPrefs.SetString ("LastNoticeDate", "1970-01-01");
		}

		Debug.LogFormat("Checkbox {0}", toggleNotice.isOn);
	}

	void OpenTransfer(OnPopupConfirm callback)
	{
		goTransfer.SetActive (true);
		buttonStart.interactable = false;
		// The callback is invoked directly by both close and OK, so it must be set before either
		// button can be pressed.
		_transferCallback = callback;
		HideUICamera();
	}

	void OpenTransferReg ()
	{
		goTransferConfirm.SetActive (true);
		HideUICamera();
	}

	public void OnTransferInputChanged()
	{
		// Start becomes clickable only while both code and password fields are non-empty.
		if(!string.IsNullOrEmpty(inputTransferCode.text) && !string.IsNullOrEmpty(inputTransferPwd.text))
		{
			buttonStart.interactable = true;
		}
		else
		{
			buttonStart.interactable = false;
		}
	}

	public void OnTransferClosePressed()
	{
		goTransfer.SetActive (false);
		_transferCallback (false);
		EnableUICamera();
	}

	public void OnTransferOkPressed()
	{
		// The transfer code is upper-cased before being stored, and the password is stored as
		// typed.
		AppSingleton<ClientAuthSystem>.Instance.TransferCode = inputTransferCode.text.ToUpper ();
		AppSingleton<ClientAuthSystem>.Instance.TransferPwd = inputTransferPwd.text;
		goTransfer.SetActive (false);
		_transferCallback (true);
		EnableUICamera();
	}

	public void OnTransferConfirmOkPressed()
	{
		goTransferConfirm.SetActive (false);
		// Moves from the confirm panel to password entry, clearing both fields and disabling the
		// button until both are filled again.
		goTransferReg.SetActive (true);
		buttonTransferReg.interactable = false;

		inputTransferRegPwd1.text = string.Empty;
		inputTransferRegPwd2.text = string.Empty;
	}

	public void OnTransferConfirmCancelPressed()
	{
		goTransferConfirm.SetActive (false);
		EnableUICamera();
	}

	public void OnTransferPwdRegChanged()
	{
		if(!string.IsNullOrEmpty(inputTransferRegPwd1.text) && !string.IsNullOrEmpty(inputTransferRegPwd2.text))
		{
			buttonTransferReg.interactable = true;
		}
		else
		{
			buttonTransferReg.interactable = false;
		}
	}

	public void OnTransferPwdRegPressed()
	{
		// Mismatched passwords return silently, leaving the panel open with no message.
		if (!inputTransferRegPwd1.text.Equals (inputTransferRegPwd2.text)) {
			return;
		}
			
		// The request is sent before the final panel appears. Its reply is not awaited here.
		CG_TransferAccountReq pkt = new CG_TransferAccountReq();
		pkt.password = inputTransferRegPwd1.text;
		pkt.SendPacket();

		goTransferReg.SetActive (false);
		goTransferRegFinal.SetActive (true);
	}

	public void OnTransferPwdCancelPressed()
	{
		goTransferReg.SetActive (false);
		EnableUICamera();
	}

	public void OnTransferFinalClosePressed()
	{
		goTransferRegFinal.SetActive (false);
		EnableUICamera();
	}

	public void OnTransferFinalRePressed()
	{
		goTransferRegFinal.SetActive (false);
		// Returns to password entry without clearing the fields, so the button keeps its last
		// state.
		goTransferReg.SetActive (true);
	}

	void LoadLevelAsync(string levelName)
	{
		StartCoroutine (RunLoadLevelAsync(levelName));
	}
		
	IEnumerator RunLoadLevelAsync(string levelName)
	{
		AsyncOperation asyncOp = SceneManager.LoadSceneAsync (levelName);

		// The overlay starts fading in only once loading reaches half progress. Both waits poll
		// once per frame.
		while (asyncOp.progress < 0.5f) {
			yield return new WaitForEndOfFrame ();
		}

		overlay.enabled = true;
		overlay.DOFade (1f, 0.4f);

		while (!asyncOp.isDone) {
			yield return new WaitForEndOfFrame ();
		}

		// Fades back out over 0.4 s after the scene finishes, and disables the overlay once the
		// fade completes so it stops covering the screen.
		overlay.DOFade (0f, 0.4f).OnComplete(() => overlay.enabled = false);
	}
}
