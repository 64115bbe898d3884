/*
 * Shows one socket inventory item as a cell in a scroll list, or an empty slot when no item is
 * set. SetInventoryItem stores the item and calls Reload. Reload looks the item id up in
 * SocketTable, builds a SocketCard, and sets the frame, name, background and level marker from it.
 * The item's sprite comes from an atlas loaded from an asset bundle by a coroutine. When the
 * object is inactive, equipLoad is set false and the sprite name is kept in equipSpr, so OnEnable
 * can start the load later.
 */
using AssetBundles;
using System;
using System.Collections;
using UnityEngine;

public class SocketThumbnail : cUIScrollListBase
{
	public UISprite emptySprite;

	public UISprite creatureSprite;

	public UISprite frameSprite;

	public UILabel nameLabel;

	public UIButton mainButton;

	public GameObject[] objLevels;

	public GameObject selectEff;

	private SocketCard socketCard;

	private InventoryItem invItem;

	private bool equipLoad;

	private string equipSpr;

	private void Start()
	{
		this.equipLoad = true;
		this.equipSpr = string.Empty;
	}

	private void OnEnable()
	{
		// Resumes the sprite load that Reload deferred because the object was inactive at the
		// time.
		if (!this.equipLoad && !string.IsNullOrEmpty(this.equipSpr))
		{
			base.StartCoroutine(this.LoadEquip(this.equipSpr, this.creatureSprite, false));
		}
	}

	public InventoryItem GetItem()
	{
		return this.invItem;
	}

	public SocketInfo GetSocketInfo()
	{
		// socketCard stays null until an item with a SocketTable entry has been loaded, so this
		// needs a successful Reload first.
		return this.socketCard.Info;
	}

	public void Reload()
	{
		if (this.invItem == null)
		{
			// ShowEmpty(true) turns off every widget. The frame is then switched back on, alone,
			// as an empty-slot picture.
			this.ShowEmpty(true);
			this.frameSprite.enabled = true;
			this.frameSprite.spriteName = "slot_empty";
		}
		else
		{
			this.ShowEmpty(false);
			SocketInfo socketInfo = SocketTable.Get(this.invItem.nItemId);
			if (socketInfo != null)
			{
				this.socketCard = new SocketCard(socketInfo, (int)this.invItem.nItemLev);
			}
			else
			{
				this.socketCard = null;
			}
			if (this.socketCard != null)
			{
				this.equipSpr = this.socketCard.Spr;
				// Unity cannot start a coroutine on an inactive object, so the load is marked
				// pending instead.
				if (base.gameObject.activeInHierarchy)
				{
					this.equipLoad = true;
					base.StartCoroutine(this.LoadEquip(this.equipSpr, this.creatureSprite, false));
				}
				else
				{
					this.equipLoad = false;
				}
				// The grade name is lowercased into the sprite name, so a grade named "X" selects
				// "mini_lv_x".
				this.frameSprite.spriteName = string.Format("mini_lv_{0}", GameDefine.GetNameByGrade(this.socketCard.Grade, false).ToLower());
				// The button's normal sprite is matched to the frame so the button's state changes
				// keep the grade frame.
				this.mainButton.normalSprite = this.frameSprite.spriteName;
				this.nameLabel.text = this.socketCard.Name;
				this.emptySprite.spriteName = string.Format("equip_mini_{0}_bg", GameDefine.GetNameByGrade(this.socketCard.Grade, false).ToLower());
				for (int i = 0; i < this.objLevels.Length; i++)
				{
					this.objLevels[i].SetActive(false);
				}
				// Levels 0 to 2 index their own marker, and every level above 2 shares the third
				// one. objLevels needs at least three entries.
				if (this.socketCard.Lv > 2)
				{
					this.objLevels[2].SetActive(true);
					return;
				}
				this.objLevels[this.socketCard.Lv].SetActive(true);
			}
		}
	}

	public void ShowEmpty(bool flag)
	{
		// Without includeInactive this finds only widgets on active objects, including this
		// object's own widgets.
		UIWidget[] componentsInChildren = base.GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			UIWidget uIWidget = componentsInChildren[i];
			uIWidget.enabled = !flag;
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

	public void SetGray(bool bGray)
	{
		UISprite[] componentsInChildren = base.GetComponentsInChildren<UISprite>();
		foreach (UISprite uISprite in componentsInChildren)
		{
			uISprite.GrayScale(bGray);
		}
	}

	private IEnumerator LoadEquip(string sprName, UISprite spr, bool makePixelPerfect)
	{
		UIAtlas equipAtlas = null;
		// If the bundle request cannot be made, the coroutine ends and leaves the sprite
		// unchanged.
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("general", "equip", typeof(GameObject));
		if (request == null)
		{
			yield break;
		}
		yield return base.StartCoroutine(request);
		// The atlas is taken from a UIAtlas component on the loaded prefab.
		equipAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
		spr.atlas = equipAtlas;
		spr.spriteName = sprName;
		if (makePixelPerfect)
		{
			spr.MakePixelPerfect();
		}
		yield break;
	}
}
