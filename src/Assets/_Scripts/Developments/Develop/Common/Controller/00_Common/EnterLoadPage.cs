/*
 * Drives the loading screen shown before entering the game stage. On Start it picks a status
 * message from account flags, attaches the title selector prefab loaded from an asset bundle, and
 * starts the game load coroutine. That coroutine closes chat and waits for game assets. It then
 * pauses one second and loads the stage scene asynchronously, filling the gauge with load
 * progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;

// 업데이트 이후 
public class EnterLoadPage : MonoBehaviour {
    public UILabel lbTip;
    public UILabel lbStatus;
    public UISprite gaugeSprite;

	AsyncOperation asyncOp;
	/// <summary>
	/// Guards StartLoad so that a second call on this instance does nothing.
	/// </summary>
	bool IsLoadGame = false;

	public IEnumerator StartLoad(string strSceneName)
	{
		if (false == IsLoadGame) {
			MatchController.MovingGame = false;
			IsLoadGame = true;

			if (AppSingleton<ChatSystem>.Instance != null) {
				AppSingleton<ChatSystem>.Instance.CloseChatWindow ();
			}

			yield return StartCoroutine (AppSingleton<AccountSystem>.Instance.LoadGameAsset ());

			yield return new WaitForSeconds (1.0f);

			asyncOp = SceneManager.LoadSceneAsync (strSceneName);
			while (!asyncOp.isDone) {
				gaugeSprite.fillAmount = asyncOp.progress;
				yield return true;
			}
		}
	}
		
	void Start()
	{
        Load();
    }

    private void Load()
    {
        lbTip.text = Localization.GetTitleTip();
		if (AppSingleton<AccountSystem>.Instance.IsCreateChar) {
			// Cleared here so the tutorial message appears only for the first load after character
			// creation.
			AppSingleton<AccountSystem>.Instance.IsCreateChar = false;

			lbStatus.text = Localization.Get ("oui_loading_game_tutorial");
		} else if (AppSingleton<AccountSystem>.Instance.IsIntrudeGame) {
			lbStatus.text = Localization.Get ("oui_loading_game_intrude");
		} else {
			lbStatus.text = Localization.Get ("oui_loading_game_normal");
		}

		StartCoroutine (LoadTitle ());
		StartCoroutine ("StartLoad", "game_stage");
    }

	IEnumerator LoadTitle()
	{
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync ("title", "TitleSelector", typeof(GameObject));
		if (request == null)
			yield break;

		yield return StartCoroutine (request);

		Util.AddChildLocal (gameObject, request.GetAsset<GameObject>());
	}
}
