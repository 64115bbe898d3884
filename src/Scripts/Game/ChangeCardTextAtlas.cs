/*
 * Assigns a card text atlas to this object's UISprite, loading it asynchronously from the
 * cardframe asset bundle on first use and caching it in a static field shared by all instances.
 */
using System.Collections;
using UnityEngine;
using AssetBundles;

public class ChangeCardTextAtlas : MonoBehaviour
{
	static public UIAtlas cardTextAtlas = null;

	public bool makeFixelPerfect = true;
	
	void Start ()
	{
		if(cardTextAtlas == null)
		{
			StartCoroutine(LoadAB());
		}
		else
		{
			ChangeAtlas();
		}
	}

	void OnEnable ()
	{                
		if(cardTextAtlas != null)
		{
			ChangeAtlas();
		}
	}
	
	void ChangeAtlas()
	{
		UISprite spr = gameObject.GetComponent<UISprite>();
		spr.atlas = cardTextAtlas;
		if(makeFixelPerfect)
			spr.MakePixelPerfect();
	}
	
	IEnumerator LoadAB()
	{
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("cardframe", "cardframetext", typeof(GameObject));
		// A null request ends the coroutine and leaves the sprite's atlas unchanged.
		if (request == null)
			yield break;
		
		yield return StartCoroutine(request);

		cardTextAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
		ChangeAtlas();
	}
}
