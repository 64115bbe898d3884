/*
 * Parses shop product rows from CSV, taken either from a byte array or from a Resources text
 * asset, into two static maps: one keyed by shop index and one keyed by item id. Localized name
 * and description texts are resolved per row while parsing. A later Init call does not reparse; it
 * only refreshes texts on the entries already loaded through ReloadLanguage. The filter methods
 * return rows with onSale equal to 1 and a given productType. The spell item price defaults to 500
 * and is replaced by the price of any row whose itemId passes IsSpellItem.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShopItemTable
{
    public static bool bInit = false;
    /// <summary>
    /// Holds every parsed row, keyed by shopItemIdx.
    /// </summary>
    public static Dictionary<int, ShopItemInfo> mItems = new Dictionary<int, ShopItemInfo>();
    /// <summary>
    /// Holds only rows with itemId above 0, keyed by itemId. When several rows share an itemId, the
    /// first parsed row wins.
    /// </summary>
    public static Dictionary<int, ShopItemInfo> mItemIds = new Dictionary<int, ShopItemInfo>();
    /// <summary>
    /// Keeps 500 unless a spell item row is parsed. If several such rows exist, the last one parsed
    /// wins.
    /// </summary>
    public static int mItemCardPrice = 500;
    public ShopItemTable() { }

    public static void Init(byte[] bytes)
    {
        // After the first load the bytes argument is ignored, so a repeated call adds no rows and
        // only rebuilds text fields.
        if (bInit)
            ReloadLanguage();
        else
            Read(bytes);
        bInit = true;
    }
    
    public static void Init()
    {
        if (bInit)
            ReloadLanguage();
        else {
            TextAsset textAsset = Resources.Load("xml/shop_item_client") as TextAsset;
            Read(textAsset);
        }
        bInit = true;
    }

    /// <summary>
    /// Returns null for an unknown index instead of throwing.
    /// </summary>
    public static ShopItemInfo Get(int index)
    {
        if (!mItems.ContainsKey(index))
            return null;
        return mItems[index];
    }

    public static ShopItemInfo GetItem(int itemId)
    {
        if( !mItemIds.ContainsKey(itemId) )
            return null;
        return mItemIds[itemId];
    }

    /// <summary>
    /// Only rows with onSale exactly 1 count. Result order follows dictionary enumeration.
    /// </summary>
    public static List<ShopItemInfo> GetCardPacks()
    {
        List<ShopItemInfo> items = new List<ShopItemInfo>();
        
        foreach (ShopItemInfo info in mItems.Values)
        {
            if (info.productType == 100 && info.onSale == 1)
                items.Add(info);
        }
        return items;
    }

    public static List<ShopItemInfo> GetCoinItems()
    {
        List<ShopItemInfo> items = new List<ShopItemInfo>();
        
        foreach (ShopItemInfo info in mItems.Values)
        {
            if (info.productType == 200 && info.onSale == 1)
                items.Add(info);
        }
        return items;

    }

    /// <summary>
    /// A row is included when its eventState equals state or is -1. Rows 1034 and 1038 are also
    /// included for any nonzero state. For example, with state 2, row 1034 with eventState 1 is
    /// included, and with state 0 it is not.
    /// </summary>
    public static List<ShopItemInfo> GetCashItems(int state)
    {
        List<ShopItemInfo> items = new List<ShopItemInfo>();
        
        foreach (ShopItemInfo info in mItems.Values)
        {
            if (info.onSale != 1 || info.productType != 300)
                continue;
            if(info.eventState == state || info.eventState == -1 )
                items.Add(info);
            else
            {
                if( info.shopItemIdx == 1034 || info.shopItemIdx == 1038 )
                {
                    if(state != 0)
                        items.Add(info);
                }
            }
        }
        return items;

    }

    public static List<string> GetIAPProductIds()
    {
        return null;
    }

    public static List<ShopItemInfo> GetPeachItems()
    {
        List<ShopItemInfo> items = new List<ShopItemInfo>();

        foreach (ShopItemInfo info in mItems.Values)
        {
            if (info.productType == 600 && info.onSale == 1)
                items.Add(info);
        }
        return items;

    }


    public static List<ShopItemInfo> GetEtcItems()
    {
        List<ShopItemInfo> items = new List<ShopItemInfo>();

        foreach (ShopItemInfo info in mItems.Values)
        {
            if (info.productType == 800 && info.onSale == 1)
                items.Add(info);
        }
        return items;

    }
    
    public static int GetSpellItemPrice()
    {
        return mItemCardPrice;
    }

    public static bool Read(TextAsset tAsset)
    {
        if ( tAsset == null )
            return false;
        ByteReader reader = new ByteReader(tAsset);
        BetterList<string> columns = reader.ReadCSV();
        // The first row is discarded as a header.
        columns = reader.ReadCSV();
        while (columns != null)
        {
            AddShopItemCSV(columns);
            columns = reader.ReadCSV();
        }
        return true;
    }

    public static bool Read(byte[] bytes)
    {
        // An empty array returns false and leaves the tables unchanged.
        if ( bytes.Length == 0 )
            return false;
        ByteReader reader = new ByteReader(bytes);
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();
        while (columns != null)
        {
            AddShopItemCSV(columns);
            columns = reader.ReadCSV();
        }
        return true;
    }

    private static bool AddShopItemCSV(BetterList<string> columns)
    {
        ShopItemInfo info = new ShopItemInfo();
        int i = 0;
        // Rows with 17 or more columns carry reprice and iosPrice. Shorter rows lack both, so
        // reprice copies price and iosPrice keeps its default. In both layouts, the second and
        // third columns are skipped.
        if( columns.size >= 17 )
        {
            info.shopItemIdx = Convert.ToInt32(columns[i++]);
            ++i;//up_<itemId>
            ++i;//shopDesc
            info.productType = Convert.ToInt32(columns[i++]);
            info.quantity = Convert.ToInt32(columns[i++]);
            info.itemId = Convert.ToInt32(columns[i++]);
            info.paymentType = Convert.ToInt32(columns[i++]);
            info.price = Convert.ToInt32(columns[i++]);
            info.reprice = Convert.ToInt32(columns[i++]);
            info.iosPrice = Convert.ToDouble(columns[i++]);
            info.onSale = Convert.ToInt32(columns[i++]);
            info.itemImgName = Convert.ToString(columns[i++]);
            info.bonus = Convert.ToInt32(columns[i++]);
            info.priceSprName = Convert.ToString(columns[i++]);
            info.dpIdx = Convert.ToInt32(columns[i++]);
            info.boxSpr = Convert.ToString(columns[i++]);
            info.eventState = Convert.ToInt32(columns[i++]);
            // Columns 17 to 20 are optional and are read only when present. A "0" in a sprite
            // column means no sprite and is stored as empty. gachaTitle gets no such check.
            info.eventSpr = columns.size > 17 ? columns[i++] : string.Empty;
            if( info.eventSpr == "0" )
                info.eventSpr = string.Empty;
            if( columns.size > 18 )
                info.gachaTitle = columns[i++];
            if( columns.size > 19 )
                info.addSpr = columns[i++].Trim();
            if( info.addSpr == "0" )
                info.addSpr = string.Empty;
            if( columns.size > 20 )
                info.cutSpr = columns[i++].Trim();
            if( info.cutSpr == "0" )
                info.cutSpr = string.Empty;
        }
        else
        {
            info.shopItemIdx = Convert.ToInt32(columns[i++]);
            ++i;//up_<itemId>
            ++i;//shopDesc
            info.productType = Convert.ToInt32(columns[i++]);
            info.quantity = Convert.ToInt32(columns[i++]);
            info.itemId = Convert.ToInt32(columns[i++]);
            info.paymentType = Convert.ToInt32(columns[i++]);
            info.price = Convert.ToInt32(columns[i++]);
            info.reprice = info.price;
            info.onSale = Convert.ToInt32(columns[i++]);
            info.itemImgName = Convert.ToString(columns[i++]);
            info.bonus = Convert.ToInt32(columns[i++]);
            info.priceSprName = Convert.ToString(columns[i++]);
            info.dpIdx = Convert.ToInt32(columns[i++]);
            info.boxSpr = Convert.ToString(columns[i++]);
            info.eventState = Convert.ToInt32(columns[i++]);
            info.eventSpr = string.Empty;           
        }

        // Each spell item row overwrites the price, so the last one parsed sets it.
        if( ItemInfo.IsSpellItem(info.itemId) )
            mItemCardPrice = info.price;

        // Keys built from shopItemIdx take priority. The per-type branches below fall back to keys
        // built from itemId or to format templates when these come back empty.
        string loc_coin = Localization.GetCard(string.Format("shop_{0}", info.shopItemIdx));
        string loc_cashDesc = Localization.GetCard(string.Format("shop_desc_{0}", info.shopItemIdx));
        string loc_detailDesc = Localization.GetCard(string.Format("shop_detail_desc_{0}", info.shopItemIdx));
        info.name = string.Empty;
        info.desc = string.Empty;
        info.detailDesc = string.Empty;        
        // Product types other than the listed ones keep empty name and desc, and nameconfirm is
        // not set.
        switch ( info.productType ) {
        case 100:
            if( string.IsNullOrEmpty(loc_coin) )
                info.name = Localization.GetCard(string.Format("{0}", info.itemId));
            else
                info.name = loc_coin;
            info.nameconfirm = string.Empty;
            if( string.IsNullOrEmpty(loc_cashDesc) )
                info.desc = Localization.GetCard(string.Format("desc_{0}", info.itemId));
            else
                info.desc = loc_cashDesc;
            info.detailDesc = Localization.GetCard(string.Format("detail_desc_{0}", info.itemId));
            break;
        case 200:
            if( string.IsNullOrEmpty(loc_coin) ) {
                // The name excludes the bonus while nameconfirm shows the full amount. For
                // example, quantity 1100 with bonus 100 formats the name with 1000 and nameconfirm
                // with 1100.
                info.name = string.Format(Localization.Get("oui_shop_gold_title", true), info.quantity - info.bonus);
                info.nameconfirm = string.Format(Localization.Get("oui_shop_gold_title", true), info.quantity);
            }
            else {
                info.name = loc_coin;
                info.nameconfirm = loc_coin;
            }
            break;
        case 300:
            if( !string.IsNullOrEmpty(loc_coin) ) {
                info.name = loc_coin;
                info.nameconfirm = loc_coin;
                info.desc = loc_cashDesc;
                info.detailDesc = loc_detailDesc;
            } else {
                // Rows with itemId 0 build their fallback text keys from shopItemIdx.
                int itemId = (info.itemId == 0 ? info.shopItemIdx : info.itemId);
                loc_coin = Localization.GetCard(string.Format("title_{0}", itemId));
                loc_cashDesc = Localization.GetCard(string.Format("desc_{0}", itemId));
                loc_detailDesc = Localization.GetCard(string.Format("detail_desc_{0}", itemId));
                // VIP card rows show the full quantity in the name and take the fallback
                // description. Other rows subtract the bonus and keep desc empty in this branch.
                if( ItemInfo.IsVIPCard(info.itemId) ) {
                    info.name = string.IsNullOrEmpty(loc_coin) ?
                            string.Format(Localization.Get("oui_shop_cash_title", true), info.quantity)
                            : loc_coin;
                    info.desc = loc_cashDesc;
                } else {
                    info.name = string.IsNullOrEmpty(loc_coin) ? 
                            string.Format(Localization.Get("oui_shop_cash_title", true), info.quantity - info.bonus) 
                            : loc_coin;
                }
                info.nameconfirm = string.IsNullOrEmpty(loc_coin) ?
                        string.Format(Localization.Get("oui_shop_cash_title", true), info.quantity) : loc_coin;
                // detailDesc keeps its empty value unless a fallback text is found.
                if( !string.IsNullOrEmpty(loc_detailDesc) )
                    info.detailDesc = loc_detailDesc;
            }
            break;
        case 600:
            if( !string.IsNullOrEmpty(loc_coin) ) {
                info.name = loc_coin;
                info.nameconfirm = loc_coin;
            } else {
                info.name = string.Format(Localization.Get("oui_shop_peach_title", true), info.quantity - info.bonus);
                info.nameconfirm = string.Format(Localization.Get("oui_shop_peach_title", true), info.quantity);
            }
            break;
        case 800:
            if( !string.IsNullOrEmpty(loc_coin) ) {
                info.name = loc_coin;
                info.nameconfirm = loc_coin;
                info.desc = loc_cashDesc;
            } else {
                info.name = Localization.GetCard(string.Format("{0}", info.itemId));
                info.nameconfirm = string.Empty;
                info.desc = Localization.GetCard(string.Format("desc_{0}", info.itemId));
            }
            break;
        }

        // Dictionary.Add throws on a repeated shopItemIdx, which ends the parse loop. The item id
        // map skips duplicates instead.
        mItems.Add(info.shopItemIdx, info);
        if( info.itemId > 0 && !mItemIds.ContainsKey(info.itemId) ) 
            mItemIds.Add(info.itemId, info);
        return true;
    }

    /// <summary>
    /// Builds a label from a type code and amount without reading the tables. Type 500 is handled
    /// here although row parsing has no 500 branch. Unknown types return an empty string.
    /// </summary>
    public static string GetItemName(int itemType, int itemId, int amount)
    {
        string name = string.Empty;
        switch (itemType)
        {
            case 100:
                name = Localization.GetCard(string.Format("{0}", itemId ));
                break;
            case 200:
                name = string.Format(Localization.Get("oui_shop_gold_title", true), amount);
                break;
            case 300:  
                name = string.Format(Localization.Get("oui_shop_cash_title", true), amount);
                break;
            case 600:
                name = string.Format(Localization.Get("oui_shop_peach_title", true), amount);
                break;
            case 500:
                name = string.Format(Localization.Get("oui_shop_royalseal_title", true), amount);
                break;
            case 800:
                name = Localization.GetCard(string.Format("{0}", itemId));
                break;

        }
        return name;
    }

    /// <summary>
    /// Rebuilds name, nameconfirm and desc only for types 100, 200, 300 and 600. These always come
    /// from itemId keys or format templates, not from the shop_ index keys used at load. detailDesc
    /// and type 800 rows keep their load-time text.
    /// </summary>
    private static void ReloadLanguage()
    {
        foreach (ShopItemInfo info in mItems.Values)
        {
            switch ( info.productType ) {
            case 100:
                info.name = Localization.GetCard(string.Format("{0}", info.itemId));
                info.nameconfirm = string.Empty;
                info.desc = Localization.GetCard(string.Format("desc_{0}", info.itemId));
                break;
            case 200:
                info.name = string.Format(Localization.Get("oui_shop_gold_title", true), info.quantity - info.bonus);
                info.nameconfirm = string.Format(Localization.Get("oui_shop_gold_title", true), info.quantity);
                break;
            case 300:
                // Unlike the load path, type 300 here subtracts the bonus for VIP cards as well.
                info.name = string.Format(Localization.Get("oui_shop_cash_title", true), info.quantity - info.bonus);
                info.nameconfirm = string.Format(Localization.Get("oui_shop_cash_title", true), info.quantity);
                break;
            case 600:
                info.name = string.Format(Localization.Get("oui_shop_peach_title", true), info.quantity - info.bonus);
                info.nameconfirm = string.Format(Localization.Get("oui_shop_peach_title", true), info.quantity);
                break;
            }
        }
    }
    
}
