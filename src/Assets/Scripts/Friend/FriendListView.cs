/*
 * Base view for a friend list. It owns gameFriends, shows the friendship gauge and the royal seal
 * claim button from AccountSystem.User, and sorts the list by name or by last visit. RefreshList
 * is an empty virtual here, so a subclass must fill gameFriends and redraw it. Each sort reorders
 * gameFriends in place and then calls RefreshList(true). A row removal takes two calls:
 * SetRemoveInfo stores the row, and OnSuccessToRemove (or OnResult) removes it from the drag
 * panel.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class FriendListView : MonoBehaviour
{
    public enum ListSortType
    {
        None,
        Name,
        Visit,
    }

    public UIDraggablePanel2    dragPanel;

    public UILabel              friendCount;

    public UISprite             nameArrow;
    public UISprite             visitArrow;

    public GameObject           friendship;
    public UISprite             fpGauge;
    public UILabel              fpLabel;

    public GameObject           rsCount;
    public UILabel              rsCountLabel;
    public UIButton             royalSealBtn;
    public UILabel              remainTimeLabel;

    public GameObject           emptyBG;


    protected List<FriendInfo>  gameFriends = new List<FriendInfo>();
    UIListItem                  itemToRemove;

    ListSortType                sortType = ListSortType.None;
    ComparerFriendByName        sortFriendsName = new ComparerFriendByName();
    ComparerFriendByVisit       sortFriendsVisit = new ComparerFriendByVisit();

    #region - life cycle -

    void Awake()
    {

    }

    /// <summary>
    /// Every enable resets the sort to None and hides both arrows, so the next sort press always
    /// starts with a fresh ascending sort.
    /// </summary>
    public virtual void OnEnable()
    {
        visitArrow.enabled = false;
        nameArrow.enabled = false;
        sortType = ListSortType.None;

        RefreshFriendship();
        RefreshList();
    }
    
    #endregion

    #region - public -

    public int GetFriendCount()
    {
        return gameFriends.Count;
    }

    /// <summary>
    /// An out-of-range index returns null instead of throwing.
    /// </summary>
    public FriendInfo GetFriendInfo(int index)
    {
        if (index < 0 || index >= gameFriends.Count)
        {
            return null;
        }

        return gameFriends[index];
    }

    // 연합정보 때문에 inherit해서 오버라이드함.
    public virtual void RefreshList(bool bSorting = false)
    {
    }

    public void RefreshFriendship()
    {
        int count = AccountSystem.User.SendCount;
        int savingRS = AccountSystem.User.SavingRSCount;
        // The gauge fills over 50 sends, so a count of 20 gives a fill of 0.4.
        float fp = (float)count / 50f;
        fpGauge.fillAmount = fp;
        fpLabel.text = count.ToString();

        DateTime lastTime = AccountSystem.User.LastRSTime;
        TimeSpan remainTime = DateTime.UtcNow - lastTime;

        // The remaining-time label is always hidden here, and the computed remainTime is not
        // displayed.
        NGUITools.SetActive(remainTimeLabel.gameObject, false);
        
        // The claim button and the count badge are shown only when at least one saved seal exists.
        if (savingRS > 0)
        {
            royalSealBtn.isEnabled = true;
            rsCount.gameObject.SetActive(true);
            rsCountLabel.text = savingRS.ToString();
        }
        else
        {
            royalSealBtn.isEnabled = false;
            rsCount.gameObject.SetActive(false);
        }
    }

    public void OnGetRoyalSealBtnPressed()
    {
        // Records a tracking event, then requests the saved gift. The button state is refreshed
        // later through RefreshFriendship.
        TapjoyUnity.Tapjoy.TrackEvent("Economy-Use", "UseFriendship", "RoyalSeal", "Exchange", 0);

        CG_GetSavingFPGiftReq packet = new CG_GetSavingFPGiftReq();
        packet.SendPacket();
    }
    #endregion

    #region - Sort - 
    public void OnResult()
    {
        OnSuccessToRemove();
    }

    public void OnNameSort()
    {
        visitArrow.enabled = false;
        nameArrow.enabled = true;

        // The first press, or a switch from the visit sort, sorts by name ascending and resets the
        // arrow. Pressing name again reverses the current list and flips the arrow by negating its
        // scale. For example, A,B,C becomes C,B,A.
        if (sortType == ListSortType.None || sortType == ListSortType.Visit)
        {
            gameFriends.Sort(sortFriendsName);
            nameArrow.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (sortType == ListSortType.Name)
        {
            gameFriends.Reverse();
            nameArrow.transform.localScale *= -1f;
        }

        sortType = ListSortType.Name;
        RefreshList(true);
    }

    public void OnVisitsort()
    {
        nameArrow.enabled = false;
        visitArrow.enabled = true;

        // Friends that GetLastVisit reports as online (Zero) go first in their existing order,
        // followed by the rest sorted by most recent logout. A repeat press reverses the whole
        // list, which moves the online friends to the end.
        if (sortType == ListSortType.None || sortType == ListSortType.Name)
        {
            List<FriendInfo> timeZero = new List<FriendInfo>();
            List<FriendInfo> timeLogIn = new List<FriendInfo>();

            foreach (FriendInfo info in gameFriends)
            {
                if (info.GetLastVisit() == TimeSpan.Zero)
                {
                    timeZero.Add(info);
                }
                else
                {
                    timeLogIn.Add(info);
                }
            }

            gameFriends.Clear();
            timeLogIn.Sort(sortFriendsVisit);

            visitArrow.transform.localScale = new Vector3(1f, 1f, 1f);

            gameFriends.AddRange(timeZero);
            gameFriends.AddRange(timeLogIn);
        }
        else if (sortType == ListSortType.Visit)
        {
            gameFriends.Reverse();
            visitArrow.transform.localScale *= -1f;
        }

        sortType = ListSortType.Visit;
        RefreshList(true);
    }
    #endregion


    /// <summary>
    /// Must be called before OnSuccessToRemove, because that method removes whatever item is stored
    /// here.
    /// </summary>
    public void SetRemoveInfo(UIListItem item)
    {
        itemToRemove = item;
    }
    
    public void OnSuccessToRemove()
    {
        dragPanel.RemoveItem(itemToRemove);
        // The stored item is cleared after removal, so a second removal call without a new
        // SetRemoveInfo passes null to the panel.
        itemToRemove = null;
    }
}
