/*
 * Drives one card slot in an NGUI scroll list: from an inventory item or card id it fills in the
 * frame, portrait, name, level marks, equipment socket, training tag and attack/HP text, or shows
 * an empty slot. SetInventoryItem and SetCardId store the card state and call Reload, which
 * redraws every widget and ends with ReloadStat. Portrait and equipment atlases come from asset
 * bundles through coroutines. A coroutine cannot run while the GameObject is inactive, so Reload
 * only records the request in that case, and OnEnable starts it later.
 */
using UnityEngine;
using System.Collections;

public class CardThumbnail : cUIScrollListBase
{
	[Header("Card Thumnail Components.")]
	public UISprite emptySprite;
	public UISprite creatureSprite;
    public UISprite extractSpecialSprite;
	public UISprite frameSprite;
	public UISprite raceSprite;
	public UIButton mainButton;
	public UILabel[] nameLabel;
	public UILabel attdefLabel;
	public UILabel trainingLabel;
	public GameObject objSocket;
	public UISprite sprSocketFrame;
	public UISprite sprSocketImg;
	public GameObject[] objLevels;
	public GameObject[] objNames;
	[Header("Select Highlight")]
	public GameObject selectEff;
	/// <summary>
	/// A value of -1 marks an empty slot. Reload checks for it, and SetCardId sets it for any id
	/// that is not a general card item.
	/// </summary>
	public int cardId = 0;
	public bool userExperience = false;

	private CardInfo cardInfo;
	private InventoryItem invItem;
	private int cardLevel = 0;
	/// <summary>
	/// False means a portrait load is still pending because the object was inactive when Reload
	/// ran. OnEnable then starts the load using the stored race, atlas and sprite.
	/// </summary>
	private bool portraitLoad;
	private enRaceType portraitRace;
	private string portraitAtlas;
	private string portraitSpr;
	/// <summary>
	/// Works like portraitLoad, but for the equipment socket image named in equipSpr.
	/// </summary>
	private bool equipLoad;
	private string equipSpr;
	[SerializeField]
	private Card card;
	private LordCardInfo lordInfo;

	void Start()
	{
		this.portraitLoad = true;
		this.equipLoad = true;
		this.portraitSpr = string.Empty;
		this.equipSpr = string.Empty;
	}

	void OnEnable()
	{
		// Resumes only the loads that Reload had to defer. The empty-string check skips slots that
		// never requested a sprite.
		if (portraitLoad == false && string.IsNullOrEmpty(portraitSpr) == false)
		{
			StartCoroutine(this.LoadPortrait(this.portraitRace, this.portraitAtlas, this.portraitSpr, this.creatureSprite));
		}
		if (equipLoad == false && string.IsNullOrEmpty(this.equipSpr) == false)
		{
			StartCoroutine(LoadEquip(this.equipSpr, this.sprSocketImg, true));
		}
	}

	public InventoryItem GetItem()
	{
		return invItem;
	}

	public CardInfo GetCardInfo()
	{
		return cardInfo;
	}
    
