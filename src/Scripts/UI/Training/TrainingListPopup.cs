/*
 * Shows a scrollable list of inventory cards for a training slot and lets the player sort it by
 * grade, attack or defense and filter it by grade. SetCards must run first: it stores the slot and
 * the list, then sorts by grade, which rebuilds the panel through GetCards. While a grade filter
 * is active, backupCards holds the full list and listCards holds the filtered subset, and AddCard
 * and RemoveCard keep both in step. Clicking a card plays its selection tween, removes the card
 * from the list, passes it to the slot and hides the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class TrainingListPopup : MonoBehaviour
{
    public enum SortType
    {
        None,
        Grade,
        Att,
        Def,
    }

    public enum OrderByType
    {
        Asc,
        Desc
    }

    public UIExtendWrapContent dragPanel;
    public GameObject emptyBG;
    public Transform leftBG;
    public Transform rightBG;
    public UILabel cardCount;

    public UIButton sortGradeBtn;
    public UIButton sortAttBtn;
    public UIButton sortDefBtn;

    public UITweener gradeSubMenu;

    private TrainingSlot currentSlot = null;

    /// <summary>
    /// Cards currently shown. The panel's item callback indexes into it by realIndex, so any change
    /// must be followed by Init or SetCount to keep the counts in step.
    /// </summary>
    private List<InventoryItem> listCards = new List<InventoryItem>();
    /// <summary>
    /// Full unfiltered list. It is filled only while filteredGrade is not -1 and is empty
    /// otherwise.
    /// </summary>
    private List<InventoryItem> backupCards = new List<InventoryItem>();

    /// <summary>
    /// Shared click handler, bound to SelectCard by name in Start. The same instance is added to
    /// every card button.
    /// </summary>
    private EventDelegate cardEvent = new EventDelegate();

    private ComparerByGradeAsc sortGradeAsc = new ComparerByGradeAsc();
    private ComparerByGradeDesc sortGradeDesc = new ComparerByGradeDesc();
    private ComparerByAttAsc sortAttAsc = new ComparerByAttAsc();
    private ComparerByAttDesc sortAttDesc = new ComparerByAttDesc();
    private ComparerByDefAsc sortDefAsc = new ComparerByDefAsc();
    private ComparerByDefDesc sortDefDesc = new ComparerByDefDesc();

    /// <summary>
    /// Last sort applied. Together with orderByType it decides whether a repeated button press
    /// flips the order to descending.
    /// </summary>
    private SortType sortType = SortType.None;
    private OrderByType orderByType = OrderByType.Asc;

    private bool isAsc = false;


    Color highlightColor = new Color(0.8509804f, 0.7372549f, 0.4039216f, 1f);
    Color normalColor = new Color(0.1254902f, 0.09411765f, 0.07058824f);

    string selectSpriteName = "tab_left_a";
    string normalSpriteName = "tab_left_n";

    /// <summary>
    /// -1 means no filter; any other value is the int value of the enCardGrade being shown.
    /// </summary>
    int filteredGrade = -1;

    void OnEnable()
    {
        if (SceneSingleton<MetaGameAudioController>.Instance != null)
        {
            SceneSingleton<MetaGameAudioController>.Instance.ShowCardList();
        }

        // Clears the highlighted sort button on each open. orderByType is not reset, but because
        // sortType becomes None, the next sort press always starts ascending.
        SetSortType(SortType.None);
    }

    void OnDisable()
    {
        if (SceneSingleton<MetaGameAudioController>.Instance != null)
        {
            SceneSingleton<MetaGameAudioController>.Instance.HideCardList();
        }
    }

    void Start()
    {
        cardEvent.Set(this, "SelectCard");

        // Picks one of two layouts. A height/width of 0.75 (e.g. 1024x768) or a width/height of
        // exactly 1.5 (e.g. 960x640) selects the narrower backgrounds and clip region. Any other
        // aspect, such as 1920x1080 giving 0.5625, uses the wider one. The comparisons are exact,
        // so a size whose ratio is only near these values falls to the else branch.
        float ratio = (float)Screen.height / (float)Screen.width;

        if (ratio == 0.75f || (float)Screen.width / (float)Screen.height == 1.5f)
        {
            Vector3 tempPosi = leftBG.localPosition;
            tempPosi.x = -540f;
            leftBG.localPosition = tempPosi;
            tempPosi.x = 532f;
            rightBG.localPosition = tempPosi;
            dragPanel.GetComponentInParent<UIPanel>().baseClipRegion = new Vector4(-17f, 0f, 1002f, 276f);
        }
        else
        {
            Vector3 tempPosi = leftBG.localPosition;
            tempPosi.x = -595f;
            leftBG.localPosition = tempPosi;
            tempPosi.x = 576f;
            rightBG.localPosition = tempPosi;
            dragPanel.GetComponentInParent<UIPanel>().baseClipRegion = new Vector4(-14f, 0f, 1064f, 276f);
        }

    }

    void GetCards()
    {
        // Rebuilds the panel for the whole list. The callback fills each visible item from
        // listCards[realIndex] and attaches cardEvent.
        dragPanel.Init(listCards.Count, (item, index, realIndex) =>
            {
                CardListItem listItem = item.GetComponent<CardListItem>();
                listItem.SetInfo(realIndex, listCards[realIndex]);

                UIButton button = item.GetComponent<UIButton>();
                // Items may pass through this callback more than once, so the check keeps a single
                // cardEvent per button.
                if (!button.onClick.Contains(cardEvent))
                {
                    button.onClick.Add(cardEvent);
                }
            }, 0f);

        // With fewer than five cards the empty background is shown: 4 cards shows it, 5 hides it.
        if (listCards.Count < 5)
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

    // 카드 껴넣을 재료 카드 리스트.
    public void SetCards(List<InventoryItem> cards, TrainingSlot slot)
    {
        currentSlot = slot;

        filteredGrade = -1;
        backupCards.Clear();

        // The caller's list is kept by reference, not copied, so later sorts, adds and removes
        // change it too.
        listCards = cards;
        SortCard(SortType.Grade);
    }

    public void AddCard(InventoryItem item)
    {
        // In unfiltered mode the item is only appended; the list is neither re-sorted nor redrawn
        // here.
        if (filteredGrade == -1)
        {
            // 필터링 모드가 아닌 경우
            listCards.Add(item);
        }
        else
        {
            backupCards.Add(item);
            // Items without cardInfo are matched on their socket grade, and the rest on their card
            // grade. An item that doesn't match stays only in backupCards.
            if (item.cardInfo == null)
            {
                if (item.socketInfo != null
                    && item.socketInfo.socketGrade == (enCardGrade)filteredGrade)
                {
                    listCards.Add(item);
                }
            }
            else if (item.cardInfo.grade == (enCardGrade)filteredGrade)
            {
                listCards.Add(item);
            }

            // Re-sorts by the current type, which also rebuilds the panel. If that type is Grade,
            // SortCard clears the filter and restores the full list.
            SortCard(sortType);
        }
    }

    // 필터링 모드/일반 모드에 따라서 리스트의 어느쪽을 수정해야 하는지 체크해서, 해당 리스트(listCards, backupCards)에서 카드를 삭제함.
    public void RemoveCard(InventoryItem item, UIListItem listItem)
    {
        if (filteredGrade == -1)
        {
            // 필터링 모드가 아닌 경우
            listCards.Remove(item);
        }
        else
        {
            backupCards.Remove(item);
            if (item.cardInfo == null)
            {
                if (item.socketInfo != null
                    && item.socketInfo.socketGrade == (enCardGrade)filteredGrade)
                {
                    listCards.Remove(item);
                }
            }
            else if (item.cardInfo.grade == (enCardGrade)filteredGrade)
            {
                listCards.Remove(item);
            }
        }

        // CURRENT keeps the panel on its present page after the removal. The removed item is then
        // handed to currentSlot, which SetCards must already have set.
        dragPanel.SetCount(listCards.Count, UIExtendWrapContent.PAGE.CURRENT);
        UpdateCardCount();
        currentSlot.SetSlot(item);
    }

    public void FilterCard(enCardGrade grade)
    {
        // The snapshot is taken only when entering filter mode, so switching from one grade filter
        // to another filters the full list, not the previous subset.
        if (filteredGrade == -1)
        {
            backupCards = new List<InventoryItem>(listCards);
        }

        filteredGrade = (int)grade;

        // If the backup is empty, or its first item has neither cardInfo nor socketInfo, listCards
        // is not replaced.
        if (backupCards.Count > 0)
        {
            // 필터값과 비교할 기준을 정하기 위해서 리스트의 첫번째 요소 체크
            if (backupCards[0].cardInfo == null)
            {
                // 스킬이 아닌 스킬소켓이면
                if (backupCards[0].socketInfo != null)
                {
                    listCards = backupCards.FindAll(card => card.socketInfo.socketGrade == grade);
                }
            }
            else
            {
                // 스킬인 경우
                listCards = backupCards.FindAll(card => card.cardInfo.grade == grade);
            }
        }

        // Requests the FIRST page, unlike the CURRENT page used after a removal.
        dragPanel.SetCount(listCards.Count, UIExtendWrapContent.PAGE.FIRST);

        if (listCards.Count <= 5)
        {
            emptyBG.SetActive(true);
        }
        else
        {
            emptyBG.SetActive(false);
        }
    }

    public void SortCard(SortType type)
    {
        if (type == SortType.Grade)
        {
            // Sorting by grade ends any filter: the full list is restored from backupCards before
            // sorting.
            if (filteredGrade != -1)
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
            // Attack and defense sorts act on listCards only, so a grade filter stays in place.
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

        // The button highlight follows the sort just applied, and then GetCards redraws the whole
        // list.
        SetSortType(type);

        GetCards();
    }

    void SetSortType(SortType type)
    {
        // Each branch gives only the matching button the highlight label color and select sprite
        // and resets the others; None resets all three. Buttons not active in the hierarchy are
        // skipped.
        sortType = type;

        if (sortType == SortType.Grade)
        {
            if (sortGradeBtn.gameObject.activeInHierarchy)
            {
                sortGradeBtn.GetComponentInChildren<UILabel>().color = highlightColor;
            }
            if (sortAttBtn.gameObject.activeInHierarchy)
            {
                sortAttBtn.GetComponentInChildren<UILabel>().color = normalColor;
            }
            if (sortDefBtn.gameObject.activeInHierarchy)
            {
                sortDefBtn.GetComponentInChildren<UILabel>().color = normalColor;
            }
            if (sortGradeBtn.gameObject.activeInHierarchy)
            {
                sortGradeBtn.normalSprite = selectSpriteName;
            }
            if (sortAttBtn.gameObject.activeInHierarchy)
            {
                sortAttBtn.normalSprite = normalSpriteName;
            }
            if (sortDefBtn.gameObject.activeInHierarchy)
            {
                sortDefBtn.normalSprite = normalSpriteName;
            }
        }
        else if (sortType == SortType.Att)
        {
            if (sortGradeBtn.gameObject.activeInHierarchy)
            {
                sortGradeBtn.GetComponentInChildren<UILabel>().color = normalColor;
            }
            if (sortAttBtn.gameObject.activeInHierarchy)
            {
                sortAttBtn.GetComponentInChildren<UILabel>().color = highlightColor;
            }
            if (sortDefBtn.gameObject.activeInHierarchy)
            {
                sortDefBtn.GetComponentInChildren<UILabel>().color = normalColor;
            }
            if (sortGradeBtn.gameObject.activeInHierarchy)
            {
                sortGradeBtn.normalSprite = normalSpriteName;
            }
            if (sortAttBtn.gameObject.activeInHierarchy)
            {
                sortAttBtn.normalSprite = selectSpriteName;
            }
            if (sortDefBtn.gameObject.activeInHierarchy)
            {
                sortDefBtn.normalSprite = normalSpriteName;
            }
        }
        else if (sortType == SortType.Def)
        {
            if (sortGradeBtn.gameObject.activeInHierarchy)
            {
                sortGradeBtn.GetComponentInChildren<UILabel>().color = normalColor;
            }
            if (sortAttBtn.gameObject.activeInHierarchy)
            {
                sortAttBtn.GetComponentInChildren<UILabel>().color = normalColor;
            }
            if (sortDefBtn.gameObject.activeInHierarchy)
            {
                sortDefBtn.GetComponentInChildren<UILabel>().color = highlightColor;
            }
            if (sortGradeBtn.gameObject.activeInHierarchy)
            {
                sortGradeBtn.normalSprite = normalSpriteName;
            }
            if (sortAttBtn.gameObject.activeInHierarchy)
            {
                sortAttBtn.normalSprite = normalSpriteName;
            }
            if (sortDefBtn.gameObject.activeInHierarchy)
            {
                sortDefBtn.normalSprite = selectSpriteName;
            }
        }
        else if (sortType == SortType.None)
        {
            if (sortGradeBtn.gameObject.activeInHierarchy)
            {
                sortGradeBtn.GetComponentInChildren<UILabel>().color = normalColor;
            }
            if (sortAttBtn.gameObject.activeInHierarchy)
            {
                sortAttBtn.GetComponentInChildren<UILabel>().color = normalColor;
            }
            if (sortDefBtn.gameObject.activeInHierarchy)
            {
                sortDefBtn.GetComponentInChildren<UILabel>().color = normalColor;
            }
            if (sortGradeBtn.gameObject.activeInHierarchy)
            {
                sortGradeBtn.normalSprite = normalSpriteName;
            }
            if (sortAttBtn.gameObject.activeInHierarchy)
            {
                sortAttBtn.normalSprite = normalSpriteName;
            }
            if (sortDefBtn.gameObject.activeInHierarchy)
            {
                sortDefBtn.normalSprite = normalSpriteName;
            }
        }
    }

    void SetOrderByType(OrderByType type)
    {
        orderByType = type;
    }

    #region UI Event

    public void OnGradeSortBtnPressed()
    {
        // Acts as a toggle: a second press while the submenu is active closes it.
        if (gradeSubMenu.gameObject.activeInHierarchy)
        {
            CloseGradeSubMenu();
            return;
        }

        gradeSubMenu.transform.parent.gameObject.SetActive(true);
        gradeSubMenu.PlayForward();
    }

    void CloseGradeSubMenu()
    {
        if (!gradeSubMenu.gameObject.activeInHierarchy)
            return;

        // Deactivates the parent and puts each position or scale tween target back at its from
        // value, so the next open plays from the start.
        gradeSubMenu.transform.parent.gameObject.SetActive(false);

        UITweener[] tweens = gradeSubMenu.transform.parent.GetComponentsInChildren<UITweener>();
        for (int i = 0; i < tweens.Length; ++i)
        {
            if (tweens[i] is TweenPosition)
            {
                tweens[i].transform.localPosition = (tweens[i] as TweenPosition).from;
            }
            else if (tweens[i] is TweenScale)
            {
                tweens[i].transform.localScale = (tweens[i] as TweenScale).from;
            }
        }
    }

    public void OnGradeSortSubPressed()
    {
        // Asc flips to Desc only when grade was already the sort. For example, after an attack
        // sort, pressing this gives Asc, a second press gives Desc, and a third gives Asc.
        if (sortType == SortType.Grade && orderByType == OrderByType.Asc)
        {
            SetOrderByType(OrderByType.Desc);
        }
        else
        {
            SetOrderByType(OrderByType.Asc);
        }

        SortCard(SortType.Grade);
        var arrowSprite = gradeSubMenu.transform.Find("arrow").GetComponentInChildren<UISprite>();
        // The arrow is drawn unflipped for ascending and flipped horizontally for descending.
        arrowSprite.flip = (orderByType == OrderByType.Asc) ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Horizontally;
        CloseGradeSubMenu();
    }

    public void OnGradeFilterPressed(GameObject obj)
    {
        CloseGradeSubMenu();
        try
        {
            // The grade comes from the pressed object's name in upper case. A name that isn't an
            // enCardGrade member throws, and the exception is swallowed, leaving the list
            // unchanged with the submenu already closed.
            enCardGrade grade = (enCardGrade)Enum.Parse(typeof(enCardGrade), obj.name.ToUpper());
            FilterCard(grade);
        }
        catch
        {
        }
    }


    public void OnAttSortBtnPressed()
    {
        CloseGradeSubMenu();

        // Same toggle as grade: repeated presses alternate between Asc and Desc, while switching
        // from another sort starts at Asc.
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

    void SelectCard()
    {
        // Runs as a coroutine so the selection tween can finish before the card is removed.
        StartCoroutine(SelectCard_Coroutine());
    }

    IEnumerator SelectCard_Coroutine()
    {
        // UIButton.current is read before the first yield, while the click is still being handled;
        // the coroutine runs synchronously up to that yield.
        CardListItem item = UIButton.current.GetComponent<CardListItem>();
        UIListItem listItem = item.ListItem;

        if (item.twGenSelected != null)
        {
            item.twGenSelected.enabled = true;
            item.twGenSelected.ResetToBeginning();
            item.twGenSelected.PlayForward();

            // Waits one tween duration before reversing; a card without the tween is removed at
            // once.
            yield return new WaitForSeconds(item.twGenSelected.duration);

            item.twGenSelected.PlayReverse();
        }

        // Removal updates the lists, the panel count and the count label, and passes the item to
        // the slot. The popup is then hidden, which triggers OnDisable.
        RemoveCard(item.GetItem(), listItem);
        this.gameObject.SetActive(false);
    }

    void UpdateCardCount()
    {
        // The count is wrapped in an NGUI color tag for the label.
        cardCount.text = string.Format("[FFDB71]{0}[-]", GetCardCount().ToString());
    }


    #endregion
}
