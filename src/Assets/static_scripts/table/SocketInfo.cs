/*
 * Holds table data for sockets and pairs it with a level to read values for that level. SocketInfo
 * keeps its option values in a list indexed by level. SocketCard holds one SocketInfo and a level,
 * reads the value at that index and turns it into stat bonuses by option type. The two comparers
 * order SocketInfo lists, either new sockets first then by id, or by grade.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class SocketInfo {
    public const int MAX_LEVEL = 2;
    public static int INVALID_ID = -1;

	public int socketId;
	public string socketName;
	public string socketDesc;
	public string socketSpr;
	public int socketLv;
	public enCardGrade socketGrade;
	public enSocketOptionType socketOption;
	public List<int> socketOptionValues = new List<int>();
	public DateTime regdate;

	public SocketInfo () {
	}

	/// <summary>
	/// nLv must be a valid index into socketOptionValues, and the value at that index fills the
	/// format placeholder in socketDesc.
	/// </summary>
	public string GetDesc(int nLv)
	{
		return string.Format(socketDesc, socketOptionValues[nLv]);
	}

	/// <summary>
	/// A registration date in the future counts as new; otherwise a socket is new only while it is
	/// at most 30 days old, so one registered 31 days ago returns false.
	/// </summary>
	public bool IsNewSocket(){
		if(regdate > DateTime.UtcNow) return true;
		if((DateTime.UtcNow - regdate).TotalDays > 30) return false;
		return true;
	}
}

public class SocketCard{
	private SocketInfo mInfo;
	private int mLv;

	public SocketCard(int socketId, int lv)
	{
		mInfo = SocketTable.Get(socketId);
		mLv = lv;
	}

	public SocketCard(SocketInfo info, int lv){
		mInfo = info;
		mLv = lv;
	}

	public int ItemID
	{
		get { return mInfo.socketId;}
	}

	public string Name
	{
		get { return mInfo.socketName;}
	}

	public SocketInfo Info
	{
		get { return mInfo;}
	}

	public string Spr
	{
		get { return mInfo.socketSpr;}
	}

	public enCardGrade Grade
	{
		get { return mInfo.socketGrade;}
	}

	public string Desc
	{
		get { return mInfo.GetDesc(mLv);}
	}

	public string GetDesc(int nLv)
	{
		return mInfo.GetDesc(nLv);
	}

	public int Lv
	{
		get { return mLv;}
	}

	public int OptionValue
	{
		get 
		{ 
			if (mLv >= 0 && mLv < mInfo.socketOptionValues.Count)
				return mInfo.socketOptionValues[mLv];
			return 0;			
		}
	}

	public int AddST
	{
		get
		{
			// A level outside the option list yields 0. ADD_HP_DEC_ST negates the value here, so a
			// value of 5 gives AddST -5 while AddHP gives +5.
			if (mLv < 0 || mLv >= mInfo.socketOptionValues.Count) return 0;
			switch(mInfo.socketOption)
			{
				case enSocketOptionType.ADD_ST:
					return mInfo.socketOptionValues[mLv];
				case enSocketOptionType.ADD_HP_DEC_ST:
					return -mInfo.socketOptionValues[mLv];
				case enSocketOptionType.ADD_ST_DEC_HP:
					return mInfo.socketOptionValues[mLv];
				case enSocketOptionType.ADD_STHP:
					return mInfo.socketOptionValues[mLv];
				case enSocketOptionType.IMMUNE_AMBUSH_ADD_ST:
					return mInfo.socketOptionValues[mLv];
			}
			return 0;
		}
	}

	public int AddHP
	{
		get
		{
			if (mLv < 0 || mLv >= mInfo.socketOptionValues.Count) return 0;
			switch(mInfo.socketOption)
			{
				case enSocketOptionType.ADD_HP:
					return mInfo.socketOptionValues[mLv];
				case enSocketOptionType.ADD_HP_DEC_ST:
					return mInfo.socketOptionValues[mLv];
				case enSocketOptionType.ADD_ST_DEC_HP:
					return -mInfo.socketOptionValues[mLv];
				case enSocketOptionType.ADD_STHP:
					return mInfo.socketOptionValues[mLv];
			}
			return 0;
		}
	}
}

public class SocketCompareByRegDate : IComparer<SocketInfo> {
	public int Compare(SocketInfo x, SocketInfo y) 
	{
		// Sockets that are both new or both old are ordered by ascending socketId; otherwise the
		// new one comes first.
		if( (x.IsNewSocket() && y.IsNewSocket()) || (!x.IsNewSocket() && !y.IsNewSocket() ) )
		{
			if(x.socketId < y.socketId) 	return -1;
			else return 1;
		}
		else
		{
			if(x.IsNewSocket())	return -1;
			else return 1;
		}
	}
}

public class ComparerByGradeSocket : IComparer<SocketInfo> {
	public int Compare(SocketInfo x, SocketInfo y) {
		// Orders by the ascending numeric value of the grade.
		if ((int)x.socketGrade < (int)y.socketGrade)
			return -1;
		else
			return 1;
	}
}
