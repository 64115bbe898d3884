using System;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class RSItemInfo
{
    /// <summary>
    /// 록시알 인덱스
    /// </summary>
    public int index;

    /// <summary>
    /// 코인 최소.
    /// </summary>
    public int coin_min;

    /// <summary>
    /// 코인 최대.
    /// </summary>
    public int coin_max;

    /// <summary>
    /// 골드 최소.
    /// </summary>
    public int gold_min;

    /// <summary>
    /// 골드 최대.
    /// </summary>
    public int gold_max;

    /// <summary>
    /// 복숭아 최소.
    /// </summary>
    public int peach_min;

    /// <summary>
    /// 복숭아 최대.
    /// </summary>
    public int peach_max;

    /// <summary>
    /// 튼튼병사 카드 등급 (N or R Or SR)
    /// </summary>
    public string card_gen_min;

    /// <summary>
    /// 튼튼병사 카드 등급 (N or R Or SR)
    /// </summary>
    public string card_gen_max;

    /// <summary>
    /// 장군 카드 등급 (N or R Or SR)
    /// </summary>
    public string card_lord_min;

    /// <summary>
    /// 장군 카드 등급 (N or R Or SR)
    /// </summary>
    public string card_lord_max;
    
    /// <summary>
    /// 박스스프라이트
    /// </summary>
    public string boxSpr;

    /// <summary>
    /// 필요 록시알
    /// </summary>
    public int amount;
}

/// <summary>
/// 록시알 사용 상품 정보.
/// </summary>
public class RoyalSealItem
{
    public static bool bInit = false;

    public static Dictionary<int, RSItemInfo> mItems = new Dictionary<int, RSItemInfo>();

    /// <summary>
    /// 초기화.
    /// </summary>	
    public static void Init()
    {
        if (bInit)
        {
            return;
        }

        string filePath = string.Format("xml/royalseal_item");
        Read(filePath);
        bInit = true;
    }

    /// <summary>
    /// 얻기.
    /// </summary>	
    /// <param name="id">상품 인덱스.</param>
    /// <returns>상품 정보.</returns>
    public static RSItemInfo Get(int id)
    {
        if (!mItems.ContainsKey(id))
        {
            return null;
        }

        return mItems[id];
    }

    /// <summary>
    /// 얻기.
    /// </summary>	
    /// <returns>상품 리스트 정보.</returns>
    public static List<RSItemInfo> GetRSItems()
    {
        List<RSItemInfo> items = new List<RSItemInfo>();

        foreach (int key in mItems.Keys)
        {
            items.Add(mItems[key]);
        }

        return items;
    }

    /// <summary>
    /// CSV 읽기.
    /// </summary>	
    /// <param name="fileName">경로.</param>
    /// <returns>성공 여부.</returns>
    public static bool Read(string fileName)
    {
        UnityEngine.TextAsset textAsset = (UnityEngine.TextAsset)UnityEngine.Resources.Load(fileName);
        if (textAsset == null)
        {
            return false;
        }

        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();

        while (columns != null)
        {
            AddRSItemCSV(columns);            
            columns = reader.ReadCSV();
        }
        return true;
    }

    /// <summary>
    /// CSV 데이터 읽기.
    /// </summary>
    /// <param name="columns">컬럼.</param>
    /// <returns>성공 여부.</returns>
    private static bool AddRSItemCSV(BetterList<string> columns)
    {
        RSItemInfo item = new RSItemInfo();
        int c = 0;

        item.index = Convert.ToInt32(columns[c++]);
        item.coin_min = Convert.ToInt32(columns[c++]);
        item.coin_max = Convert.ToInt32(columns[c++]);
        item.gold_min = Convert.ToInt32(columns[c++]);
        item.gold_max = Convert.ToInt32(columns[c++]);
        item.peach_min = Convert.ToInt32(columns[c++]);
        item.peach_max = Convert.ToInt32(columns[c++]);
        item.card_gen_min = Convert.ToString(columns[c++]);
        item.card_gen_max = Convert.ToString(columns[c++]);
        item.card_lord_min = Convert.ToString(columns[c++]);
        item.card_lord_max = Convert.ToString(columns[c++]);
        item.boxSpr = Convert.ToString(columns[c++]);
        item.amount = Convert.ToInt32(columns[c++]);

        mItems.Add(item.index, item);

        return true;
    }
}
