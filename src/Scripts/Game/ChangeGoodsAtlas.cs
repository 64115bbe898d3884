/*
 * Loads a goods prefab named by imgName from the goods asset bundle and keeps one instance as a
 * child, replacing it when a load finishes and destroying it when the object is disabled.
 */
using System.Collections;
using AssetBundles;
using UnityEngine;

public class ChangeGoodsAtlas : MonoBehaviour
{
	public string imgName;
	GameObject mObjGood = null ;

	public void SetImage(string str)
	{
		imgName = str;
        
		// While inactive only the name is stored; OnEnable starts the load later.
		if (isActiveAndEnabled)
		{
			StopAllCoroutines();
			StartCoroutine(LoadGoodsObject());
		}
	}

	void OnEnable()
	{
		StartCoroutine(LoadGoodsObject());
	}
	
	void OnDisable()
	{
		if (mObjGood != null)
			GameObject.Destroy (mObjGood) ;
	}
    
	IEnumerator LoadGoodsObject()
	{
		while (string.IsNullOrEmpty(imgName))
		{
			yield return new WaitForEndOfFrame();
		}
        
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("goods", imgName, typeof(GameObject));
		if (request == null)
			yield break;
        
		yield return StartCoroutine(request);

		if ( mObjGood != null )
			GameObject.Destroy (mObjGood) ;

		mObjGood = Util.AddChildLocal(gameObject, request.GetAsset<GameObject>()) ;
	}
}
