/*
 * Renders a small socket card: grade-based level and background sprites, name, level pips, and an
 * equip image loaded from the general asset bundle. SetCard stores the card and calls Reload. When
 * the object is inactive, the image load is deferred through equipLoad and equipSpr until
 * OnEnable.
 */
using System.Collections;
using UnityEngine;
using AssetBundles;

public class SocketMiniCardBhv : MonoBehaviour 
{
	public UISprite emptySprite;
	public UISprite creatureSprite;
	public UISprite gradeSprite;
	public UILabel nameLabel;
	public GameObject[] objLevels;
	private SocketCard socketCard = null ;
	private int mTotalValue = 0 ;

	public int TotalValue
	{
		get {
			return mTotalValue ;
		}
		set {
			mTotalValue = value ;
		}
	}

	public SocketInfo GetSocketInfo() 
	{
		return socketCard.Info;
	}

	private bool equipLoad;
	private string equipSpr;

	void Start()
	{
		equipLoad = true;
		equipSpr = string.Empty;
	}
	
	void OnEnable()
	{
		if(!equipLoad && !string.IsNullOrEmpty(equipSpr))
		{
			StartCoroutine(LoadEquip(equipSpr, creatureSprite, false));
		}
	}

	public void SetCard(SocketCard card)
	{ 
		socketCard = card ;
		Reload () ;
	}

	public void Reload()
	{
		// A null card leaves every widget as it was.
		if (socketCard != null)
		{
			equipSpr = socketCard.Spr;
			
			// Coroutines cannot start on an inactive object, so the load waits for OnEnable.
			if (gameObject.activeInHierarchy)
			{
				equipLoad = true;
				StartCoroutine(LoadEquip(equipSpr, creatureSprite, false));
			}
			else
			{
				equipLoad = false;
			}

			gradeSprite.spriteName = string.Format ("mini_lv_{0}", GameDefine.GetNameByGrade (socketCard.Grade, false).ToLower ()) ;
			nameLabel.text = socketCard.Name ;
			emptySprite.spriteName = string.Format ("equip_mini_{0}_bg", GameDefine.GetNameByGrade (socketCard.Grade, false).ToLower ());

			// Lv 0 to 2 lights objLevels[Lv] and anything above 2 lights objLevels[2] (Lv 5 shows
			// index 2); unlike MiniCardBhv, the index is not offset by one.
			for (int i = 0 ; i < objLevels.Length ; i ++)
			{
				objLevels [i].SetActive (false);
			}

			if(socketCard.Lv > 2)
			{
				objLevels [2].SetActive (true);
			}
			else
			{
				objLevels [socketCard.Lv].SetActive (true);
			}
		}
	}

	IEnumerator LoadEquip(string sprName, UISprite spr, bool makePixelPerfect)
	{
		UIAtlas equipAtlas = null;
		
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("general", "equip", typeof(GameObject));

		if (request == null)
			yield break;
		
		yield return StartCoroutine(request);
		
		equipAtlas = request.GetAsset<GameObject> ().GetComponent<UIAtlas> (); 
		
		spr.atlas = equipAtlas; 
		spr.spriteName = sprName;
		if ( makePixelPerfect )
			spr.MakePixelPerfect ();
	}
}