	public void Reload()
	{
		// ShowEmpty(true) turns off every child widget. The frame is then turned back on by
		// itself, so an empty slot still shows its "slot_empty" outline and button sprite.
		if (cardId == -1)
		{
			ShowEmpty(true);
			this.frameSprite.enabled = true;
			frameSprite.spriteName = "slot_empty";
			mainButton.normalSprite = "slot_empty";
		}
		else
		{
			ShowEmpty(false);
			cardInfo = CardTable.Get(cardId);
			if (cardInfo != null)
			{
				string frameName = GameDefine.GetNameByGrade(cardInfo.grade).ToLower();
				frameSprite.spriteName = string.Format("gen_mini_frame_{0}", frameName);
				mainButton.normalSprite = this.frameSprite.spriteName;
                // Extract-type items show a grade-based special sprite instead of a portrait, race
                // icon and stats.
                if (ItemInfo.IsGenExtractCardItem(card.CardID))
                {
                    // extract
                    this.creatureSprite.enabled = false;
                    this.extractSpecialSprite.enabled = true;
                    this.raceSprite.enabled = false;
                    this.attdefLabel.enabled = false;
                    this.extractSpecialSprite.spriteName = string.Format("extract_{0}", frameName);
                }
                else
                {
                    // general
                    this.creatureSprite.enabled = true;
                    this.extractSpecialSprite.enabled = false;
                    this.raceSprite.enabled = true;
                    this.attdefLabel.enabled = true;
                    portraitRace = cardInfo.race;
                    portraitAtlas = cardInfo.atlas;
                    portraitSpr = cardInfo.spr;
                    // StartCoroutine needs an active object. When the object is inactive, the
                    // request stays stored and portraitLoad = false hands it over to OnEnable.
                    if (gameObject.activeInHierarchy)
                    {
                        portraitLoad = true;
                        StartCoroutine(LoadPortrait(portraitRace, portraitAtlas, portraitSpr, this.creatureSprite));
                    }
                    else
                    {
                        portraitLoad = false;
                    }
                    raceSprite.spriteName = GameDefine.GetCreatureRaceName(cardInfo.race);
                    raceSprite.MakePixelPerfect();
                }
				// SSS cards use the second name label and every other grade uses the first, so
				// exactly one label is visible.
				if (cardInfo.grade == enCardGrade.SSS)
				{
					nameLabel[1].text = cardInfo.cardName;
					nameLabel[0].enabled = false;
					nameLabel[1].enabled = true;
				}
				else
				{
					nameLabel[0].text = cardInfo.cardName;
					nameLabel[0].enabled = true;
					nameLabel[1].enabled = false;
				}
				emptySprite.spriteName = string.Format("gen_mini_bg_{0}", GameDefine.GetNameByGrade(cardInfo.grade).ToLower());
                // All level marks are cleared first, then at most one is turned on. For example,
                // level 2 shows objLevels[1], level 7 is capped to objLevels[3], and level 0 shows
                // none.
                foreach (GameObject name in objLevels)
                {
                    name.SetActive(false);
                }
				if (cardLevel > 0)
				{
					if (cardLevel > 4)
						objLevels[3].SetActive(true);
					else
						objLevels[cardLevel - 1].SetActive(true);
				}
				if (card != null && card.EquipSocket != null)
				{
					sprSocketFrame.spriteName = string.Format("equip_mini_socket_{0}", GameDefine.GetNameByGrade(card.EquipSocket.Grade));
					equipSpr = string.Format("{0}_ss", card.EquipSocket.Spr);
                    if (gameObject.activeInHierarchy)
                    {
                        equipLoad = true;
                        StartCoroutine(LoadEquip(this.equipSpr, this.sprSocketImg, true));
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

				// Only items in slot 1000 or 1001 show the training tag. Its localized text has
				// its periods removed.
				if (invItem != null && (invItem.nSlotId == 1000 || invItem.nSlotId == 1001))
				{
					trainingLabel.transform.parent.gameObject.SetActive(true);
					trainingLabel.text = invItem != null && (invItem.nSlotId == 1000 || invItem.nSlotId == 1001) ? Localization.Get("oui_training_doing").Replace(".", "") : string.Empty;
				}
				else
				{
					trainingLabel.transform.parent.gameObject.SetActive(false);
				}
				ReloadStat();
            }
		}
	}

	/// <summary>
	/// Toggles every UIWidget under this object, the frame included, and always hides the selection
	/// highlight.
	/// </summary>
	public void ShowEmpty(bool flag)
	{
		UIWidget[] widget = GetComponentsInChildren<UIWidget>();
		foreach(UIWidget wg in widget)
		{
			wg.enabled = !flag;
		}
		if (selectEff != null)
			selectEff.SetActive(false);

	}

	/// <summary>
	/// A null item clears the slot through SetCardId(-1). Otherwise the lord info is kept for later
	/// stat display, and the item's level and socket card go into the new Card.
	/// </summary>
	public void SetInventoryItem(InventoryItem item, LordCardInfo lord = null)
	{
		if (item == null)
		{
			invItem = null;
			SetCardId(-1, 0, null, null);
			return;
		}

		lordInfo = lord;
		invItem = item;
		SetCardId(item.nItemId, item.nItemLev, lordInfo, item.socketCard);
	}
    /// <summary>
    /// Without lord info, the base table stats are shown. With lord info, the built Card supplies
    /// the stats, and any buffed stat is wrapped in an NGUI [D9BC67] colour tag. Values are
    /// rounded, so for example 12.6 / 30.2 shows as 13 / 30.
    /// </summary>
    public void ReloadStat()
    {
        if (lordInfo == null)
        {
            this.attdefLabel.text = string.Format("{0} / {1}", this.cardInfo.st.ToString(), this.cardInfo.hp.ToString());
        }
        else if (this.card != null)
        {
            string str;
            if (this.card.HasSTBuff() && this.card.HasHPBuff())
            {
                str = "[D9BC67]{0}[-] / [D9BC67]{1}[-]";
            }
            else if (this.card.HasSTBuff())
            {
                str = "[D9BC67]{0}[-] / {1}";
            }
            else if (this.card.HasHPBuff())
            {
                str = "{0} / [D9BC67]{1}[-]";
            }
            else
            {
                str = "{0} / {1}";
            }
            int num = Mathf.RoundToInt(card.GetST());
            int num2 = Mathf.RoundToInt(card.GetHP());
            this.attdefLabel.text = string.Format(str, num, num2);
        }
        else if (this.cardInfo != null)
        {
            int num3 = Mathf.RoundToInt(this.cardInfo.st);
            int num4 = Mathf.RoundToInt(this.cardInfo.hp);
            string str2 = "{0} / {1}";
            this.attdefLabel.text = string.Format(str2, num3, num4);
        }
    }

	/// <summary>
	/// Rebuilds the Card model from the id, level, lord info and socket, then redraws. Ids that
	/// fail IsGenCardItem reset the slot to empty.
	/// </summary>
	public void SetCardId(int id, int nLevel, LordCardInfo lordCardInfo, SocketCard socketCard)
	{
		if (ItemInfo.IsGenCardItem(id) == false)
		{
			cardId = -1;
			cardLevel = 0;
			card = null;
			Reload();
			return;
		}
		cardId = id;
		cardLevel = nLevel;
		card = new Card(id, nLevel, lordCardInfo, socketCard);

		Reload();
	}

	/// <summary>
	/// Raises the displayed level by one. It reuses the existing Card, or creates one with no
	/// socket card, then redraws.
	/// </summary>
	public void SetLevelUp()
	{
		if (this.card != null)
		{
			card.SetLevel(cardLevel + 1);
		}
		else
		{
			this.card = new Card(cardId, cardLevel + 1, this.lordInfo, null);
		}
		cardLevel++;
		Reload();
	}

	public void ActiveSelectEffect()
	{
		selectEff.SetActive(true);
	}

	/// <summary>
	/// Applies grayscale to every child sprite, whether or not it is currently enabled.
	/// </summary>
	public void SetGray(bool bGray)
	{
		UISprite[] sprites = this.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in sprites)
			sprite.GrayScale(bGray);
	}

	IEnumerator LoadPortrait(enRaceType race, string atlasName, string sprName, UISprite spr)
	{
		UIAtlas portraitAtlas = null;

		// Tribe portraits live in the "general_ingame" bundle, and all other races use "general".
		// A null request ends the load and leaves the sprite unchanged.
		if (race != enRaceType.Tribe)
		{
			AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync("general", atlasName, typeof(GameObject));
			if (request == null)
			{
				yield break;
			}
			yield return StartCoroutine(request);
			portraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
		}
		else
		{
			AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync("general_ingame", atlasName, typeof(GameObject));
			if (request == null)
			{
				yield break;
			}
			yield return StartCoroutine(request);
			portraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
		}

		// While the bundle loaded, Reload may have pointed this slot at a different portrait. A
		// finished load that no longer matches the stored race, atlas and sprite is dropped, so an
		// older request cannot overwrite a newer one.
		if (!string.IsNullOrEmpty(this.portraitSpr) && (race != this.portraitRace || atlasName != this.portraitAtlas || sprName != this.portraitSpr))
		{
			yield break;
		}

		spr.atlas = portraitAtlas;
		spr.spriteName = sprName;
	}

	/// <summary>
	/// Always loads the "equip" atlas from the "general" bundle and assigns the named sprite. It
	/// resizes to pixel-perfect only when asked.
	/// </summary>
	IEnumerator LoadEquip(string sprName, UISprite spr, bool makePixelPerfect = false)
	{
		UIAtlas equipAtlas = null;

		AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync("general", "equip", typeof(GameObject));
		if (request == null)
		{
			yield break;
		}
		yield return StartCoroutine(request);
		equipAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();

		spr.atlas = equipAtlas;
		spr.spriteName = sprName;

		if (makePixelPerfect == true)
		{
			spr.MakePixelPerfect();
		}
	}
}
