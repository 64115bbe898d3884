/*
 * One row of the match-invite friend list. SetInfo binds the row to the game friend at an index
 * and fills its background, online marker, name, lord card sprite and league label. Update then
 * re-runs UpdateCoolTime about every half second, so the invite button follows a 30-second
 * cooldown based on the stored invite time. Pressing invite opens a confirm popup whose apply and
 * cancel delegates call back into this row by method name. The cooldown is recorded at press time,
 * before the user confirms. Confirming sends the invite packet.
 */
using UnityEngine;
using System;

public class FriendInviteItem : cUIScrollListBase
{
    /// <summary>
    /// UpdateCoolTime treats an invite time equal to this value as no recorded invite and enables
    /// the button without checking the countdown.
    /// </summary>
    public static DateTime  DefaultTime = new DateTime(1900, 1, 1);

    public UITexture        pic;
    public UISprite         sprBg;

    public UISprite         sprLord;
    public UISprite         status;
    public UILabel          userName;
    public UILabel          leagueName;

    public UIButton         btnInvite;
    public UILabel          lbInviteTitle;
    public UILabel          lbInviteRemain;

    FriendInfo              friendInfo;
    float                   fAccumulate = 0f;

    private EventDelegate confirmSendInviteApply = new EventDelegate();
    private EventDelegate confirmSendInviteCancel = new EventDelegate();
    
    int mIndex = -1;
    float fInterval = 0.5f;

    #region - life cycle -

    public void SetInfo(bool bKakaoFriend, int index)
    {
        // The delegates are re-bound on every call, including the early-return case below. They
        // resolve methods by string name, so renaming ConfirmSendInviteApply or
        // ConfirmSendInviteCancel silently breaks the popup buttons.
        confirmSendInviteApply.Set(this, "ConfirmSendInviteApply");
        confirmSendInviteCancel.Set(this, "ConfirmSendInviteCancel");

        // Rebinding to the same index is skipped, so changed friend data for that index is not
        // redrawn until a different index is bound.
        if (mIndex == index)
            return;
        
        mIndex = index;

        // Even indices get one background and odd indices the other, so the rows alternate.
        if (mIndex % 2 == 0)
        {
            sprBg.spriteName = "list_friend01";
        }
        else
        {
            sprBg.spriteName = "list_friend02";
        }

        friendInfo = AccountSystem.User.GetGameFriend(index);
        // Clears the joined flag so that UpdateCoolTime decides the button state from the
        // countdown rather than from a stale joined state.
        friendInfo.InitMatching();

        // 접속여부
        DateTime logIn = friendInfo.LastLogin;
        DateTime logout = friendInfo.LastLogout;

        // This uses the same online rule as FriendInfo.GetLastVisit: the friend is shown as on
        // only if the login is after the logout and less than 2 hours old.
        if (DateTime.Compare(logIn, logout) > 0)
        {
            // 로그인 시간이 더 크면 2시간이상 차이나는지 확인
            if (DateTime.Compare(logIn, DateTime.UtcNow.AddHours(-2)) > 0)
            {
                status.spriteName = "user_on";
            }
            else
            {
                status.spriteName = "user_off";
            }
        }
        else
        {
            status.spriteName = "user_off";
        }

        userName.text = friendInfo.szCharacterName;
        // The sprite is set only for a valid card id that has a table entry. Otherwise the sprite
        // keeps whatever it showed before.
        if (ItemInfo.IsValid(friendInfo.nLordCard))
        {
            LordCardInfo card = LordCardTable.Get(friendInfo.nLordCard, 0);
            if (card != null)
                sprLord.spriteName = card.Spr;
        }
        // The league number is appended to the localization key, so league 3 looks up
        // "oui_cost_title3".
        leagueName.text = Localization.Get(string.Format("oui_cost_title{0}", friendInfo.nLeague));

        UpdateCoolTime();
    }

    void DisableInviteBtn()
    {
        btnInvite.isEnabled = false;
        lbInviteTitle.color = new Color32(128, 128, 128, 255);
        lbInviteRemain.enabled = true;
    }

