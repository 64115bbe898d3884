/*
 * Shows the most recent chat line in the lobby as one animated label and makes its link clickable.
 * Awake registers the component with ChatSystem, which can then push messages into AddChatMsg, and
 * OnDestroy unregisters it. AddChatMsg localizes or filters the text, resolves link tokens,
 * records sender and card fields, and replays the slide tween. OnMsgLinkClick and the revenge
 * callbacks act on those fields.
 */
using UnityEngine;

public class ChatLobbyController : MonoBehaviour
{
    public UILabel lbMsg;
    public TweenPosition twPos;

    public int cardId;
    public int cardLv;

    public string sender;
    public long senderId;

    public bool hasMsgItemLink;
    public bool hasMsgNameLink;
    public bool hasMsgObserverLink;
    public bool hasMsgRevengeLink;

    private EventDelegate confirmRevengeApply = new EventDelegate();
    private EventDelegate confirmRevengeCancel = new EventDelegate();

    void Awake()
    {
        AppSingleton<ChatSystem>.Instance.SetChatLobbyWindow(this);

        // Shows the latest stored message right away, if there is one.
        ChatMsg msg = AppSingleton<ChatSystem>.Instance.GetLastMessage();
        if (msg != null)
        {
            AddChatMsg(msg);
        }

        confirmRevengeApply.Set(this, "ConfirmRevengeApply");
        confirmRevengeCancel.Set(this, "ConfirmRevengeCancel");
    }

    void OnDestroy()
    {
        // Instance is touched only while the ChatSystem singleton reports IsAwake.
        if (AppSingleton<ChatSystem>.IsAwake == true)
            AppSingleton<ChatSystem>.Instance.SetChatLobbyWindow(null);
    }

    public void AddChatMsg(ChatMsg chatMsg)
    {
        // A message failing CheckGachaGrade is dropped before any field changes, so the label
        // keeps the previous line.
        if (AppSingleton<ChatSystem>.Instance.CheckGachaGrade(chatMsg.msg) == false)
            return;

        string fullMsg = string.Empty;
        if (chatMsg.type == enChannelChatType.Formatted || chatMsg.type == enChannelChatType.Notice)
        {
            fullMsg = Util.GetFormattedLocalization(chatMsg.msg);
        }
        else if (chatMsg.type == enChannelChatType.NoticeNoFomatted)
        {
            fullMsg = Localization.GetNotice(chatMsg.msg);
        }
        else
        {
            // With Filterd on, a plain message from another country leaves fullMsg empty. The
            // label is still rewritten, showing just "sender : " for Normal type, and the tween
            // replays.
            if (AppSingleton<ChatSystem>.Instance.Filterd == false || AccountSystem.User.Country == chatMsg.country)
            {
                fullMsg = chatMsg.msg;
            }
        }

        senderId = chatMsg.senderId;
        sender = chatMsg.sender;

        fullMsg = Util.ReplaceLeagueToken2(fullMsg);
        ChatCardLink chatCardLink = Util.ReplaceItemToken(fullMsg);
        fullMsg = chatCardLink.msg;
        cardId = chatCardLink.cardId;
        cardLv = chatCardLink.cardLv;

        // A valid card suppresses every other link; otherwise the user, observer and revenge
        // tokens are replaced in turn, each on the previous result.
        if (ItemInfo.IsValid(chatCardLink.cardId) == false)
        {
            hasMsgItemLink = false;

            ChatUserLink chatUserLink = Util.ReplaceUserToken(fullMsg);
            fullMsg = chatUserLink.msg;
            hasMsgNameLink = chatUserLink.link;

            ChatObserverLink chatObserverLink = Util.ReplaceObserverToken(fullMsg);
            fullMsg = chatObserverLink.msg;
            hasMsgObserverLink = chatObserverLink.link;

            ChatRevengeLink chatRevengeLink = Util.ReplaceRevengeToken(fullMsg);
            fullMsg = chatRevengeLink.msg;
            hasMsgRevengeLink = chatRevengeLink.link;
        }
        else
        {
            hasMsgItemLink = true;
            hasMsgNameLink = false;
            hasMsgObserverLink = false;
            hasMsgRevengeLink = false;
        }

        string finalMessage = string.Empty;
        // Normal and Formatted lines are prefixed with the sender name; notices stand alone.
        if (chatMsg.type == enChannelChatType.Normal || chatMsg.type == enChannelChatType.Formatted)
        {
            finalMessage = string.Format("{0} : {1}", chatMsg.sender, fullMsg);
        }
        else
        {
            finalMessage = string.Format("{0}", fullMsg);
        }

        // The line is wrapped in an NGUI color tag, and ReplaceColorToken gets a second color.
        // Enabling the tween and resetting it before PlayForward replays the slide for each
        // message.
        lbMsg.text = string.Format("[201812]{0}", Util.ReplaceColorToken(finalMessage, "[6D3113]"));
        twPos.enabled = true;
        twPos.ResetToBeginning();
        twPos.PlayForward();
    }

    public void OnMsgLinkClick()
    {
        if (hasMsgObserverLink)
        {
            CG_ObserveRoomReq packet = new CG_ObserveRoomReq();
            packet.charName = sender;
            packet.SendPacket();

            GameContext.ObserverName = sender;
        }
        else if (hasMsgRevengeLink)
        {
            // Same limit as in ChatItem: 3 minus daily event value 21, with the deny popup at zero
            // or below.
            int nRemainCount = 3 - AccountSystem.User.GetDailyEventValue(21);
            if (nRemainCount <= 0)
            {
                LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_confirm_popup_revenge_deny", true), "oui_noti_popup_default_ok", 2.0f);
                return;
            }

            if (LobbyStage.Instance != null)
                LobbyStage.Instance.ShowConfirmNormalPopup(confirmRevengeApply, confirmRevengeCancel, "oui_confirm_popup_revenge_friend");
        }
        else if (hasMsgNameLink)
        {
            AppSingleton<ChatSystem>.Instance.OpenPlayerInfo(senderId, sender);
        }
        else if (hasMsgItemLink)
        {
            AppSingleton<ChatSystem>.Instance.OpenCardPopup(cardId, cardLv);
        }
    }

    private void ConfirmRevengeApply()
    {
        LobbyStage.Instance.OnOneMatchPressed(3, 101/*101번은 복수전 스테이지ID*/, senderId);
        AppSingleton<AccountSystem>.Instance.TrackUserFunnel("PlayRevenge");
    }

    private void ConfirmRevengeCancel()
    {
        LobbyStage.Instance.HideConfirmNormalPopup();
    }
}
