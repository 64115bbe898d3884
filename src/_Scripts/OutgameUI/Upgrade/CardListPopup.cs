/*
 * Lists the player's cards for the upgrade screen in a recycled wrap-content panel. It supports
 * grade, attack and defence sorting, each ascending or descending, plus a grade filter. listCards
 * is what is shown. While a filter is active, backupCards holds the full set, and adds and removes
 * are applied to both. Clicking a card removes it here and hands it to the parent
 * UpgradeController. SetButtonActive picks which sort buttons exist for the current upgrade mode.
 * SetSortType then restyles only the buttons that are active.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardListPopup : MonoBehaviour 
{
	public UIExtendWrapContent 	dragPanel;
    public GameObject emptyBG;
    public Transform leftBG;
    public Transform rightBG;
	public UILabel cardCount;
	public UIButton sortGradeBtn;
	public UIButton sortAttBtn;
	public UIButton sortDefBtn;
    public UIButton closeBtn;
	public UITweener gradeSubMenu;

	/// <summary>
	/// Found among the parents in Start. SetButtonActive looks it up itself when it runs before
	/// Start.
	/// </summary>
	UpgradeController 	upgradeController = null;
	/// <summary>
	/// The rows shown on screen. The panel callback indexes this list directly, so its count must
	/// match what was passed to dragPanel.
	/// </summary>
	List<InventoryItem> listCards = new List<InventoryItem>();
	SortType sortType = SortType.None;
	OrderByType orderByType = OrderByType.Asc;
	/// <summary>
	/// A single delegate bound to SelectCard in Start. It is shared by every row button.
	/// </summary>
	EventDelegate 		cardEvent = new EventDelegate();

	/// <summary>
	/// filteredGrade is -1 when no filter is active. Otherwise it holds the enCardGrade value being
	/// shown, and backupCards holds the unfiltered cards.
	/// </summary>
	List<InventoryItem>	backupCards = new List<InventoryItem>();
	int filteredGrade = -1;

	/// <summary>
	/// The comparers are created once and reused by every sort.
	/// </summary>
	ComparerByGradeAsc	sortGradeAsc = new ComparerByGradeAsc();
	ComparerByGradeDesc	sortGradeDesc = new ComparerByGradeDesc();
	ComparerByAttAsc	sortAttAsc = new ComparerByAttAsc();
	ComparerByAttDesc	sortAttDesc = new ComparerByAttDesc();
	ComparerByDefAsc	sortDefAsc = new ComparerByDefAsc();
	ComparerByDefDesc	sortDefDesc = new ComparerByDefDesc();


	private Color32 highlightColor = new Color32(217, 188, 103, 255);
	private Color32 normalColor = new Color32(32, 24, 18, 255);
	string selectSpriteName = "tab_left_a";
	string normalSpriteName = "tab_left_n";

	public enum OrderByType
	{
		Asc,
		Desc
	}
	public enum SortType
	{
		None, 
		Grade,
		Att,
		Def
	}

	/// <summary>
	/// Each enable closes the grade menu and clears the sort highlight. listCards and its order are
	/// left untouched.
	/// </summary>
	void OnEnable()
	{
        if(MetaGameAudioController.Instance != null)
        {
            MetaGameAudioController.Instance.ShowCardList();
        }

		CloseGradeSubMenu();
		SetSortType(SortType.None);
	}

    void OnDisable()
    {
        if(MetaGameAudioController.Instance != null)
        {
            MetaGameAudioController.Instance.HideCardList();
        }       
    }

	void Start()
	{
		cardEvent.Set(this, "SelectCard");
		upgradeController = NGUITools.FindInParents<UpgradeController>(this.gameObject);
		// Screens with an exact 4:3 or 3:2 ratio take the narrower layout. For example, 1024x768
		// gives 0.75 and takes this branch, while 1920x1080 takes the else branch.
		if ( (float)Screen.height / (float)Screen.width == 0.75f || (float)Screen.width / (float)Screen.height == 1.5f)
		{
			Vector3 bgPos = leftBG.localPosition;
			bgPos.x = -540f;
			leftBG.localPosition = bgPos;
			bgPos.x = 532f;
			rightBG.localPosition = bgPos;

			dragPanel.GetComponentInParent<UIPanel>().baseClipRegion = new Vector4(-17f, 0f, 1002f, 276f);	
		}
		else
		{
			Vector3 bgPos = leftBG.localPosition;
			bgPos.x = -595f;
			leftBG.localPosition = bgPos;
			bgPos.x = 576f;
			rightBG.localPosition = bgPos;

			dragPanel.GetComponentInParent<UIPanel>().baseClipRegion = new Vector4(-4f, 0f, 1060f, 276f);
		}
	}

	private void GetCards()
	{
		// Rows are recycled, so the click delegate is added only when it is missing. Otherwise it
		// would pile up on reused buttons. realIndex is the position in listCards.
		dragPanel.Init(listCards.Count, delegate (GameObject item, int index, int realIndex)
		{
			CardListItem cardItem = item.GetComponent<CardListItem>();
			cardItem.SetInfo(realIndex, listCards[realIndex]);
			UIButton btn = item.GetComponent<UIButton>();
			if (!btn.onClick.Contains(cardEvent))
			{
				btn.onClick.Add(cardEvent);
			}

		}, 0f);

        // With five or fewer cards, the empty background is shown.
        if (listCards.Count <= 5)
        {
            emptyBG.SetActive(true);
        }
        else
        {
            emptyBG.SetActive(false);
        }
        UpdateCardCount();
	}

	public int GetCardCount()
	{
		return listCards.Count;
	}

	/// <summary>
	/// The caller's list is copied, not shared. isReverse=true switches to descending, and false
	/// leaves the previous order direction. The result is always sorted by grade. backupCards is
	/// not cleared here.
	/// </summary>
	public void SetCards(List<InventoryItem> cards, bool isReverse = false)
	{
		filteredGrade = -1;
		listCards = new List<InventoryItem>(cards);
		if (isReverse)
		{
			SetOrderByType(OrderByType.Desc);
		}
		SortCard(SortType.Grade);
	}

	/// <summary>
	/// While filtered, every new card goes into backupCards. It is shown only if its grade matches
	/// the filter. Cards with no cardInfo are socket cards, so their socketGrade is compared
	/// instead. The re-sort keeps the filter.
	/// </summary>
	public void AddCard(InventoryItem item)
	{
		if (filteredGrade == -1)
		{
			listCards.Add(item);
		}
		else
		{
			backupCards.Add(item);

			if (item.cardInfo == null) // socketcard
			{
				if (item.socketInfo != null && item.socketInfo.socketGrade == (enCardGrade)filteredGrade)
				{
					listCards.Add(item);
				}
			}
			else if (item.cardInfo.grade == (enCardGrade)filteredGrade)
			{
				listCards.Add(item);
			}
		}

		// With sortType None, SortCard sorts nothing and only refreshes the panel and the count.
		SortCard(sortType, true);
	}

	/// <summary>
	/// Removing an item does not change the order of the rest, so there is no re-sort. The panel
	/// count is updated on the current page. The removed item is then passed to
	/// UpgradeController.AddCard.
	/// </summary>
	public void RemoveCard(InventoryItem item, UIListItem listItem)
	{
		if (filteredGrade == -1)
		{
			listCards.Remove(item);
		}
		else
		{
			backupCards.Remove(item);
			if (item.cardInfo == null) // socketcard
			{
				if (item.socketInfo != null && item.socketInfo.socketGrade == (enCardGrade)filteredGrade)
				{
					listCards.Remove(item);
				}
			}
			else if (item.cardInfo.grade == (enCardGrade)filteredGrade)
			{
				listCards.Remove(item);
			}
		}
		dragPanel.SetCount(listCards.Count, UIExtendWrapContent.PAGE.CURRENT);
		UpdateCardCount();
		upgradeController.AddCard(item);
	}


	/// <summary>
	/// Grade sort without keepFilter first restores the full set from backupCards and drops the
	/// filter. Attack and defence sorts keep the current filter. None sorts nothing. Every path
	/// restyles the buttons and rebuilds the panel.
	/// </summary>
	public void SortCard(SortType type, bool keepFilter = false)
	{
		if (type == SortType.Grade)
		{
			if (!keepFilter && filteredGrade != -1)
			{
				listCards = new List<InventoryItem>(backupCards);
				backupCards.Clear();
				filteredGrade = -1;
			}

			if (orderByType == OrderByType.Desc)
			{
				listCards.Sort(sortGradeDesc);
			}
			else
			{
				listCards.Sort(sortGradeAsc);
			}
		}
		else if (type == SortType.Att)
		{
			if (orderByType == OrderByType.Desc)
			{
				listCards.Sort(sortAttDesc);
			}
			else
			{
				listCards.Sort(sortAttAsc);
			}
		}
		else if (type == SortType.Def)
		{
			if (orderByType == OrderByType.Desc)
			{
				listCards.Sort(sortDefDesc);
			}
			else
			{
				listCards.Sort(sortDefAsc);
			}
		}

		SetSortType(type);
		GetCards();
	}

	/// <summary>
	/// The chosen button gets the highlight colour and the selected sprite, and the others revert.
	/// Buttons inactive in the hierarchy are skipped, so a button shown later keeps its old look
	/// until the next call.
	/// </summary>
	private void SetSortType(SortType type)
	{
		sortType = type;

		if (sortType == SortType.Grade)
		{
            if(sortGradeBtn.gameObject.activeInHierarchy)
                sortGradeBtn.GetComponentInChildren<UILabel>().color = highlightColor;
            if(sortAttBtn.gameObject.activeInHierarchy)
			    sortAttBtn.GetComponentInChildren<UILabel>().color = normalColor;
            if(sortDefBtn.gameObject.activeInHierarchy)
			    sortDefBtn.GetComponentInChildren<UILabel>().color = normalColor;

            if(sortGradeBtn.gameObject.activeInHierarchy)
			    sortGradeBtn.normalSprite = selectSpriteName;
            if(sortAttBtn.gameObject.activeInHierarchy)
			    sortAttBtn.normalSprite = normalSpriteName;
            if(sortDefBtn.gameObject.activeInHierarchy)
			    sortDefBtn.normalSprite = normalSpriteName;
		}
		else if (sortType == SortType.Att)
		{
            if(sortGradeBtn.gameObject.activeInHierarchy)
			    sortGradeBtn.GetComponentInChildren<UILabel>().color = normalColor;
            if(sortAttBtn.gameObject.activeInHierarchy)
			    sortAttBtn.GetComponentInChildren<UILabel>().color = highlightColor;
            if(sortDefBtn.gameObject.activeInHierarchy)
			    sortDefBtn.GetComponentInChildren<UILabel>().color = normalColor;

            if(sortGradeBtn.gameObject.activeInHierarchy)
			    sortGradeBtn.normalSprite = normalSpriteName;
            if(sortAttBtn.gameObject.activeInHierarchy)
			    sortAttBtn.normalSprite = selectSpriteName;
            if(sortDefBtn.gameObject.activeInHierarchy)
			    sortDefBtn.normalSprite = normalSpriteName;
		}
		else if (sortType == SortType.Def)
		{
            if(sortGradeBtn.gameObject.activeInHierarchy)
			    sortGradeBtn.GetComponentInChildren<UILabel>().color = normalColor;
            if(sortAttBtn.gameObject.activeInHierarchy)
			    sortAttBtn.GetComponentInChildren<UILabel>().color = normalColor;
            if(sortDefBtn.gameObject.activeInHierarchy)
			    sortDefBtn.GetComponentInChildren<UILabel>().color = highlightColor;

            if(sortGradeBtn.gameObject.activeInHierarchy)
			    sortGradeBtn.normalSprite = normalSpriteName;
            if(sortAttBtn.gameObject.activeInHierarchy)
			    sortAttBtn.normalSprite = normalSpriteName;
            if(sortDefBtn.gameObject.activeInHierarchy)
			    sortDefBtn.normalSprite = selectSpriteName;
		}
		else if (sortType == SortType.None)
		{
            if(sortGradeBtn.gameObject.activeInHierarchy)
			    sortGradeBtn.GetComponentInChildren<UILabel>().color = normalColor;
            if(sortAttBtn.gameObject.activeInHierarchy)
			    sortAttBtn.GetComponentInChildren<UILabel>().color = normalColor;
            if(sortDefBtn.gameObject.activeInHierarchy)
			    sortDefBtn.GetComponentInChildren<UILabel>().color = normalColor;

            if(sortGradeBtn.gameObject.activeInHierarchy)
			    sortGradeBtn.normalSprite = normalSpriteName;
            if(sortAttBtn.gameObject.activeInHierarchy)
			    sortAttBtn.normalSprite = normalSpriteName;
            if(sortDefBtn.gameObject.activeInHierarchy)
			    sortDefBtn.normalSprite = normalSpriteName;
		}
	}

	void SetOrderByType(OrderByType type)
	{
		orderByType = type;
	}

	/// <summary>
	/// Toggles the grade menu. Opening it activates the menu's parent and plays the tween forward.
	/// </summary>
	public void OnGradeSortBtnPressed()
	{
		if (gradeSubMenu.gameObject.activeInHierarchy)
		{
			CloseGradeSubMenu();
		}
		else
		{
			gradeSubMenu.transform.parent.gameObject.SetActive(true);
			gradeSubMenu.PlayForward();
		}
	}
	
	/// <summary>
	/// Does nothing when the menu is already hidden. Otherwise it deactivates the menu's parent and
	/// snaps each position and scale tween under it back to its from value, so the next PlayForward
	/// starts from the opening pose.
	/// </summary>
	void CloseGradeSubMenu()
	{
		if (gradeSubMenu.gameObject.activeInHierarchy == false)
			return;
		
		gradeSubMenu.transform.parent.gameObject.SetActive(false);
		UITweener [] tweeners = gradeSubMenu.transform.parent.GetComponentsInChildren<UITweener>();
		for (int i = 0 ; i < tweeners.Length ; ++i)
		{
			if (tweeners[i] is TweenPosition)
			{
				tweeners[i].transform.localPosition = (tweeners[i] as TweenPosition).from;
			}
			else if (tweeners[i] is TweenScale)
			{
				tweeners[i].transform.localScale = (tweeners[i] as TweenScale).from;
			}
		}		
	}

	/// <summary>
	/// Pressing grade while it is already sorting ascending switches to descending. Any other state
	/// starts ascending; for example, attack descending becomes grade ascending. The arrow is
	/// flipped horizontally for descending.
	/// </summary>
	public void OnGradeSortSubPressed()
	{
		if (sortType == SortType.Grade && orderByType == OrderByType.Asc)
		{
			SetOrderByType(OrderByType.Desc);
		}
		else
		{
			SetOrderByType(OrderByType.Asc);
		}

		SortCard(SortType.Grade);

		UISprite arrow = gradeSubMenu.transform.Find("arrow").GetComponentInChildren<UISprite>();
		arrow.flip = orderByType == OrderByType.Desc ? global::UIBasicSprite.Flip.Horizontally : global::UIBasicSprite.Flip.Nothing;
		
		CloseGradeSubMenu();
	}

	/// <summary>
	/// The clicked button's GameObject name, upper-cased, is parsed as an enCardGrade. If parsing
	/// throws, the empty catch leaves the list and the filter unchanged.
	/// </summary>
	public void OnGradeFilterPressed(GameObject obj)
	{
		CloseGradeSubMenu();

		try
		{
			enCardGrade grade = (enCardGrade)System.Enum.Parse(typeof(enCardGrade), obj.name.ToUpper());

			// The full set is copied only when no filter is active. Switching from one grade
			// filter to another therefore always filters the full set.
			if (filteredGrade == -1)
			{
				backupCards = new List<InventoryItem>(listCards);
			}

			filteredGrade = (int)grade;

			if (backupCards.Count > 0)
			{
				// Whether the list holds socket cards is decided by the first backup entry.
				if (backupCards[0].cardInfo == null) 	// socketcard
				{
					if (backupCards[0].socketInfo != null)
					{
						listCards = backupCards.FindAll(delegate (InventoryItem card)
														{
															return card.socketInfo.socketGrade == grade;
														});
					}
				}
				else
				{
					listCards = backupCards.FindAll(delegate (InventoryItem card)
													{
														return card.cardInfo.grade == grade;
													});
				}
			}
		
            // FindAll keeps backup order, so a grade order carries over unchanged. Only attack and
            // defence orders are reapplied.
            if (sortType == SortType.Att)
			{
				if (orderByType == OrderByType.Asc)
				{
					listCards.Sort(sortAttAsc);
				}
				else
				{
					listCards.Sort(sortAttDesc);
				}
			}
            else if (sortType == SortType.Def)
			{
				if (orderByType == OrderByType.Asc)
				{
					listCards.Sort(sortDefAsc);
				}
				else
				{
					listCards.Sort(sortDefDesc);
				}
			}

			// The panel jumps back to the first page for the new subset.
			dragPanel.SetCount(listCards.Count, UIExtendWrapContent.PAGE.FIRST);

            if (listCards.Count <= 5)
            {
                emptyBG.SetActive(true);
            }
		}
		catch (System.Exception)
		{
		}
	}

	/// <summary>
	/// The same toggle rule as grade: a second press while ascending switches to descending, and
	/// otherwise the order starts ascending.
	/// </summary>
	public void OnAttSortBtnPressed()
	{
		CloseGradeSubMenu();
		
		if (sortType == SortType.Att && orderByType == OrderByType.Asc)
		{
			SetOrderByType(OrderByType.Desc);
		}
		else
		{
			SetOrderByType(OrderByType.Asc);
		}
		
		SortCard(SortType.Att);
	}
	
	public void OnDefSortBtnPressed()
	{
		CloseGradeSubMenu();
		
		if (sortType == SortType.Def && orderByType == OrderByType.Asc)
		{
			SetOrderByType(OrderByType.Desc);
		}
		else
		{
			SetOrderByType(OrderByType.Asc);
		}
		
		SortCard(SortType.Def);
	}

	/// <summary>
	/// Ignored when the upgrade view reports its source as full.
	/// </summary>
	void SelectCard()
	{
		CloseGradeSubMenu();

		if (upgradeController.upgradeView.SourceIsMax)
		{
			return;
		}

		// UIButton.current is the row button that fired the shared delegate.
		CardListItem cardItem = UIButton.current.GetComponent<CardListItem>();
		UIListItem listItem = cardItem.ListItem;
		RemoveCard(cardItem.GetItem(), listItem);
	}

	private void UpdateCardCount()
	{
        // The count is wrapped in NGUI colour markup.
        cardCount.text = string.Format("[FFDB71]{0}[-]", GetCardCount().ToString());
	}

	/// <summary>
	/// Chooses the visible sort buttons from the reinforce type and the view's sub-state.
	/// Combinations not matched here leave the buttons as they were.
	/// </summary>
	public void SetButtonActive()
	{
        if(upgradeController == null)
        {
            upgradeController = NGUITools.FindInParents<UpgradeController>(this.gameObject);
        }

        if (upgradeController.GetReinforceType() == ReinforceType.LevelUp_General || upgradeController.GetReinforceType() == ReinforceType.LevelUp_Lord || upgradeController.GetReinforceType() == ReinforceType.LevelUp_Socket)
		{
			UpgradeView upgradeView = upgradeController.upgradeView;	
			if (upgradeView.GetReinforceState() == UpgradeView.ReinforceState.General)
			{
				NGUITools.SetActive(sortGradeBtn.gameObject, true);
				NGUITools.SetActive(sortAttBtn.gameObject, true);
				NGUITools.SetActive(sortDefBtn.gameObject, true);
			}
			else if (upgradeView.GetReinforceState() == UpgradeView.ReinforceState.Lord)
			{
				NGUITools.SetActive(sortGradeBtn.gameObject, true);
				NGUITools.SetActive(sortAttBtn.gameObject, false);
				NGUITools.SetActive(sortDefBtn.gameObject, false);
			}
			else if (upgradeView.GetReinforceState() == UpgradeView.ReinforceState.Socket)
			{
				NGUITools.SetActive(sortGradeBtn.gameObject, true);
				NGUITools.SetActive(sortAttBtn.gameObject, false);
				NGUITools.SetActive(sortDefBtn.gameObject, false);
			}
		}
        else if (upgradeController.GetReinforceType() == ReinforceType.Composite_General)
		{
			GenCompositeView view = upgradeController.genCompositeView;
			if (view.GetSubState() == GenCompositeView.SubState.Target)
			{
				NGUITools.SetActive(sortGradeBtn.gameObject, true);
				NGUITools.SetActive(sortAttBtn.gameObject, true);
				NGUITools.SetActive(sortDefBtn.gameObject, true);
			}
			else if (view.GetSubState() == GenCompositeView.SubState.Source)
			{
				NGUITools.SetActive(sortGradeBtn.gameObject, false);
				NGUITools.SetActive(sortAttBtn.gameObject, true);
				NGUITools.SetActive(sortDefBtn.gameObject, true);
			}
		}

        else if (upgradeController.GetReinforceType() == ReinforceType.GradeUp_General)
		{
			GenGradeUpView view = upgradeController.genGradeUpView;
			if (view.GetSubState() == GenGradeUpView.SubState.Target)
			{
				NGUITools.SetActive(sortGradeBtn.gameObject, true);
				NGUITools.SetActive(sortAttBtn.gameObject, true);
				NGUITools.SetActive(sortDefBtn.gameObject, true);
			}
			else if (view.GetSubState() == GenGradeUpView.SubState.Source)
			{
				NGUITools.SetActive(sortGradeBtn.gameObject, false);
				NGUITools.SetActive(sortAttBtn.gameObject, true);
				NGUITools.SetActive(sortDefBtn.gameObject, true);
			}
		}
		else if (upgradeController.GetReinforceType() == ReinforceType.GradeUp_Lord)
		{
			LordGradeUpView view = upgradeController.lordGradeUpView;
			if (view.GetSubState() == LordGradeUpView.SubState.Target)
			{
				NGUITools.SetActive(sortGradeBtn.gameObject, true);
				NGUITools.SetActive(sortAttBtn.gameObject, false);
				NGUITools.SetActive(sortDefBtn.gameObject, false);
			}
			else if (view.GetSubState() == LordGradeUpView.SubState.Source)
			{
				NGUITools.SetActive(sortGradeBtn.gameObject, false);
				NGUITools.SetActive(sortAttBtn.gameObject, false);
				NGUITools.SetActive(sortDefBtn.gameObject, false);
			}
		}
	}
}
