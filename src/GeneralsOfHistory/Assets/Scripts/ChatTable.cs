/*
 * Loads the chat table CSV into a dictionary keyed by chat id, keeping only rows marked for use,
 * and offers an existence check and lookup by id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 채팅 정보 
/// </summary>
public class ChatInfo
{
    public const int INVALID_ID = -1;

    public int id;
    public enChatType type;
    public string spr;
    public int talkId;
}

public class ChatTable
{
    public static bool bInit = false;
    public static Dictionary<int, ChatInfo> mChats = new Dictionary<int, ChatInfo>();

    public ChatTable() { }

    public static void Init()
    {
        if (bInit) return;

        TextAsset textAsset = (TextAsset)Resources.Load("xml/chat_table");
        Read(textAsset);

        bInit = true;
    }

    /// <summary>
    /// Reports whether an id was loaded; this is the same test Get makes before returning null.
    /// </summary>
    public static bool GetKey(int id)
    {
        return mChats.ContainsKey(id);
    }


    public static ChatInfo Get(int id)
    {
        if (!mChats.ContainsKey(id))
            return null;

        return mChats[id];
    }
    public static bool Read(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;

        ByteReader reader      = new ByteReader(textAsset);
        BetterList<string> colums = reader.ReadCSV();
        colums                    = reader.ReadCSV();       // 컬럼 스킵
        while (colums != null)
        {
            AddUserChatCSV(colums);
            colums = reader.ReadCSV();
        }

        return true;
    }

    static bool AddUserChatCSV(BetterList<string> columns)
    {
        // Only rows of exactly six cells whose first cell is 0 are kept; others are dropped
        // silently. Column 1 is stepped over, and id, type, sprite and talk id follow at 2 to 5.
        if (columns.size == 6)
        {
            ChatInfo ChatTable = new ChatInfo();
            int      idx      = 0;
            int      useCheck = Convert.ToInt32(columns[idx++]);
            if (useCheck == 0)
            {
                idx++;      // 버림
                ChatTable.id      = Convert.ToInt32(columns[idx++]);
                ChatTable.type    = (enChatType)Convert.ToInt32(columns[idx++]);
                ChatTable.spr     = columns[idx++];
                ChatTable.talkId  = Convert.ToInt32(columns[idx++]);
                // A repeated id makes Dictionary.Add throw and stops the load.
                mChats.Add(ChatTable.id, ChatTable);
            }
        }
        return true;
    }
}
