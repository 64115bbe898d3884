/*
 * Assigns a card frame atlas, loaded from Resources once and cached in a static field shared by
 * every instance, to this object's UISprite.
 */
using UnityEngine;
using System.Collections;

public class ChangeCardFrameAtlas : MonoBehaviour
{
	static public UIAtlas cardFrameAtlas = null;

	public bool makeFixelPerfect = true;

	// Use this for initialization
	void Start ()
	{
		if(cardFrameAtlas == null)
		{
			cardFrameAtlas = Resources.Load<GameObject>("Atlas/CardFrame/cardframe").GetComponent<UIAtlas>();
		}
		
		ChangeAtlas();
	}

	void OnEnable ()
	{                
		// On first activation OnEnable runs before Start, so the cache can still be null here;
		// Start applies the atlas then.
		if(cardFrameAtlas != null)
		{
			ChangeAtlas();
		}
	}

	void ChangeAtlas()
	{
		UISprite spr = gameObject.GetComponent<UISprite>();
		spr.atlas = cardFrameAtlas;
		if(makeFixelPerfect)
			spr.MakePixelPerfect();
	}

	IEnumerator LoadAB()
	{
		yield return new WaitForEndOfFrame();
		cardFrameAtlas = Resources.Load<GameObject>("Atlas/CardFrame/cardframe").GetComponent<UIAtlas>();
		ChangeAtlas();
	}
}
