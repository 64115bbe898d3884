/*
 * Loads two CSV assets into static lookup tables. Socket definitions are keyed by numeric id, and
 * level-up rows are keyed by a string built from type, grade and level. Init must run before any
 * getter. The first call parses both assets, and later calls only refresh the localized name and
 * description of the sockets already loaded. The level-up getters that take an InventoryItem join
 * both tables: they derive the type from the item id and the grade from its socket entry, then
 * build the same key that AddSocketLevupCSV stores.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SocketTable
{
    public static bool bInit = false;
    public static Dictionary<int, SocketInfo> mSockets = new Dictionary<int, SocketInfo>();
    public static Dictionary<string, CardLevelup> mSocketLevelup = new Dictionary<string, CardLevelup>();

    public SocketTable()
    {
    }

    /// <summary>
    /// bInit is set even when an asset is missing and Read returns false, so a failed first load is
    /// never retried; every later call goes to ReloadLanguage instead.
    /// </summary>
    public static void Init()
    {
        if (bInit)
            ReloadLanguage();
        else
        {
            TextAsset textSocket = Resources.Load("xml/socket_table") as TextAsset;
            Read(textSocket);

            textSocket = Resources.Load("xml/socket_levup") as TextAsset;
            ReadSocketLevup(textSocket);
        }
        bInit = true;
    }

    private static void ReloadLanguage()
    {
        foreach (SocketInfo Info in mSockets.Values)
        {
            Info.socketName = Localization.GetCard(string.Format("{0}", Info.socketId));
            Info.socketDesc = Localization.GetCard(string.Format("socketoption_{0}", (int)Info.socketOption));
        }
    }

    public static SocketInfo Get(int id)
    {
        // Returns null for an unknown id rather than throwing.
        if (!mSockets.ContainsKey(id))
            return null;
        return mSockets[id];
    }

    public static List<int> GetSocketIds()
    {
        // Copies the keys, so changing the returned list leaves the table untouched.
        return new List<int>(mSockets.Keys);
    }

    public static List<SocketInfo> GetSocketsWithGrade(enCardGrade grade)
    {
        List<SocketInfo> sockets = new List<SocketInfo>();
        foreach (SocketInfo info in mSockets.Values)
        {
            if (info.socketGrade == grade)
                sockets.Add(info);
        }
        // The result is a fresh list, empty when no socket has the grade, ordered by the
        // SocketCompareByRegDate comparer.
        sockets.Sort(new SocketCompareByRegDate());
        return sockets;
    }

    public static CardLevelup GetSocketLevup(string id)
    {
        if (!mSocketLevelup.ContainsKey(id))
            return null;
        return mSocketLevelup[id];
    }

    public static CardLevelup GetSocketLevup(InventoryItem item)
    {
        // Integer division keeps only the leading digits, so an id of 23000015 gives "2"; with
        // grade 3 and item level 1 the key is then "231". Unlike the string overload, the indexer
        // throws KeyNotFoundException when no row matches, and a null socket from Get throws
        // before that.
        string type = (item.nItemId / 10000000).ToString();
        SocketInfo socket = Get(item.nItemId);
            
		string strId = string.Format("{0}{1}{2}", type, (int)socket.socketGrade, item.nItemLev);
		return mSocketLevelup[strId];
    }

    public static List<CardLevelup> GetSocketLevupList(InventoryItem item)
    {
        List<CardLevelup> levups = new List<CardLevelup>();
        int type = item.nItemId / 10000000;
        SocketInfo socket = Get(item.nItemId);
            
        // Collects rows from the item's current level up to level 1 only, so an item at level 2 or
        // higher gets an empty list.
        for (int i = item.nItemLev; i < 2; i++)
        {
            string strId = string.Format("{0}{1}{2}", type.ToString(), (int)socket.socketGrade, i);
            levups.Add(mSocketLevelup[strId]);
        }
        return levups;
    }

    public static bool Read(TextAsset textAsset)
    {
        if ( textAsset == null )
            return false;
        ByteReader reader = new ByteReader(textAsset);
        // The first row read is discarded as the header, and parsing stops when ReadCSV returns
        // null.
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();
        while (columns != null)
        {
            AddCardCSV(columns);
            columns = reader.ReadCSV();
        }
        return true;
    }

    private static bool AddCardCSV(BetterList<string> columns)
    {
        SocketInfo info = new SocketInfo();
        int i = 0;
        // Expects ten columns in this order: id, an ignored column, grade, another ignored column,
        // option type, three option values, sprite name and registration date.
        info.socketId = Convert.ToInt32(columns[i++]);
        ++i;//type
        info.socketGrade = (enCardGrade)Convert.ToInt32(columns[i++]);
        ++i;//category
        info.socketOption = (enSocketOptionType)Convert.ToInt32(columns[i++]);
        info.socketOptionValues.Add(Convert.ToInt32(columns[i++]));
        info.socketOptionValues.Add(Convert.ToInt32(columns[i++]));
        info.socketOptionValues.Add(Convert.ToInt32(columns[i++]));
        info.socketSpr = columns[i++];
        info.regdate = Convert.ToDateTime(columns[i++]);

        info.socketName = Localization.GetCard(string.Format("{0}", info.socketId));
        info.socketDesc = Localization.GetCard(string.Format("socketoption_{0}", (int)info.socketOption));
        // Dictionary.Add throws on a duplicate socket id, which stops the rest of the file from
        // loading.
        mSockets.Add(info.socketId, info);
        return true;
    }

    public static bool ReadSocketLevup(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;
        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();
        while (columns != null)
        {
            AddSocketLevupCSV(columns);
            columns = reader.ReadCSV();
        }
        return true;
    }
    private static bool AddSocketLevupCSV(BetterList<string> columns)
    {
        CardLevelup info = new CardLevelup();
        int i = 0;
        info.type				= Convert.ToInt32(columns[i++]);
        info.grade              = Convert.ToInt32(columns[i++]);
        info.level              = Convert.ToInt32(columns[i++]);
        info.isMax              = Convert.ToInt32(columns[i++]);
        info.desc               = Convert.ToString(columns[i++]);
        info.exp                = Convert.ToInt32(columns[i++]);
        info.coin               = Convert.ToInt32(columns[i++]);
        info.levup_exp          = Convert.ToInt32(columns[i++]);
        info.refund             = Convert.ToInt32(columns[i++]);
		info.unequip			= Convert.ToInt32(columns[i++]);
        // Rows longer than ten columns carry a discount and its date; shorter rows leave those two
        // fields at their defaults.
        if (columns.size > 10)
        {
            info.discount       = Convert.ToInt32(columns[i++]);
            info.discountDate   = Convert.ToDateTime(columns[i++]);
        }
        // Digits are joined without separators, the same format the InventoryItem overloads
        // rebuild, so type 2, grade 3 and level 1 give "231". Add throws if two rows produce the
        // same key.
        string strId = string.Format("{0}{1}{2}", info.type, info.grade, info.level );
        mSocketLevelup.Add(strId, info);
        return true;
    }

}
