/*
 * Shows the terms frame only when the default locale is Japanese and no agreement is stored.
 * Otherwise the callback runs immediately, and any existing instance is destroyed first. When the
 * frame is shown, the callback is kept until OnClosePressed stores the agreement, runs it and
 * destroys the object, so later Open calls skip the frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseTermsPopup : Singleton<UseTermsPopup> {

    [Header("[ WebView ]")]
    public GameObject   goFrame;
    public Text         title;

    private OnPopupClose _callback;

    #region Open - Close

    public static void Open(OnPopupClose callback) {

        if (MainConfig.DEFAULT_LOCALE != (int)SystemLanguage.Japanese) {
            // 일본에서만 진행 됩니다.
            if (_instance != null) {
                Destroy(_instance.gameObject);
            }
            callback();
            return;
        }

        // Any positive stored value counts as agreed; OnClosePressed writes 1.
        int _agree = PlayerPrefs.GetInt("ROLLDICE_AGREE_TERMS", 0);
        if (_agree > 0) {
            // 동의했다. 넘어가자.
            if (_instance != null) {
                Destroy(_instance.gameObject);
            }
            callback();
            return;
        }
        
        if (_instance != null) {
            _instance.LoadWebView(callback);
        }
        else {
            // Without an instance there is no frame to show, so the flow continues as if already
            // agreed.
            callback();
        }
    }

    /// <summary>
    /// Unity objects compare equal to null once destroyed, so this turns true after the deferred
    /// Destroy in Open or OnClosePressed completes.
    /// </summary>
    public static bool IsClosed {
        get {
            if (_instance == null) {
                return true;
            }
            return false;
        }
    }

    protected override void OnInit() {
        base.OnInit ();
    }

    protected override void OnClose() {
        
    }

    private void LoadWebView(OnPopupClose callback) {
        goFrame.SetActive(true);

        _callback = callback;
    }

    #endregion

    #region GUI Methods

    public void OnClosePressed() {
        goFrame.SetActive(false);

        // The flag is saved before the callback runs, so an Open call made from inside the
        // callback already skips the frame.
        PlayerPrefs.SetInt("ROLLDICE_AGREE_TERMS", 1);
        if (_callback != null) {
            _callback();
        }

        Destroy(gameObject);
    }

    #endregion

}
