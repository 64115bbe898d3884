/*
 * Drives the nickname dialog for both first character creation and renaming. OnClickNickChange
 * cleans and length-checks the typed name. In the build-index-1 scene it sends a create-character
 * request directly; elsewhere it opens a confirm panel showing the price, and the confirm button
 * sends a change-nickname request. Responses arrive through OnPacket, which Start registers with
 * NetworkSystem, and are routed to the create or change handler. mbSendPacket ties these steps
 * together: each send sets it, OnPacket drops responses while it is clear, it blocks the back key
 * during a request, and failure paths clear it.
 */
using UnityEngine;
using DG.Tweening;
using System.Text.RegularExpressions;

public class NickController : MonoBehaviour, UIPacketControl {

	public UIInput inputNickName;
	public UILabel lbNickName;
	public UILabel lbWarnTitle;
	public UILabel lbWarnDesc;

	// 변경 비용
	public UILabel lbPrice;

	public UITweener twWarn;

	public GameObject objDesc;
	public GameObject objWarn;
	public GameObject objConfirm;

	public TweenPosition twDlgPos;
	public TweenPosition twBg;

	public UIButton btnApply;

	public UILabel nickLabel;
	public GameObject dlgNickObj;
	public GameObject conNickObj;
	public GameObject failedObj;
	public GameObject processing;

	/// <summary>
	/// True from the moment a request is sent until a failure response clears it; a successful
	/// create response leaves it set, because the object is then destroyed or shows the processing
	/// panel.
	/// </summary>
	bool mbSendPacket = false;
	/// <summary>
	/// Sent as lordCardId in the create request; stays 0 unless SetUserLoadCard ran first.
	/// </summary>
	int mLordId = 0;

	// 연계 연출을 위한 함수 추가
	GameObject objLordSelect;

	/// <summary>
	/// Tracks whether the window is raised for typing, so the move-up and move-back tweens each
	/// start only once per edit.
	/// </summary>
	private bool mMovedWindow;

