/*
 * Popup shown when this user is invited to a match room. SetDesc activates it with the inviter's
 * name. OnEnable registers it as a lobby modal, replays its scale tween and schedules an automatic
 * decline after 10 seconds. OK marks InvitedRoomConfirm and calls ReLogin, while Cancel sends a
 * reply packet with bAccept false.
 */
using UnityEngine;

public class MatchInvitePopup : MonoBehaviour, ILobbyModal
{
    public UILabel lbTitle;
    public TweenScale ts;

    private void OnEnable()
    {
        if (LobbyStage.Instance != null)
        {
            LobbyStage.Instance.AddModal(this);
        }
        ts.ResetToBeginning();
        ts.PlayForward();

        // If the user does nothing, OnClickedCancel runs 10 s later and sends the refusal.
        Invoke("OnClickedCancel", 10f);
    }

    public bool IsOpend() { return this.gameObject.activeInHierarchy; }
    public void OnHide() { this.gameObject.SetActive(false); }

    public bool OnBackButtonPressed()
    {
        // Closing through the back button hides the popup without sending any reply.
        if (this.gameObject.activeInHierarchy)
        {
            this.gameObject.SetActive(false);
            return true;
        }
        return false;
    }

    public void SetDesc(string inviter)
    {
        this.gameObject.SetActive(true);
        lbTitle.text = string.Format(Localization.Get("oui_match_invite_popup"), inviter);
    }

    public void OnClickedOk()
    {
        this.gameObject.SetActive(false);

        AccountSystem.Instance.InvitedRoomConfirm = true;
        AccountSystem.Instance.ReLogin();
    }

    public void OnClickedCancel()
    {
        // If the popup was already closed by OK or the back button, the delayed cancel sends
        // nothing.
        if (!this.gameObject.activeInHierarchy)
            return;

        // 취소 메시지를 보내고, 창을 닫는다
        CG_InviteReplyNoti req = new CG_InviteReplyNoti();
        req.bAccept = false;
        req.SendPacket();

        this.gameObject.SetActive(false);
    }
}
