/*
 * Each button hides the login choices and asks ClientAuthSystem to log in with one account type;
 * success starts the patch on LoginStage. When Facebook or guest login fails, the choices are
 * shown again. When Google or Apple login fails, a guest login is tried instead, and that attempt
 * shows the choices again if it also fails. OnEnable always shows the Android panel and hides the
 * iOS one.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class LoginSelect : MonoBehaviour {

    public GameObject   goiOS;
    public GameObject   goAndroid;

    #region MonoBehaviour

    void OnEnable() {
        goiOS.SetActive(false);
        goAndroid.SetActive(true);
    }

    #endregion

    #region GUI Methods

    public void OnFBLoginPress() {
        // Hiding first keeps the buttons out of reach until the callback either starts the patch
        // or shows them again.
        LoginStage.Instance.ShowLoginSelect(false);

        AppSingleton<ClientAuthSystem>.Instance.Login((ushort)eAccountType.Facebook, delegate( bool result ) {
            if (result) {
                LoginStage.Instance.StartPatch();
            }
            else {
                LoginStage.Instance.ShowLoginSelect(true);
            }
        });
    }

    public void OnGoogleLoginPress() {
        LoginStage.Instance.ShowLoginSelect(false);

        AppSingleton<ClientAuthSystem>.Instance.Login((ushort)eAccountType.Google, delegate( bool result ) {
            if (result) {
                LoginStage.Instance.StartPatch();
            }
            else {
                // The user sees the choices again only if this guest attempt fails too.
                OnGuestLoginPressed();
            }
        });
    }

    public void OnAppleLoginPressed() {
        LoginStage.Instance.ShowLoginSelect(false);

        AppSingleton<ClientAuthSystem>.Instance.Login((byte)eAccountType.Apple, delegate( bool result ) {
            if (result) {
                LoginStage.Instance.StartPatch();
            }
            else {
                OnGuestLoginPressed();
            }
        });
    }

    public void OnTwitterLoginPressed() { 
        
    }

    public void OnGuestLoginPressed() {
        LoginStage.Instance.ShowLoginSelect(false);

        AppSingleton<ClientAuthSystem>.Instance.Login((ushort)eAccountType.Guest, delegate( bool result ) {
            if (result) {
                LoginStage.Instance.StartPatch();
            }
            else {
                LoginStage.Instance.ShowLoginSelect(true);
            }
        });
    }

    #endregion

}
