/*
 * Once, at Start, assigns a text UI atlas to every UISprite under this object, loading the atlas
 * from an asset bundle the first time and caching it in a static field for later instances.
 */
using System.Collections;
using UnityEngine;
using AssetBundles;

public class ChangeTextUIAtlas : MonoBehaviour
{
	static public UIAtlas textUIAtlas = null;

	public bool makeFixelPerfect = true;

	void Start ()
	{
		StartCoroutine(ChangeAtlas());
	}
	
	IEnumerator ChangeAtlas()
	{
		if(textUIAtlas == null)
		{
			AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("textui", "textUI", typeof(GameObject));
			// If no request is made, the sprites keep their current atlas.
			if (request == null)
				yield break;
			
			yield return StartCoroutine(request);
			
			textUIAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();

			UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>(); 
			foreach(UISprite tmp in sprites)
			{
				tmp.atlas = textUIAtlas;
				if(makeFixelPerfect)
				   tmp.MakePixelPerfect();
			}
		}
		else
		{
			UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>(); 
			foreach(UISprite tmp in sprites)
			{
				tmp.atlas = textUIAtlas;
				if(makeFixelPerfect)
				   tmp.MakePixelPerfect();
			}
		}
	}
}
