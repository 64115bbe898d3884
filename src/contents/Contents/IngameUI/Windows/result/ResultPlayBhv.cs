/*
 * Plays one result clip on the prefab's Animation and adds the win or lose text effect.
 * ResultController calls one of the three Set methods after creating the prefab. Each one
 * activates the object and picks the animation by outcome and kind. It then loads effPath[0] for a
 * win or effPath[1] for a loss from the "texteff" bundle as a child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssetBundles;

public class ResultPlayBhv : MonoBehaviour {

	/// <summary>
	/// Set by ResultController before SetResult; it selects the all-clear clips instead of the
	/// fortress ones.
	/// </summary>
	public bool allclear;
	public string[] effPath;

	public void SetResult(bool bWin)
	{
		gameObject.SetActive(true);

		if(bWin)
		{
			if(allclear)
			{
				GetComponent<Animation>().Play("result_win_allclear");
			}
			else
			{
				GetComponent<Animation>().Play("result_win_fortress");
			}

			StartCoroutine(LoadTextEff(gameObject, effPath[0]));
		}
		else
		{
	    	if(allclear)
			{
				GetComponent<Animation>().Play("result_lose_allclear");
			}
			else
			{
				GetComponent<Animation>().Play("result_lose_fortress");
			}

			StartCoroutine(LoadTextEff(gameObject, effPath[1]));
		}
	}

	public void SetResultNormal(bool bWin)
	{
		gameObject.SetActive(true);

		if(bWin)
		{
			GetComponent<Animation>().Play("result_win_normal");
			StartCoroutine(LoadTextEff(gameObject, effPath[0]));
		}
		else
		{
			GetComponent<Animation>().Play("result_lose_normal");
			StartCoroutine(LoadTextEff(gameObject, effPath[1]));
		}
	}

    public void SetResultRound(bool bWin)
    {
        gameObject.SetActive(true);

        if (bWin)
        {
            GetComponent<Animation>().Play("result_win_roundfinish");
            StartCoroutine(LoadTextEff(gameObject, effPath[0]));
        }
        else
        {
            GetComponent<Animation>().Play("result_lose_roundfinish");
            StartCoroutine(LoadTextEff(gameObject, effPath[1]));
        }
    }

	/// <summary>
	/// Stops quietly if no bundle request can be made. Otherwise the loaded effect is parented
	/// under parent once the load finishes.
	/// </summary>
	IEnumerator LoadTextEff(GameObject parent, string strEff)
	{
	 	var request = AssetBundleManager.LoadAssetAsync("texteff", strEff, typeof(GameObject));
	 	if(request == null)
	 		yield break;
        
        yield return StartCoroutine(request);

        Util.AddChildLocal(parent, request.GetAsset<GameObject>());
	}
}
