/*
 * Plain data holders for card tables, plus a few derived values: discounted upgrade prices,
 * whether a card is new or released, and two sort orders for card lists. A price is cut only while
 * a discount percentage is set and its end time, in UTC, has not yet passed. Card registration
 * dates are compared against the current UTC time in the same way. The grade comparer reads grade,
 * type and detail as digit fields packed into the numeric card id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardLevelOption
{
    public int grade;
    public int lv;

    public List<int> attackAdds;
    public List<int> defenseAdds;

    public CardLevelOption()
    {
        attackAdds = new List<int>();
        defenseAdds = new List<int>();
    }
}

public class CardStory
{
    public string name;
    public string story;
}

public class CardOption
{
    public int optionId;
    public enCardOptionType type;
    public int cond;
    public int value;
    public int max;

    public CardOption()
    {
        optionId = 0;
        type = enCardOptionType.INVALID_OPTION;
        cond = 0;
        value = 0;
        max = 0;
    }
}

public class CardLevelup
{
    public string desc;
    public int type;                // 있는지 모르지만 일단..
    public int grade;
    public int level;
    public int isMax;
    public int exp;
    public int coin;
    public int levup_exp;
    public int refund;              // 강화 시에만 있음
    public int unequip;
    public int discount;
    public System.DateTime discountDate;

    public CardLevelup()
    {
        discount = 0;
    }

    /// <summary>
    /// discount is the percentage of the price still paid, applied with integer division: coin 1000
    /// at discount 70 gives 700, and coin 15 at discount 50 gives 7. Once discountDate passes, or
    /// if discount is negative, the full price is returned.
    /// </summary>
    public int LevUpCoin
    {
        get
        {
            if (discount == 0)
                return coin;

            var realCoin = coin;

            if (System.DateTime.UtcNow < discountDate && discount > 0)
                realCoin = (realCoin * discount) / 100;

            return realCoin;
        }
    }

    /// <summary>
    /// True only while a positive discount is set and discountDate is still ahead of the current
    /// UTC time, which are the same cases in which LevUpCoin lowers the price.
    /// </summary>
    public bool IsDiscountEvent
    {
        get
        {
            if (discount == 0)
                return false;

            if (System.DateTime.UtcNow < discountDate && discount > 0)
                return true;

            return false;
        }
    }
}


public class CardGradeup
{
    public const int Composite_General  = 1;
    public const int GradeUp_Lord       = 2;
    public const int GradeUp_General    = 3;

    public int type;                // 재료 종류
    public int grade;
    public int coin;
    public int discount;
    public System.DateTime discountDate;
    public string desc;

    public CardGradeup()
    {
        discount = 0;
    }

    /// <summary>
    /// Follows the same rule as CardLevelup.LevUpCoin: coin 2000 at discount 50 costs 1000 until
    /// discountDate, then 2000 again.
    /// </summary>
    public int GradeUpCoin
    {
        get
        {
            if (discount == 0)
                return coin;

            var realCoin = coin;

            if (System.DateTime.UtcNow < discountDate && discount > 0)
                realCoin = (realCoin * discount) / 100;

            return realCoin;
        }
    }

    public bool IsDiscountEvent
    {
        get
        {
            if (discount == 0)
                return false;

            if (System.DateTime.UtcNow < discountDate && discount > 0)
                return true;

            return false;
        }
    }
}

public class CardInfo
{
    public const string SPECIAL_GENERAL = "139999";     // 편법으로 999는 무슨 숫자로...임포션용 무적의 호위무사(SR)
    public const string SPECIAL_LORD    = "239999";     // 편법으로 999는 무슨 숫자로...환상의 아사신(SR)
    public const string SPECIAL_ATLAS   = "general_oh"; // 콜로서스(SR)
    public const string SPECIAL_SYSTEM_GENERAL = "159999";  // 데미지를 받지 않는 테스트 장군(no causality)

    public const int MAX_LEVEL = 4;

    public int cardId;
    public string cardName;
    public enCardGrade grade;
    public enRaceType race;
    public enCardTendency tendency;

    public float hp;
    public float st;

    public int criticalrate;    // 100분율
    public int criticaladd;     // 100분율

    public int cost;

    public string atlas;
    public string originSpr;    // 변신카드는 origin카드의 spr을 써야하므로...
    public string spr;

    public string story;

    public bool systemcard;

    public System.DateTime regdate;

    public CardInfo()
    {
        cardId = -1;

        systemcard = false;
    }

    /// <summary>
    /// Drops the last two digits of the id; for example, 1234567 gives 12345.
    /// </summary>
    public int GetBaseId()
    {
        return cardId / 100;
    }
    
    /// <summary>
    /// A registration date in the future counts as new, and so does any date up to 30 days back;
    /// after that the card is no longer new.
    /// </summary>
    public bool IsNewCard()
    {
        if (regdate > System.DateTime.UtcNow)
            return true;

        if ((System.DateTime.UtcNow - regdate).TotalDays > 30)
            return false;

        return true;
    }

    /// <summary>
    /// Becomes true once the current UTC time passes regdate, so a card with a future regdate is
    /// both new and unreleased.
    /// </summary>
    public bool Released
    {
        get
        {
            if (System.DateTime.UtcNow > regdate)
                return true;

            return false;
        }
    }
}

/// <summary>
/// Puts new cards before old ones and, within each group, orders them by ascending cardId.
/// </summary>
public class CardCompareByRegDate : IComparer<CardInfo>
{
    public int Compare(CardInfo x, CardInfo y)
    {
        if ((x.IsNewCard() == true && y.IsNewCard() == true) ||
            (x.IsNewCard() == false && y.IsNewCard() == false))
        {
            // This comparer never returns 0; two cards with equal ids yield 1.
            if (x.cardId < y.cardId)
                return -1;
            else
                return 1;
        }
        else
        {
            if (x.IsNewCard() == true)
                return -1;
            else
                return 1;
        }
    }
}

/// <summary>
/// Sorts by the type digit first, then by grade, then by detail, ignoring the last two digits of
/// the id.
/// </summary>
public class ComparerByGradeGen : IComparer<CardInfo>
{
    public int Compare(CardInfo x, CardInfo y)
    {
        // For id 1234567 these lines give grade 1, type 2 and detail 345.
        int gradeX = x.cardId % 10000000 / 1000000;
        int gradeY = y.cardId % 10000000 / 1000000;

        int typeX = x.cardId % 1000000 / 100000;
        int typeY = y.cardId % 1000000 / 100000;

        int detailX = x.cardId % 100000 / 100;
        int detailY = y.cardId % 100000 / 100;

        if (typeX == typeY)
        {
            if (gradeX < gradeY) return -1;
            else if (gradeX > gradeY) return 1;

            if (detailX < detailY) return -1;
            else if (detailX > detailY) return 1;

            // Ids that differ only in their last two digits compare as equal.
            return 0;
        }
        else
        {
            if (typeX < typeY) return -1;
            else return 1;
        }
    }
}
