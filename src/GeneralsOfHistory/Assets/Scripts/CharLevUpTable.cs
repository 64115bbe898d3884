/*
 * Loads the character level table from one CSV into a list in file order and answers per-level
 * lookups by position. Row n must therefore describe level n; the lev column is stored but never
 * used to find a row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharLevUpInfo
{
    /// <summary>
    /// Highest level the lookups handle; at or above it, the cost and experience queries stop
    /// indexing the list by level.
    /// </summary>
    public const int  MaxLevel = 100;

    public int		  lev;                            //레벨
	public int		  expDemand;                      //요구경험치
	public int		  cost;                           //각 레벨 요구골드
	public int		  totalcost;                      //지금까지 누적요구골드
	public int		  rewardType;                     //보상 타입
	public int		  rewardItem;                     //보상 아이템
	public int		  rewardAmount;                   //보상 아이템 양
}

public class CharLevUpTable
{
    public static bool bInit = false;
    /// <summary>
    /// List index is level minus one: index 0 holds level 1.
    /// </summary>
    public static List<CharLevUpInfo>	mCharLevUps = new List<CharLevUpInfo>();

    public CharLevUpTable() { }

    public static void Init()
    {
        if (bInit) return;

        TextAsset textAsset = (TextAsset)Resources.Load("xml/char_levelup");
        Read(textAsset);

        bInit = true;
    }

    public static CharLevUpInfo GetCharLevUpInfo(int level)
    {
        // Levels above MaxLevel give null; any other level becomes index level minus one, so it
        // must be at least 1.
        if (level > CharLevUpInfo.MaxLevel)
            return null;

        return mCharLevUps[level - 1];
    }
    /// <summary>
    /// return total cost
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetMaxCost(int level)
    {
        // At or past MaxLevel, the last row's cumulative cost is returned instead of indexing by
        // level.
        if (level >= CharLevUpInfo.MaxLevel)
            return mCharLevUps[mCharLevUps.Count - 1].totalcost;
        return mCharLevUps[level - 1].totalcost; 
    }

    public static int GetExpDemand(int level)
    {
        // Nothing more is demanded at or past the max level, so 0.
        if (level >= CharLevUpInfo.MaxLevel)
            return 0;
        return mCharLevUps[level - 1].expDemand; 
    }
    public static bool Read(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;

        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();       // 컬럼 스킵
        while (columns != null)
        {
            AddCharLevUpCSV(columns);
            columns = reader.ReadCSV();
        }

        return true;
    }

    private static bool AddCharLevUpCSV(BetterList<string> columns)
    {
        int idx = 0;
        CharLevUpInfo info = new CharLevUpInfo();
        info.lev = Convert.ToInt32(columns[idx++]);
        info.expDemand = Convert.ToInt32(columns[idx++]);
        info.cost = Convert.ToInt32(columns[idx++]);
        info.totalcost = Convert.ToInt32(columns[idx++]);
        // Column 4 is stepped over; reward type, item and amount come from columns 5 to 7.
        idx++;
        info.rewardType = Convert.ToInt32(columns[idx++]);
        info.rewardItem = Convert.ToInt32(columns[idx++]);
        info.rewardAmount = Convert.ToInt32(columns[idx++]);

        mCharLevUps.Add(info);
        
        return true;
    }
}
