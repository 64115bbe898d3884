/*
 * Drives the lobby options screen. On each enable it registers itself as the shared instance,
 * switches the lobby state, loads sound volumes and the recommend-card, game-tip and notification
 * flags from the account into its widgets, spawns a language selector and fades in. UI callbacks
 * then write changes straight back to BGMPlayer, GlobalVolumeControl and AccountSystem, open
 * sub-popups, or start login, logout, account-link and withdrawal flows. Back handling closes the
 * topmost open sub-layer first and hides the whole screen only when none is open. Disabling
 * restores the main lobby state and destroys the spawned language selector.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class OptionController : MonoBehaviour, ILobbyControl {

	/// <summary>
	/// Set in OnEnable and cleared in OnDisable and OnDestroy, so Instance is non-null only while
	/// this screen is enabled.
	/// </summary>
	private static OptionController _instance;

	public UISlider bgmSlider;
	public UISlider fxSlider;

	public GameObject logoutBtn;

	public GameObject main;
	public GameObject withdraw;

	public GameObject settingObj;
	public GameObject objLangSelectDock;
	public GameObject logoutPopup;
	public GameObject connPopup;
	/// <summary>
	/// Language selector instantiated under objLangSelectDock on each enable and destroyed on
	/// disable, so repeated openings don't stack copies.
	/// </summary>
	private GameObject objLang = null;
    public GameObject couponObj;

	public GameObject objWithrawBtn;
	public GameObject objKakaoRelated;
	public GameObject objLogout;
	public GameObject objConnAccount;
	public GameObject objLoginSelect;

	public UILabel currentVer;
	public UILabel userId;
	public UISprite notiCheck;
	public UISprite gameTipCheck;
	public UISprite recommendCheck;
	public UIToggle bgmToggle;
	public UIToggle fxToggle;

	public GameObject goGC;
	public GameObject goGPGS;

	public GameObject conGC;
	public GameObject conGPGS;

    [Header("[ Transfer ]")]
    public GameObject goTransfer;

    [Header("[ Country ]")]
    public GameObject dlgCountry;
    public UIDraggablePanel2 countryDragPanel;
    public CountrySelectBhv countrySelectConfirm;

    /// <summary>
    /// Local mirrors of the account's 0/1 option values. OnEnable overwrites these starting values,
    /// and the button handlers flip them together with the account values.
    /// </summary>
    private bool allowRecommendCard = true;
	private bool allowGameTip = true;
	private bool allowNotification = false;

	/// <summary>
	/// Fade tween found among the children in Awake; rewound and replayed on every enable.
	/// </summary>
	private TweenAlpha ta;

    private static System.Action<bool> acr;

	public static OptionController Instance
	{
		get { return OptionController._instance; }
		set { OptionController._instance = value; }
	}

    /// <summary>
    /// 초기화.
    /// </summary>	
	void Awake()
	{
		ta = GetComponentInChildren<TweenAlpha>();
	}

    /// <summary>
    /// 설정 화면 초기화.
    /// </summary>		
	void OnEnable(){
		_instance = this;

		// Rewinds the fade so it plays from the start each time the screen opens, not only the
		// first time.
		ta.ResetToBeginning();

		LobbyStage.SetState(LobbyState.Lobby_Option);

		// A zero volume means muted, so the toggle is switched off to match; a nonzero volume
		// leaves the toggle as it is.
		bgmSlider.value = BGMPlayer.Instance.MusicVolume;
		if (bgmSlider.value == 0.0f) {
			bgmToggle.value = false;
		}

		fxSlider.value = GlobalVolumeControl.GetSoundEffectVolume();
		if (fxSlider.value == 0.0f) {
			fxToggle.value = false;
		}

		// The account name is written only for guest accounts; for other account types the label
		// keeps whatever text it already had.
		if (AccountSystem.Instance.IsGuest) {
			userId.text = AccountSystem.User.AccountName;
		}
			
		currentVer.text = string.Format("{0}", Application.version);
		// Loaded from Resources each time the screen opens; the reference is kept so OnDisable can
		// destroy it.
		objLang = Util.AddChildLocal (objLangSelectDock, Resources.Load ("OutgameUI/Language") as GameObject);

		// Any nonzero value counts as on; only 0 turns the option and its check mark off.
		if (AccountSystem.Instance.IsRecommendCard == 0) {
			allowRecommendCard = false;
			recommendCheck.enabled = false;
		} else {
			allowRecommendCard = true;
			recommendCheck.enabled = true;
		}

		if (AccountSystem.Instance.ShowGameTip == 0) {
			allowGameTip = false;
			gameTipCheck.enabled = false;
		} else {
			allowGameTip = true;
			gameTipCheck.enabled = true;
		}

		if (AccountSystem.Instance.IsKakaoNotify == 0) {
			allowNotification = false;
			notiCheck.enabled = false;
		} else {
			allowNotification = true;
			notiCheck.enabled = true;
		}

        // The coupon button follows the account's CouponUse flag; an unassigned couponObj is
        // skipped in both branches.
        if(AccountSystem.Instance.CouponUse)
        {
            if(couponObj != null)
            {
                couponObj.SetActive(true);
            }
        }
        else
        {
            if (couponObj != null)
            {
                couponObj.SetActive(false);
            }
        }

		ReloadAccountButtons ();

		// Game center objects are always hidden and the GPGS ones always shown here, whatever the
		// platform.
		goGC.SetActive (false);
		goGPGS.SetActive (true);

		conGC.SetActive (false);
		conGPGS.SetActive (true);

		settingObj.SetActive (true);

		// The fade-in starts last, after every widget holds its loaded value.
		ta.PlayForward ();
	}

	void OnDisable(){
		_instance = null;
		// Undoes the Lobby_Option state set in OnEnable.
		LobbyStage.SetState(LobbyState.Lobby_Main);

		if (objLang != null) {
			DestroyImmediate (objLang);
		}
	}

	void OnDestroy(){
		_instance = null;
	}

    /// <summary>
    /// 계정 버튼 재설정.
    /// </summary>	
	public void ReloadAccountButtons(){
		// Guests see the connect button and no logout; other accounts see logout, moved onto the
		// connect button's position so it takes over that slot. The Kakao group and withdraw
		// button are hidden in every case.
		objKakaoRelated.SetActive (false);

		if (AccountSystem.User.AccountType == AccountSystem.LOGIN_GUEST) {
			objConnAccount.SetActive (true);
			objLogout.SetActive (false);
			objWithrawBtn.SetActive (false);
		} else {
			objConnAccount.SetActive (false);
			objLogout.SetActive (true);
			objLogout.transform.localPosition = objConnAccount.transform.localPosition;
			objWithrawBtn.SetActive (false);
		}
	}

    /// <summary>
    /// 컨트롤러 끄기.
    /// </summary>		
	public void SetDefaultState(){
		gameObject.SetActive(false);
	}

    /// <summary>
    /// 코드 받아오기.
    /// </summary>	
    /// <param name="genCode">코드.</param>
    /// <param name="password">비밀번호.</param>
	public void SetTransferResult(string genCode, string password){
		// Writes the generated code into the transfer popup's input field when that field exists;
		// otherwise nothing happens.
		if (CanvasViewPopup.Instance.inputTransferGetCode != null) {
			CanvasViewPopup.Instance.inputTransferGetCode.text = genCode;
		}
	}

    /// <summary>
    /// 컨트리 코드 가져오기.
    /// </summary>	
	private void GetCountries()
    {
        // Copies Localization.Countries into a local list that the row callback below captures.
        List<string> countries = new List<string>();
        for (int i = 0; i < Localization.Countries.Count; ++i)
        {
            countries.Add(Localization.Countries[i]);
        }

        // The panel gets one row per country; for the row at a given index the callback hands this
        // controller and countries[index] to its CountryListItem. For example, with 3 countries
        // the row at index 2 shows the third entry.
        countryDragPanel.Init(countries.Count, delegate(UIListItem item, int index)
        {
            CountryListItem comp = item.Target.GetComponent<CountryListItem>();
            comp.SetInfo(this, countries[index]);
        });
        // Scrolls the list back to its start so reopening the dialog doesn't keep the previous
        // scroll offset.
        countryDragPanel.ResetPosition();
    }

    /// <summary>
    /// 백버튼 이벤트.
    /// </summary>    
    public void OnBackButtonPressed()
    {
		// When CanvasViewPopup handles the back press itself, nothing on this screen closes.
		if (CanvasViewPopup.BackButtonPressed ()) {
			return;
		}

		// Closes only the first open layer, in this order: logout popup, connect popup, login
		// selection, withdraw panel. With none open, the whole screen is hidden, which runs
		// OnDisable.
		if(logoutPopup.activeInHierarchy){
			logoutPopup.SetActive(false);
		}else if(connPopup.activeInHierarchy){
			connPopup.SetActive(false);
		}else if(objLoginSelect.activeInHierarchy){
			objLoginSelect.SetActive(false);
		}else if(withdraw.activeInHierarchy){
			NGUITools.SetActive(main, true);
			NGUITools.SetActive(withdraw, false);
		}else{
			gameObject.SetActive(false);
		}
    }

    /// <summary>
    /// BGM 슬라이더 이벤트.
    /// </summary>	
	public void OnBGMSliderChange()
    {
		// The volume is applied using the toggle state from before this change. The toggle is then
		// synced to the slider, so dragging to 0 turns it off and any value above 0 turns it on.
		if (bgmToggle.value == false) {
			BGMPlayer.Instance.SetVolume (0);
		} else {
			BGMPlayer.Instance.SetVolume (bgmSlider.value);
		}

		if (bgmSlider.value == 0.0f) {
			bgmToggle.value = false;
		} else {
			bgmToggle.value = true;
		}
    }

    /// <summary>
    /// FX 슬라이더 이벤트.
    /// </summary>	
	public void OnFXSliderChange()
    {
		// Same order as the BGM slider: the toggle's previous state picks between 0 and the slider
		// value, then the toggle follows the slider.
		if (fxToggle.value == false) {
			GlobalVolumeControl.SetSoundEffectVolume(0.0f);
		} else {
			GlobalVolumeControl.SetSoundEffectVolume(fxSlider.value);
		}

		if (fxSlider.value == 0.0f) {
			fxToggle.value = false;
		} else {
			fxToggle.value = true;
		}
    }

    /// <summary>
    /// 토글 이벤트.
    /// </summary>	    
    public void OnToggleChange()
    {
        // UIToggle.current tells which toggle fired, so one handler serves both sound toggles.
        if (UIToggle.current == bgmToggle)
        {
            if (UIToggle.current.value == true)
            {
				BGMPlayer.Instance.SetVolume(bgmSlider.value);
            }
            else
            {
				// Muting also zeroes the slider, so the previous level is not kept. Turning the
				// toggle back on applies the slider's current value, which stays 0 until the
				// slider is moved.
				BGMPlayer.Instance.SetVolume(0);
                bgmSlider.value = 0;
            }
        }

        if (UIToggle.current == fxToggle)
        {
            if (UIToggle.current.value == true)
            {
                GlobalVolumeControl.SetSoundEffectVolume(fxSlider.value);
            }
            else
            {
                GlobalVolumeControl.SetSoundEffectVolume(0);
                fxSlider.value = 0;
            }
        }
    }

    /// <summary>
    /// ID 복사하기
    /// </summary>	    
    public void OnCopyText()
    {
        // Calls a CopyText method on the current Android activity through JNI, passing the
        // displayed user ID. This needs Android and an activity that defines that method.
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (playerClass != null)
        {
            AndroidJavaObject objActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            if (objActivity != null)
            {
                objActivity.Call("CopyText", userId.text);
            }
        }
    }

	public void OnCouponPressed(){
        BasePopup<CouponPopup>.Open();
	}

    /// <summary>
    /// 로그아웃 버튼 이벤트.
    /// </summary>	
	public void OnLogoutAccount(){
		// Clears local account data, signs out of the auth provider, then returns to the login
		// step.
		AccountSystem.Instance.Reset();
		ClientAuthSystem.Instance.Logout();

		AccountSystem.Instance.MoveToLogin(enAuthStep.None, false);
	}

    /// <summary>
    /// 계정연동 버튼 이벤트.
    /// </summary>	
	public void OnConnAccount(){
		connPopup.SetActive(false);
		objLoginSelect.SetActive(true);
	}

    /// <summary>
    /// 로그인 선택 팝업 끄기.
    /// </summary>	
	public void OnLoginSelectCanceled(){
		objLoginSelect.SetActive(false);
	}

    /// <summary>
    /// 로그아웃 버튼 이벤트.
    /// </summary>	
	public void OnUnConnAccount(){
		// Signs out first, then runs the same reset, sign-out and return-to-login path as the
		// logout button.
		ClientAuthSystem.Instance.Logout();
		OnLogoutAccount();
	}

    /// <summary>
    /// 페이스북 로그인 버튼 이벤트.
    /// </summary>	
	public void OnFBLoginPress(){
        Debug.Log("OnFBLoginPress");
		// On success, sends CG_UpdateSocialReq carrying the newly signed-in account name. The
		// login selection popup closes whether or not the login succeeded.
		ClientAuthSystem.Instance.Login (AccountSystem.LOGIN_NEWFACEBOOK, delegate(bool result){
			if(result){
				CG_UpdateSocialReq sender = new CG_UpdateSocialReq();
				sender.accountName = ClientAuthSystem.Instance.AccountName;
				sender.SendPacket();
			}

			objLoginSelect.SetActive(false);
		});
	}

    /// <summary>
    /// 구글 로그인 버튼 이벤트.
    /// </summary>	
	public void OnGoogleLoginPress(){
        Debug.Log("OnGoogleLoginPress");
		// Same flow as the Facebook login, using the Google login type.
		ClientAuthSystem.Instance.Login (AccountSystem.LOGIN_GOOGLE, delegate(bool result){
			if(result){
				CG_UpdateSocialReq sender = new CG_UpdateSocialReq();
				sender.accountName = ClientAuthSystem.Instance.AccountName;
				sender.SendPacket();
			}

			objLoginSelect.SetActive(false);
		});
	}

    /// <summary>
    /// 애플 로그인 버튼 이벤트.
    /// </summary>	
    public void OnAppleLoginPressed()
    {
        // Same flow as the other logins, except that a failure also shows a localized failure
        // popup.
        ClientAuthSystem.Instance.Login(AccountSystem.LOGIN_APPLE, delegate (bool result) {
            if (result)
            {
                CG_UpdateSocialReq sender = new CG_UpdateSocialReq();
                sender.accountName = ClientAuthSystem.Instance.AccountName;
                sender.SendPacket();
            }
            else
            {
                LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_noti_popup_fail_gamecenter", true), "oui_noti_popup_default_ok", 2.0f);
            }

            objLoginSelect.SetActive(false);
        });
    }

    /// <summary>
    /// 카카오톡 알림 버튼 이벤트.
    /// </summary>	
	public void OnNotificationBtnPressed(){
		// Flips the local flag, the check mark and the account value together. The account value
		// is stored as 1 for on and 0 for off, which matches how OnEnable reads it.
		if (allowNotification) {
			notiCheck.enabled = false;
			allowNotification = false;
			AccountSystem.Instance.IsKakaoNotify = 0;
		} else {
			notiCheck.enabled = true;
			allowNotification = true;
			AccountSystem.Instance.IsKakaoNotify = 1;
		}
	}

    /// <summary>
    /// 추천 카드 토글 버튼 이벤트.
    /// </summary>	
	public void OnRecommendBtnPressed(){
		// Same flip pattern as the notification button, applied to IsRecommendCard.
		if (allowRecommendCard) {
			recommendCheck.enabled = false;
			allowRecommendCard = false;
			AccountSystem.Instance.IsRecommendCard = 0;
		} else {
			recommendCheck.enabled = true;
			allowRecommendCard = true;
			AccountSystem.Instance.IsRecommendCard = 1;
		}
	}

    /// <summary>
    /// 게임 팁 토글 버튼 이벤트.
    /// </summary>	
	public void OnGameTipBtnPressed(){
		// Same flip pattern, applied to ShowGameTip.
		if (allowGameTip) {
			gameTipCheck.enabled = false;
			allowGameTip = false;
			AccountSystem.Instance.ShowGameTip = 0;
		} else {
			gameTipCheck.enabled = true;
			allowGameTip = true;
			AccountSystem.Instance.ShowGameTip = 1;
		}
	}

    /// <summary>
    /// 게임 이탈 화면 표시.
    /// </summary>	
	public void OnWithdrawBtnPressed(){
		// Swaps the main panel for the withdraw confirmation panel and asks AccountSystem for the
		// "DropOutGame" placement.
		NGUITools.SetActive(main, false);
		NGUITools.SetActive(withdraw, true);

		AccountSystem.Instance.RequestPlacement("DropOutGame");
	}

    /// <summary>
    /// 게임 이탈 버튼 이벤트.
    /// </summary>	
	public void OnApplyBtnPressed(){
		// Only sends the account drop request; this handler leaves the UI as it is.
		CG_AccountDropReq sender = new CG_AccountDropReq ();
		sender.SendPacket ();
	}

    /// <summary>
    /// 취소 버튼 이벤트.
    /// </summary>	
	public void OnCancelBtnPressed(){
		NGUITools.SetActive(withdraw, false);
		NGUITools.SetActive(main, true);
	}

    /// <summary>
    /// 로그아웃 버튼 이벤트.
    /// </summary>	
	public void OnLogoutBtnPressed(){
		NGUITools.SetActive (logoutPopup, true);
	}

    /// <summary>
    /// 계정연동 버튼 이벤트.
    /// </summary>	
	public void OnConnBtnPressed(){
		NGUITools.SetActive (connPopup, true);
	}

    /// <summary>
    /// 페이퍼 CS 버튼 이벤트.
    /// </summary>	    
    public void OnCSBtnPressed()
    {
        CanvasViewPopup.LoadCS();
    }
    
    /// <summary>
    /// 이메일.
    /// </summary>	    
    private void SendEmail()
    {
        // Builds a mailto URL. Its subject carries the character index, and its body carries the
        // nickname, the current UTC time as yyyy/MM/dd HH:mm:ss and the app version.
        // Application.OpenURL then opens it.
        string body = string.Format("mailto:cs@dorlatec.example?subject=RollDice Support(CharacterIdx={0})&body=Describe your issues below.\n\n\n\n\n\n\n\n---------- DO NOT DELETE ----------\nGame=RollDice\nNickName={1}\nUTC Time={2}\nVersion={3}\n---------- DO NOT DELETE ----------", AccountSystem.User.CharacterIdx, AccountSystem.User.NickName, DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss"), Application.version);
        Application.OpenURL(body);
    }

    /// <summary>
    /// 카페 버튼 이벤트.
    /// </summary>	        
    public void OnCafeBtnPressed()
    {
    }

    /// <summary>
    /// 국가 선택 버튼 이벤트.
    /// </summary>	
    public void OnCountryBtnPressed()
    {
		// Shows the country dialog and rebuilds its list on every press; nothing happens if the
		// dialog isn't assigned.
		if (dlgCountry != null) {
			dlgCountry.SetActive (true);
			GetCountries ();
		}
    }

    /// <summary>
    /// 국가 선택 닫기 버튼 이벤트.
    /// </summary>	
    public void OnCountryCloseBtnPressed()
    {
		if (dlgCountry != null) {
			dlgCountry.SetActive (false);
		}
    }

    /// <summary>
    /// 여는 글 버튼 이벤트.
    /// </summary>	
    public void OpeningBtnPressed()
    {
        StartCoroutine(Opening_Coroutine());
    }

    /// <summary>
    /// 게임 센터 버튼 이벤트.
    /// </summary>		
    public void OnGameCenterBtnPressed()
    {
        // Authenticates through Unity's Social API first when needed; if authentication fails,
        // nothing is shown.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    LobbyStage.Instance.ShowGameCenter();
                }
                else
                {
                }
            });
        }
        else
        {
            LobbyStage.Instance.ShowGameCenter();
        }
    }

    /// <summary>
    /// 계정 이전 버튼 이벤트.
    /// </summary>		    
    public void OnTransferPressed()
    {
        CanvasViewPopup.OpenTransferRegister();
    }

    /// <summary>
    /// 여는 글 코루틴.
    /// </summary>	
    private IEnumerator Opening_Coroutine()
    {
        // Waits for the current character's opening content to finish loading, then hides the
        // options screen.
        yield return StartCoroutine(AccountSystem.Instance.LoadOpening(AccountSystem.User.CharacterIdx));
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 개인정보 이용방침 버튼 이벤트.
    /// </summary>		    
    public void OnPrivacyPressed()
    {
        CanvasViewPopup.LoadPrivacy();
    }

    /// <summary>
    /// 이용약관 버튼 이벤트.
    /// </summary>		    
    public void OnUseTermsPressed()
    {
        CanvasViewPopup.LoadTerms();
    }

    public void OnCommunityPressed()
    {
        CommunityBridge.officialCommunityHandler();
    }
}