	//S2850 - 닉네임 금지 이모티콘 조정
	private readonly Regex regEx = new Regex(@"\uD83C[\uDC00-\uDFFF]|\uD83D[\uDC00-\uDFFF]|\uD83E[\uDC00-\uDFFF]|\uDBB9[\uDC00-\uDFFF]|\uDBB8[\uDC00-\uDFFF]|\uDBBA[\uDC00-\uDFFF]|\u200D");
	//S2195 - 캐릭터명에 (‘ ", ={{NICKNAME}}, `, /, ?, @, ;, !, &, .ㅗ)를 기입 했을 때 정상적으로 생성 되는 이슈
	private readonly Regex regEx2 = new Regex(@"&quot;|['\"",~`!@&?%\.*;:#/\+=\-]");

	void Start() 
	{
		// Seeds the input label with the current nickname.
		lbNickName.text = AccountSystem.User.NickName;

		// Registers for OnPacket callbacks; OnDestroy removes the registration.
		AppSingleton<NetworkSystem>.Instance.AddPacketControl(this);
		mMovedWindow = false;
	}

	void OnDestroy() 
	{
		// Unregisters only when the NetworkSystem singleton reports itself awake.
		if(AppSingleton<NetworkSystem>.IsAwake) 
			AppSingleton<NetworkSystem>.Instance.RemovePacketControl(this);
	}

	void Update() 
	{
		 // The back key is ignored while a request is pending, so the dialog cannot close before
		 // its response arrives.
		 if(mbSendPacket == true)
			 return;

		if(GameDefine.IsMobilePlatform()) 
		{
			// The back key closes the dialog only in scene build index 1 on Android, reopening the
			// popup given to SetUserLoadCard if there is one.
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1) {
				if(Application.platform == RuntimePlatform.Android) {
					if(Input.GetKeyDown(KeyCode.Escape) == true) 
					{
						if(objLordSelect != null) 
							objLordSelect.SetActive(true);

						gameObject.SetActive(false);
					}
				}
			}	
		}
	}

	/// <summary>
	/// Call before a create request is sent: objPopup is the popup restored by the back key and
	/// lordId goes into the request.
	/// </summary>
	public void SetUserLoadCard(GameObject objPopup, int lordId)
	{
		objLordSelect = objPopup;
		mLordId = lordId;
	}

	public void OnPacket(SCPacket pkt) {

		// Drops responses when no request from this dialog is pending.
		if(mbSendPacket == false) 
			return;

		switch((GCProtocol)pkt.proto) 
		{
			case GCProtocol.GC_CREATE_CHARACTER_RES:		OnCreateCharacterRes(pkt);		break;
			case GCProtocol.GC_CHANGE_NICKNAME_RES:			OnChangeNicknameRes(pkt);		break;
		}
	}

	void OnCreateCharacterRes(SCPacket pkt) {

		GC_CreateCharacterRes resPacket = (GC_CreateCharacterRes)pkt;

		// 1 is the only success code; in scene 1 the processing panel is shown and mbSendPacket
		// stays set, so no second request can be sent.
		if(resPacket.nGReturnCode == 1) 
		{
			AppSingleton<AccountSystem>.Instance.TrackNewUserFunnel("07_use_nick", true);

			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 1) {
				Destroy(gameObject);	
			}
			else {
				processing.SetActive(true);
			}
		}
		else 
		{
			mbSendPacket = false;

			NGUITools.SetActive(dlgNickObj, false);
			NGUITools.SetActive(conNickObj, false);
			NGUITools.SetActive(failedObj, true);

			// Failure codes are reduced modulo 13000 to pick localization keys; for example 13007
			// yields oui_nickname_warn_title7 and oui_nickname_warn_desc7.
			int nRetCode = resPacket.nGReturnCode % 13000;
			lbWarnTitle.text = Localization.Get("oui_nickname_warn_title" + nRetCode);
			lbWarnDesc.text = Localization.Get("oui_nickname_warn_desc" + nRetCode);

			// 0826 레블에서 입력시도했으나 중복된 이름입니다 라는 팝업에 중복된 이름은 삭제해주세요 표시됨
			// 팝업 표시되는 부분 가리면서 표시
			twWarn.ResetToBeginning();
			twWarn.PlayForward();
		}
	}

	void OnChangeNicknameRes(SCPacket pkt) 
	{
		GC_ChangeNicknameRes resPacket = (GC_ChangeNicknameRes)pkt;

		if(resPacket.nGReturnCode == 1) 
		{
			// Stores the label text, which OnClickNickChange cleaned and range-checked before the
			// request went out.
			AccountSystem.User.NickName = lbNickName.text;

			if(LobbyStage.Instance != null)
				LobbyStage.Instance.mainController.OnSuccessToChangeNick();
			Destroy(this.gameObject);
		}
		else if(resPacket.nGReturnCode == 11008) 
		{
			// Return code 11008 gets its own cash warning instead of the modulo-13000 key lookup
			// used for other failures.
			AppSingleton<AccountSystem>.Instance.RequestPlacement("NotEnoughGold");

			ShowWarnDlg(Localization.Get("oui_nickname_warn_title_cash"), Localization.Get("oui_nickname_warn_desc_cash"));
		}
		else 
		{
			int nRetCode = (int)resPacket.nGReturnCode % 13000;

			ShowWarnDlg(Localization.Get("oui_nickname_warn_title" + nRetCode), Localization.Get("oui_nickname_warn_desc" + nRetCode));
		}
	}

	void ShowWarnDlg(string strTitle, string strDesc)
	{
		// Clearing the flag re-enables sending and the back key; the input and confirm panels give
		// way to the failure panel, and the warning tween restarts from its start.
		mbSendPacket = false;

		NGUITools.SetActive(dlgNickObj, false);
		NGUITools.SetActive(conNickObj, false);
		NGUITools.SetActive(failedObj, true);
		
		lbWarnTitle.text = strTitle;
		lbWarnDesc.text = strDesc;

		// 0826 레블에서 입력시도했으나 중복된 이름입니다 라는 팝업에 중복된 이름은 삭제해주세요 표시됨
		// 팝업 표시되는 부분 가리면서 표시
		twWarn.ResetToBeginning();
		twWarn.PlayForward();
	}

	public void OnInputChanged() 
	{
		// Raises the window to y 200 over 0.5 seconds the first time the field changes while
		// focused; OnInputSubmitted moves it back to 0.
		if(mMovedWindow == false && inputNickName.isSelected) 
		{
			mMovedWindow = true;
			transform.DOLocalMoveY(200f, 0.5f, false);
		}
	}

	public void OnInputSubmitted() 
	{
		if(mMovedWindow == true) 
		{
			mMovedWindow = false;
			transform.DOLocalMoveY(0f, 0.5f, false);
		}
	}

	public void OnClickNickChange()
	{
		// Trims, removes every match of both regexes (the second strips the listed punctuation and
		// the literal &quot;), and writes the result back to the label, so later checks and
		// requests use the cleaned name.
		string szNickname = lbNickName.text.Trim();
		
		//S2850 - 닉네임 금지 이모티콘 조정
		szNickname = regEx.Replace( szNickname, string.Empty );
		//S2195 - 캐릭터명에 (‘ ", ={{NICKNAME}}, `, /, ?, @, ;, !, &, .ㅗ)를 기입 했을 때 정상적으로 생성 되는 이슈
		szNickname = regEx2.Replace( szNickname, string.Empty );

