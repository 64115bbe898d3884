/*
 * Loads the card, card option, level-up, grade-up and level-option CSV tables from Resources into
 * static dictionaries, and answers lookups on them for the rest of the game. Init fills the tables
 * once, in a fixed order. Each table has a Read method that passes every data row to an Add…CSV
 * parser. Later Init calls only refresh the localized card names and stories. Level-up and
 * grade-up rows are keyed by digits joined into strings. The first row parsed from each of those
 * two tables also decides whether a discount event is running.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class CardTable
{
    /// <summary>
    /// Set only after all five tables are parsed; once true, Init never reads the CSV files again.
    /// </summary>
    public static bool bInit = false;
    /// <summary>
    /// Every parsed card by cardId, released or not; a duplicate id in the CSV makes Dictionary.Add
    /// throw during Init.
    /// </summary>
    public static Dictionary<int, CardInfo> mCards = new Dictionary<int, CardInfo>();
    /// <summary>
    /// Cards grouped in file order by their original sprite name, which keeps the grades of the
    /// same art together; GetGradeUpCard searches these groups.
    /// </summary>
    public static Dictionary<string, List<CardInfo>> mCardSprs = new Dictionary<string, List<CardInfo>>();
    /// <summary>
    /// Number of released cards per grade, with the grade cast to int; unreleased rows are not
    /// counted.
    /// </summary>
    public static Dictionary<int, int> mCardCounts = new Dictionary<int, int>();
    public static Dictionary<int, CardOption> mCardOptions = new Dictionary<int, CardOption>();
    /// <summary>
    /// Level-up rows keyed by type, grade and level joined as text, e.g. type 1, grade 3, level 2
    /// gives "132".
    /// </summary>
    public static Dictionary<string, CardLevelup> mCardLevelup = new Dictionary<string, CardLevelup>();
    /// <summary>
    /// Grade-up rows keyed by type and grade joined as text, e.g. type 2, grade 4 gives "24".
    /// </summary>
    public static Dictionary<string, CardGradeup> mCardGradeup = new Dictionary<string, CardGradeup>();
    /// <summary>
    /// Level options grouped by grade; each list keeps file order and is searched by level.
    /// </summary>
    public static Dictionary<int, List<CardLevelOption>> mCardLevelOption = new Dictionary<int, List<CardLevelOption>>();

    /// <summary>
    /// The first row parsed from the level-up table; its discount flag alone stands for the whole
    /// table in the discount checks.
    /// </summary>
    public static CardLevelup mFirstLevelUp = null;
    /// <summary>
    /// The first row parsed from the grade-up table, used the same way for grade-up discounts.
    /// </summary>
    public static CardGradeup mFirstGradeUp = null;

    public CardTable() { }
    public static void Init()
    {
        // A repeat call re-reads only the localized strings, because parsing the CSVs again would
        // hit duplicate keys in Dictionary.Add.
        if (bInit)
        {
            ReloadLanguage();
            return;
        }
        // If a resource is missing, `as` yields null and its Read method returns false without
        // parsing. That result is ignored here, so the table just stays empty.
        TextAsset textAsset = Resources.Load("xml/card_option_table") as TextAsset;
        ReadCardOption(textAsset);

        textAsset = Resources.Load("xml/card_table") as TextAsset;
        Read(textAsset);

        textAsset = Resources.Load("xml/card_levup") as TextAsset;
        ReadCardLevup(textAsset);

        textAsset = Resources.Load("xml/card_gradeup") as TextAsset;
        ReadCardGradeup(textAsset);

        textAsset = Resources.Load("xml/card_level_option") as TextAsset;
        ReadCardLevelOption(textAsset);

        bInit = true;
    }

    /// <summary>
    ///  InitTable 후속 호출시 언어를 리로딩하기 위함
    /// </summary>
    private static void ReloadLanguage()
    {
        // Overwrites name and story on every card, released or not, with the same keys AddCardCSV
        // uses: the card id, and "story_" plus the id.
        foreach (CardInfo info in mCards.Values)
        {
            info.cardName = Localization.GetCard(string.Format("{0}", info.cardId));
            info.story    = Localization.GetCard(string.Format("story_{0}", info.cardId));
        }
    }

    public static CardInfo Get(int id)
    {
        // An unknown id gives null instead of throwing.
        if (!mCards.ContainsKey(id))
            return null;

        return mCards[id];
    }
    public static List<int> GetCardIds()
    {
        // Returns a new list of the keys, so callers may change it without touching the table.
        return new List<int>(CardTable.mCards.Keys);
    }
    public static List<CardInfo> GetCardsWithGrade(enCardGrade grade)
    {
        List<CardInfo> tempCards = new List<CardInfo>();
        foreach (CardInfo info in mCards.Values)
        {
            // Only released, non-system cards whose id passes ItemInfo.IsGenCardItem qualify.
            if (info.grade == grade && info.systemcard == false && ItemInfo.IsGenCardItem(info.cardId) && info.Released == true)
            {
                tempCards.Add(info);
            }
        }

        // Order comes from CardCompareByRegDate, not from the dictionary.
        tempCards.Sort(new CardCompareByRegDate());
        return tempCards;
    }

    public static int GetCardCountWithGrade(enCardGrade grade)
    {
        // A grade with no released card returns 0.
        if (mCardCounts.ContainsKey((int)grade))
            return mCardCounts[(int)grade];
        return 0;
    }

    public static CardOption GetOption(int id)
    {
        if (!mCardOptions.ContainsKey(id))
            return null;
        return mCardOptions[id];
    }

    public static CardLevelup GetCardLevup(string id)
    {
        if (!mCardLevelup.ContainsKey(id))
            return null;
        return mCardLevelup[id];
    }

    public static bool IsDiscountEvent()
    {
        // Only the first rows of the two tables are consulted. Either one having IsDiscountEvent
        // set is enough, and with neither table loaded the result is false.
        if (mFirstLevelUp == null && mFirstGradeUp == null)
            return false;

        if (mFirstLevelUp != null && mFirstLevelUp.IsDiscountEvent)
            return true;

        if (mFirstGradeUp != null && mFirstGradeUp.IsDiscountEvent)
            return true;

        return false;
    }

    /// <summary>
    /// Checks only the first level-up row; false when the level-up table is empty.
    /// </summary>
    public static bool IsLevelUpDiscountEvent()
    {
        if (mFirstLevelUp == null)
            return false;

        if (mFirstLevelUp != null && mFirstLevelUp.IsDiscountEvent)
            return true;

        return false;
    }

    /// <summary>
    /// Checks only the first grade-up row; false when the grade-up table is empty.
    /// </summary>
    public static bool IsGradeUpDiscountEvent()
    {
        if (mFirstGradeUp == null)
            return false;

        if (mFirstGradeUp != null && mFirstGradeUp.IsDiscountEvent)
            return true;

        return false;
    }
    
    public static CardLevelup GetCardLevup(InventoryItem item)
    {
        // Integer division keeps the digits above the seventh place of the item id, e.g. 13000001
        // / 10000000 = 1. That result is matched against the type column of the level-up key.
        string grade_spr = (item.nItemId / 10000000).ToString();
        CardInfo card_info = CardTable.Get(item.nItemId);
        // Builds the same key as AddCardLevupCSV, e.g. type 1, grade 3, item level 2 gives "132".
        // The item id must be a loaded card, and the dictionary is indexed directly, so a missing
        // key throws KeyNotFoundException, unlike GetCardLevup(string).
        string hashkey = string.Format("{0}{1}{2}", grade_spr, (int)card_info.grade, item.nItemLev);
        return mCardLevelup[hashkey];
    }

    public static List<CardLevelup> GetCardLevupList(InventoryItem item)
    {
        List<CardLevelup> list = new List<CardLevelup>();
        int type = item.nItemId / 10000000;
        CardInfo card_info = CardTable.Get(item.nItemId);
        // Type 1 collects one row for each level from the item's current level up to 3, e.g. level
        // 1 yields the rows for levels 1, 2 and 3. Type 2 yields only its level-0 row, and any
        // other type yields an empty list.
        if(type == 1)
        {
            for (int lv = item.nItemLev; lv < 4; lv++)
            {
                string hashkey = string.Format( "{0}{1}{2}", type.ToString(), (int)card_info.grade, lv );
                list.Add(mCardLevelup[hashkey]);
            }
        }
        else if(type == 2)
        {
            string hashkey = string.Format("{0}{1}{2}", type.ToString(), (int)card_info.grade, "0");
            list.Add(mCardLevelup[hashkey]);
        }

        return list;
    }

    public static CardLevelOption GetCardLevelOption(int nGrade, int nLevel)
    {
        // Linear scan of the grade's list; the first row with a matching level wins, and an
        // unknown grade or level gives null.
        if (mCardLevelOption.ContainsKey(nGrade))
        {
            List<CardLevelOption> tempList = mCardLevelOption[nGrade];
            foreach (CardLevelOption option in tempList)
            {
                if (option.lv == nLevel)
                {
                    return option;
                }
            }
        }

        return null;
    }

    public static CardGradeup GetCardGradeup(string id)
    {
        if (!mCardGradeup.ContainsKey(id))
            return null;
        return mCardGradeup[id];
    }

    /// <summary>
    /// Returns the id of the card with the same original sprite and a grade exactly one higher; the
    /// first match in file order wins, and -1 means null input or no such card.
    /// </summary>
    public static int GetGradeUpCard(CardInfo info)
    {
        if (info == null)
            return -1;
        if (mCardSprs.ContainsKey(info.originSpr))
        {
            foreach (CardInfo cInfo in mCardSprs[info.originSpr])
            {
                if (cInfo.grade == info.grade+1)
                {
                    return cInfo.cardId;
                }
            }
        }
        return -1;
    }

    public static bool Read(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;

        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();       // 컬럼 스킵
        // Rows are read until ReadCSV returns null at the end of the asset, and each becomes one
        // CardInfo; AddCardCSV's result is not checked.
        while (columns != null)
        {
            AddCardCSV(columns);
            columns = reader.ReadCSV();
        }

        return true;
    }
    private static bool AddCardCSV(BetterList<string> columns)
    {
        CardInfo info = new CardInfo();
        // Column layout: 0 id, 2 grade, 4 cost, 5 race, 6 hp, 7 st, 8 critical rate, 9 critical
        // add, 11 atlas, 12 sprite, 13 tendency, 14 system flag, 15 registration date. Columns 1,
        // 3 and 10 are stepped over. A malformed cell makes Convert throw, which stops the whole
        // load.
        int idx = 0;
        info.cardId = Convert.ToInt32(columns[idx++]);
        idx++;
        info.grade = (enCardGrade)Convert.ToInt32(columns[idx++]);
        idx++;
        info.cost = Convert.ToInt32(columns[idx++]);
        info.race = (enRaceType)Convert.ToInt32(columns[idx++]);
        info.hp = Convert.ToInt32(columns[idx++]);
        info.st = Convert.ToInt32(columns[idx++]);
        info.criticalrate = Convert.ToInt32(columns[idx++]);
        info.criticaladd = Convert.ToInt32(columns[idx++]);
        idx++;
        info.atlas = columns[idx++];
        // originSpr keeps the real sprite name even when spr is replaced below, and it is the
        // grouping key in mCardSprs.
        info.originSpr = info.spr = columns[idx++];
        info.tendency = (enCardTendency)Convert.ToInt32(columns[idx++]);
        info.systemcard = Convert.ToInt32(columns[idx++]) == 0 ? false : true;
        info.regdate = Convert.ToDateTime(columns[idx++]);

        info.cardName = Localization.GetCard(string.Format("{0}", info.cardId));
        info.story = Localization.GetCard(string.Format("story_{0}", info.cardId));

        // Stored before the spr changes below, but it is the same object, so those changes still
        // show through mCards.
        mCards.Add(info.cardId, info);
        if (info.Released == true)
        {
            int grade = (int)info.grade;
            if (mCardCounts.ContainsKey(grade))
                mCardCounts[grade]++;
            else
                mCardCounts.Add(grade, 1);
        }
        else
        {
            // Unreleased cards are still stored, but shown with a placeholder atlas and a sprite
            // chosen by whether IsGenCardItem accepts the id.
            info.atlas = "general_oh";
            
            if (ItemInfo.IsGenCardItem(info.cardId))
                info.spr = "139999";
            else
                info.spr = "239999";
        }
        
        // Runs after the release check, so a matching system SSS card gets this sprite even when
        // it is unreleased.
        if (info.systemcard == true && info.grade == enCardGrade.SSS && ItemInfo.IsGenCardItem(info.cardId))
            info.spr = "159999";

        if (mCardSprs.ContainsKey(info.originSpr))
        {
            mCardSprs[info.originSpr].Add(info);
        }
        else
        {
            List<CardInfo> sprCards = new List<CardInfo>();
            sprCards.Add(info);
            mCardSprs.Add(info.originSpr, sprCards);
        }

        return true;
    }

    public static bool ReadCardOption(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;

        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();       // 컬럼 스킵
        while (columns != null)
        {
            AddCardOptionCSV(columns);
            columns = reader.ReadCSV();
        }

        return true;
    }
    private static bool AddCardOptionCSV(BetterList<string> columns)
    {
        // Rows without exactly six cells are skipped without error; of the six cells, only the
        // first five are read.
        if (columns.size != 6)
            return true;
        CardOption option = new CardOption();
        int idx = 0;
        option.optionId = Convert.ToInt32(columns[idx++]);
        option.type = (enCardOptionType)Convert.ToInt32(columns[idx++]);
        option.cond = Convert.ToInt32(columns[idx++]);
        option.value = Convert.ToInt32(columns[idx++]);
        option.max = Convert.ToInt32(columns[idx++]);

        mCardOptions.Add(option.optionId, option);
        return true;
    }

    public static bool ReadCardLevup(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;

        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();       // 컬럼 스킵
        while (columns != null)
        {
            AddCardLevupCSV(columns);
            columns = reader.ReadCSV();
        }

        return true;
    }
    private static bool AddCardLevupCSV(BetterList<string> columns)
    {
        CardLevelup info     = new CardLevelup();
        int         idx      = 0;
        info.type            = Convert.ToInt32(columns[idx++]);
        info.grade           = Convert.ToInt32(columns[idx++]);
        info.level           = Convert.ToInt32(columns[idx++]);
        info.isMax           = Convert.ToInt32(columns[idx++]);
        info.desc            = Convert.ToString(columns[idx++]);
        info.exp             = Convert.ToInt32(columns[idx++]);
        info.coin            = Convert.ToInt32(columns[idx++]);
        info.levup_exp       = Convert.ToInt32(columns[idx++]);
        info.refund          = Convert.ToInt32(columns[idx++]);

        // The discount and its date are optional and are read only when the row has more than nine
        // cells.
        if (columns.size > 9)
        {
            info.discount = Convert.ToInt32(columns[idx++]);
            info.discountDate  = Convert.ToDateTime(columns[idx++]);
        }

        string hashKey       = string.Format("{0}{1}{2}", info.type, info.grade, info.level);

        // The first row parsed becomes mFirstLevelUp for the discount checks; a duplicate key
        // makes Add throw.
        if (mCardLevelup.Count == 0)
            mFirstLevelUp = info;

        mCardLevelup.Add(hashKey, info);
        return true;
    }

    public static bool ReadCardGradeup(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;

        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();       // 컬럼 스킵
        while (columns != null)
        {
            AddCardGradeCSV(columns);
            columns = reader.ReadCSV();
        }

        return true;
    }

    private static bool AddCardGradeCSV(BetterList<string> columns)
    {
        CardGradeup info = new CardGradeup();
        int idx = 0;
        info.type = Convert.ToInt32(columns[idx++]);
        info.grade = Convert.ToInt32(columns[idx++]);
        info.coin = Convert.ToInt32(columns[idx++]);

        // With more than four cells, the discount and date sit at 3 and 4 and the description
        // moves to 5; otherwise the description is at 3.
        if (columns.size > 4)
        {
            info.discount = Convert.ToInt32(columns[idx++]);
            info.discountDate = Convert.ToDateTime(columns[idx++]);
        }
        info.desc = Convert.ToString(columns[idx++]);

        string hashKey = string.Format("{0}{1}", info.type, info.grade);

        // The first grade-up row parsed becomes mFirstGradeUp for the discount checks.
        if (mCardGradeup.Count == 0)
            mFirstGradeUp = info;

        mCardGradeup.Add(hashKey, info);
        return true;
    }

    static bool ReadCardLevelOption(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;

        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();       // 컬럼 스킵
        while (columns != null)
        {
            AddCardLevelOptionCSV(columns);
            columns = reader.ReadCSV();
        }

        return true;
    }

    static bool AddCardLevelOptionCSV(BetterList<string> columns)
    {
        CardLevelOption options = new CardLevelOption();
        // Column 0 is not read. Grade is at 1 and level at 2, column 3 is stepped over, and cells
        // 4 to 9 hold three attack/defense pairs read in alternation.
        int idx = 1;
        int grade = Convert.ToInt32(columns[idx++]);
        options.grade = grade;
        options.lv = Convert.ToInt32(columns[idx++]);
        idx++;

        for (int i = 0; i < 3; i++)
        {
            options.attackAdds.Add(Convert.ToInt32(columns[idx++]));
            options.defenseAdds.Add(Convert.ToInt32(columns[idx++]));
        }

        // Rows of one grade are appended in file order, which decides what GetCardLevelOption
        // returns when two rows share a level.
        if (mCardLevelOption.ContainsKey(grade))
        {
            List<CardLevelOption> list = mCardLevelOption[grade];
            list.Add(options);
        }
        else
        {
            List<CardLevelOption> list = new List<CardLevelOption>();
            list.Add(options);
            mCardLevelOption.Add(grade,list);
        }

        return true;
    }
}
