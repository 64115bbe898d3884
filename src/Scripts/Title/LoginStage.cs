/*
 * Runs the title screen's login flow, from the locale gate and terms popup through social init,
 * data patching and entry to lord selection. Awake binds the EventDelegate fields to private
 * handlers by method name and publishes the instance. Start and ReloadStage refresh the background
 * from ClientAuthSystem.AuthStep and call CheckLogin, which branches on that step. Handlers that a
 * Show*Popup method attaches to normalNotiPopup's OK button remove themselves when they fire, so
 * each popup runs its action once. Account, auth and BGM state all live in AppSingleton services
 * that these methods read and advance.
 */
using UnityEngine;
using UnityDebug = UnityEngine.Debug;
using System.Collections;
using System.Text.RegularExpressions;


public class LoginStage : MonoBehaviour
{	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null before the stage wakes and after
	/// it is destroyed.
	/// </summary>
	private static LoginStage _instance = null;

	/// <summary>
	/// These delegate objects are created once and reused, so the same instance passed to
	/// onClick.Add can later be passed to Remove.
	/// </summary>
	private EventDelegate confirmLeaveGameApply = new EventDelegate();
	private EventDelegate confirmLeaveGameCancel = new EventDelegate();
	private EventDelegate notiLeaveGameApply = new EventDelegate();
	private EventDelegate confirmGuestApply = new EventDelegate();
	private EventDelegate confirmGuestCancel = new EventDelegate();
	private EventDelegate notiGuestApply = new EventDelegate();
	private EventDelegate notiDownloadApply = new EventDelegate();
	private EventDelegate notiDropApply = new EventDelegate();

	public static LoginStage Instance
	{
		get { return _instance; }
	}

	public string msg;

	public TitleLoading titleLoading;
	public PreLoading preLoading;

	public LoginSelect loginSelect;
	public UIInput userNameInput;
	public UILabel currentVersion;

	public NotiPopupBhv normalNotiPopup;
	public ConfirmPopupBhv confirmNormalPopup;
	public LordSelectController lordSelectController;

	[Header("[ Tranfer ]")]
	public GameObject goTransfer;   // UI 자체가 없는 플랫폼에서 꺼짐
	[Header("[ Review ]")]
	public GameObject goReview;     // 한글 이외 언어 이벤트쿠폰 문구 대체

	/// <summary>
	/// True while the transfer popup is open; OnClickStartFromNPA does nothing during that time.
	/// </summary>
	bool openTransferPopup = false;

	void Awake()
	{
		// Handlers are bound by method name as a string, so renaming one of these methods means
		// updating the string too.
		confirmLeaveGameApply.Set(this, "OnConfirmLeaveGameApply");
		confirmLeaveGameCancel.Set(this, "OnConfirmLeaveGameCancel");
		notiLeaveGameApply.Set(this, "OnNotiLeaveGameApply");
		confirmGuestApply.Set(this, "OnGuestButtonPressed");
		confirmGuestCancel.Set(this, "OnGuestCancel");
		notiGuestApply.Set(this, "OnGuestNotiPressed");
		notiDownloadApply.Set(this, "OnDataDownloadPressed");
		notiDropApply.Set(this, "OnAccountDropPressed");

		_instance = this;
		// 한국이 아니면 리뷰 문구가 출력 안되도록 개처리
		SystemLanguage nowLanguage = (SystemLanguage)MainConfig.DEFAULT_LOCALE;
		// The check uses MainConfig.DEFAULT_LOCALE, not the device language.
		if (nowLanguage != SystemLanguage.Korean && goReview != null) { goReview.SetActive(false); }
	}

	void Start()
	{
		DisplayCurrentVersion();
		StartCoroutine(PlayBGM_Coroutine());

		SetBackground(AppSingleton<ClientAuthSystem>.Instance.AuthStep);

		CheckLogin();
	}

	void OnDestroy()
	{
		_instance = null;
	}

