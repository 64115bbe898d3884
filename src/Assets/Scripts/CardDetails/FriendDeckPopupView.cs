/*
 * Shows another player's deck in a lobby popup: name, league, country, lord card and a grid of
 * card thumbnails that are sorted with comparerGrade and filled slot by slot. It can be filled
 * from a ResultCharInfo or from a GC_GetFriendsCardRes packet. Both paths set the add-friend and
 * fight buttons from the local friend and request lists, and the packet path also uses
 * nRemainFight, which is computed in OnEnable. Awake creates the lord card and any missing
 * thumbnails and binds the confirm delegates. Back input closes nested popups before the popup
 * itself, and the fight button goes through a shared confirm popup whose apply starts a one-to-one
 * match.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendDeckPopupView : MonoBehaviour, ILobbyModal
{
    public UILabel      userName;
    public CountryLoader countryLoader;
    public UILabel      leagueLabel;
    public UISprite     leagueImg;
    public LordCardBhv  lordCard;
    public GameObject   objLordDock;

    public GameObject[] thumbObjs;
    public GameObject   thumbnailObj;
    public UIButton     addFriendBtn;
    public UIButton     fightFriendBtn;
    public UILabel      fightFriendLabel;
    public NotiPopupBhv popupNoti;
    public TweenScale   ts;
    /// <summary>
    /// Both SetFriendInfo overloads walk this whole array and put the sorted item at index i into
    /// slot i, so the item list must hold at least as many entries as there are slots.
    /// </summary>
    public CardThumbnail[] thumbnails = new CardThumbnail[20];

    ComparerByGradeAsc  comparerGrade = new ComparerByGradeAsc();
    /// <summary>
    /// Daily fights left, set on each enable and read by the packet overload; if that overload runs
    /// before the first enable, the value is still 0 and fighting stays disabled.
    /// </summary>
    int                 nRemainFight = 0;
    /// <summary>
    /// When false, OnAddFriendBtnPressed shows a notice instead of sending a request.
    /// </summary>
    bool                canInvite = true;

    /// <summary>
    /// Bound to ConfirmFightApply and ConfirmFightCancel in Awake and handed to the shared confirm
    /// popup.
    /// </summary>
    EventDelegate confirmFightApply = new EventDelegate();
    EventDelegate confirmFightCancel = new EventDelegate();

    void Awake()
    {
        LoadLordCard();

        for(int i = 0; i < thumbObjs.Length; i++)
        {
            // A prefab is instanced only into holders that have no CardThumbnail yet; holders that
            // already have one keep whatever thumbnails[i] already references.
            if(thumbObjs[i].GetComponentInChildren<CardThumbnail>() == null)
            {
                GameObject o = Util.AddChildLocal(thumbObjs[i].gameObject, Resources.Load("OutgameUI/cardthumbnail") as GameObject);
                thumbnails[i] = o.GetComponentInChildren<CardThumbnail>();
            }
        }

        // EventDelegate.Set binds by method name, so renaming the two confirm methods silently
        // breaks these bindings.
        confirmFightApply.Set(this, "ConfirmFightApply");
        confirmFightCancel.Set(this, "ConfirmFightCancel");        
    }

    void OnEnable()
    {
        if (LobbyStage.Instance != null)
        {
            LobbyStage.Instance.AddModal(this);
        }

        // Rewinding before playing makes the scale-in run on every open, not only the first.
        ts.ResetToBeginning();
        ts.PlayForward();

        if (fightFriendLabel != null)
        {
            // For example, an NF count of 1 gives 2 fights left, and a count of 5 gives -2, which
            // is clamped to 0 before it is shown in the label.
            nRemainFight = 3 - AccountSystem.User.GetDailyEventValue((int)GameDefine.eDAILY_EVENT.NF);
            nRemainFight = nRemainFight < 0 ? 0 : nRemainFight;

            fightFriendLabel.text = string.Format(Localization.Get("oui_frienddeck_btn3"), nRemainFight);
        }

        if(Screen.width < 1280) transform.localScale = Vector3.one * 0.8f;
    }

    public bool IsOpend()
    {
        return gameObject.activeInHierarchy;
    }

    public void OnHide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true when the press was consumed, closing at most one thing in this order: own
    /// notice, shared confirm popup, shared notice, then this popup; false only when none of them
    /// is open.
    /// </summary>
    public bool OnBackButtonPressed()
    {
        if (popupNoti != null && popupNoti.gameObject.activeInHierarchy)
        {
            popupNoti.gameObject.SetActive(false);
            return true;
        }

        if (LobbyStage.Instance.confirmNormalPopup.OnBackButtonPressed())
        {
            return true;
        }
        
        if (LobbyStage.Instance.normalNotiPopup.OnBackButtonPressed())
        {
            return true;
        }
        
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
            return true;
        }

        return false;
    }

    void Update()
    {
        // Android Escape handling applies only in the lobby scene and closes the notice before the
        // popup itself.
        if (AppSingleton<AccountSystem>.Instance.CurrentScene != GameDefine.LOBBY_SCENE)
        {
            return;
        }
        
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            if (popupNoti != null && popupNoti.gameObject.activeInHierarchy)
            {
                popupNoti.gameObject.SetActive(false);
                return;
            }

            if (gameObject.activeInHierarchy)
            {
                gameObject.SetActive(false);
                return;
            }
        }
    }

    void LoadLordCard()
    {
        GameObject o = Util.AddChildLocal(objLordDock, Resources.Load("card/LordCard") as GameObject);
        lordCard = o.GetComponent<LordCardBhv>();        
    }

    public void SetFriendInfo(ResultCharInfo info)
    {
        // A characterIdx of 0 or less blocks the add-friend request.
        canInvite = info.characterIdx > 0;

        // This path never enables fighting; add-friend is enabled only for names that are neither
        // game friends nor pending requests.
        if (CheckFriends(info.charName))
        {
            addFriendBtn.isEnabled = false;
            fightFriendBtn.isEnabled = false;
        }
        else
        {
            addFriendBtn.isEnabled = true;
            fightFriendBtn.isEnabled = false;
        }

        // Names containing "ai_name" are treated as localization keys, and the caller's info
        // object is overwritten with the localized text.
        if (info.charName.Contains("ai_name"))
        {
            info.charName = Localization.Get(info.charName);
        }

        userName.text = info.charName;
        leagueImg.spriteName = GameDefine.GetLeagueSpriteByIndex(info.league);
        leagueLabel.text = Localization.Get(string.Format("oui_cost_title{0}", info.league));
        if (countryLoader != null)
            countryLoader.SetCountry(info.country);

        LordCardInfo card = LordCardTable.Get(info.lordCardId, info.lordCardLv);
        // Re-creates the lord card if the reference was lost since Awake.
        if (lordCard == null)
        {
            LoadLordCard();
        }
        lordCard.SetLordCard(card);

        // Sorts the caller's list in place.
        info.invens.Sort(comparerGrade);

        for(int i = 0; i < thumbnails.Length; i++)
        {
            thumbnails[i].SetInventoryItem(info.invens[i], card);
        }
    }

    public void SetFriendInfo(GC_GetFriendsCardRes pkt)
    {
        canInvite = true;

        List<InventoryItem> result = pkt.Items;
        List<InventoryItem> values = new List<InventoryItem>();

        if (CheckFriends(pkt.szNickname))
        {
            addFriendBtn.isEnabled = false;
        }
        else
        {
            addFriendBtn.isEnabled = true;
        }

        // For example, with own league 2, a target in league 3 and 1 fight left, the button is
        // enabled; with 0 fights left, it stays disabled whatever the leagues are.
        if (pkt.nLeague >= AccountSystem.User.League && nRemainFight > 0)
        {
            fightFriendBtn.isEnabled = true;
        }
        else
        {
            fightFriendBtn.isEnabled = false;
        }

        userName.text = pkt.szNickname;
        leagueImg.spriteName = GameDefine.GetLeagueSpriteByIndex(pkt.nLeague);
        leagueLabel.text = Localization.Get(string.Format("oui_cost_title{0}", pkt.nLeague));
        if(countryLoader != null)
            countryLoader.SetCountry(pkt.szCountry);

        LordCardInfo card = null;
        // The lord slot supplies the lord card, and prime deck slots are collected for the
        // thumbnails; other slots are ignored. If no lord slot is present, card stays null and the
        // previously shown lord card remains.
        foreach (InventoryItem item in result)
        {
            if (item.nSlotId == ItemInfo.SLOT_LORD)
            {
                card = LordCardTable.Get(item.nItemId, item.nItemLev);
                lordCard.SetLordCard(card);
            }
            else if (ItemInfo.IsPrimeDeckSlot(item.nSlotId))
            {
                values.Add(item);
            }
        }

        foreach (InventoryItem item in values)
        {
            // A socket card object is built only when the item carries a positive socket id.
            if (item.nSocketCard > 0)
            {
                item.socketCard = new SocketCard(item.nSocketCard, (int)item.nSocketLv);
            }
        }
        
        values.Sort(comparerGrade);

        for (int i = 0; i < thumbnails.Length; i++)
        {
            // Each thumbnail also receives the lord card, which may be null here.
            thumbnails[i].SetInventoryItem(values[i], card);
        }
    }

    public void OnAddFriendBtnPressed()
    {
        if (!canInvite)
        {
            if (popupNoti != null)
            {
                popupNoti.SetDesc(Localization.Get("oui_noti_popup_friend_limit"), Localization.Get("oui_noti_popup_default_ok"), 2f);
            }
            return;
        }
        
        CG_AddGameFriendsReq packet = new CG_AddGameFriendsReq();
        // Targets the displayed name, so for ai_name entries this is the localized text.
        packet.szTargetNick = userName.text;
        packet.SendPacket();
    }

    public void OnFightFriendBtnPressed()
    {
        if (LobbyStage.Instance == null)
        {
            return;
        }
        
        LobbyStage.Instance.ShowConfirmNormalPopup(confirmFightApply, confirmFightCancel, "oui_confirm_popup_fight_friend");
    }

    void ConfirmFightApply()
    {
        // Starts a MATCH_DIEDIE match on the default map, with 0 as the last argument, and then
        // records the funnel event.
        LobbyStage.Instance.OnOneMatchPressed(MatchController.MATCH_DIEDIE, MatchController.MATCH_DEFAULT_MAPID, 0L);
        AppSingleton<AccountSystem>.Instance.TrackUserFunnel("PlayOneToOne");
    }

    void ConfirmFightCancel()
    {
        LobbyStage.Instance.HideConfirmNormalPopup();
    }

    public void OnBattleFriendBtnPressed()
    {
        // The request carries no fields.
        CG_BattleFriendCardReq packet = new CG_BattleFriendCardReq();
        packet.SendPacket();
    }

    public void OnCloseBtnPressed()
    {
        gameObject.SetActive(false);
    }

    #region private function

    /// <summary>
    /// True for an exact, case-sensitive match against a game friend's name or for a pending friend
    /// request.
    /// </summary>
    bool CheckFriends(string nickname)
    {
        List<FriendInfo> gameFriends = AccountSystem.User.GetGameFriends();

        foreach (FriendInfo info in gameFriends)
        {
            if (info.szCharacterName.Equals(nickname))
            {
                return true;
            }
        }

        if (AccountSystem.User.IsReqFriend(nickname))
        {
            return true;
        }

        return false;
    }

    bool CheckReqFriends(string nickname)
    {
        if (AccountSystem.User.IsReqFriend(nickname))
        {
            return true;
        }

        return false;
    }

    #endregion
}
