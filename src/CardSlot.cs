/*
 * Manages one upgrade-screen slot that shows a card, lord card, socket item or special card, or an
 * empty frame. Awake fills each assigned dock with a prefab: non-interactive thumbnails for a
 * Source slot under an UpgradeView, full card views otherwise. Init runs on enable and when
 * SetSlot gets null; it hides the views, shows empty thumbnails, picks the frame sprite from slot
 * type and the parent's reinforce state, and clears the stored item. SetSlot stores the item,
 * shows it in the dock for its kind and captures that dock's alpha, position and scale tweens,
 * which ActiveTween plays and ResetTween rewinds.
 */
using UnityEngine;

public class CardSlot : MonoBehaviour {

	public enum SlotType
	{
		Target,
		Source
	}

	/// <summary>
	/// Full card views made in Awake for slots that don't use thumbnails; specialCard is instead
	/// made per item in SetSlot.
	/// </summary>
	public CardBehaviour genCard;   
	public LordCardBhv lordCard;
    public SocketCardBhv socketBhv;
    public SpecialCard specialCard;

    /// <summary>
    /// Thumbnail views made in Awake only for Source slots inside an UpgradeView.
    /// </summary>
    public CardThumbnail genThumb;
    public LordThumbnail lordThumb;
    public SocketThumbnail socketThumb;

	public GameObject objCardDock;
	public GameObject objLordDock;
	public GameObject objSocketDock;

	public UISprite slotSprite;
    public UILabel slotDescLabel;

    public GameObject sourceEff;
    public GameObject selectEff;

    public bool userExperience;

	/// <summary>
	/// Found among the parents on the first Init; its reinforce state picks the frame sprites, and
	/// when none is found the sprites are left as they are.
	/// </summary>
	private UpgradeView parent;
	public SlotType slotType = SlotType.Target;

	/// <summary>
	/// Item last given to SetSlot, null after Init; SetCardId does not change it.
	/// </summary>
	private InventoryItem	card;

    /// <summary>
    /// Tweens of the dock that last showed an item. Init does not clear them, so the ResetTween
    /// inside Init rewinds that dock.
    /// </summary>
    private TweenAlpha ta;
    private TweenPosition tp;
    private TweenScale ts;

	
	private void Awake () 
	{
        // Awake runs before OnEnable, so the dock prefabs exist by the time Init hides them.
        // Thumbnails get their UIButton and BoxCollider disabled so the thumbnail itself takes no
        // presses.
        if (slotType == SlotType.Source && GetComponentInParent<UpgradeView>() != null)
        {
            if (objCardDock != null)
            {
                GameObject obj = Util.AddChildLocal(objCardDock, Resources.Load("OutgameUI/cardthumbnail") as GameObject);
                genThumb = obj.GetComponent<CardThumbnail>();

                genThumb.GetComponent<UIButton>().enabled = false;
                genThumb.GetComponent<BoxCollider>().enabled = false;
            }
            
            if (objLordDock != null)
            {
                GameObject obj = Util.AddChildLocal(objLordDock, Resources.Load("OutgameUI/lordthumbnail") as GameObject);
                lordThumb = obj.GetComponent<LordThumbnail>();

                lordThumb.GetComponent<UIButton>().enabled = false;
                lordThumb.GetComponent<BoxCollider>().enabled = false;
            }
                
            if (objSocketDock != null)
            {
                GameObject obj = Util.AddChildLocal(objSocketDock, Resources.Load("OutgameUI/socketthumbnail") as GameObject);
                socketThumb = obj.GetComponent<SocketThumbnail>();
                
                socketThumb.GetComponent<UIButton>().enabled = false;
                socketThumb.GetComponent<BoxCollider>().enabled = false;
            }
        }
		else
		{
			if (objCardDock != null) {
				
				GameObject obj = Util.AddChildLocal (objCardDock, Resources.Load ("card/Card") as GameObject);
				genCard = obj.GetComponent<CardBehaviour> ();
			}
			
			if (objLordDock != null) {
				
				GameObject obj = Util.AddChildLocal (objLordDock, Resources.Load ("card/LordCard") as GameObject);
				lordCard = obj.GetComponent<LordCardBhv> ();
			}
				
			if (objSocketDock != null) {
				
				GameObject obj = Util.AddChildLocal (objSocketDock, Resources.Load ("card/SocketCard") as GameObject);
				socketBhv = obj.GetComponent<SocketCardBhv> ();
			}
		}
	}
	
	private void OnEnable ()
	{
		Init ();
	}

