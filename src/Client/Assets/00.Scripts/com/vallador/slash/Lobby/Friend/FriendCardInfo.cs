/*
 * Data record for a friend's card, plus a comparer that sorts these records by league from highest
 * to lowest.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FriendCardInfo
{
	public long nCharacterIdx;	/// 케릭터 인텍스
	public string szCharacterName;	/// 캐릭터 이름
	public string szKakaoNickName;	/// 카카오 닉네임
	public int league;		/// 리그
	public int lordCard;	/// 사용 카드
	public DateTime UseCardDate;
	public bool bKakaoFriend;	/// 카카오톡 여부

	public override string ToString()
	{
		// The string leaves out UseCardDate.
		return string.Format("characterIdx : {0}, \n characterName : {1}, \n kakaoNickName : {2}, \n league : {3}, \n lordCard : {4}, \n kakaoFriend : {5}", nCharacterIdx, szCharacterName, szKakaoNickName, league, lordCard, bKakaoFriend);
	}
}

public class ComparerFriendCardByLeague : IComparer<FriendCardInfo>
{
	public int Compare(FriendCardInfo a, FriendCardInfo b)
	{
		// A higher league sorts first: a league of 3 against 1 returns -1. Equal leagues return 0,
		// and List.Sort does not keep their order.
		if (a.league == b.league)
			return 0;
		else if (a.league < b.league)
			return 1;
		return -1;
	}
}
