/*
 * Keeps the player's account type and account name, restores them from PlayerPrefs in Init and
 * writes them back through the AccountType and AccountName setters. It also tracks an auth step
 * that becomes SocialAuthed after any successful login. Init uses the restored values to either
 * skip the login selection and start patching, or trigger a Google login press. Login signs in
 * through Unity's Social user, the Facebook SDK or a generated guest name, then reports through
 * the callback. SendServerAuth sends a transfer or validation packet built from
 * AccountSystem.User, and Logout resets everything to an empty guest.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

public class ClientAuthSystem : AppSingleton<ClientAuthSystem> {

    /// <summary>
    /// Key names for PlayerPrefs; the first two hold the last account type and name, read in Init
    /// and written by the property setters and Logout.
    /// </summary>
    public const string LastAccountType     = "LastAccountType";
    public const string LastAccountName     = "LastAccountName";
    public const string GuestId             = "GuestId";

    public NPLocale currentLocale;
    public NPLocale pcLocale;

    /// <summary>
    /// Not persisted: Init always restarts it at None, and only Init and Login raise it to
    /// SocialAuthed.
    /// </summary>
    private enAuthStep  _authStep;
    private string      _accountName;
    private ushort      _accountType;

    /// <summary>
    /// When TransferCode is non-empty, SendServerAuth sends a transfer request with these two
    /// values instead of a validation request, then clears both.
    /// </summary>
    public string       TransferCode    = string.Empty;
    public string       TransferPwd     = string.Empty;

    #region AppSingleton

    public override void Init (OnInitCompleted cb = null) {
        // With no saved keys the account is a Guest with an empty name, which IsLoggedIn rejects
        // on mobile.
        _accountType = (ushort)PlayerPrefs.GetInt(LastAccountType, (int)eAccountType.Guest);
        _accountName = PlayerPrefs.GetString(LastAccountName, string.Empty);
        _authStep = enAuthStep.None;

        // Off mobile IsLoggedIn is always true, so this branch always skips the login selection
        // there.
        if (IsLoggedIn()) {
            _authStep = enAuthStep.SocialAuthed;
            LoginStage.Instance.ShowLoginSelect(false);
            LoginStage.Instance.StartPatch();
        }
        else {
            // On mobile with no usable saved account, the Google login flow starts at once rather
            // than waiting for the player to choose.
            LoginStage.Instance.loginSelect.OnGoogleLoginPress();
        }
    }

    #endregion

    #region Property

    public enAuthStep AuthStep {
        get { return _authStep; }
        set { _authStep = value; }
    }

    /// <summary>
    /// The setter writes PlayerPrefs at once, so a name set during Login is what the next Init
    /// restores.
    /// </summary>
    public string AccountName {
        get { return _accountName; }
        set { 
            _accountName = value; 
            PlayerPrefs.SetString(LastAccountName, _accountName);
        }
    }

    /// <summary>
    /// The ushort widens to int for PlayerPrefs and Init casts it back.
    /// </summary>
    public ushort AccountType {
        get { return _accountType; }
        set { 
            _accountType = value; 
            PlayerPrefs.SetInt(LastAccountType, _accountType);
        }
    }

    #endregion

    #region Login - Logout

    /// <summary>
    /// Only the saved type and name are checked, not whether a social session is still valid. Any
    /// Google, Apple or Facebook type passes, but a Guest needs a non-empty name; after Logout the
    /// result on mobile is false.
    /// </summary>
    public bool IsLoggedIn() {

        if(GameDefine.IsMobilePlatform() == false)
        {
            // 에디터에서는 보호 없음
            return true;
        }

        if (AccountType == (ushort)eAccountType.Google) {
            return true;
        }
        else if (AccountType == (ushort)eAccountType.Apple) {
            return true;
        }
        else if (AccountType == (ushort)eAccountType.Facebook) {
            return true;
        }
        else if (AccountType == (ushort)eAccountType.Guest && string.IsNullOrEmpty(_accountName) == false) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// An unlisted system language falls back to "JP", and English maps to "GU".
    /// </summary>
    public string GetCountry() {
        switch (Application.systemLanguage) {
        case SystemLanguage.English:
            return "GU";
        case SystemLanguage.ChineseSimplified:
            return "CN";
        case SystemLanguage.ChineseTraditional:
            return "TW";
        case SystemLanguage.Indonesian:
            return "ID";
        case SystemLanguage.Japanese:
            return "JP";
        case SystemLanguage.Korean:
            return "KR";
        case SystemLanguage.French:
            return "FR";
        case SystemLanguage.German:
            return "DE";
        case SystemLanguage.Spanish:
            return "ES";
        case SystemLanguage.Russian:
            return "RU";
        case SystemLanguage.Vietnamese:
            return "VN";
        case SystemLanguage.Thai:
            return "TH";
        }
        return "JP";
    }

    /// <summary>
    /// An accountType matching none of the four branches does nothing and never calls the callback.
    /// </summary>
    public void Login(ushort accountType, OnLoginCompleted callback) {
        if (accountType == (ushort)eAccountType.Google) {
            // If the Social user is already authenticated, Authenticate is skipped and success is
            // reported synchronously. Otherwise the callback fires later from the Authenticate
            // result.
            if (Social.localUser.authenticated == false) {
                Social.localUser.Authenticate(delegate( bool result ) {
                    if (result) {
                        AccountType = (ushort)eAccountType.Google;
                        AccountName = string.Format("VSG_{0}", Social.localUser.id);
                        _authStep = enAuthStep.SocialAuthed;

                        if (callback != null) {
                            callback(true);
                        }
                    }
                    else {
                        if (callback != null) {
                            callback(false);
                        }
                    }

                });
            }
            else {
                AccountType = (ushort)eAccountType.Google;
                AccountName = string.Format("VSG_{0}", Social.localUser.id);
                _authStep = enAuthStep.SocialAuthed;

                if (callback != null) {
                    callback(true);
                }

            }
        }
        else if (accountType == (ushort)eAccountType.Apple) {
            // Uses the same Social.localUser and "VSG_" name format as the Google branch; only the
            // stored type differs.
            if (Social.localUser.authenticated == false) {
                Social.localUser.Authenticate(delegate( bool result ) {
                    if (result) {
                        AccountType = (ushort)eAccountType.Apple;
                        AccountName = string.Format("VSG_{0}", Social.localUser.id);
                        _authStep = enAuthStep.SocialAuthed;

                        if (callback != null) {
                            callback(true);
                        }
                    }
                    else {
                        if (callback != null) {
                            callback(false);
                        }
                    }

                });
            }
            else {
                AccountType = (ushort)eAccountType.Apple;
                AccountName = string.Format("VSG_{0}", Social.localUser.id);
                _authStep = enAuthStep.SocialAuthed;

                if (callback != null) {
                    callback(true);
                }
            }
        }
        else if (accountType == (ushort)eAccountType.Facebook) {
            List<string> permissions = new List<string>() {"public_profile", "email", "user_friends"};

            FB.LogInWithReadPermissions(permissions, delegate( ILoginResult result ) {

                // Success is judged by FB.IsLoggedIn after the login call, so a cancelled or
                // failed login reports false.
                if (FB.IsLoggedIn) {
                    // The token is captured here because its UserId builds the account name
                    // "VSG_FB" plus that id once the graph call returns.
                    AccessToken currentToken = AccessToken.CurrentAccessToken;

                    FB.API("me/?fields=name,email,location,currency" , HttpMethod.GET
                    , delegate( IGraphResult result2 ) {
                        // A graph request error reports false, leaving the stored type and name
                        // unchanged even though the Facebook login itself succeeded.
                        if (result2.Error != null) {
                            if (callback != null) {
                                callback(false);
                            }
                        }
                        else {
                            var dictionary = result2.ResultDictionary;

                            // 닉네임
                            string name = string.Empty;
                            if (dictionary.ContainsKey("name")) {
                                name = dictionary["name"].ToString();
                            }

                            string location = string.Empty;
                            if (dictionary.ContainsKey("location")) {
                                location = dictionary["location"].ToString(); 
                            }

                            // State changes only after both the login and the graph request
                            // succeed.
                            AccountType = (ushort)eAccountType.Facebook;
                            AccountName = string.Format("VSG_FB{0}", currentToken.UserId);
                            _authStep = enAuthStep.SocialAuthed;

                            if (callback != null) {
                                callback(true);
                            }

                        }
                    }, null);

                }
                else {
                    if (callback != null) {
                        callback(false);
                    }

                }
            });
        }
        else if (accountType == (ushort)eAccountType.Guest) {
            AccountType = (ushort)eAccountType.Guest;

            // Seconds since the Unix epoch. Convert.ToInt32 rounds the value, and {1:X} writes it
            // in hex, so 1,700,000,000 becomes "6553F100".
            double timestamp = (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
            // The device id is cut to 36 characters and joined to the hex time with "_". Each
            // guest login therefore creates a different name even on the same device.
            if (SystemInfo.deviceUniqueIdentifier.Length > 36) {
                AccountName = string.Format("{0}_{1:X}", SystemInfo.deviceUniqueIdentifier.Substring(0, 36), System.Convert.ToInt32(timestamp));
            }
            else {
                AccountName = string.Format("{0}_{1:X}", SystemInfo.deviceUniqueIdentifier, System.Convert.ToInt32(timestamp));
            }

            Debug.Log("AccountName created");
            _authStep = enAuthStep.SocialAuthed;

            if (callback != null) {
                callback(true);
            }
        }
    }

    /// <summary>
    /// Fields and PlayerPrefs are reset directly, bypassing the setters. Only Facebook gets an SDK
    /// logout; a Google or Apple Social session stays authenticated.
    /// </summary>
    public void Logout() {
        _authStep = enAuthStep.None;

        if (_accountType == (ushort)eAccountType.Facebook) {
            FB.LogOut();
        }

        PlayerPrefs.SetInt(LastAccountType, (int)eAccountType.Guest);
        PlayerPrefs.SetString(LastAccountName, string.Empty);

        _accountType = (ushort)eAccountType.Guest;
        _accountName = string.Empty;
    }

    #endregion

    /// <summary> 회원 탈퇴 </summary>
    public void UnRegister() {

    }

    #region Notice - Banner

    public void ShowNotice() {
    }

    /// <summary> 배너를 표시한다. nx만 </summary>
    public void ShowBanner() {
        
    }

    #endregion

    /// <summary>
    /// Name and type come from AccountSystem.User, not from this class's AccountName and
    /// AccountType.
    /// </summary>
    public void SendServerAuth() 
    {
        if (string.IsNullOrEmpty(this.TransferCode) == false)
        {
            CA_TransferAuthReq packet = new CA_TransferAuthReq();
            packet.szAccountName    = AccountSystem.User.AccountName;
            packet.szGenCode        = this.TransferCode;
            packet.szPassword       = this.TransferPwd;
            packet.accountType      = AccountSystem.User.AccountType;
            packet.SendAuthPacket();

            // Clearing the code makes the next call fall back to the validation request.
            this.TransferCode = string.Empty;
            this.TransferPwd = string.Empty;
        }
        else
        {
            CA_ValidateAuthReq packet = new CA_ValidateAuthReq();
            packet.szAccountName = AccountSystem.User.AccountName;
            packet.accountType   = AccountSystem.User.AccountType;
            packet.SendAuthPacket();
        }

        Debug.LogFormat("SendServerAuth AccountType {0}", AccountSystem.User.AccountType);
    }

    public void SendServerAuthSecond() {
        // 별도의 인증픽이 없음
    }

}
