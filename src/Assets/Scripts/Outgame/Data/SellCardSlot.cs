/*
 * A sell-screen slot that can show one of three thumbnail kinds, general card, lord card or
 * socket, chosen by sellCardType. Awake builds a thumbnail in each assigned dock. Init and SetSlot
 * then switch between the empty look and the thumbnail for the current type, and GetItem returns
 * the item last set.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class SellCardSlot : MonoBehaviour
{
	public CardThumbnail genCard;

	public LordThumbnail lordCard;

	public SocketThumbnail socketCard;

	public GameObject objCardDock;

	public GameObject objLordDock;

	public GameObject objSocketDock;

	public GameObject selectEff;

	public GameObject sellEff;

	public UILabel descLabel;

	public UISprite sprEmpty;

	private InventoryItem invItem;

	private SellCardType sellCardType;

	/// <summary>
	/// Each assigned dock gets a thumbnail prefab loaded from Resources, with its collider and
	/// button switched off so clicks reach this slot instead of the thumbnail. Unassigned docks get
	/// no thumbnail, and Init skips them by null check.
	/// </summary>
	private void Awake()
	{
		if (this.objCardDock != null)
		{
			GameObject original = Resources.Load("OutgameUI/cardthumbnail") as GameObject;
			GameObject obj = Util.AddChildLocal(this.objCardDock, original);
			this.genCard = obj.GetComponent<CardThumbnail>();
			this.genCard.GetComponent<BoxCollider>().enabled = false;
			this.genCard.GetComponent<UIButton>().enabled = false;
		}
		if (this.objLordDock != null)
		{
			GameObject original2 = Resources.Load("OutgameUI/lordthumbnail") as GameObject;
			GameObject obj2 = Util.AddChildLocal(this.objLordDock, original2);
			this.lordCard = obj2.GetComponent<LordThumbnail>();
			this.lordCard.GetComponent<BoxCollider>().enabled = false;
			this.lordCard.GetComponent<UIButton>().enabled = false;
		}
		if (this.objSocketDock != null)
		{
			GameObject original3 = Resources.Load("OutgameUI/socketthumbnail") as GameObject;
			GameObject obj3 = Util.AddChildLocal(this.objSocketDock, original3);
			this.socketCard = obj3.GetComponent<SocketThumbnail>();
			this.socketCard.GetComponent<BoxCollider>().enabled = false;
			this.socketCard.GetComponent<UIButton>().enabled = false;
		}
	}

	public InventoryItem GetItem()
	{
		return this.invItem;
	}

	private void OnEnable()
	{
		this.Init();
	}

	/// <summary>
	/// Empties every thumbnail, drops the item and shows the description again, then reapplies the
	/// stored type so the empty sprite matches it.
	/// </summary>
	public void Init()
	{
		if (this.genCard != null)
		{
			this.genCard.ShowEmpty(true);
		}
		if (this.lordCard != null)
		{
			this.lordCard.ShowEmpty(true);
		}
		if (this.socketCard != null)
		{
			this.socketCard.ShowEmpty(true);
		}
		this.invItem = null;
		this.descLabel.enabled = true;
		this.SetSlotType(this.sellCardType);
	}

	/// <summary>
	/// An unmatched type leaves the sprite name unchanged, and the button's normal sprite is copied
	/// from it so the idle look stays in step.
	/// </summary>
	public void SetSlotType(SellCardType type)
	{
		this.sellCardType = type;
		if (type == SellCardType.GenCard)
		{
			this.sprEmpty.spriteName = "slot_general_sell";
		}
		else if (type == SellCardType.LordCard)
		{
			this.sprEmpty.spriteName = "slot_sell_s";
		}
		else if (type == SellCardType.Socket)
		{
			this.sprEmpty.spriteName = "slot_equip_sell";
		}
		UIButton component = base.GetComponent<UIButton>();
		if (component != null)
		{
			component.normalSprite = this.sprEmpty.spriteName;
		}
	}

	/// <summary>
	/// A null item resets the slot through Init. Otherwise only the thumbnail for the current type
	/// is filled, so the type must be set before the item.
	/// </summary>
	public void SetSlot(InventoryItem item)
	{
		this.invItem = item;
		if (item == null)
		{
			this.Init();
			return;
		}
		this.selectEff.SetActive(true);
		if (this.sellCardType == SellCardType.GenCard)
		{
			this.genCard.ShowEmpty(false);
			this.genCard.SetInventoryItem(item, null);
		}
		else if (this.sellCardType == SellCardType.LordCard)
		{
			this.lordCard.ShowEmpty(false);
			this.lordCard.SetInventoryItem(item);
		}
		else if (this.sellCardType == SellCardType.Socket)
		{
			this.socketCard.ShowEmpty(false);
			this.socketCard.SetInventoryItem(item);
		}
		this.descLabel.enabled = false;
		if (SceneSingleton<MetaGameAudioController>.Instance != null)
		{
			SceneSingleton<MetaGameAudioController>.Instance.SelectCardToSell();
		}
	}
}
