/*
 * Renders a small card view from a Card. SetCard stores the card and calls Reload, which fills the
 * frame, race, name, level, stat and socket widgets and starts coroutines that load the portrait
 * and equip atlases from asset bundles. While the object is inactive, Reload records those loads
 * in fields instead, and OnEnable starts them.
 */
using System;
using System.Collections;
using UnityEngine;
using AssetBundles;

public class MiniCardBhv : MonoBehaviour
{
	public UISprite emptySprite;
	public UISprite creatureSprite;
	public UISprite frameSprite;
	public UISprite raceSprite;
	public UILabel[] nameLabel;
	public UILabel attdefLabel;
	public GameObject objSocket = null ;
	public UISprite sprSocketFrame;
	public UISprite sprSocketImg ;
	public GameObject[] objLevels;
	private Card mCard = null ;

	public Card GetCard()
	{
		return mCard;
	}

	public int GetOID()
	{
		if (mCard == null)
			return 999;

		return mCard.OID;
	}

	/// <summary>
	/// portraitLoad false means a portrait load was skipped while inactive and is still owed; the
	/// next three fields hold its arguments.
	/// </summary>
	private bool portraitLoad;
	private enRaceType portraitRace;
	private string portraitAtlas;
	private string portraitSpr;

	/// <summary>
	/// Same pattern for the socket image: equipLoad false means the load named in equipSpr waits
	/// for OnEnable.
	/// </summary>
	private bool equipLoad;
	private string equipSpr;

	/// <summary>
	/// Start resets the deferred state; on first activation OnEnable runs before Start, so anything
	/// recorded earlier has already been started.
	/// </summary>
	void Start()
	{
		portraitLoad = true;
		equipLoad = true;
		portraitSpr = string.Empty;
		equipSpr = string.Empty;
	}

	void OnEnable()
	{
		if(!portraitLoad && !string.IsNullOrEmpty(portraitSpr))
		{
			StartCoroutine(LoadPortrait(portraitRace, portraitAtlas, portraitSpr, creatureSprite));
		}

		if(!equipLoad && !string.IsNullOrEmpty(equipSpr))
		{
			StartCoroutine(LoadEquip(equipSpr, sprSocketImg, true));
		}
	}

	public void Reload()
	{
		if (mCard == null)
		{
			ShowEmpty (true);
			return ;
		}

		ShowEmpty (false);

		// The frame name uses the grade and the SystemCard flag, while the background below always
		// passes false for that flag.
		string strGradeNotSpc = GameDefine.GetNameByGrade (mCard.Grade, mCard.SystemCard).ToLower () ;

		frameSprite.spriteName = string.Format ("gen_mini_frame_{0}", strGradeNotSpc);
		creatureSprite.enabled = true ;
		raceSprite.enabled = true ;
		attdefLabel.enabled = true ;

		portraitRace = mCard.Race;
		portraitAtlas = mCard.Atlas;
		portraitSpr = mCard.Spr;

		if (gameObject.activeInHierarchy)
		{
			portraitLoad = true;
			StartCoroutine(LoadPortrait(portraitRace, portraitAtlas, portraitSpr, creatureSprite ));
		}
		else
		{
			portraitLoad = false;
		}
		
		raceSprite.spriteName = GameDefine.GetCreatureRaceName (mCard.Race);
		raceSprite.MakePixelPerfect();

		// Two name labels exist: index 1 is used only for SSS grade, index 0 for every other
		// grade.
		if (mCard.Grade == enCardGrade.SSS)
		{
			nameLabel[1].text = mCard.Name;
			nameLabel[0].enabled = false ;
			nameLabel[1].enabled = true ;
		}
		else
		{
			nameLabel[0].text = mCard.Name;
			nameLabel[0].enabled = true ;
			nameLabel[1].enabled = false ;
		}
		string strEmptyFrameName = GameDefine.GetNameByGrade (mCard.Grade, false).ToLower () ;
		emptySprite.spriteName = string.Format ("gen_mini_bg_{0}", strEmptyFrameName);

		// All level pips are hidden, then one is shown: levels 1 to 4 light objLevels[level-1],
		// anything above 4 lights objLevels[3] (level 7 gives index 3), and 0 or below shows none.
		foreach (GameObject obj in objLevels)
		{
			obj.SetActive (false);
		}

		if (mCard.Level > 0)
		{
			if (mCard.Level > 4)
			{
				objLevels[3].SetActive(true);
			}
			else
			{
				objLevels[mCard.Level - 1].SetActive(true);
			}
		}

		if (mCard != null &&
		    mCard.EquipSocket != null)
		{
			sprSocketFrame.spriteName = string.Format("equip_mini_socket_{0}", GameDefine.GetNameByGrade(mCard.EquipSocket.Grade, false));
                        
			equipSpr = string.Format("{0}_ss", mCard.EquipSocket.Spr);
			if (gameObject.activeInHierarchy)
			{
				equipLoad = true;
				StartCoroutine(LoadEquip(equipSpr, sprSocketImg, true));
			}
			else
			{
				equipLoad = false;
			}
			objSocket.SetActive(true);
		}
		else
		{
			objSocket.SetActive(false);
		}

		ReloadStat();
	}

