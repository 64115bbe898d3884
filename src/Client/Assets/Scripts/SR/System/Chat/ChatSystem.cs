/*
 * Keeps the client's channel chat history and shows it in the chat and lobby windows. Server
 * packets come in through OnPacket, and local or push notices come in through their own methods;
 * each becomes a ChatMsg that is appended to a list capped at MAX_MSG_COUNT and then handed to any
 * open chat window and lobby controller. While the country filter is on, accepted messages are
 * also kept in mBackupMsgs, which lets Filter switch between the filtered view and the full view,
 * and the choice is saved in PlayerPrefs under "ChatCountry". Packets arrive only after Init
 * registers the system with NetworkSystem, and OnDestroy unregisters it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TapjoyUnity;

public class ChatMsg
{
    public enChannelChatType type;
    public long senderId;
    public string sender;
    public string country;
    public string msg;
    /// <summary>
    /// Holds Time.time, in seconds, at the moment the message was added; Update removes the message
    /// 600 seconds after that.
    /// </summary>
    public float timeCreated;
    public float timeEnd;

    public ChatMsg()
    {
        // An empty country makes CheckFilter pass the message in every filter state.
        country = string.Empty;
    }
}

public class ChatSystem : AppSingleton<ChatSystem>, UIPacketControl, ILobbyControl
{
    /// <summary>
    /// Makes Init register with NetworkSystem only once.
    /// </summary>
    private bool bInit = false;

    public const int MAX_MSG_COUNT = 50;
    /// <summary>
    /// SendChat compares this with the raw text, before colour tokens are replaced.
    /// </summary>
    public const int MAX_MSG_LENGTH = 28;

    /// <summary>
    /// When true, mMsgs holds only the messages that pass CheckFilter and mBackupMsgs holds the
    /// unfiltered history; when false, mBackupMsgs is left empty.
    /// </summary>
    private bool bFiltered;
    private int mChannel;
    private string mMessage;
    private List<ChatMsg> mMsgs = new List<ChatMsg>();
    private List<ChatMsg> mBackupMsgs = new List<ChatMsg>();

    private ChatController mChatWindow;
    private ChannelController mChnlWindow;
    private ChatLobbyController mChatLobbyWindow;

    protected override void OnDestroy()
    {
        if (AppSingleton<NetworkSystem>.IsAwake == true)
            AppSingleton<NetworkSystem>.Instance.RemovePacketControl(this);
        base.OnDestroy();
    }

    void Awake()
    {
        // A missing preference reads as 1, so filtering starts on.
        bFiltered = PlayerPrefs.GetInt("ChatCountry", 1) == 1 ? true : false;
    }

    public void SetDefaultState()
    {
        CloseChannelWindow();
        CloseChatWindow();
    }

    /// <summary>
    /// Returns true when the press was handled. The channel window is closed first because it can
    /// sit over the chat window; if only the chat window is open, the choice is passed on to it.
    /// </summary>
    public bool OnBackButtonPressed()
    {
        if (mChnlWindow != null && mChnlWindow.gameObject.activeInHierarchy)
        {
            CloseChannelWindow();
            return true;
        }
        else if (mChatWindow != null && mChatWindow.gameObject.activeInHierarchy)
        {
            return mChatWindow.OnBackButtonPressed();
        }
        return false;
    }

    /// <summary>
    /// Messages never expire while the chat window exists, so the window's view of mMsgs only
    /// changes as messages are added.
    /// </summary>
    void Update()
    {
        if (mMsgs.Count == 0)
            return;

        if (mChatWindow != null)
            return;

        ArrayList removeList = new ArrayList();
        foreach (ChatMsg chatMsg in mMsgs)
        {
            if (chatMsg.timeCreated + 600.0f < Time.time)
            {
                removeList.Add(chatMsg);
                // The break limits removal to one expired message per frame, so three stale
                // messages take three frames to clear.
                break;
            }
        }

        foreach (ChatMsg chatMsg in removeList)
        {
            mMsgs.Remove(chatMsg);

            // The same object is removed from the backup, which is only filled while filtering.
            if (bFiltered)
                mBackupMsgs.Remove(chatMsg);
        }

        removeList.Clear();
    }

    public bool Filterd { get { return bFiltered; } }
    public int Channel { get { return mChannel; } set { mChannel = value; } }
    /// <summary>
    /// This counts the current view, which is the filtered list while the filter is on.
    /// </summary>
    public int Count { get { return mMsgs.Count; } }

    public bool IsActiveWindow
    {
        get { return mChatWindow != null && mChatWindow.gameObject.activeInHierarchy; }
    }

    public void Init()
    {
        if (!bInit)
        {
            bInit = true;
            mChannel = 0;
            // Replaces the list, so any message added before the first Init is dropped.
            mMsgs = new List<ChatMsg>();

            AppSingleton<NetworkSystem>.Instance.AddPacketControl(this);
        }
    }

    public void SetChatLobbyWindow(ChatLobbyController controller)
    {
        mChatLobbyWindow = controller;
    }

    /// <summary>
    /// Only one chat window exists at a time, and a second call does nothing while one is open.
    /// </summary>
    public void OpenChatWindow(GameObject parent)
    {
        if (mChatWindow != null)
            return;

        GameObject obj = Util.AddChildLocal(parent, Resources.Load("OutgameUI/chat_window") as GameObject);
        mChatWindow = obj.GetComponent<ChatController>();
    }

    public void CloseChatWindow()
    {
        // The channel window is torn down together with the chat window.
        if (mChnlWindow != null)
            CloseChannelWindow();

        if (mChatWindow != null)
            GameObject.Destroy(mChatWindow.gameObject);
        mChatWindow = null;
    }

    public void OpenChannelWindow(GameObject parent)
    {
        if (mChnlWindow != null)
            return;

        GameObject obj = Util.AddChildLocal(parent, Resources.Load("OutgameUI/chnlmove_window") as GameObject);
        mChnlWindow = obj.GetComponent<ChannelController>();
    }

    public void CloseChannelWindow()
    {
        if (mChnlWindow != null)
            GameObject.Destroy(mChnlWindow.gameObject);
        mChnlWindow = null;
    }

    public void SendChat(string msg)
    {
        // A rejected message is never sent; the user sees a local notice instead.
        if (ForbiddenTable.HasForbiddenWord(msg) == true)
        {
            AddChatChannelNoti(Localization.Get("oui_chat_forbidden_word", true));
            return;
        }
        else if (msg.Length > MAX_MSG_LENGTH)
        {
            AddChatChannelNoti(Localization.Get("oui_chat_length_word", true));
            return;
        }
        msg = Util.ReplaceColorToken(msg);

        CG_SendChatChannelNoti packet = new CG_SendChatChannelNoti();
        packet.msg = msg;
        packet.SendPacket();
    }

    /// <summary>
    /// mChannel is not changed here; it is updated when the server sends
    /// GC_CHAT_CHANNEL_ENTER_NOTI.
    /// </summary>
    public void MoveChannel(int channel)
    {
        CloseChannelWindow();

        CG_ChatChannelMoveReq packet = new CG_ChatChannelMoveReq();
        packet.nChannel = channel;
        packet.SendPacket();
    }

    public ChatMsg GetMessage(int nIndex)
    {
        // An index out of range returns null instead of throwing.
        if (nIndex >= 0 && nIndex < mMsgs.Count)
            return mMsgs[nIndex];
        return null;
    }

    public ChatMsg GetLastMessage()
    {
        if (mMsgs.Count > 0)
        {
            ChatMsg lastMsg = mMsgs[mMsgs.Count - 1];
            if (bFiltered)
            {
                // This test is stricter than CheckFilter: an own message or a notice whose country
                // differs from the user's, including an empty one, gives null.
                return lastMsg.country == AccountSystem.User.Country ? lastMsg : null;
            }
            else
            {
                return lastMsg;
            }
        }

        return null;
    }

    public void OpenPlayerInfo(long charIdx, string charName)
    {
        Tapjoy.TrackEvent("Action", "FriendDeck", "ChatSystem", null, 0);

        CG_GetFriendsCardReq packet = new CG_GetFriendsCardReq();
        packet.nTargetCharacterIdx = charIdx;
        packet.SendPacket();
    }

    public void OpenCardPopup(int cardId, int cardLv)
    {
        if (mChatWindow != null)
            mChatWindow.OpenCardPopup(cardId, cardLv);
    }

    // packet
    public void OnPacket(SCPacket pkt)
    {
        // Protocols not listed here are ignored.
        switch ((GCProtocol)pkt.proto)
        {
            case GCProtocol.GC_CHAT_CHANNEL_ENTER_NOTI: OnChatChannelEnterNoti(pkt); break;
            case GCProtocol.GC_CHAT_CHANNEL_MOVE_RES: OnChatChannelMoveRes(pkt); break;
            case GCProtocol.GC_SEND_CHAT_CHANNEL_NOTI: OnSendChatChannelNoti(pkt); break;
        }
    }

    private void OnChatChannelEnterNoti(SCPacket pkt)
    {
        GC_ChatChannelEnterNoti noti = pkt as GC_ChatChannelEnterNoti;
        mChannel = noti.nChatChannelIdx;

        if (mChatWindow != null)
        {
            mChatWindow.OnEnterChannel();
        }
    }

    private void OnChatChannelMoveRes(SCPacket pkt)
    {

    }

    /// <summary>
    /// Push notices carry no country and User.INVALID_IDX as the sender. They join mMsgs without a
    /// filter check, and while filtering they are also copied to the backup.
    /// </summary>
    public void OnAddPushNoti(string sender, string msg)
    {
        ChatMsg chatMsg = new ChatMsg();
        chatMsg.type = enChannelChatType.Notice;
        chatMsg.senderId = User.INVALID_IDX;
        chatMsg.sender = sender;
        chatMsg.msg = msg;
        chatMsg.timeCreated = Time.time;

        mMsgs.Add(chatMsg);

        bool bRemovedItem = false;
        if (mMsgs.Count > MAX_MSG_COUNT)
        {
            mMsgs.RemoveAt(0);
            bRemovedItem = true;
        }

        if (bFiltered)
        {
            mBackupMsgs.Add(chatMsg);
            if (mBackupMsgs.Count > MAX_MSG_COUNT)
            {
                mBackupMsgs.RemoveAt(0);
            }
        }

        if (mChatWindow != null)
        {
            // bRemovedItem tells the window that the oldest entry was dropped to keep the count at
            // 50.
            mChatWindow.OnAddChat(bRemovedItem);
        }

        if (mChatLobbyWindow != null)
        {
            mChatLobbyWindow.AddChatMsg(chatMsg);
        }
    }

    /// <summary>
    /// Builds a ChatMsg from the notification and timestamps it with Time.time.
    /// </summary>
    private void OnSendChatChannelNoti(SCPacket pkt)
    {
        GC_SendChatChannelNoti noti = pkt as GC_SendChatChannelNoti;

        ChatMsg chatMsg = new ChatMsg();
        chatMsg.type = noti.type;
        chatMsg.senderId = noti.charIdx;
        chatMsg.sender = noti.nickname;
        chatMsg.country = noti.country;
        chatMsg.msg = noti.msg;
        chatMsg.timeCreated = Time.time;

        // A gacha announcement below its grade threshold is dropped completely, so it reaches
        // neither the backup nor the view.
        if (CheckGachaGrade(chatMsg.msg) == false)
            return;

        bool bCanBeAdded = true;
        if (bFiltered)
        {
            // While filtering, the backup keeps every message, but mMsgs only gets the ones that
            // pass.
            bCanBeAdded = CheckFilter(chatMsg, AccountSystem.Instance.CharacterIdx, AccountSystem.User.Country);

            mBackupMsgs.Add(chatMsg);
            if (mBackupMsgs.Count > MAX_MSG_COUNT)
            {
                mBackupMsgs.RemoveAt(0);
            }
        }

        if (bCanBeAdded == true)
        {
            mMsgs.Add(chatMsg);

            bool bRemovedItem = false;
            if (mMsgs.Count > MAX_MSG_COUNT)
            {
                mMsgs.RemoveAt(0);
                bRemovedItem = true;
            }

            if (mChatWindow != null)
            {
                mChatWindow.OnAddChat(bRemovedItem);
            }

            if (mChatLobbyWindow != null)
            {
                mChatLobbyWindow.AddChatMsg(chatMsg);
            }
        }
    }

    /// <summary>
    /// Adds a local notice under the user's own id and nickname, which CheckFilter passes both as a
    /// Notice and as the user's own message.
    /// </summary>
    public void AddChatChannelNoti(string str)
    {
        ChatMsg chatMsg = new ChatMsg();
        chatMsg.type = enChannelChatType.Notice;
        chatMsg.senderId = AppSingleton<AccountSystem>.Instance.CharacterIdx;
        chatMsg.sender = AccountSystem.User.NickName;
        chatMsg.msg = str;
        chatMsg.timeCreated = Time.time;

        mMsgs.Add(chatMsg);

        bool bRemovedItem = false;
        if (mMsgs.Count > MAX_MSG_COUNT)
        {
            mMsgs.RemoveAt(0);
            bRemovedItem = true;
        }

        if (bFiltered)
        {
            mBackupMsgs.Add(chatMsg);
            if (mBackupMsgs.Count > MAX_MSG_COUNT)
            {
                mBackupMsgs.RemoveAt(0);
            }
        }

        if (mChatWindow != null)
        {
            mChatWindow.OnAddChat(bRemovedItem);
        }

        if (mChatLobbyWindow != null)
        {
            mChatLobbyWindow.AddChatMsg(chatMsg);
        }
    }

    /// <summary>
    /// Passing all = true shows every message and false turns on the country filter; the call
    /// returns at once when that mode is already active.
    /// </summary>
    public void Filter(bool all = false)
    {
        if (bFiltered != all)
            return;

        if (all)
        {
            // Restores the full history from the backup, then empties the backup.
            mMsgs = new List<ChatMsg>(mBackupMsgs);
            mBackupMsgs.Clear();
            bFiltered = false;
        }
        else
        {
            // Saves the current full list as the backup before mMsgs is narrowed to the messages
            // that pass the filter.
            mBackupMsgs = new List<ChatMsg>(mMsgs);

            long characterIdx = AppSingleton<AccountSystem>.Instance.CharacterIdx;
            string country = AccountSystem.User.Country;

            mMsgs = mBackupMsgs.FindAll( (ChatMsg msg) => {
                return CheckFilter(msg, characterIdx, country);
            });

            bFiltered = true;
        }
        PlayerPrefs.SetInt("ChatCountry", bFiltered ? 1 : 0);
    }

    /// <summary>
    /// A message passes if the user sent it, if it is any notice or formatted type, if it has no
    /// country, or if its country equals the given one.
    /// </summary>
    private bool CheckFilter(ChatMsg chatMsg, long characterIdx, string country)
    {
        return chatMsg.senderId == characterIdx ||
            chatMsg.type == enChannelChatType.Formatted ||
            chatMsg.type == enChannelChatType.Notice ||
            chatMsg.type == enChannelChatType.NoticeNoFomatted ||
            chatMsg.country == string.Empty ||
            chatMsg.country == country;
    }

    /// <summary>
    /// Returns false only for gacha announcements whose grade is too low. A message with fewer than
    /// four comma-separated fields passes, as does one whose second field Enum.Parse cannot read.
    /// </summary>
    public bool CheckGachaGrade(string msg)
    {
        string[] splitMsg = msg.Split(',');

        if (splitMsg.Length < 4) return true;

        // For example, "lord_gacha,LEGEND,a,b" passes because LEGEND meets the lord_gacha
        // threshold, while any grade that compares below LEGEND is rejected.
        if (splitMsg[0].Contains("lord_gacha"))
        {
            try
            {
                enCardGrade grade = (enCardGrade)Enum.Parse(typeof(enCardGrade), splitMsg[1]);

                return grade >= enCardGrade.LEGEND;
            }
            catch
            {
                return true;
            }
        }
        else if (splitMsg[0].Contains("gen_gacha"))
        {
            try
            {
                enCardGrade grade = (enCardGrade)Enum.Parse(typeof(enCardGrade), splitMsg[1]);

                // For a first field containing gen_gacha, a grade of SMYTH or higher passes.
                return grade >= enCardGrade.SMYTH;
            }
            catch
            {
                return true;
            }
        }

        return true;
    }
}
