/*
 * Holds one shop product's display and pricing fields, event codes as constants, a
 * discount-percentage helper, and a comparer that orders products by display index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopItemInfo
{
    /// <summary>
    /// Default is -1, event kinds run from 0 to 6 and state labels from 7 to 11, all in one integer
    /// range.
    /// </summary>
    public const int Event_Default = -1;
    public const int Event_Normal = 0;
    public const int Event_FirstPurchase = 1;
    public const int Event_OneDayChance = 2;
    public const int Event_AGradeGuarantee = 3;
    public const int Event_SGradeGuarantee = 4;
    public const int Event_OverPurchase = 5;        // 과소비 유도
    public const int Event_SSGradeGuarantee = 6;
    public const int EventState_New = 7;
    public const int EventState_Best = 8;
    public const int EventState_New_Best = 9;
    public const int EventState_Hot = 10;
    public const int EventState_Sale = 11;

    public int shopItemIdx;
    public string name;
    public string nameconfirm;
    public string desc;
    public string detailDesc;
    public int productType;
    public int quantity;
    public int itemId;
    public int paymentType;
    public int price;
    public int reprice;
    public double iosPrice;
    public int onSale;
    public string itemImgName;
    public int bonus;
    public string priceSprName;
    public int dpIdx;
    public string boxSpr;
    public int eventState;
    public string eventSpr;
    public string gachaTitle; 
    public string addSpr;
    public string cutSpr;

    /// <summary>
    /// getter functions
    /// </summary>
    /// <returns></returns>
    public int GetReSaleRate()
    {
        // Percentage off the original price, truncated toward zero: price 1000 and reprice 800
        // give 200 / 1000 * 100 = 20. Price must be nonzero.
        int reSaleDiff = this.price - this.reprice;
        float result = (float)reSaleDiff / (float)this.price * 100.0f;
        return (int)result;
    }
}

public class ComparerByIndex : IComparer<ShopItemInfo>
{
    /// <summary>
    /// Sorts ascending by dpIdx; equal indexes compare as 0, and List.Sort is unstable, so their
    /// relative order is not kept.
    /// </summary>
    public int Compare(ShopItemInfo x, ShopItemInfo y)
    {
        if (x.dpIdx < y.dpIdx)
        {
            return -1;
        }
        else if (x.dpIdx > y.dpIdx)
        {
            return 1;
        }
        return 0;
    }
}
