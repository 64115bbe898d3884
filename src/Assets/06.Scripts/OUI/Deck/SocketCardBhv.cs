/*
 * Shows one socket card in a card slot. SetSocketCard looks the item up in SocketTable, wraps it
 * in a SocketCard and calls Reload, which sets the name label, frame, background, level marker and
 * SS effect from it. The creature sprite's atlas loads asynchronously from an asset bundle. If
 * Reload runs while the object is inactive, the load waits, and OnEnable starts it later from the
 * saved sprite name.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

public class SocketCardBhv : MonoBehaviour
{
	public int cardId = 20001;
	public UILabel[] lbNames;
	public UISprite sprFrame;
	public UISprite sprBack;
	public UISprite sprCreature;
	public GameObject[] objLevels;
	public GameObject ssEff;
	public CardSelectEffBhv cardSelectEff;
	public UITweener twSelect;

	private SocketCard socketCard;
	private bool equipLoad;
	private string equipSpr;

	public static Color32 NAME_DARK = new Color32(32, 24, 18, 255);
	public static Color32 NAME_LIGHT = new Color32(230, 230, 230, 255);

	void Start()
	{
		equipLoad = true;
		equipSpr = string.Empty;
	}

	void OnEnable()
	{
		// equipLoad is false only after Reload ran while inactive. Nothing here sets it back to
		// true, so each later enable reloads the atlas.
		if(!equipLoad && !string.IsNullOrEmpty(equipSpr))
		{
			StartCoroutine(LoadEquip(equipSpr, sprCreature, true));
		}
	}

	public void Reload()
	{	
		if(socketCard != null)
		{
			gameObject.SetActive(true);
			ActivateWidgets(true);
			for(int i=0; i<lbNames.Length; ++i)
				lbNames[i].gameObject.SetActive(false);

			// A grade past the end of the label array falls back to the first label, so with 3
			// labels, grade 4 uses lbNames[0].
			if(lbNames.Length <= (int)socketCard.Grade)
			{
				lbNames[0].gameObject.SetActive(true);
				lbNames[0].text = socketCard.Name;
			}
			else
			{
				lbNames[(int)socketCard.Grade].gameObject.SetActive(true);
				lbNames[(int)socketCard.Grade].text = socketCard.Name;
			}
			
			sprFrame.spriteName = string.Format("equip_{0}_frame", GameDefine.GetNameByGrade(socketCard.Grade));
			if(socketCard.Grade == enCardGrade.SS)
			{
				// The SS background uses the "lv_" prefix, while other grades use "equip_".
				sprBack.spriteName = string.Format("lv_{0}_bg", GameDefine.GetNameByGrade(enCardGrade.SS));
			}
			else
			{
				sprBack.spriteName = string.Format("equip_{0}_bg", GameDefine.GetNameByGrade(socketCard.Grade));
			}

			equipSpr = socketCard.Spr;
			if(gameObject.activeInHierarchy)
			{
				equipLoad = true;
				StartCoroutine(LoadEquip(equipSpr, sprCreature, true));
			}
			else
			{
				equipLoad = false;
			}
			
			for(int i=0; i<objLevels.Length; ++i)
				objLevels[i].SetActive(false);

			// Levels above 2 share the third marker, so Lv 5 uses objLevels[2] and Lv 1 uses
			// objLevels[1]. This needs at least three markers and a non-negative level.
			if(socketCard.Lv > 2)
			{
				objLevels[2].SetActive(true);
			}
			else
			{
				objLevels[socketCard.Lv].SetActive(true);
			}

			// Grades at or after SS in enum order show the effect.
			if(socketCard.Grade >= enCardGrade.SS)
			{
				ssEff.SetActive(true);
			}
			else
			{
				ssEff.SetActive(false);
			}
		}
		else
		{
			ActivateWidgets(false);
		}
	}

	public void SetSocketCard(int nItemID, int nLevel)
	{
		SocketInfo info = SocketTable.Get(nItemID);
		if(info != null)
		{
			this.socketCard = new SocketCard(info, nLevel);
		}
		else
		{
			// An unknown id leaves no card, and Reload then disables the child widgets.
			this.socketCard = null;			
		}
		
		Reload();
	}

	public void SetSelectEff(bool bAlterRenderQueue, float duration=1f)
	{
		if(cardSelectEff != null)
		{
			cardSelectEff.duration = duration;
			cardSelectEff.bAlterRenderQueue = bAlterRenderQueue;
			cardSelectEff.gameObject.SetActive(true);
			twSelect.enabled = true;
			twSelect.ResetToBeginning();
			twSelect.PlayForward();
		}
	}

	public SocketCard GetSocketCard()
	{
		return socketCard;
	}

	public void ActivateWidgets(bool flag)
	{
		// Without includeInactive, widgets under inactive children are skipped.
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		foreach(UIWidget widget in widgets)
		{
			widget.enabled = flag;
		}
	}	

	public void SetGray()
	{
		UISprite[] sprites = GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites)
		{
			sprite.GrayScale(true);
		}
	}

	private IEnumerator LoadEquip(string sprName, UISprite spr, bool makePixelPerfect)
	{
		UIAtlas equipAtlas = null;
		// If the request is null, the sprite keeps its current atlas and name.
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("general", "equip", typeof(GameObject));
		if (request == null)
			yield break;
		yield return StartCoroutine(request);
		GameObject prefab = request.GetAsset<GameObject>();
		equipAtlas = prefab.GetComponent<UIAtlas>();
		spr.atlas = equipAtlas;
		spr.spriteName = sprName;
		if (makePixelPerfect)
			spr.MakePixelPerfect();
	}
}