	public void Init ()
	{
        // Init can run many times; the parent lookup happens only while the field is still null.
        if (parent == null)
        {
            parent = NGUITools.FindInParents<UpgradeView>(gameObject);
        }

        if (genCard != null)
            genCard.ActivateWidgets(false);

        if (lordCard != null)
            lordCard.ActivateWidget(false);

        if (socketBhv != null)
            socketBhv.ActivateWidgets(false);

        if (specialCard != null)
        {
            // DestroyImmediate removes the special card at once rather than at the end of the
            // frame.
            DestroyImmediate(specialCard.gameObject);
        }

        if (genThumb != null)
        {
            genThumb.ShowEmpty(true);
        }

        if (lordThumb != null)
        {
            lordThumb.ShowEmpty(true);
        }

        if (socketThumb != null)
        {
            socketThumb.ShowEmpty(true);
        }

		// Each slot type has one frame sprite per reinforce state (General, Lord, Socket). It is
		// written to both the button's normalSprite and slotSprite so the button's resting sprite
		// and the drawn sprite agree.
		if (slotType == SlotType.Target)
		{
            // 강화
            if (parent != null)
            {
                if (parent.GetReinforceState() == UpgradeView.ReinforceState.General)
                {
                    GetComponent<UIButton>().normalSprite = "slot_builup_blue";
                    slotSprite.spriteName = "slot_builup_blue";
                }
                else if (parent.GetReinforceState() == UpgradeView.ReinforceState.Lord)
                {
                    GetComponent<UIButton>().normalSprite = "slot_builup";
                    slotSprite.spriteName = "slot_builup";
                }
                else if (parent.GetReinforceState() == UpgradeView.ReinforceState.Socket)
                {
                    GetComponent<UIButton>().normalSprite = "slot_builup_magenta";
                    slotSprite.spriteName = "slot_builup_magenta";
                }
            }
		}
		else if (slotType == SlotType.Source)
		{
            if (parent != null)
            {
                if (parent.GetReinforceState() == UpgradeView.ReinforceState.General)
                {
                    GetComponent<UIButton>().normalSprite = "slot_materials_b_s";
                    slotSprite.spriteName = "slot_materials_b_s";
                }
                else if (parent.GetReinforceState() == UpgradeView.ReinforceState.Lord)
                {
                    GetComponent<UIButton>().normalSprite = "slot_materials_s";
                    slotSprite.spriteName = "slot_materials_s";
                }
                else if (parent.GetReinforceState() == UpgradeView.ReinforceState.Socket)
                {
                    GetComponent<UIButton>().normalSprite = "slot_equip_materials";
                    slotSprite.spriteName = "slot_equip_materials";
                }
            }
		}

		card = null;
        if (slotDescLabel != null)
            slotDescLabel.enabled = true;

        ResetTween();
	}

	public InventoryItem GetItem ()
	{
		return card;
	}
    
	public SlotType GetSlotType ()
	{
		return slotType;
	}
	