	public void ShowEmpty(bool flag)
	{
		UIWidget[] ws = GetComponentsInChildren<UIWidget> ();
		foreach (UIWidget w in ws)
		{
			w.enabled = !flag;
		}
	}

	public void ReloadStat()
	{
		// Update Text
		if (mCard != null)
		{
			string strFormat;
			// Text is ST / HP, each wrapped in a colour tag when that stat is buffed; ST 12.6
			// buffed with HP 30 gives [D9BC67]13[-] / 30.
			if (mCard.HasSTBuff () && mCard.HasHPBuff ()) {
				strFormat = "[D9BC67]{0}[-] / [D9BC67]{1}[-]";
			} else if (mCard.HasSTBuff ()) {
				strFormat = "[D9BC67]{0}[-] / {1}";
			} else if (mCard.HasHPBuff ()) {
				strFormat = "{0} / [D9BC67]{1}[-]";
			} else {
				strFormat = "{0} / {1}";
			}

			int iST = Mathf.RoundToInt (mCard.GetST ());
			int iHP = Mathf.RoundToInt (mCard.GetHP ());

			attdefLabel.text = string.Format (strFormat, iST, iHP);
		}
	}

	public void SetCard(Card card)
	{
		mCard = card;
		Reload ();
	}

	/// <summary>
	/// Tribe loads from the general_ingame bundle; Choc, Oh and Wei have their own general_ assets
	/// and any other race uses general_Neutral. A null request exits without touching the sprite.
	/// </summary>
	IEnumerator LoadPortrait(enRaceType race, string atlasName, string sprName, UISprite spr)
	{
		UIAtlas portraitAtlas = null;

		if (race != enRaceType.Tribe)
		{
			string assetName = string.Empty;
			switch (race)
			{
			case enRaceType.Choc:
				assetName = "general_Choc";
				break;
			case enRaceType.Oh:
				assetName = "general_Oh";
				break;
			case enRaceType.Wei:
				assetName = "general_Wei";
				break;
			default:
				assetName = "general_Neutral";
				break;
			}
			
			AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("general", assetName, typeof(GameObject));
			if (request == null)
				yield break;
			
			yield return StartCoroutine(request);
			
			portraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
		}
		else
		{
			AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("general_ingame", "general_ingame", typeof(GameObject));
			if (request == null)
				yield break;
			
			yield return StartCoroutine(request);
			
			portraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
		}
		
		spr.atlas = portraitAtlas;
		spr.spriteName = sprName;
	}

	/// <summary>
	/// Loads the equip atlas from the general bundle and sets the socket image; a null request
	/// leaves the sprite as it was.
	/// </summary>
	IEnumerator LoadEquip(string sprName, UISprite spr, bool makePixelPerfect)
	{
		UIAtlas equipAtlas = null;

		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("general", "equip", typeof(GameObject));
		if (request == null)
			yield break;

		yield return StartCoroutine(request);

		equipAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();

		spr.atlas = equipAtlas;
		spr.spriteName = sprName;
		if (makePixelPerfect)
			spr.MakePixelPerfect ();
	}
}
