/*
 * Runs the splash screen and then gates entry to the title scene on an Android permission. Start
 * clears the notification badge, localizes the permission panel, and checks the permission. The
 * splash then fades in and out. If a request is still needed, the panel is shown; otherwise the
 * title scene loads. Agreeing registers callbacks and requests the permission after a short delay.
 * Success loads the title scene, and denial re-shows the panel if the request is still needed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SplashStage : MonoBehaviour
{
    public Image		splash;
	public AndroidPermission permission;
	public GameObject	permissionObj;
	public Text			permissionStorageTitle;
	public Text			permissionStorageDesc;
	public Text			permissionAgree;

	private void Start()
	{
		AndroidLocalNotification.ClearBadge();
		permissionStorageTitle.text = Localization.Get("oui_permission_storage_title");
		permissionStorageDesc.text = Localization.Get("oui_permission_storage_desc");
		permissionAgree.text = Localization.Get("oui_terms_agree");

		permission.CheckPermission();
		StartCoroutine(RunStart());
	}

	System.Collections.IEnumerator RunStart()
    {
        splash.DOFade(1f, 1f);

        // The 1-second fade-in plus 0.5 seconds of hold before the fade-out starts.
        yield return new WaitForSeconds(1.5f);

		splash.DOFade(0f, 1f);

		yield return new WaitForSeconds(1f);

		if (permission.HasRequest)
		{
			permissionObj.SetActive(true);
		}
		else
		{
			SceneManager.LoadScene("title");
		}
    }

	public void AgreePermission()
	{
		permissionObj.SetActive(false);
		// Callbacks are registered before the delayed request, so whichever result comes back is
		// routed here.
		permission.SetCallbackAction(CompletePermission, DenyPermission);
		StartCoroutine(DelayRequest());
	}

	System.Collections.IEnumerator DelayRequest()
	{
		yield return new WaitForSeconds(0.3f);
		permission.RequestPermission();
	}

	void CompletePermission()
	{
		SceneManager.LoadScene("title");
	}

	/// <summary>
	/// Re-shows the panel so the player can agree again. Nothing happens if no request remains.
	/// </summary>
	void DenyPermission()
	{
		if (permission.HasRequest)
		{
			permissionObj.SetActive(true);
		}
	}
}
