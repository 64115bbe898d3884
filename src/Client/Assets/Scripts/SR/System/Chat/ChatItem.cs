/*
 * Fills one row of a scrolling chat list from a ChatSystem message and turns tokens in it into
 * clickable links. SetListItem fetches the message by row index, styles the row through
 * SetViewMessage, and localizes the text or passes it through. It then runs the text through the
 * Util token replacers, whose small result classes defined here carry the rewritten text plus a
 * link flag or card id. The flags, sender and card fields are the state the click handlers later
 * read to observe a room, offer a revenge match, open player info or open a card popup.
 */
using System;
using UnityEngine;

public class ChatUserLink
{
    public Boolean link;
    public String msg;

    public ChatUserLink()
    {
        link = false;
    }
}

/// <summary>
/// The constructor starts with cardId -1 and cardLv 0; SetListItem treats the row as a card link
/// only when ItemInfo.IsValid accepts cardId.
/// </summary>
public class ChatCardLink
{
    public int cardId;
    public int cardLv;
    public String msg;

    public ChatCardLink()
    {
        cardId = -1;
        cardLv = 0;
    }
}

public class ChatObserverLink
{
    public Boolean link;
    public String msg;

    public ChatObserverLink()
    {
        link = false;
    }
}

public class ChatRevengeLink
{
    public Boolean link;
    public String msg;

    public ChatRevengeLink()
    {
        link = false;
    }
}

public class ChatItem : cUIScrollListBase
{
    public UILabel lbName;
    public UILabel lbMsg;
    public UILabel lbNotiMsg;
	public UISprite sprBg;
    public UISprite sprNameBg;

    public CountryLoader countryLoader;

    public string sender;
    public long senderId;

    public int cardId;
    public int cardLv;

    public bool hasNameLink;
    public bool hasMsgItemLink;
    public bool hasMsgNameLink;
    public bool hasMsgObserverLink;
    public bool hasMsgRevengeLink;

    private EventDelegate confirmRevengeApply = new EventDelegate();
    private EventDelegate confirmRevengeCancel = new EventDelegate();

