/*
 * Models a lord card: its id, grade and level plus a list of options, with name, art, race and
 * story read from the CardInfo fetched from CardTable in the constructor. Options are added one at
 * a time with AddOption. InitLordBuffs then sums them into per-race [ST, HP] pairs that
 * GetLordBuffWithRace returns. The two comparers sort lord cards either new-first then by card id,
 * or by grade, tribe and index taken from digits of the card id.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class LordOption
{
	public int id;
	public enLordOptionType type;
	public int level;
	public List<int> values;
	public string desc;
	public string desc2;
}

public class LordCardInfo
{
	public const int MAX_LEVEL = 1;
	public static int INVALID_ID = -1;

	private int mLordCardId;
	private int mLv;
	private enCardGrade mGrade;
	private List<LordOption> mLordOptions = new List<LordOption>();
	private CardInfo mCardInfo;
	private int mSelectSeq;
	/// <summary>
	/// Holds a [ST, HP] bonus pair per race; it stays empty until InitLordBuffs runs.
	/// </summary>
	private Dictionary<enRaceType, List<int>> mLordBuff = new Dictionary<enRaceType, List<int>>();

	public LordCardInfo(int lordCardId, enCardGrade grade, int nLv)
	{
		mLordCardId = lordCardId;
		mGrade = grade;
		mLv = nLv;
		mCardInfo = CardTable.Get(lordCardId);
	}

	public bool Released
	{
		get { return mCardInfo.Released;}
	}

	

	public int LordCardId
	{
		get { return mLordCardId;}
	}

	public int Level
	{
		get { return mLv;}
	}

	public string LordName
	{
		get { return mCardInfo.cardName;}
	}

	public string LordStory
	{
		get { return mCardInfo.story;}
	}

	public enRaceType Race
	{
		get { return mCardInfo.race;}
	}

	public string Atlas
	{
		get { return mCardInfo.atlas;}
	}

	public string Spr
	{
		get { return mCardInfo.spr;}
	}

	public CardInfo OriginCard
	{
		get { return mCardInfo;}
	}

	public enCardGrade Grade
	{
		get { return mGrade;}
	}

	public int OptionCount
	{
		get { return mLordOptions.Count; }
	}

	public int SelectSeq {
		get { return mSelectSeq; }
		set { mSelectSeq = value; }
	}

	public void AddOption(LordOption option)
	{
		this.mLordOptions.Add(option);
	}

	public string GetDesc(int optionIdx){
		if(optionIdx < 0 || optionIdx >= mLordOptions.Count) 
			return string.Empty;
		return mLordOptions[optionIdx].desc;
	}

	public string GetDesc2(int optionIdx){
		if(optionIdx < 0 || optionIdx >= mLordOptions.Count)
			return string.Empty;
		return mLordOptions[optionIdx].desc2;
	}

	/// <summary>
	/// Returns the first value of the first option with this type, or 0 when no option matches.
	/// </summary>
	public int GetLordOption(enLordOptionType nType)
	{
		foreach(LordOption option in mLordOptions)
		{
			if (option.type == nType)
				return option.values[0];
        }
		return 0;
	}

	/// <summary>
	/// Returns the option's own list rather than a copy, or null when no option has this type.
	/// </summary>
	public List<int> GetLordOptionValues(enLordOptionType nType)
	{
		foreach(LordOption option in mLordOptions)
		{
			if (option.type == nType)
				return option.values;
        }
		return null;
	}

	public List<int> GetLordBuffWithRace(enRaceType type){
		// Neutral and Tribe always get a fresh zero pair. Any other race needs InitLordBuffs to
		// have run first, because the dictionary indexer throws on a missing key.
		if (type == enRaceType.Neutral || type == enRaceType.Tribe)
			return new List<int> { 0, 0 };
		return mLordBuff[type];
	}

	/// <summary>
	/// Call this after all options are added, and only once: a second call repeats the Add calls
	/// below and throws on the existing keys.
	/// </summary>
	public void InitLordBuffs(){
		List<int> chocolat = new List<int>();
		List<int> wei = new List<int>();
		List<int> oh = new List<int>();
		List<int> all = new List<int>();

		chocolat.Add(GetLordOption(enLordOptionType.CHOC_ST));
		chocolat.Add(GetLordOption(enLordOptionType.CHOC_HP));
		List<int> chocValue = GetLordOptionValues(enLordOptionType.CHOC_STHP);
		// A combined STHP option adds to both halves only when it carries exactly two values:
		// CHOC_ST 5 with CHOC_STHP [3, 4] and no CHOC_HP gives [8, 4].
		if (chocValue != null && chocValue.Count == 2)
		{
			chocolat[0] += chocValue[0];
			chocolat[1] += chocValue[1];
		}

		wei.Add(GetLordOption(enLordOptionType.WEI_ST));
		wei.Add(GetLordOption(enLordOptionType.WEI_HP));
		List<int> weiVal = GetLordOptionValues(enLordOptionType.WEI_STHP);
		if (weiVal != null && weiVal.Count == 2)
        {
            wei[0] += weiVal[0];
            wei[1] += weiVal[1];
		}

		oh.Add(GetLordOption(enLordOptionType.OH_ST));
        oh.Add(GetLordOption(enLordOptionType.OH_HP));
		List<int> ohVal = GetLordOptionValues(enLordOptionType.OH_STHP);
		if (ohVal != null && ohVal.Count == 2)
        {
            oh[0] += ohVal[0];
            oh[1] += ohVal[1];
		}

		all.Add(GetLordOption(enLordOptionType.ALL_ST));
		all.Add(GetLordOption(enLordOptionType.ALL_HP));
		List<int> allVal = GetLordOptionValues(enLordOptionType.ALL_STHP);
		if (allVal != null && allVal.Count == 2)
		{
			all[0] += allVal[0];
			all[1] += allVal[1];
		}

		mLordBuff.Add(enRaceType.Choc, chocolat);
		mLordBuff.Add(enRaceType.Wei, wei);
		mLordBuff.Add(enRaceType.Oh, oh);
		// The ALL_ bonuses are stored under enRaceType.None.
		mLordBuff.Add(enRaceType.None, all);
	}
}

public class LordCompareByRegDate : IComparer<LordCardInfo>
{
	public int Compare(LordCardInfo x, LordCardInfo y)
	{
		// When both cards are new or neither is, the lower cardId sorts first; otherwise the new
		// card goes first.
		if ((x.OriginCard.IsNewCard() && y.OriginCard.IsNewCard()) || (!x.OriginCard.IsNewCard() && !y.OriginCard.IsNewCard()))
		{
			if (x.OriginCard.cardId < y.OriginCard.cardId) return -1;			
			else return 1;
		}
		else
		{
			if (x.OriginCard.IsNewCard()) return -1;
			else return 1;
		}
	}
}

public class ComparerByGradeLord : IComparer<LordCardInfo>
{
	public int Compare(LordCardInfo x, LordCardInfo y) 
	{
		// Digits of the id drive the order: for 21203400, tribe is 1203400 / 1000000 = 1, grade is
		// 203400 / 100000 = 2, and index is 3400 / 100 = 34.
		int xTribe = (x.LordCardId%10000000)/1000000;
        int yTribe = (y.LordCardId%10000000)/1000000;

		int xGrade = (x.LordCardId%1000000)/100000;
		int yGrade = (y.LordCardId%1000000)/100000;

		int xIdx = (x.LordCardId%100000)/100;
		int yIdx = (y.LordCardId%100000)/100;

		// Grade is the primary key, then tribe, then index; only cards matching in all three
		// compare equal.
		if(xGrade == yGrade){
			if(xTribe < yTribe) 	return -1;
			else if(xTribe > yTribe) 	return 1;
	        if(xIdx < yIdx) 	return -1;
	        else if(xIdx > yIdx) 	return 1;
	        else 				return 0;	
		}
        else {
			if(xGrade < yGrade) 	return -1;
            else 				return 1;
		}
	}
}
