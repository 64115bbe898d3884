/*
 * Keeps the observer chat for the current scene: received messages are localized by type, prefixed
 * with the sender's nickname for normal and formatted chat, and appended to a label that shows the
 * last ten lines. OnSubmitChat empties the input and sends the text unless it is blank, has a
 * forbidden word or is too long, which post a local warning line instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameChatController : MonoBehaviour
{
    public const int MAX_MSG_COUNT = 10;

    public static GameChatController Instance { get; private set; }

    public UILabel lbChat;
    public UIInput inputChat;

    private List<string> mMsgs = new List<string>();

    void Awake()
    {
        Instance = this;
        lbChat.text = string.Empty;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void AddObserverChat(string msg)
    {
        mMsgs.Add(msg);
        // Only the ten newest lines are kept: the eleventh message drops the oldest.
        if (mMsgs.Count > MAX_MSG_COUNT)
        {
            mMsgs.RemoveAt(0);
        }

        lbChat.text = string.Join("\n", mMsgs.ToArray());
    }

    public void OnSendObserverChat(SCPacket pkt)
    {
        GC_SendChatObserverNoti packet = pkt as GC_SendChatObserverNoti;

        string msg = packet.msg;
        if (packet.type == enChannelChatType.Formatted || packet.type == enChannelChatType.Notice)
        {
            msg = Util.GetFormattedLocalization(packet.msg);
        }
        else if (packet.type == enChannelChatType.NoticeNoFomatted)
        {
            msg = Localization.GetNotice(packet.msg);
        }

        // Notices get no nickname; formatted chat is localized first and then prefixed.
        if (packet.type == enChannelChatType.Normal || packet.type == enChannelChatType.Formatted)
        {
            msg = string.Format("{0} : {1}", packet.nickname, msg);
        }

        AddObserverChat(msg);
    }

    public void OnSubmitChat()
    {
        string msg = inputChat.value;
        // Cleared before the checks, so rejected text is gone from the input too.
        inputChat.value = string.Empty;

        if (msg == string.Empty)
        {
            return;
        }

        if (ForbiddenTable.HasForbiddenWord(msg))
        {
            AddObserverChat(Localization.Get("oui_chat_forbidden_word", true));
            return;
        }
        else if (msg.Length > ChatSystem.MAX_MSG_LENGTH)
        {
            AddObserverChat(Localization.Get("oui_chat_length_word", true));
            return;
        }

        CG_SendChatObserverNoti packet = new CG_SendChatObserverNoti();
        packet.msg = Util.ReplaceColorToken(msg);
        packet.SendPacket();
    }
}
