/*
 * Fills one lord card slot from an inventory item: it looks up the card's table entry and sets the
 * frame, race icon, name, background and level marker, or blanks the widgets when there is no
 * item. The portrait atlas comes from an asset bundle through a coroutine. Coroutines cannot start
 * on an inactive object, so Reload stores the portrait request and a pending flag, and OnEnable
 * starts the load later.
 */
using System;
using System.Collections;
using AssetBundles;
using UnityEngine;

public class LordThumbnail : MonoBehaviour
{
	public UISprite emptySprite;

	public UISprite creatureSprite;

	public UISprite frameSprite;

	public UISprite raceSprite;

	public UIButton mainButton;

	public UILabel nameLabel;

	public GameObject objLevel;

	public GameObject selectEff;

	/// <summary>
	/// False means a portrait request is waiting because Reload ran while the object was inactive.
	/// </summary>
	private bool portraitLoad;

	private enRaceType portraitRace;

	private string portraitAtlas;

	private string portraitSpr;

	private LordCardInfo lordInfo;

	private InventoryItem invItem;

	[SerializeField]
	private void Start()
	{
		this.portraitLoad = true;
		this.portraitAtlas = string.Empty;
		this.portraitSpr = string.Empty;
	}

	public void OnEnable()
	{
		// A pending request runs only when a sprite name was stored for it.
		if (!this.portraitLoad && !string.IsNullOrEmpty(this.portraitSpr))
		{
			base.StartCoroutine(this.LoadPortrait(this.portraitRace, this.portraitAtlas, this.portraitSpr, this.creatureSprite));
		}
	}

	public InventoryItem GetItem()
	{
		return this.invItem;
	}

	public void Reload()
	{
		// Every widget is switched off, then the frame alone is switched back on so the slot shows
		// the empty frame.
		if (this.invItem == null)
		{
			this.ShowEmpty(true);
			this.frameSprite.enabled = true;
			this.frameSprite.spriteName = "slot_empty";
		}
		else
		{
			this.ShowEmpty(false);
			// If the lookup returns null, the widgets stay on but keep their earlier sprites and
			// text.
			this.lordInfo = LordCardTable.Get(this.invItem.nItemId, this.invItem.nItemLev);
			if (this.lordInfo != null)
			{
				this.portraitRace = this.lordInfo.Race;
				this.portraitAtlas = this.lordInfo.Atlas;
				this.portraitSpr = this.lordInfo.Spr;
				if (base.gameObject.activeInHierarchy)
				{
					this.portraitLoad = true;
					base.StartCoroutine(this.LoadPortrait(this.portraitRace, this.portraitAtlas, this.portraitSpr, this.creatureSprite));
				}
				else
				{
					this.portraitLoad = false;
				}
				// If the grade name is "Rare", this gives "lv_lord_rare", and the background below
				// gets "lv_lord_rare_bg".
				this.frameSprite.spriteName = string.Format("lv_lord_{0}", GameDefine.GetNameByGrade(this.lordInfo.Grade, false).ToLower());
				this.mainButton.normalSprite = this.frameSprite.spriteName;
				this.raceSprite.spriteName = GameDefine.GetCreatureRaceName(this.lordInfo.Race);
				this.raceSprite.MakePixelPerfect();
				this.nameLabel.text = this.lordInfo.LordName;
				this.emptySprite.spriteName = string.Format("lv_lord_{0}_bg", GameDefine.GetNameByGrade(this.lordInfo.Grade, false).ToLower());
				// Level 0 hides the level marker and any other level shows it.
				if (this.invItem.nItemLev == 0)
				{
					this.objLevel.SetActive(false);
				}
				else
				{
					this.objLevel.SetActive(true);
				}
			}
		}
	}

	public void ShowEmpty(bool flag)
	{
		// Every UIWidget under this object is switched off for true or back on for false, and the
		// selection effect is hidden in both cases.
		UIWidget[] componentsInChildren = base.GetComponentsInChildren<UIWidget>();
		foreach (UIWidget uiwidget in componentsInChildren)
		{
			uiwidget.enabled = !flag;
		}
		if (this.selectEff != null)
		{
			this.selectEff.SetActive(false);
		}
	}

	public void SetInventoryItem(InventoryItem item)
	{
		if (item == null)
		{
			this.invItem = null;
			this.Reload();
			return;
		}
		this.invItem = item;
		this.Reload();
	}

	public void ActiveSelectEffect()
	{
		this.selectEff.SetActive(true);
	}

	private IEnumerator LoadPortrait(enRaceType race, string atlasName, string sprName, UISprite spr)
	{
		UIAtlas portraitAtlas = null;
		// Tribe portraits load from the "general_ingame" bundle and all other races from
		// "general". A null request ends the coroutine and leaves the sprite unchanged.
		if (race != enRaceType.Tribe)
		{
			AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("general", atlasName, typeof(GameObject));
			if (request == null)
			{
				yield break;
			}
			yield return base.StartCoroutine(request);
			portraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
		}
		else
		{
			AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("general_ingame", atlasName, typeof(GameObject));
			if (request == null)
			{
				yield break;
			}
			yield return base.StartCoroutine(request);
			portraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
		}
		// The atlas is set before the name so that the name is looked up in the new atlas.
		spr.atlas = portraitAtlas;
		spr.spriteName = sprName;
		yield break;
	}
}
