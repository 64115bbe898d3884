/*
 * Shows inventory cards in a wrap-content scroll panel, with grade filtering and sorting, and
 * hands a clicked card to a parent DeckController or ChangeView. listCards is what the panel
 * displays. While a grade filter is active (filteredGrade is not -1), backupCards holds the full
 * set. Setting, adding, filtering and sorting each resort listCards and then rebuild the panel. A
 * click runs SelectCard, which removes the card from both lists and gives it to the parent found
 * in Awake, with DeckController checked first.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardList : MonoBehaviour {

    public UIExtendWrapContent dragPanel;
    public bool isAsc = true;

    private DeckController deckController;
    private ChangeView changeView;

    private List<InventoryItem> listCards = new List<InventoryItem>();
    private List<InventoryItem> backupCards = new List<InventoryItem>();
    /// <summary>
    /// -1 means no filter; otherwise the value is an enCardGrade.
    /// </summary>
    private int filteredGrade = -1;
    /// <summary>
    /// With None, Sort matches no branch and the list keeps insertion order.
    /// </summary>
    private CardListView.SortType sortType = CardListView.SortType.None;
    private EventDelegate cardEvent = new EventDelegate();

    private ComparerByGradeAsc sortGradeAsc = new ComparerByGradeAsc();
    private ComparerByGradeDesc sortGradeDesc = new ComparerByGradeDesc();
    private ComparerByAttAsc sortAttAsc = new ComparerByAttAsc();
    private ComparerByAttDesc sortAttDesc = new ComparerByAttDesc();
    private ComparerByDefAsc sortDefAsc = new ComparerByDefAsc();
    private ComparerByDefDesc sortDefDesc = new ComparerByDefDesc();

    void Awake()
    {
        // One delegate object bound to SelectCard by name and shared by every button, so Refresh
        // can test for it with Contains.
        cardEvent.Set(this, "SelectCard");
        deckController = NGUITools.FindInParents<DeckController>(gameObject);
        changeView = NGUITools.FindInParents<ChangeView>(gameObject);
    }

    public int GetCardCount()
    {
        return listCards.Count;
    }

    public void SetCards(List<InventoryItem> cards)
    {
        filteredGrade = -1;
        backupCards.Clear();
        // Copies the list so that sorting and removal leave the caller's list untouched. Direction
        // resets to ascending, but the sort type is kept.
        listCards = new List<InventoryItem>(cards);
        isAsc = true;

        Sort();
        Refresh();
    }

    public void AddCard(InventoryItem item)
    {
        // With no filter, a card goes straight into the visible list. When filtered, it goes into
        // the full set, and into the visible list only if its grade matches.
        if (filteredGrade == -1)
        {
            listCards.Add(item);
        }
        else
        {
            backupCards.Add(item);
            if (GetGrade(item) == (enCardGrade)filteredGrade)
            {
                listCards.Add(item);
            }
        }

        Sort();
        Refresh();
    }

    public void FilterCard(enCardGrade grade)
    {
        // The full set is snapshotted only on the first filter, so filtering A and then B picks B
        // cards from all cards, not from the A subset.
        if (filteredGrade == -1)
        {
            backupCards = new List<InventoryItem>(listCards);
        }

        filteredGrade = (int)grade;
        listCards = backupCards.FindAll(delegate (InventoryItem card)
        {
            return GetGrade(card) == grade;
        });

        Sort();
        Refresh();
    }

    public void SortCard(CardListView.SortType type)
    {
        // A grade sort drops any active filter and restores the full set first.
        if (type == CardListView.SortType.Grade && filteredGrade != -1)
        {
            listCards = new List<InventoryItem>(backupCards);
            backupCards.Clear();
            filteredGrade = -1;
        }

        // Repeating the same type while ascending flips to descending; every other case is
        // ascending. For example, Att, Att and Att again gives ascending, descending, ascending,
        // and switching to Def then gives ascending.
        isAsc = !(type == sortType && isAsc);
        sortType = type;

        Sort();
        Refresh();
    }

    private enCardGrade GetGrade(InventoryItem item)
    {
        // Socket cards have no cardInfo and take their grade from socketInfo.
        if (item.cardInfo == null && item.socketInfo != null)   // socketcard
        {
            return item.socketInfo.socketGrade;
        }

        return item.cardInfo.grade;
    }

    private void Sort()
    {
        if (sortType == CardListView.SortType.Grade)
        {
            listCards.Sort(isAsc ? (IComparer<InventoryItem>)sortGradeAsc : sortGradeDesc);
        }
        else if (sortType == CardListView.SortType.Att)
        {
            listCards.Sort(isAsc ? (IComparer<InventoryItem>)sortAttAsc : sortAttDesc);
        }
        else if (sortType == CardListView.SortType.Def)
        {
            listCards.Sort(isAsc ? (IComparer<InventoryItem>)sortDefAsc : sortDefDesc);
        }
    }

    private void Refresh()
    {
        // realIndex indexes listCards. Row objects are reused as the panel scrolls, so the
        // Contains check keeps one click handler per button.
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
    }

    private void RemoveCard(InventoryItem item)
    {
        backupCards.Remove(item);
        listCards.Remove(item);
        // Only updates the count and keeps the current page; removal does not break the sort
        // order, so no resort is needed.
        dragPanel.SetCount(listCards.Count, UIExtendWrapContent.PAGE.CURRENT);
    }

    void SelectCard()
    {
        // UIButton.current is the button whose click invoked this method.
        InventoryItem item = UIButton.current.GetComponent<CardListItem>().GetItem();

        if (deckController != null)
        {
            deckController.CloseCardViewGradeSortSubMenu();

            // In General state, a card already in the deck is refused with a popup. In SellCards
            // state, the card is refused when CheckSellSlot fails, with no message.
            if (deckController.deckState == DeckController.DeckState.General)
            {
                if (deckController.CheckRepetition(item))
                {
                    LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_noti_popup_deck_already", true), "oui_noti_popup_default_ok", 2.0f);
                    return;
                }
            }
            else if (deckController.deckState == DeckController.DeckState.SellCards && !deckController.CheckSellSlot())
            {
                return;
            }

            // The card leaves this list before the parent receives it, so it never sits in both.
            RemoveCard(item);
            deckController.AddCard(item);
            deckController.cardListView.UpdateCardCount();
        }
        else if (changeView != null)
        {
            if (changeView.CheckRepetition(item))
            {
                return;
            }

            RemoveCard(item);
            changeView.AddCard(item);
        }
    }
}
