/*
 * Lets the player pick a nickname, either to create a character or to rename an existing one,
 * using three panels (goNormal, goConfirm, goErr) of which only one is shown at a time. OpenCreate
 * and Open reset the view through ReloadInfo and then open the popup. OnOkPressed cleans and
 * length-checks the input. In the scene with build index 1 it sends a create request at once;
 * elsewhere it shows the confirm panel with a price, and OnConfirmPressed sends the rename
 * request. _sendPacket ties these together: set after each send, cleared by ShowError, and checked
 * by Update, OnConfirmPressed and OnPacket.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class NickPopup : BasePopup<NickPopup> {

    [Header("[ NickName ]")]
    public GameObject goNormal;
    public GameObject goConfirm;
    public GameObject goErr;

    [Header("Normal")]
    public InputField inputName;
    public Text placeHolder;
    public Text buttonName;   // 처음:게임시작, 변경:변경

    [Header("Confirm")]
    public Text confirmName;
    public Text price;

    [Header("Err")]
    public Text errTitle;
    public Text errDesc;

    /// <summary>
    /// Card id given by OpenCreate and sent with the create request; Open stores -1 because the
    /// rename path never sends it.
    /// </summary>
    private int _lordCardId;
    /// <summary>
    /// True from sending a request until an error is shown. While true, Escape is ignored and
    /// OnConfirmPressed will not send again. While false, OnPacket drops every reply.
    /// </summary>
    private bool _sendPacket;


    #region MonoBehaviour

    private readonly Regex regEx = new Regex(@"\ud83c[\udc00-\udfff]|\ud83d[\udc00-\udfff]|\ud83e[\udc00-\udfff]|\udbb9[\udc00-\udfff]|\udbb8[\udc00-\udfff]|\udbba[\udc00-\udfff]|\u200d");
    /// <summary>
    /// Removes the literal "&amp;quot;" and every single punctuation character in the bracket set,
    /// so "a.b-c" becomes "abc".
    /// </summary>
    private readonly Regex regEx2 = new Regex (@"&quot;|['"",~`!@&?%\.*\;:#\/\+\=\-]");

    #endregion

    #region Delegate

    public static void OpenCreate(int lordCardId, OnPopupClose close) {
        // With no popup instance nothing happens, so close is never called in that case.
        if (_popup != null) {
            _popup.ReloadInfo(true, lordCardId);
            _popup.OpenPopup(close, null);
        }
    }

    public static void Open(OnPopupClose close) {
        if (_popup != null) {
            _popup.ReloadInfo(false, -1);
            _popup.OpenPopup(close, null);
        }
    }

    public static void ProcessPacket(SCPacket pkt) {
        // Forwards only while the popup is open; OnPacket then also drops replies unless a request
        // is pending.
        if (IsOpen) {
            _popup.OnPacket(pkt);
        }
    }

    #endregion

    #region Normal

    /// <summary>
    /// Clears the input and any pending flag. In rename mode the current nickname appears only as
    /// placeholder text, so the field itself starts empty.
    /// </summary>
    private void ReloadInfo(bool bCreate, int lordCardId) {
        _sendPacket = false;
        _lordCardId = lordCardId;
        inputName.text = string.Empty;

        if (bCreate) {
            buttonName.text = Localization.Get("oui_nickname_first_btn", true);
            placeHolder.text = string.Empty;
        } else {
            buttonName.text = Localization.Get("oui_nickname_change_btn", true);
            placeHolder.text = AccountSystem.User.NickName;
        }

        goNormal.SetActive(true);
        goConfirm.SetActive(false);
        goErr.SetActive(false);
    }

    private void Update() {
        if (_sendPacket) {
            return;
        }

        // The Android back key closes the popup only when no request is waiting for a reply.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
            ClosePopup();
        }
    }

    /// <summary> Os 타입 변환 </summary>
    private byte GetOsType() {
        // Android gives 1, iPhone gives 2, and any other platform gives 0; the result fills osType
        // in the create request.
        if (Application.platform == RuntimePlatform.Android) {
            return 1;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            return 2;
        }

        return 0;
    }

    private void ShowError(string strTitle, string strDesc) {
        // Clearing the flag lets the player submit again after a rejected reply or a failed local
        // check.
        _sendPacket = false;
        goNormal.SetActive(false);
        goConfirm.SetActive(false);
        goErr.SetActive(true);
        errTitle.text = strTitle;
        errDesc.text = strDesc;
    }

    #endregion

    #region Packet

    public void OnPacket(SCPacket pkt) {
        if (_sendPacket == false) {
            return;
        }

        switch ((GCProtocol)pkt.proto) {
        case GCProtocol.GC_CREATE_CHARACTER_RES :
            OnCreateCharacterRes(pkt);
            break;

        case GCProtocol.GC_CREATE_CHARACTER_INFO_RES:
            OnCreateCharacterInfoRes(pkt);
            break;

        case GCProtocol.GC_CHANGE_NICKNAME_RES :
            OnChangeNicknameRes(pkt);
            break;
        }
    }

    private void OnCreateCharacterRes(SCPacket pkt) {
        GC_CreateCharacterRes res = pkt as GC_CreateCharacterRes;
        // Return code 1 means success; the tracked nickname is read from inputName, which
        // OnOkPressed already replaced with the cleaned name.
        if (res.nGReturnCode == 1) {
            AppSingleton<AccountSystem>.Instance.TrackNewUserFunnel("07_use_nick", true);
            Dictionary<string, string> eventData = new Dictionary<string, string>();
            eventData.Add("uid",         AccountSystem.User.CharacterIdx.ToString());
            eventData.Add("nickname",    inputName.text);
            AppsFlyer.trackRichEvent("Register", eventData);

			ClosePopup();
			if (_uiCam != null) {
				_uiCam.enabled = false;
			}
        }
        else {
            _sendPacket = false;
            // The text keys are picked by the code's remainder, e.g. 13007 % 13000 = 7 selects
            // oui_nickname_warn_title7 and oui_nickname_warn_desc7.
            int errIdx = res.nGReturnCode % 13000;
            ShowError(Localization.Get("oui_nickname_warn_title" + errIdx, true), Localization.Get("oui_nickname_warn_desc" + errIdx, true));
        }
    }

    /// <summary>
    /// Reports the Register event with the index and name carried in the reply, not with the typed
    /// input.
    /// </summary>
    void OnCreateCharacterInfoRes (SCPacket pkt) {
        GC_CreateCharacterInfoRes res = pkt as GC_CreateCharacterInfoRes;
        Dictionary<string, string> eventData = new Dictionary<string, string>();
        eventData.Add("uid",         res.characterIdx.ToString());
        eventData.Add("nickname",    res.characterName);
        AppsFlyer.trackRichEvent("Register", eventData);
    }

    private void OnChangeNicknameRes(SCPacket pkt) {
        GC_ChangeNicknameRes res = pkt as GC_ChangeNicknameRes;
        // On success the local nickname takes the cleaned text from inputName, so it matches what
        // was sent.
        if (res.nGReturnCode == 1) {
            // 닉네임 변경에 성공했다.
            AccountSystem.User.NickName = inputName.text;

            if (LobbyStage.Instance != null) {
                LobbyStage.Instance.mainController.OnSuccessToChangeNick();
            }

            ClosePopup();
        }
        else if (res.nGReturnCode == 11008) {
            // 잼이 부족합니다.
            AppSingleton<AccountSystem>.Instance.RequestPlacement("NotEnoughGold");
            // ShowError also clears the pending flag, so the player can retry from the error
            // panel.
            ShowError(Localization.Get("oui_nickname_warn_title_cash", true), Localization.Get("oui_nickname_warn_desc_cash", true));
        }
        else {
            // 닉네임 변경 실패 메세지 출력
            int errIdx = res.nGReturnCode % 13000;
            ShowError(Localization.Get("oui_nickname_warn_title" + errIdx, true), Localization.Get("oui_nickname_warn_desc" + errIdx, true));
        }
    }

    #endregion

    #region GUI Methods

    public void OnOkPressed() {
        // Trim runs first, then both regex removals. The result is written back because the
        // confirm label and both requests read inputName.text.
        string strName = inputName.text.Trim();
        strName = regEx.Replace(strName, string.Empty);
        strName = regEx2.Replace(strName, string.Empty);
        inputName.text = strName;

        
        if (string.IsNullOrEmpty(strName)) {
            // 빈칸
            ShowError(Localization.Get("oui_nickname_warn_title8", true), Localization.Get("oui_nickname_warn_desc8", true));
            return;
        }


        // 한글 7자 / 영문 14자
        if (Util.IsAlphaNumericString(strName)) {
            // Names accepted by Util.IsAlphaNumericString may have 2 to 14 characters, so a
            // 10-character name passes here.
            if (strName.Length > 14) {
                // 너무 긴 닉네임
                ShowError(Localization.Get("oui_nickname_warn_title7", true), Localization.Get("oui_nickname_warn_desc7", true));
                return;
            }
            else if (strName.Length < 2) {
                // 너무 짧은 닉네임
                ShowError(Localization.Get("oui_nickname_warn_title6", true), Localization.Get("oui_nickname_warn_desc6", true));
                return;
            }
        }
        else {
            // Any name the check rejects is limited to 2 to 7 characters; too long gives message 7
            // and too short gives message 6.
            if (strName.Length > 7) {
                // 너무 긴 닉네임
                ShowError(Localization.Get("oui_nickname_warn_title7", true), Localization.Get("oui_nickname_warn_desc7", true));
                return;
            }
            else if (strName.Length < 2) {
                // 너무 짧은 닉네임
                ShowError(Localization.Get("oui_nickname_warn_title6", true), Localization.Get("oui_nickname_warn_desc6", true));
                return;
            }
        }

        // 캐릭터 생성은 게임인트로씬에서는 닉네임 팝업에서 생성
        if (SceneManager.GetActiveScene().buildIndex == 1) {
            // 캐릭터 생성 요청을 보낸다.
            CG_CreateCharacterReq packet = new CG_CreateCharacterReq();
            // In this scene no confirm panel or price is shown. The request goes out immediately,
            // and _sendPacket then lets OnPacket accept the reply.
            packet.szNickname       = inputName.text;
            packet.lordCardId       = _lordCardId;                       // 대표 카드
            packet.osType           = GetOsType();
            packet.prevCharIdx      = AccountSystem.User.PrevCharacterIdx;
            packet.country          = AppSingleton<ClientAuthSystem>.Instance.GetCountry();
            packet.SendPacket();
            _sendPacket = true;
        }
        else {
            goNormal.SetActive(false);
            goConfirm.SetActive(true);
            goErr.SetActive(false);

            confirmName.text = inputName.text;

            // The price comes from shop item 41000100; if the table has no such item, price keeps
            // whatever text it had.
            ShopItemInfo shopItem = ShopItemTable.GetItem(41000100);
            if (shopItem != null) {
                price.text = string.Format("{0}", shopItem.price);
            }
        }

        
    }

    /// <summary>
    /// Sends the name left in inputName by OnOkPressed; the confirm panel does not edit it.
    /// </summary>
    public void OnConfirmPressed() {
        // 리스폰이 올떄까지 중복 패킷이 오지 않게 한다.
        if (_sendPacket) { 
            return;
        }

        // 닉네임 변경 요청을 보낸다.
        CG_ChangeNicknameReq packet = new CG_ChangeNicknameReq();
        packet.szNickname = inputName.text;
        packet.SendPacket();
        
        _sendPacket = true;
    }

    /// <summary>
    /// Returns to the input panel without clearing the typed name or the pending flag.
    /// </summary>
    public void OnCancelPressed() {
        goNormal.SetActive(true);
        goConfirm.SetActive(false);
        goErr.SetActive(false);
    }

    #endregion

}
