/*
 * Loads lord options and lord cards from two CSVs and serves lookups on them. Options must be read
 * first, because each card row names its options by id and resolves them through GetOption while
 * parsing. Cards are stored under card id plus lord level, so one card id covers a run of levels.
 * Cards with a positive selection sequence are also collected as the initial lord choices. Repeat
 * Init calls only refresh localized option text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LordCardTable
{
    public static bool bInit = false;
    /// <summary>
    /// Keyed by card id plus lord level, e.g. id 5000 at level 2 is stored under 5002.
    /// </summary>
    public static Dictionary<int, LordCardInfo> mCards = new Dictionary<int, LordCardInfo>();
    public static Dictionary<int, LordOption> mLordOptions = new Dictionary<int, LordOption>();
    /// <summary>
    /// Lords with SelectSeq above 0, kept in file order until GetInitialLordCards sorts this list
    /// in place.
    /// </summary>
    public static List<LordCardInfo> mInitialLordCards = new List<LordCardInfo>();
    
    public LordCardTable() { }
    public static void Init()
    {
        if (bInit)
        {
            // Reading the CSVs again would add duplicate keys, so a repeat call only refreshes the
            // option descriptions.
            ReloadLanguage();
            return;
        }
        // Options go first: AddCardCSV looks them up by id, and an option not yet loaded would
        // come back as null.
        TextAsset textAsset = Resources.Load("xml/lord_card_option") as TextAsset;
        ReadOption(textAsset);
        
        textAsset = Resources.Load("xml/lord_card") as TextAsset;
        ReadCard(textAsset);

        bInit = true;
    }

    /// <summary>
    ///  InitTable 후속 호출시 언어를 리로딩하기 위함
    /// </summary>
    private static void ReloadLanguage()
    {
        foreach (LordOption info in mLordOptions.Values)
        {
            info.desc = Localization.GetCard(string.Format("lordoption_{0}", info.id));
            info.desc2 = Localization.GetCard(string.Format("lordoption_desc_{0}", info.id));
        }
    }
    public static LordCardInfo Get(int id, int nLv = 0)
    {
        // Uses the same sum the parser used for the key; nLv defaults to 0, the base level.
        if (!mCards.ContainsKey(id + nLv))
            return null;

        return mCards[id + nLv];
    }

    public static LordOption GetOption(int id)
    {
        if (!mLordOptions.ContainsKey(id))
            return null;

        return mLordOptions[id];
    }
    public static List<LordCardInfo> GetLordsWithGrade(enCardGrade grade)
    {
        List<LordCardInfo> tempCards = new List<LordCardInfo>();
        foreach (LordCardInfo info in mCards.Values)
        {
            // Only level-0, released entries are listed, sorted with LordCompareByRegDate.
            if (info.Grade == grade && info.Level == 0 && info.Released == true)
            {
                tempCards.Add(info);
            }
        }

        tempCards.Sort(new LordCompareByRegDate());
        return tempCards;
    }

    public static List<CardInfo> GetInitialLordCards()
    {
        // Sorts the shared list itself by SelectSeq, then returns each lord's OriginCard in that
        // order.
        mInitialLordCards.Sort(new ComparerBySelectSeq());
        List<CardInfo> list = new List<CardInfo>();
        foreach (LordCardInfo info in mInitialLordCards)
        {
            list.Add(info.OriginCard);
        }
        return list;
    }

    public static bool ReadOption(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;
        
        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();       // 컬럼 스킵
        while (columns != null)
        {
            AddOptionCSV(columns);
            columns = reader.ReadCSV();
        }

        return true;
    }

    public static bool ReadCard(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;

        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();       // 컬럼 스킵
        while (columns != null)
        {
            AddCardCSV(columns);
            columns = reader.ReadCSV();
        }

        return true;
    }

    static bool AddOptionCSV(BetterList<string> columns)
    {
        LordOption option = new LordOption();
        int idx = 0;
        option.id = Convert.ToInt32(columns[idx++]);
        option.type = (enLordOptionType)Convert.ToInt32(columns[idx++]);
        option.level = Convert.ToInt32(columns[idx++]);
        // The fourth cell is a comma-separated list with empty pieces skipped, e.g. "10,20," gives
        // [10, 20]; int.Parse throws on any other piece that is not a number.
        string strValue = columns[idx++];
        string[] strValues = strValue.Split(',');

        option.values = new List<int>();
        
        foreach (string s in strValues)
        {
            if( !s.Equals(string.Empty) )
                option.values.Add(int.Parse(s));
        }
        // Same localization keys that ReloadLanguage uses.
        option.desc     = Localization.GetCard(string.Format("lordoption_{0}", option.id));
        option.desc2 = Localization.GetCard(string.Format("lordoption_desc_{0}", option.id));
        mLordOptions.Add(option.id, option);
        return true;
    }

    static bool AddCardCSV(BetterList<string> columns)
    {
        int idx = 0;
        int cardId = Convert.ToInt32(columns[idx++]);
        // Column 1 is stepped over; grade and lord level follow at 2 and 3.
        idx++;
        enCardGrade cardGrade = (enCardGrade)Convert.ToInt32(columns[idx++]);
        int lordLevel =  Convert.ToInt32(columns[idx++]);
        LordCardInfo info = new LordCardInfo(cardId, cardGrade, lordLevel);

        string strValue = columns[idx++];
        string[] strValues = strValue.Split(',');
        foreach (string s in strValues)
        {
            if (!s.Equals(string.Empty))
            {
                // Each listed id is resolved now, so an id absent from the option table passes
                // null to AddOption.
                LordOption option = GetOption(int.Parse(s));
                info.AddOption(option);
            }
        }
        // Runs only after every listed option has been added.
        info.InitLordBuffs();
        info.SelectSeq = Convert.ToInt32(columns[idx++]);
        // A positive SelectSeq marks an initial lord; 0 or less leaves it out of that list.
        if (info.SelectSeq > 0)
        {
            mInitialLordCards.Add(info);
        }
        
        mCards.Add(cardId + lordLevel, info);
        return true;
    }
}

public class ComparerBySelectSeq : IComparer<LordCardInfo>
{
    /// <summary>
    /// Orders by ascending SelectSeq, returning -1 only when x is smaller and 1 otherwise, ties
    /// included.
    /// </summary>
    public int Compare(LordCardInfo x, LordCardInfo y)
    {
        if (x.SelectSeq < y.SelectSeq)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }
}