    void Start()
    {
        // EventDelegate.Set binds by method name, so renaming ConfirmRevengeApply or
        // ConfirmRevengeCancel unhooks the confirm popup buttons.
        confirmRevengeApply.Set(this, "ConfirmRevengeApply");
        confirmRevengeCancel.Set(this, "ConfirmRevengeCancel");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetListItem(int index)
    {
        ChatMsg msg = AppSingleton<ChatSystem>.Instance.GetMessage(index);
        // When GetMessage returns null, every label and flag keeps whatever this row showed
        // before.
        if (msg != null)
        {
            // Own messages are matched by nickname string. They never get a name link and use the
            // bg_i name background, while Formatted ones still take the other-player name format.
            bool sendByMe = msg.sender.Equals(AccountSystem.User.NickName) ? true : false;
            sender = msg.sender;

            if (sendByMe)
            {
                string senderMsg = string.Empty;
                if (msg.type == enChannelChatType.Formatted)
                    senderMsg = string.Format(Localization.Get("oui_chat_name_other", true), msg.sender);
                else
                    senderMsg = string.Format(Localization.Get("oui_chat_name", true), msg.sender);

                ChatUserLink chatUserLink = Util.ReplaceUserToken(senderMsg);
                hasNameLink = false;
                lbName.text = chatUserLink.msg;
                sprNameBg.spriteName = "bg_i";
            }
            else
            {
                string senderMsg = string.Format(Localization.Get("oui_chat_name_other", true), msg.sender);
                ChatUserLink chatUserLink = Util.ReplaceUserToken(senderMsg);

                // The flag is only set true here; for notice types, SetViewMessage (called next)
                // clears it again.
                if (chatUserLink.link)
                    hasNameLink = chatUserLink.link;

                lbName.text = chatUserLink.msg;
                sprNameBg.spriteName = "bg_other";
            }

            SetViewMessage(msg.type);

            string fullMsg = string.Empty;
            // Formatted and Notice text go through Util.GetFormattedLocalization, NoticeNoFomatted
            // through Localization.GetNotice, and anything else is shown as sent; only that last
            // case shows the country flag for msg.country.
            if (msg.type == enChannelChatType.Formatted || msg.type == enChannelChatType.Notice)
            {
                fullMsg = Util.GetFormattedLocalization(msg.msg);
                if (countryLoader != null)
                    countryLoader.gameObject.SetActive(false);
            }
            else if (msg.type == enChannelChatType.NoticeNoFomatted)
            {
                fullMsg = Localization.GetNotice(msg.msg);
                if (countryLoader != null)
                    countryLoader.gameObject.SetActive(false);
            }
            else
            {
                fullMsg = msg.msg;
                if (countryLoader != null)
                {
                    countryLoader.gameObject.SetActive(true);
                    countryLoader.SetCountry(msg.country);
                }
            }

            senderId = msg.senderId;

            // The message is set once from the item-token result. When no valid card was found, it
            // is replaced by running the user, observer and revenge replacements on fullMsg, each
            // on the previous result. In that case several of those flags can be true together.
            fullMsg = Util.ReplaceLeagueToken2(fullMsg);
            ChatCardLink chatItemLink = Util.ReplaceItemToken(fullMsg);

            SetChatMessage(chatItemLink.msg);

            cardId = chatItemLink.cardId;
            cardLv = chatItemLink.cardLv;

            if (ItemInfo.IsValid(cardId) == true)
            {
                hasMsgItemLink = true;
                hasMsgNameLink = false;
                hasMsgObserverLink = false;
                hasMsgRevengeLink = false;
            }
            else
            {
                ChatUserLink chatUserLink = Util.ReplaceUserToken(fullMsg);

                hasMsgItemLink = false;
                hasMsgNameLink = chatUserLink.link;

                ChatObserverLink chatObserverLink = Util.ReplaceObserverToken(chatUserLink.msg);
                hasMsgObserverLink = chatObserverLink.link;

                ChatRevengeLink chatRevengeLink = Util.ReplaceRevengeToken(chatObserverLink.msg);
                hasMsgRevengeLink = chatRevengeLink.link;
                
                SetChatMessage(chatRevengeLink.msg);
            }
        }
    }

    /// <summary>
    /// Priority is observer, then revenge, then either name link, then card, so only one action
    /// fires even when several flags are set.
    /// </summary>
    public void OnLinkClick()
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
            // Remaining tries are 3 minus daily event value 21; e.g. a value of 3 gives 0, so a
            // 2-second deny popup shows instead of the confirm popup.
            int nRemainCount = 3 - AccountSystem.User.GetDailyEventValue(21);
            if (nRemainCount <= 0)
            {
                LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_confirm_popup_revenge_deny", true), "oui_noti_popup_default_ok", 2.0f);
                return;
            }

            if (LobbyStage.Instance != null)
                LobbyStage.Instance.ShowConfirmNormalPopup(confirmRevengeApply, confirmRevengeCancel, "oui_confirm_popup_revenge_friend");
        }
		else if (hasNameLink || hasMsgNameLink)
        {
            AppSingleton<ChatSystem>.Instance.OpenPlayerInfo(senderId, sender);
        }
		else if (hasMsgItemLink)
        {
            AppSingleton<ChatSystem>.Instance.OpenCardPopup(cardId, cardLv);
        }
    }

	public void OnNameLinkClick()
	{
		if (hasNameLink)
		{
			AppSingleton<ChatSystem>.Instance.OpenPlayerInfo(senderId, sender);
		}
	}

	/// <summary>
	/// Same priority as OnLinkClick, but it ignores hasNameLink and does not set
	/// GameContext.ObserverName.
	/// </summary>
	public void OnMsgLinkClick()
	{
		if (hasMsgObserverLink)
		{
			CG_ObserveRoomReq packet = new CG_ObserveRoomReq();
			packet.charName = sender;
			packet.SendPacket();
		}
        else if (hasMsgRevengeLink)
        {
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

    /// <summary>
    /// Notices show only lbNotiMsg on bg_notice. Formatted shows name and message on bg_upgrade
    /// without the name background. Every other type shows name, message and name background with
    /// sprBg hidden. sprBg is skipped when unassigned.
    /// </summary>
    private void SetViewMessage(enChannelChatType type)
    {
        if (type == enChannelChatType.Notice || type == enChannelChatType.NoticeNoFomatted)
        {
            hasNameLink = false;

            lbName.enabled = false;
            lbMsg.enabled = false;
            lbNotiMsg.enabled = true;
            sprNameBg.enabled = false;

            if (sprBg != null)
            {
                sprBg.enabled = true;
                sprBg.spriteName = "bg_notice";
            }
        }
        else if (type == enChannelChatType.Formatted)
        {
            lbName.enabled = true;
            lbMsg.enabled = true;
            lbNotiMsg.enabled = false;
            sprNameBg.enabled = false;

            if (sprBg != null)
            {
                sprBg.enabled = true;
                sprBg.spriteName = "bg_upgrade";
            }
        }
        else
        {
            lbName.enabled = true;
            lbMsg.enabled = true;
            lbNotiMsg.enabled = false;
            sprNameBg.enabled = true;

            if (sprBg != null)
            {
                sprBg.enabled = false;
            }
        }
    }

    /// <summary>
    /// Both labels get the text, so it is right whichever one SetViewMessage left enabled.
    /// </summary>
    private void SetChatMessage(string msg)
    {
        lbMsg.text = msg;
        lbNotiMsg.text = msg;
    }

    private void ConfirmRevengeApply()
    {
        // Starts the match against this message's sender via senderId, then records the
        // PlayRevenge funnel step.
        LobbyStage.Instance.OnOneMatchPressed(3, 101/*101번은 복수전 스테이지ID*/, senderId);
        AppSingleton<AccountSystem>.Instance.TrackUserFunnel("PlayRevenge");
    }

    private void ConfirmRevengeCancel()
    {
        LobbyStage.Instance.HideConfirmNormalPopup();
    }
}