    void EnableInviteBtn()
    {
        btnInvite.isEnabled = true;
        lbInviteTitle.color = new Color32(230, 230, 230, 255);
        lbInviteRemain.enabled = false;
    }

    #endregion

    #region - update -

    void Update()
    {
        float fIntervalCriteria = fInterval;
        // The refresh threshold is at least one frame's duration. With 60 fps frames of about
        // 0.016 s, the cooldown refreshes roughly every 0.5 s.
        if (Time.deltaTime > fInterval) fIntervalCriteria = Time.deltaTime;
        if (fAccumulate >= fIntervalCriteria)
        {
            UpdateCoolTime();
            fAccumulate = 0.0f;
        }
        else
        {
            fAccumulate += Time.deltaTime;
        }

    }

    void UpdateCoolTime()
    {
        DateTime lastMatchTime = AccountSystem.User.GetMatchInvitedTime(friendInfo.szCharacterName);
        if (lastMatchTime == DefaultTime)
        {
            EnableInviteBtn();
            return;
        }

        // Cooldown is 30 seconds from the recorded invite. For example, an invite 12 s ago leaves
        // 18 s, so the button is disabled and shows "18". Once 30 s pass, Seconds is no longer
        // positive and the button re-enables.
        TimeSpan remainSpan = lastMatchTime.AddSeconds(30) - DateTime.UtcNow;

        // A friend marked as joined keeps the button disabled with an empty label, whatever time
        // remains.
        if (friendInfo.bMatchingJoin == true)
        {
            DisableInviteBtn();
            lbInviteRemain.text = string.Empty;
        }
        else if (remainSpan.Seconds > 0)
        {
            DisableInviteBtn();
            lbInviteRemain.text = remainSpan.Seconds.ToString();
        }
        else
        {
            EnableInviteBtn();
        }
    }

    #endregion

    /// <summary>
    /// Records the invite time right after opening the popup, so the 30-second cooldown starts even
    /// if the user then cancels.
    /// </summary>
    public void OnInviteButtonPressed()
    {
        // The popup text depends only on whether the login is after the logout, without the 2-hour
        // check used for the online marker.
        if (DateTime.Compare(friendInfo.LastLogin, friendInfo.LastLogout) > 0)
        {
            LobbyStage.Instance.ShowConfirmNormalPopup(
                    confirmSendInviteApply,
                    confirmSendInviteCancel, 
                    string.Format(Localization.Get("oui_confirm_popup_match_invite_desc"), friendInfo.szCharacterName),
                    Localization.Get("oui_confirm_popup_match_invite_apply"),
                    Localization.Get("oui_confirm_popup_match_invite_cancel")
                );
        }
        else
        {
            LobbyStage.Instance.ShowConfirmNormalPopup(
                    confirmSendInviteApply, 
                    confirmSendInviteCancel, 
                    string.Format(Localization.Get("oui_confirm_popup_kakao_match_desc"), friendInfo.szCharacterName),
                    Localization.Get("oui_confirm_popup_kakao_match_apply"),
                    Localization.Get("oui_confirm_popup_kakao_match_cancel")
                );
        }

        // 쿨타임 시작
        AccountSystem.User.AddMatchInviteFriend(friendInfo);
    }

    void SendInvitePacket()
    {
        // The funnel event is tracked before the packet is sent, once per confirmed invite.
        AppSingleton<AccountSystem>.Instance.TrackUserFunnel("GameFriendMatchInvite");
        
        // 게임에 친구 초대
        CG_InviteReq packet = new CG_InviteReq();
        packet.szCharacterName = friendInfo.szCharacterName;
        // Both flags are sent as true for every invite from this row.
        packet.bKakaoFriend = true;
        packet.bKakaoNotify = true;
        packet.SendPacket();
    }
    
    void ConfirmSendInviteApply()
    {
        // Hides the popup before sending, and the cancel path hides it the same way.
        LobbyStage.Instance.HideConfirmNormalPopup();
        SendInvitePacket();
    }
    
    void ConfirmSendInviteCancel()
    {
        LobbyStage.Instance.HideConfirmNormalPopup();
    }
}