	/// <summary>
	/// A null item routes to Init and empties the slot. Otherwise kinds are tested in the order
	/// lord, general, socket, plus special card in the full-view branch; an item matching none is
	/// stored, but nothing is shown and the tweens from the earlier item stay captured.
	/// </summary>
	public void SetSlot (InventoryItem item)
	{
		card = item;
		if (item == null)
		{
			Init ();
			return;
		}

        // 강화
        if (slotType == SlotType.Source && GetComponentInParent<UpgradeView>() != null)
        {
			// Only thumbnails are used in this branch, so special-card items get no view here.
			if (ItemInfo.IsLordCardItem (item.nItemId)) {
				lordThumb.gameObject.SetActive (true);
				lordThumb.ShowEmpty (false);
				lordThumb.SetInventoryItem (item);
	
				ta = objLordDock.GetComponent<TweenAlpha> ();
				tp = objLordDock.GetComponent<TweenPosition> ();
				ts = objLordDock.GetComponent<TweenScale> ();
			} else if (ItemInfo.IsGenCardItem (item.nItemId)) {
				genThumb.gameObject.SetActive (true);
				genThumb.ShowEmpty (false);
				// General-card thumbnails are drawn together with the lord info from
				// AccountSystem.User.GetCurrentLordCard(0).
				LordCardInfo info = AccountSystem.User.GetCurrentLordCard (0).lordInfo;
				genThumb.SetInventoryItem (item, info);
	
				ta = objCardDock.GetComponent<TweenAlpha> ();
				tp = objCardDock.GetComponent<TweenPosition> ();
				ts = objCardDock.GetComponent<TweenScale> ();
			} else if (ItemInfo.IsSocketItem (item.nItemId)) {
				socketThumb.gameObject.SetActive (true);
				socketThumb.ShowEmpty (false);
				socketThumb.SetInventoryItem (item);
	
				ta = objSocketDock.GetComponent<TweenAlpha> ();
				tp = objSocketDock.GetComponent<TweenPosition> ();
				ts = objSocketDock.GetComponent<TweenScale> ();
			}

            if (slotDescLabel != null)
                slotDescLabel.enabled = false;
        }
        else
        {
            // Any earlier special card is destroyed first so a new item does not leave it behind
            // in the dock.
            if (specialCard != null)
            {
                Destroy(specialCard.gameObject);
            }

			if (ItemInfo.IsLordCardItem (item.nItemId)) {
				lordCard.gameObject.SetActive (true);
				lordCard.ActivateWidget (true);
				lordCard.SetLordCard (LordCardTable.Get (item.nItemId, item.nItemLev));
	
				ta = objLordDock.GetComponent<TweenAlpha> ();
				tp = objLordDock.GetComponent<TweenPosition> ();
				ts = objLordDock.GetComponent<TweenScale> ();
			} else if (ItemInfo.IsGenCardItem (item.nItemId)) {
				genCard.ActivateWidgets (true);
				genCard.SetCard (item, true);
		
				ta = objCardDock.GetComponent<TweenAlpha> ();
				tp = objCardDock.GetComponent<TweenPosition> ();
				ts = objCardDock.GetComponent<TweenScale> ();
			} else if (ItemInfo.IsSocketItem (item.nItemId)) {
                socketBhv.ActivateWidgets(true);
                socketBhv.SetSocketCard(item.nItemId, item.nItemLev);
	
				ta = objSocketDock.GetComponent<TweenAlpha> ();
				tp = objSocketDock.GetComponent<TweenPosition> ();
				ts = objSocketDock.GetComponent<TweenScale> ();
			}
            else if (ItemInfo.IsGenSpecialCardItem(item.nItemId))
            {
                // Special cards are built per item into the general-card dock and share that
                // dock's tweens.
                GameObject obj = Util.AddChildLocal(objCardDock, Resources.Load("card/SpecialCard") as GameObject);
                specialCard = obj.GetComponent<SpecialCard>();
                specialCard.item = item;
                specialCard.Reload();

                ta = objCardDock.GetComponent<TweenAlpha>();
                tp = objCardDock.GetComponent<TweenPosition>();
                ts = objCardDock.GetComponent<TweenScale>();
            }
        }
	}

    /// <summary>
    /// Shows a card by id at level 0, for lord or general ids only. The stored item and tweens are
    /// untouched, so GetItem and ActiveTween still refer to the last SetSlot.
    /// </summary>
    public void SetCardId(int cardId)
    {
        if (ItemInfo.IsLordCardItem(cardId))
        {
            lordCard.ActivateWidget(true);
            lordCard.SetLordCard(LordCardTable.Get(cardId, 0));
        }
        else if (ItemInfo.IsGenCardItem(cardId))
        {
            genCard.ActivateWidgets(true);
            genCard.SetCardId(cardId, 0);
        }
    }

    /// <summary>
    /// Enables and plays the captured dock tweens forward, then shows sourceEff and plays its
    /// animation when it has one; the description label is turned back on.
    /// </summary>
    public void ActiveTween()
    {
        if (ta != null)
        {
            ta.enabled = true;
            ta.PlayForward();
        }

        if (tp != null)
        {
            tp.enabled = true;
            tp.PlayForward();
        }

        if (ts != null)
        {
            ts.enabled = true;
            ts.PlayForward();
        }

        if (sourceEff != null)
        {
            sourceEff.SetActive(true);

            if (sourceEff.GetComponent<Animation>() != null)
            {
                sourceEff.GetComponent<Animation>().Play();
            }
        }

        if (slotDescLabel != null)
            slotDescLabel.enabled = true;
    }
    
    /// <summary>
    /// Rewinds the captured tweens to their start without playing them, and hides sourceEff after
    /// stopping its animation.
    /// </summary>
    public void ResetTween()
    {
        if (ta != null)
        {
            ta.ResetToBeginning();
        }

        if (tp != null)
        {
            tp.ResetToBeginning();
        }

        if (ts != null)
        {
            ts.ResetToBeginning();
        }

        if (sourceEff != null)
        {
            sourceEff.SetActive(false);

            if (sourceEff.GetComponent<Animation>() != null)
            {
                sourceEff.GetComponent<Animation>().Stop();
            }
        }
    }

    /// <summary>
    /// selectEff must be assigned; unlike sourceEff it is used without a null check.
    /// </summary>
    public void SetSelectEffect(bool flag)
    {
        selectEff.SetActive(flag);
    }
}
