/*
 * At start, fades in one title picked from titleControllers by an index from Util.RandInt, and it
 * unloads the title asset bundle when destroyed.
 */
using UnityEngine;

public class TitleSelector : MonoBehaviour {

	public WidgetFadeInOutController[] titleControllers;
	// Use this for initialization
	void Start () {
		if (titleControllers != null) {
			int idx = Util.RandInt( 0, titleControllers.Length );
			WidgetFadeInOutController curTitle = titleControllers[idx];
			curTitle.gameObject.SetActive(true);
			
			curTitle.FadeIn( 1.0f );
		}
	}

	void OnDestroy() {
		AssetBundles.AssetBundleManager.UnloadAssetBundle ("title");
	}
}
