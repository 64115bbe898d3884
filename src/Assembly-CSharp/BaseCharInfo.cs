using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class BaseCharInfo  {
	public System.Int64 nCharacterIdx;					///< 캐릭터 고유 ID
	public string szCharacterName;							///< 캐릭터 별칭
	public string szCountry;								///< 국가
	public Double LastLoginVal;								///< 마지막 로그인 INT64형식의 값
	public DateTime LastLogin;								///< 마지막 로그인
	public Double LastLogoutVal;								///< 마지막 로그아웃 INT64형식의 값
	public DateTime LastLogout;								///< 마지막 로그아웃
	public int nLeague;										///< 현재 리그
	public int nLordCard;									///< 대표 카드 ID
	public int nRentCard;									///< 대여 카드 여부 ID
}

public class ComparerBaseCharByName : IComparer<BaseCharInfo>
{
	#region IComparer<BaseCharInfo> implementation
	public int Compare (BaseCharInfo x, BaseCharInfo y)
	{
		return x.szCharacterName.CompareTo(y.szCharacterName);
	}
	#endregion
}