		lbNickName.text = szNickname;

		// Checked after stripping, so a name made only of removed characters, such as "!!", also
		// gets the empty-name warning.
		if(string.IsNullOrEmpty(szNickname) == true) 
		{
			ShowWarnDlg(Localization.Get("oui_nickname_warn_title8"), Localization.Get("oui_nickname_warn_desc8"));
			return;
		}


		// 커스텀 폰트 한글 글자수
		if(Util.IsAlphaNumericString(szNickname) == true) 
		{
			// Names Util.IsAlphaNumericString accepts may be 2 to 14 characters; all others 2 to
			// 7. A 10-character name passes only on the first branch.
			if(szNickname.Length > 14) 
			{
				ShowWarnDlg(Localization.Get("oui_nickname_warn_title7"), Localization.Get("oui_nickname_warn_desc7"));
				return;
			}
			else if(szNickname.Length < 2) 
			{
				ShowWarnDlg(Localization.Get("oui_nickname_warn_title6"), Localization.Get("oui_nickname_warn_desc6"));
				return;
			}
		}
		else 
		{
			if(szNickname.Length > 7) 
			{
				ShowWarnDlg(Localization.Get("oui_nickname_warn_title7"), Localization.Get("oui_nickname_warn_desc7"));
				return;
			}
			else if(szNickname.Length < 2) 
			{
				ShowWarnDlg(Localization.Get("oui_nickname_warn_title6"), Localization.Get("oui_nickname_warn_desc6"));
				return;
			}
		}

		// Build index 1 sends the create request at once; any other scene first shows the confirm
		// panel, and OnConfirmBtnPressed sends the request.
		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1) 
		{
			CG_CreateCharacterReq kNetAction = new CG_CreateCharacterReq();
			kNetAction.szNickname = lbNickName.text;
			kNetAction.lordCardId = mLordId;
			kNetAction.osType = GetOsType();
			kNetAction.prevCharIdx = AccountSystem.User.PrevCharacterIdx;
			kNetAction.country = AppSingleton<ClientAuthSystem>.Instance.GetCountry();
			kNetAction.SendPacket();

			mbSendPacket = true;
		}
		else 
		{
			NGUITools.SetActive(dlgNickObj, false);
			NGUITools.SetActive(failedObj, false);

			NGUITools.SetActive(conNickObj, true);

			nickLabel.text = lbNickName.text;

			// The price label keeps its old text when item 41000100 is not in ShopItemTable.
			ShopItemInfo changeNickInfo = ShopItemTable.GetItem(41000100);
			if (changeNickInfo != null)
				lbPrice.text = string.Format("{0}", changeNickInfo.price);
		}
	}

	/// <summary>
	/// Maps the running platform to the request's osType: Android 1, iPhone player 2, anything else
	/// 0.
	/// </summary>
	byte GetOsType() {
		if(Application.platform == RuntimePlatform.Android) {
			return 1;
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			return 2;
		}

		return 0;
	}

	public void OnConfirmBtnPressed() 
	{
		// 변환 패킷 보내고.
		if(mbSendPacket == true)
			return;

		// Sends the cleaned label text; the guard above ignores further presses until a failure
		// response clears the flag.
		CG_ChangeNicknameReq kNetAction = new CG_ChangeNicknameReq();
		kNetAction.szNickname = lbNickName.text;
		kNetAction.SendPacket();

		mbSendPacket = true;
	}

	public void OnCancelBtnPressed() 
	{
		NGUITools.SetActive(conNickObj, false);
		NGUITools.SetActive(failedObj, false);

		// Returns from the confirm or failure panel to the input dialog without sending anything.
		NGUITools.SetActive(dlgNickObj, true);
	}

	public void OnCloseBtnPressed() 
	{
		// Only deactivates the object, so its packet registration stays until the object is
		// destroyed.
		NGUITools.SetActive(this.gameObject, false);
	}
}
