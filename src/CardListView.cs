/*
 * Drives the card inventory panel: it lays out the panel for the screen shape, passes sort and
 * grade-filter presses to the CardList, and keeps the sort tabs' label colors and sprites in step
 * with the chosen sort. Enabling the panel starts its audio and resets sorting to None.
 * SetCardList closes the grade submenu, switches to grade sort and then loads the cards, and the
 * count label is refreshed after each load or addition. The parent DeckController, found in Start,
 * receives the close request. The SetButtonActive overloads decide which sort tabs and revert/save
 * buttons are visible in each mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardListView : MonoBehaviour {

    public CardList cardList;
	public UILabel	cardCount;

    public UIButton backBtn;
    public UIButton sortGradeBtn;
    public UIButton sortAttBtn;
    public UIButton sortDefBtn;
    public UITweener gradeSubMenu;

    public UIButton revertBtn;
    public UIButton saveBtn;

    public Transform leftBG;
    public Transform rightBG;

	/// <summary>
	/// Passed straight to CardList.SortCard; None leaves every tab unhighlighted.
	/// </summary>
	public enum SortType
	{
		None,
		Grade,
		Att,
		Def
	}
    /// <summary>
    /// Looked up among the parents in Start, so OnCloseBtnPressed needs Start to have run first.
    /// </summary>
    private DeckController deckController;

    private EventDelegate backBtnPressed;
    /// <summary>
    /// Last value given to SetSortState; it decides which tab is drawn highlighted.
    /// </summary>
    private SortType currentSortType;

    /// <summary>
    /// Label color of the selected sort tab; normalColor is used for every other tab.
    /// </summary>
    private Color highlightColor = new Color(217f / 255f, 188f / 255f, 103f / 255f);
    private Color normalColor = new Color(32f / 255f, 24f / 255f, 18f / 255f);

    /// <summary>
    /// Sprite names written into each tab's UIButton.normalSprite for the selected and unselected
    /// look.
    /// </summary>
    private string selectSpriteName = "tab_left_a";
    private string normalSpriteName = "tab_left_n";

    /// <summary>
    /// Runs every time the panel is shown, so a reopened panel starts with the grade arrow
    /// unflipped and no tab highlighted; the audio call is skipped when no MetaGameAudioController
    /// instance exists.
    /// </summary>
    private void OnEnable()
    {
        if (MetaGameAudioController.Instance != null)
        {
            MetaGameAudioController.Instance.ShowCardList();
        }
        gradeSubMenu.transform.Find("arrow").GetComponentInChildren<UISprite>().flip = UIBasicSprite.Flip.Nothing;
        SetSortState(SortType.None);
    }

    void OnDisable()
    {
        if (MetaGameAudioController.Instance != null)
        {
            MetaGameAudioController.Instance.HideCardList();
        }
    }

    void Start()
    {
        deckController = NGUITools.FindInParents<DeckController>(gameObject);

        // Picks the narrower background spacing and clip width for 4:3 or 3:2 screens by exact
        // float ratios, e.g. 1024x768 gives 768/1024 = 0.75 and 960x640 gives 960/640 = 1.5; any
        // other shape, such as 16:9, takes the else branch.
        if ((float)Screen.height / (float)Screen.width == 0.75f || (float)Screen.width / (float)Screen.height == 1.5f)
        {
            Vector3 pos = leftBG.localPosition;
            pos.x = -540;
            leftBG.localPosition = pos;
            pos.x = 532;
            rightBG.localPosition = pos;

            // The Vector4 is the panel clip's center x, center y, width and height, kept in step
            // with where the two backgrounds are placed.
            cardList.GetComponent<UIPanel>().baseClipRegion = new Vector4(-17, 0, 1002, 276);
        }
        else
        {
            Vector3 pos = leftBG.localPosition;
            pos.x = -595;
            leftBG.localPosition = pos;
            pos.x = 576;
            rightBG.localPosition = pos;

            cardList.GetComponent<UIPanel>().baseClipRegion = new Vector4(-14, 0, 1064, 276);
        }
    }

	/// <summary>
	/// Closes the submenu and marks grade as the sort before handing the cards to CardList, so the
	/// grade tab is highlighted for every newly loaded list; the count is read back from CardList
	/// afterwards.
	/// </summary>
	public void SetCardList ( List<InventoryItem> cards )
	{
        CloseGradeSubMenu();
        SetSortState(SortType.Grade);
        cardList.SetCards( cards );
        UpdateCardCount();
	}

    /// <summary>
    /// Adds one card and refreshes the count; this method does not call SortCard again.
    /// </summary>
    public void AddCardToList ( InventoryItem item )
    {
        cardList.AddCard( item );
        UpdateCardCount();
    }

	/// <summary>
	/// Hands control back by setting the DeckController's state to None.
	/// </summary>
	public void OnCloseBtnPressed ()
	{
        deckController.SetDeckState(DeckController.DeckState.None, true);
	}

    /// <summary>
    /// Toggles the grade submenu: a press while it is showing closes it instead of replaying the
    /// tween. The parent is activated because the menu counts as shown only through
    /// activeInHierarchy.
    /// </summary>
    public void OnGradeSortBtnPressed()
    {
        if (gradeSubMenu.gameObject.activeInHierarchy)
        {
            CloseGradeSubMenu();
            return;
        }

        gradeSubMenu.transform.parent.gameObject.SetActive(true);
        gradeSubMenu.PlayForward();
    }

    /// <summary>
    /// Returns early when the menu is already hidden. Otherwise it deactivates the menu's parent,
    /// then, for each TweenPosition or TweenScale returned from under that parent, sets the
    /// transform back to the tween's from value so the next PlayForward starts at the opening pose.
    /// </summary>
    public void CloseGradeSubMenu()
    {
        if (!gradeSubMenu.gameObject.activeInHierarchy)
            return;

        gradeSubMenu.transform.parent.gameObject.SetActive(false);
        UITweener[] tweens = gradeSubMenu.transform.parent.GetComponentsInChildren<UITweener>();
        for (int i = 0; i < tweens.Length; ++i)
        {
            if (tweens[i] is TweenPosition)
            {
                tweens[i].transform.localPosition = (tweens[i] as TweenPosition).from;
            }
            else if(tweens[i] is TweenScale)
            {
                tweens[i].transform.localScale = (tweens[i] as TweenScale).from;
            }
        }
    }

    /// <summary>
    /// Reapplies SortType.Grade first, then flips the arrow from cardList.isAsc as it stands after
    /// SortCard has run: ascending leaves the arrow unflipped, descending mirrors it horizontally.
    /// </summary>
    public void OnGradeSortSubPressed()
    {
        UISprite sprite = gradeSubMenu.transform.Find("arrow").GetComponentInChildren<UISprite>();

        SetSortState(SortType.Grade);
        sprite.flip = cardList.isAsc == true ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Horizontally;
        CloseGradeSubMenu();
    }

    /// <summary>
    /// The pressed object's name, upper-cased, must match an enCardGrade member; a name matching
    /// none makes Enum.Parse throw, and the empty catch then leaves the list unfiltered. Exceptions
    /// from FilterCard are swallowed the same way.
    /// </summary>
    public void OnGradeFilterPressed(GameObject obj)
    {
        CloseGradeSubMenu();
        try
        {
            enCardGrade grade = (enCardGrade)System.Enum.Parse(typeof(enCardGrade), obj.name.ToUpper());
            cardList.FilterCard(grade);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Closes the grade submenu first, then sorts by SortType.Att; the next handler does the same
    /// for SortType.Def.
    /// </summary>
    public void OnSTSortBtnPressed()
    {
        CloseGradeSubMenu();
        SetSortState(SortType.Att);
    }
    
    public void OnHPSortBtnPressed()
    {
        CloseGradeSubMenu();
        SetSortState(SortType.Def);
    }

    /// <summary>
    /// Records the sort, restyles the three tabs and then calls CardList.SortCard, also for None.
    /// Each branch gives the chosen tab highlightColor and selectSpriteName and the others
    /// normalColor and normalSpriteName; None resets all three. Tabs hidden by SetButtonActive are
    /// skipped, so a tab shown later keeps its old style until the next call.
    /// </summary>
    public void SetSortState(SortType type)
    {
        currentSortType = type;

        if (currentSortType == SortType.Grade)
        {
            if (sortGradeBtn.gameObject.activeInHierarchy)
                sortGradeBtn.GetComponentInChildren<UILabel>().color = highlightColor;
            if (sortAttBtn.gameObject.activeInHierarchy)
                sortAttBtn.GetComponentInChildren<UILabel>().color = normalColor;
            if (sortDefBtn.gameObject.activeInHierarchy)    
                sortDefBtn.GetComponentInChildren<UILabel>().color = normalColor;

            if (sortGradeBtn.gameObject.activeInHierarchy)
                sortGradeBtn.normalSprite = selectSpriteName;
            if (sortAttBtn.gameObject.activeInHierarchy)
                sortAttBtn.normalSprite = normalSpriteName;
            if (sortDefBtn.gameObject.activeInHierarchy)
                sortDefBtn.normalSprite = normalSpriteName;
        }
        else if (currentSortType == SortType.Att)
        {
            if (sortGradeBtn.gameObject.activeInHierarchy)
                sortGradeBtn.GetComponentInChildren<UILabel>().color = normalColor;
            if (sortAttBtn.gameObject.activeInHierarchy)
                sortAttBtn.GetComponentInChildren<UILabel>().color = highlightColor;
            if (sortDefBtn.gameObject.activeInHierarchy)
                sortDefBtn.GetComponentInChildren<UILabel>().color = normalColor;

            if (sortGradeBtn.gameObject.activeInHierarchy)
                sortGradeBtn.normalSprite = normalSpriteName;
            if (sortAttBtn.gameObject.activeInHierarchy)
                sortAttBtn.normalSprite = selectSpriteName;
            if (sortDefBtn.gameObject.activeInHierarchy)
                sortDefBtn.normalSprite = normalSpriteName;
        }
        else if (currentSortType == SortType.Def)
        {
            if (sortGradeBtn.gameObject.activeInHierarchy)
                sortGradeBtn.GetComponentInChildren<UILabel>().color = normalColor;
            if (sortAttBtn.gameObject.activeInHierarchy)
                sortAttBtn.GetComponentInChildren<UILabel>().color = normalColor;
            if (sortDefBtn.gameObject.activeInHierarchy)
                sortDefBtn.GetComponentInChildren<UILabel>().color = highlightColor;

            if (sortGradeBtn.gameObject.activeInHierarchy)
                sortGradeBtn.normalSprite = normalSpriteName;
            if (sortAttBtn.gameObject.activeInHierarchy)
                sortAttBtn.normalSprite = normalSpriteName;
            if (sortDefBtn.gameObject.activeInHierarchy)
                sortDefBtn.normalSprite = selectSpriteName;
        }
        else if (currentSortType == SortType.None)
        {
            if (sortGradeBtn.gameObject.activeInHierarchy)
                sortGradeBtn.GetComponentInChildren<UILabel>().color = normalColor;
            if (sortAttBtn.gameObject.activeInHierarchy)
                sortAttBtn.GetComponentInChildren<UILabel>().color = normalColor;
            if (sortDefBtn.gameObject.activeInHierarchy)
                sortDefBtn.GetComponentInChildren<UILabel>().color = normalColor;

            if (sortGradeBtn.gameObject.activeInHierarchy)
                sortGradeBtn.normalSprite = normalSpriteName;
            if (sortAttBtn.gameObject.activeInHierarchy)
                sortAttBtn.normalSprite = normalSpriteName;
            if (sortDefBtn.gameObject.activeInHierarchy)
                sortDefBtn.normalSprite = normalSpriteName;
        }

        cardList.SortCard(currentSortType);
    }

    /// <summary>
    /// Shows CardList's count inside an NGUI color tag; [-] closes the tag.
    /// </summary>
    public void UpdateCardCount() {
        cardCount.text = string.Format("[FFDB71]{0}[-]", cardList.GetCardCount().ToString());
    }

    /// <summary>
    /// General shows every button; Lord keeps only the grade tab plus revert and save; SellCards
    /// and SocketEquip show all three sort tabs but hide revert and save. Any other state changes
    /// nothing.
    /// </summary>
    public void SetButtonActive(DeckController.DeckState state)
    {
        if (state == DeckController.DeckState.General)
        {
            NGUITools.SetActive(sortGradeBtn.gameObject, true);
            NGUITools.SetActive(sortAttBtn.gameObject, true);
            NGUITools.SetActive(sortDefBtn.gameObject, true);
            NGUITools.SetActive(revertBtn.gameObject, true);
            NGUITools.SetActive(saveBtn.gameObject, true);
        }
        else if (state == DeckController.DeckState.Lord)
        {
            NGUITools.SetActive(sortGradeBtn.gameObject, true);
            NGUITools.SetActive(sortAttBtn.gameObject, false);
            NGUITools.SetActive(sortDefBtn.gameObject, false);
            NGUITools.SetActive(revertBtn.gameObject, true);
            NGUITools.SetActive(saveBtn.gameObject, true);
        }
        else if (state == DeckController.DeckState.SellCards)
        {
            NGUITools.SetActive(sortGradeBtn.gameObject, true);
            NGUITools.SetActive(sortAttBtn.gameObject, true);
            NGUITools.SetActive(sortDefBtn.gameObject, true);
            NGUITools.SetActive(revertBtn.gameObject, false);
            NGUITools.SetActive(saveBtn.gameObject, false);
        }
        else if (state == DeckController.DeckState.SocketEquip)
        {
            NGUITools.SetActive(sortGradeBtn.gameObject, true);
            NGUITools.SetActive(sortAttBtn.gameObject, true);
            NGUITools.SetActive(sortDefBtn.gameObject, true);
            NGUITools.SetActive(revertBtn.gameObject, false);
            NGUITools.SetActive(saveBtn.gameObject, false);
        }
    }

    /// <summary>
    /// The Source sub-state keeps only the grade tab; every other sub-state shows all three sort
    /// tabs. Revert and save stay hidden in both cases.
    /// </summary>
    public void SetButtonActive(SocketEquipView.SubState state)
    {
        if (state == SocketEquipView.SubState.Source)
        {
            NGUITools.SetActive(sortGradeBtn.gameObject, true);
            NGUITools.SetActive(sortAttBtn.gameObject, false);
            NGUITools.SetActive(sortDefBtn.gameObject, false);
            NGUITools.SetActive(revertBtn.gameObject, false);
            NGUITools.SetActive(saveBtn.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(sortGradeBtn.gameObject, true);
            NGUITools.SetActive(sortAttBtn.gameObject, true);
            NGUITools.SetActive(sortDefBtn.gameObject, true);
            NGUITools.SetActive(revertBtn.gameObject, false);
            NGUITools.SetActive(saveBtn.gameObject, false);
        }
    }

    /// <summary>
    /// All shows all three sort tabs, while LordCard and every other type keep only the grade tab.
    /// Revert and save are hidden for every type.
    /// </summary>
    public void SetButtonActive(SellCardType type)
    {
        if (type == SellCardType.All)
        {
            NGUITools.SetActive(sortGradeBtn.gameObject, true);
            NGUITools.SetActive(sortAttBtn.gameObject, true);
            NGUITools.SetActive(sortDefBtn.gameObject, true);
            NGUITools.SetActive(revertBtn.gameObject, false);
            NGUITools.SetActive(saveBtn.gameObject, false);
        }
        else if (type == SellCardType.LordCard)
        {
            NGUITools.SetActive(sortGradeBtn.gameObject, true);
            NGUITools.SetActive(sortAttBtn.gameObject, false);
            NGUITools.SetActive(sortDefBtn.gameObject, false);
            NGUITools.SetActive(revertBtn.gameObject, false);
            NGUITools.SetActive(saveBtn.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(sortGradeBtn.gameObject, true);
            NGUITools.SetActive(sortAttBtn.gameObject, false);
            NGUITools.SetActive(sortDefBtn.gameObject, false);
            NGUITools.SetActive(revertBtn.gameObject, false);
            NGUITools.SetActive(saveBtn.gameObject, false);
        }
    }
}