    /// <summary>
    /// An existing opening object means the title music has to be restarted, and that object is
    /// destroyed. The stage then resets like Start, except the version label is not refreshed.
    /// </summary>
    public void ReloadStage()
    {
        if (AppSingleton<AccountSystem>.Instance.objOpening != null)
        {
            StartCoroutine(PlayBGM_Coroutine());
           GameObject.Destroy(AppSingleton<AccountSystem>.Instance.objOpening);
        }

        SetBackground(AppSingleton<ClientAuthSystem>.Instance.AuthStep);
        ClearLoadMessage();
        CheckLogin();
    }


	private void CheckLogin()
	{
        // Only the Japanese and ChineseTraditional locales continue; any other locale gets a
        // notice whose close quits the app.
        if (MainConfig.DEFAULT_LOCALE != (int)SystemLanguage.Japanese
            && MainConfig.DEFAULT_LOCALE != (int)SystemLanguage.ChineseTraditional)
        {
            ConfirmPopup.OpenNoti2(Localization.Get("oui_title_notallowed_global_japan"), true, new OnPopupClose(() =>
            {
                UnityEngine.Application.Quit();
            }));
            return;
        }

		// The rest of the flow runs in the terms popup's close callback. It stops with a notice
		// when there is no network; otherwise SocialManager is initialised and its completion
		// callback picks the next step from AuthStep. Steps other than the four handled here do
		// nothing.
		UseTermsPopup.Open(new OnPopupClose(() =>
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				ShowMsgPopup(Localization.Get("oui_title_no_networkreachable"), "oui_noti_popup_default_ok");
				return;
			}

			AppSingleton<SocialManager>.Instance.Init(new OnInitCompleted(() =>
			{
				if (AppSingleton<ClientAuthSystem>.Instance.AuthStep == enAuthStep.Initial)
				{
					AppSingleton<ClientAuthSystem>.Instance.Init(null);
				}
				else if (AppSingleton<ClientAuthSystem>.Instance.AuthStep == enAuthStep.NeedToLogout)
				{
					AppSingleton<ClientAuthSystem>.Instance.Logout();
				}
				else if (AppSingleton<ClientAuthSystem>.Instance.AuthStep == enAuthStep.SocialAuthed)
				{
					StartCoroutine(StartPatchDownload());
				}
				else if (AppSingleton<ClientAuthSystem>.Instance.AuthStep == enAuthStep.DataPatched)
				{
					// Already patched: finish loading and, if AutoReconnect is set, reconnect
					// straight away.
					OnCompleteDownload();
					if (AppSingleton<AccountSystem>.Instance.AutoReconnect)
					{
						AppSingleton<AuthSystem>.Instance.TryReconnect();
					}
				}
			}));
		}));
	}

	public void SetBackground(enAuthStep authStep)
	{
		// The pre-loading panel appears only for Initial (login message) and NeedToLogout (logout
		// message). titleLoading is updated for every step.
		if (authStep == enAuthStep.Initial || authStep == enAuthStep.NeedToLogout)
		{
			preLoading.gameObject.SetActive(true);
			if (authStep == enAuthStep.Initial)
			{
				preLoading.AddMessage(Localization.Get("oui_title_kakao_login"));
			}
			else if (authStep == enAuthStep.NeedToLogout)
			{
				preLoading.AddMessage(Localization.Get("oui_title_kakao_logout"));
			}
		}
		else
		{
			preLoading.gameObject.SetActive(false);
		}

		titleLoading.SetTitleLoad(authStep);
	}

	public void ClearLoadMessage()
	{
		// An inactive titleLoading keeps its messages untouched.
		if (!titleLoading.gameObject.activeInHierarchy)
		{
			return;
		}
		
		titleLoading.ClearMessage();
	}

	void OnGuestButtonPressed()
	{
		if (AppSingleton<AccountSystem>.Instance.ConnectRestricted)
		{
			ShowMsgPopup(AppSingleton<AccountSystem>.Instance.RestrictionMsg, "oui_noti_popup_default_ok");
			return;
		}

		// Guest mode restarts CheckLogin, so the terms popup and social init run again.
		AppSingleton<AccountSystem>.Instance.IsGuest = true;
		HideConfirmNormalPopup();
		CheckLogin();
	}

	private void OnGuestCancel()
	{
		HideConfirmNormalPopup();
	}

	private void OnAccountDropPressed()
	{
		// The handler detaches itself before acting, so a later OK press on the same popup does
		// not repeat it.
		normalNotiPopup.btnOk.onClick.Remove(notiDropApply);
		AppSingleton<ClientAuthSystem>.Instance.UnRegister();
	}

	private void OnGuestNotiPressed()
	{
		normalNotiPopup.btnOk.onClick.Remove(notiGuestApply);
	}

	/// <summary>
	/// Called from the download popup or directly from StartPatchDownload. Moving AuthStep to
	/// SocialAuthed comes before the background refresh and CheckVersion, which both read the new
	/// step.
	/// </summary>
	private void OnDataDownloadPressed()
	{
		normalNotiPopup.btnOk.onClick.Remove(notiDownloadApply);
		AppSingleton<ClientAuthSystem>.Instance.AuthStep = enAuthStep.SocialAuthed;
		SetBackground(AppSingleton<ClientAuthSystem>.Instance.AuthStep);
		AppSingleton<AccountSystem>.Instance.CheckVersion();
	}

	public void OnOpenGuestAlert()
	{
		ShowConfirmNormalPopup(confirmGuestApply, confirmGuestCancel, "oui_guest_alert");
	}

	public void UpdateProgress(float val)
	{
		titleLoading.UpdateProgress(val);
	}


	public void UpdateProgressLabel(int current, int total)
	{
		// The localised pattern receives current and total as its two arguments, for example 3 and
		// 10.
		string temp = string.Format(Localization.Get("oui_title_patch_process"), current.ToString(), total.ToString());
		titleLoading.UpdateProgressLabel(temp);
	}


	public void UpdateProgressLabel(string msg)
	{
		titleLoading.UpdateProgressLabel(msg);
	}

	public void StartPatch()
	{
		StartCoroutine(StartPatchDownload());
	}

	IEnumerator StartPatchDownload()
	{
		// The funnel call's return value serves as the first-download flag.
		bool bFirstDownload = AppSingleton<AccountSystem>.Instance.TrackNewUserFunnel("04_add_data");

		// Polls every 0.2 s until a language is loaded, so the download popup can show localised
		// text.
		while (Localization.language == null)
		{
			yield return new WaitForSeconds(0.2f);
		}

		// Only a first download on a mobile platform asks for confirmation; every other case goes
		// ahead without asking.
		if (bFirstDownload && GameDefine.IsMobilePlatform())
		{
			ShowDataDownloadNotiPopup();
		}
		else
		{
			OnDataDownloadPressed();
		}
	}

	public void OnCompleteDownload()
	{
        // The placement request is made before the delayed completion sequence starts.
        AppSingleton<AccountSystem>.Instance.RequestPlacement("EndDownload");

		StartCoroutine(Coroutine_CompleteDownload());
	}

	IEnumerator Coroutine_CompleteDownload()
	{
		// The notice is loaded with false, then 1 s later the background is refreshed and 0.5 s
		// after that a message or the banner is shown.
		CanvasViewPopup.LoadNotice(false);

		yield return new WaitForSeconds(1.0f);

		SetBackground(AppSingleton<ClientAuthSystem>.Instance.AuthStep);

		yield return new WaitForSeconds(0.5f);

        // guest 로그인할 때, 어뷰리법이 걸릴 경우에 메세지 처리
        if (!string.IsNullOrEmpty(AppSingleton<AccountSystem>.Instance.NoConnectMsg))
        {
            // A pending NoConnectMsg is shown once and cleared, and the banner is skipped in that
            // case.
            ShowMsgPopup(AppSingleton<AccountSystem>.Instance.NoConnectMsg);
            AppSingleton<AccountSystem>.Instance.NoConnectMsg = string.Empty;
            yield break;
        }

		AppSingleton<ClientAuthSystem>.Instance.ShowBanner();
	}

	public void OnClickedPcLogin()
	{
		if (AppSingleton<AccountSystem>.Instance.ConnectRestricted)
		{
			ShowMsgPopup(AppSingleton<AccountSystem>.Instance.RestrictionMsg, "oui_noti_popup_default_ok");
			return;
		}

        // With no input field assigned, the name stays empty.
        string textName = string.Empty;
        if (userNameInput != null)
        {
            textName = userNameInput.value;
        }

        if (!CheckValidName(textName))
        {
            UnityEngine.Debug.Log("Invalid Name");
        }

        // The login type and name are written to both ClientAuthSystem and AccountSystem.User
        // before the auth server coroutine starts.
        AppSingleton<ClientAuthSystem>.Instance.AccountType = AccountSystem.LOGIN_PC;
        AppSingleton<ClientAuthSystem>.Instance.AccountName = textName;

        AccountSystem.User.AccountType = AccountSystem.LOGIN_PC;
        AccountSystem.User.AccountName = textName;
        AccountSystem.User.NickName = textName;
        titleLoading.SetTryLogin();

		StartCoroutine(AppSingleton<AccountSystem>.Instance.ConnectAuthServer());
	}

	public void OnTransferPressed()
	{
		openTransferPopup = true;
		CanvasViewPopup.OpenTransferLogin(new OnPopupConfirm((bool confirm) =>
		{
			// The flag is cleared first so that OnClickStartFromNPA, called next on mobile, does
			// not return early.
			openTransferPopup = false;
			if (confirm)    // 계정 전환
			{
				if (GameDefine.IsMobilePlatform())
				{
					OnClickStartFromNPA();
				}
				else
				{
					OnClickedPcLogin();
				}
			}
			else            // 취소
			{
				// 값 유지를 위해 빈값으로 초기화
				AppSingleton<ClientAuthSystem>.Instance.TransferCode = string.Empty;
				AppSingleton<ClientAuthSystem>.Instance.TransferPwd = string.Empty;
			}
		}));
	}

	private bool CheckValidName(string textName)
    {
		// Accepts 2 to 8 characters. Examples: "ab" passes and "a" fails.
		if (textName.Length < 2 || textName.Length > 8)
		{
			return false;
		}

        // The range matches standalone Hangul consonants and vowels only, so "가나" passes while
        // "ㅋㅋ" is rejected.
        Regex regex = new Regex(@"[ㄱ-ㅎㅏ-ㅣ]");

        if (regex.IsMatch(textName))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void OnClickStartFromNPA()
	{
		// 계정 대체 로그인 시, 메인 UI 기능 비활성화
		if(openTransferPopup)
		{
			return;
		}

		if (AppSingleton<AccountSystem>.Instance.ConnectRestricted)
		{
			ShowMsgPopup(AppSingleton<AccountSystem>.Instance.RestrictionMsg, "oui_noti_popup_default_ok");
			return;
		}

		// Only mobile platforms act here: the account comes from ClientAuthSystem, the nickname is
		// cleared and the notice is hidden after the connect coroutine starts.
		if (GameDefine.IsMobilePlatform())
		{
			AccountSystem.User.AccountType = AppSingleton<ClientAuthSystem>.Instance.AccountType;
			AccountSystem.User.AccountName = AppSingleton<ClientAuthSystem>.Instance.AccountName;
			AccountSystem.User.NickName = string.Empty;

			titleLoading.SetTryLogin();

			StartCoroutine(AppSingleton<AccountSystem>.Instance.ConnectAuthServer());
            CanvasViewPopup.HideNotice();
            return;
		}
	}

	public void OnClickedBanner()
	{
		AppSingleton<ClientAuthSystem>.Instance.ShowBanner();
	}

	private IEnumerator PlayBGM_Coroutine()
	{
		
		// Volume and the BGM player are set up first, and the title track starts one second later.
		GlobalVolumeControl.Init();
        AppSingleton<BGMPlayer>.Instance.Init();
		yield return new WaitForSeconds(1.0f);
        AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_title");
	}

	private void DisplayCurrentVersion()
	{
		currentVersion.text = string.Format("Version {0}", Application.version);
	}

	public void OnIPButtonPressed()
	{
		// The server address is taken from the label text of the button that was just pressed.
		var text = UIButton.current.GetComponentInChildren<UILabel>().text;
		AppSingleton<AuthSystem>.Instance.Address = text;

		DisplayCurrentVersion();
	}

	public void ShowMsgPopup(string msg, string btnanme = "oui_noti_popup_default_ok", float duration = 2.0f)
	{
		// btnanme is a localisation key, not display text; the popup is given a default duration
		// of 2 seconds.
		normalNotiPopup.SetDesc(msg, Localization.Get(btnanme), duration);
	}

	public void ShowMsgPopup2(string msg, OnNotiPopupClosed callback,  string btnanme = "oui_noti_popup_default_ok")
	{
		normalNotiPopup.SetDesc2(msg, Localization.Get(btnanme), callback);
	}

	public void ShowAccountDropNotiPopup()
	{
		// Paired with the Remove in OnAccountDropPressed, so the drop action runs on one OK press
		// only.
		normalNotiPopup.btnOk.onClick.Add(notiDropApply);
		normalNotiPopup.SetDesc(Localization.Get("oui_account_drop"), Localization.Get("oui_noti_popup_default_ok"));
	}

	public void ShowGuestNotiPopup()
	{
		normalNotiPopup.btnOk.onClick.Add(notiGuestApply);
		normalNotiPopup.SetDesc(Localization.Get("oui_guest_alert_desc"), Localization.Get("oui_noti_popup_default_ok"));
	}

	public void ShowDataDownloadNotiPopup()
	{
		normalNotiPopup.btnOk.onClick.Add(notiDownloadApply);
		normalNotiPopup.SetDesc(Localization.Get("oui_title_initial_datadownload"), Localization.Get("oui_noti_popup_default_ok"));
	}

	public void LeaveGame(string stringKey)
	{
		ShowConfirmNormalPopup(confirmLeaveGameApply, confirmLeaveGameCancel, stringKey);
	}

	public void LeaveGameForIOS( string strMsg )
	{
		// Pressing OK on this notice re-initialises ClientAuthSystem rather than quitting.
		normalNotiPopup.btnOk.onClick.Add(notiLeaveGameApply);
		normalNotiPopup.SetDesc(strMsg, Localization.Get("oui_noti_popup_default_ok"));
	}

	private void OnNotiLeaveGameApply()
	{
		normalNotiPopup.btnOk.onClick.Remove(notiLeaveGameApply);
		AppSingleton<ClientAuthSystem>.Instance.Init(null);
	}

	private void OnConfirmLeaveGameApply()
	{
		UnityEngine.Application.Quit();
	}

	private void OnConfirmLeaveGameCancel()
	{
		HideConfirmNormalPopup();
		AppSingleton<ClientAuthSystem>.Instance.Init(null);
	}

	public void ShowConfirmNormalPopup(EventDelegate apply, EventDelegate cancel, string stringKey)
	{
		confirmNormalPopup.gameObject.SetActive(true);

		// Listeners left from an earlier use of the shared confirm popup are cleared, so only the
		// new apply and cancel handlers fire.
		confirmNormalPopup.applyBtn.onClick.Clear();
		confirmNormalPopup.cancelBtn.onClick.Clear();

		confirmNormalPopup.applyBtn.onClick.Add(apply);
		confirmNormalPopup.cancelBtn.onClick.Add(cancel);

		confirmNormalPopup.SetLabels(stringKey);
	}

	public void HideConfirmNormalPopup()
	{
		confirmNormalPopup.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the version label and title loading, logs the funnel step and switches to the
	/// lord-select music.
	/// </summary>
	public void ShowSelectLord(long charIdx)
	{
		NGUITools.SetActive(lordSelectController.gameObject, true);
		
		currentVersion.enabled = false;
		titleLoading.gameObject.SetActive(false);

		AppSingleton<AccountSystem>.Instance.TrackNewUserFunnel("06_choice_king");
		AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_lordselect");
	}

	public void ShowLoginSelect(bool bShow)
	{
		loginSelect.gameObject.SetActive(bShow);
	}

	public void HideTransfer()
	{
		// goTransfer may be unassigned, hence the null check.
		if (goTransfer != null) { goTransfer.SetActive(false); }
	}
}
