/*
 * Loads a CSV of exchange amounts once into a static list and answers lookups by type and grade.
 * Init reads the asset on its first call only. Read skips the header row, and AddExchangeCSV turns
 * the first three columns of each remaining row into one entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpecialCardExchangeInfo
{
    public int type;
    public int grade;
    public int amount;
    public SpecialCardExchangeInfo()
    {
    }
}

/// <summary>
/// Derives from MonoBehaviour, but every member is static.
/// </summary>
public class SpecialCardExchangeTable : MonoBehaviour
{
    public static bool bInit = false;
    public static List<SpecialCardExchangeInfo> mInfos = new List<SpecialCardExchangeInfo>();
    
    public static void Init()
    {
        if (bInit)
        {
            return;
        }
        TextAsset textAsset = Resources.Load("xml/specialcard_exchange") as TextAsset;
        Read(textAsset);
        
        bInit = true;
    }

    public static int GetAmount( int nType, int nGrade )
    {
        // Scans the list in file order and returns the amount of the first entry matching both
        // type and grade, or 0 when none does.
        foreach( SpecialCardExchangeInfo exInfo in mInfos ) {
            if( exInfo.type == nType && exInfo.grade == nGrade )
                return exInfo.amount;
        }
        return 0;
    }

    public static bool Read(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;

        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();
        while (columns != null)
        {
            AddExchangeCSV(columns);
            columns = reader.ReadCSV();
        }
        return true;
    }

    private static bool AddExchangeCSV(BetterList<string> columns)
    {
        int i = 0;
        SpecialCardExchangeInfo info = new SpecialCardExchangeInfo();
        info.type = Convert.ToInt32(columns[i++]);
        info.grade = Convert.ToInt32(columns[i++]);
        info.amount = Convert.ToInt32(columns[i++]);
        mInfos.Add(info);
        return true;
    }
}
