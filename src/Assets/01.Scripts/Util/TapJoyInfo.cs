/*
 * Turns game values into fixed Korean label strings: map ids, end types, loss codes, zone kinds
 * and yes/no choices. The constants name events and parameters, and each Get method returns a
 * label, falling back to a catch-all label for unmatched input.
 */
using UnityEngine;

public class TapJoyInfo
{
	public const string Event_ContentUse = "컨텐츠 이용";
	public const string Event_UsePattern = "유저 이용 패턴";
	public const string Event_ResultWin = "대전결과-승";
	public const string Event_ResultLose = "대전결과-패";

	public const string Event_BattleAttack = "카드배틀 공격";
	public const string Event_BattleDefense = "카드배틀 방어";

	public const string Event_AltarWind = "칠성단 바람";
	public const string Event_ZoneOccupy = "점령";
	public const string Event_MonopolyAfter = "독점 후 액션";
	public const string Event_UpgradeChoice = "지역 강화 여부";

	public const string Event_TargetCard = "타겟 카드";
	public const string Event_SourceCard = "소스 카드";
	public const string Event_UseCard = "카드 사용";

	public const string Event_GetCard = "카드 획득";
	public const string Event_GetSocket = "장비 획득";

	public const string Param_SocketLevelup = "장비 강화";
	public const string Param_LordLevelup = "군주 강화";
	public const string Param_LordGradeUp = "군주 승급";
	public const string Param_GenLevelup = "장수 강화";
	public const string Param_GenCompGradeUp = "장수 합성/승급";
	public const string Param_ExtractSocket = "장비 추출";

	public const string Param_SellLord = "군주카드 판매";
	public const string Param_SellGen = "장수카드 판매";
	public const string Param_SellSocket = "장비카드 판매";

	public const string Param_CardPack = "카드팩";
	public const string Param_GradeUp = "승급/합성";

	/// <summary>
	/// The checks run in order: 0, then above 900, then above 700, then the hundred bands 101 to
	/// 199 up to 401 to 499. In each band only a last digit of 1 or 2 has a label. For example, 312
	/// gives the second 300-band label, while 313, 300 and 550 fall to the default.
	/// </summary>
	public static string GetContentsUse(int mapId)
	{
		if (mapId == 0)
		{
			return "수행";
		}
		else if (mapId > 900)
		{
			return "재야";
		}
		else if (mapId > 700)
		{
			return "요일대전";
		}
		else if (mapId > 400 && mapId < 500)
		{
			if (mapId % 10 == 1)
			{
				return "패황(천하통일)";
			}
			else if (mapId % 10 == 2)
			{
				return "패황(적벽대전)";
			}
		}
		else if(mapId > 300 && mapId < 400)
		{
			if(mapId % 10 == 1)
			{
				return "황제(천하통일)";
			}
			else if(mapId % 10 == 2)
			{
				return "황제(적벽대전)";
			}
		}
		else if (mapId > 200 && mapId < 300)
		{
			if (mapId % 10 == 1)
			{
				return "왕(천하통일)";
			}
			else if (mapId % 10 == 2)
			{
				return "왕(적벽대전)";
			}
		}
		else if (mapId > 100 && mapId < 200)
		{
			if (mapId % 10 == 1)
			{
				return "제후(천하통일)";
			}
			else if (mapId % 10 == 2)
			{
				return "제후(적벽대전)";
			}
		}

		return "기타";
	}

	/// <summary>
	/// Uses the hundreds as kind and the tens digit as mode. For example, 532 gives kind 5, mode 3
	/// and the friend-team label. Kind 5 also changes mode 0. Modes 5 to 9 fall to the default.
	/// </summary>
	public static string GetUsePattern(int mapId)
	{
		int _mapKind = mapId / 100;
		int _mapMode = mapId / 10 % 10;

		if (_mapMode == 0)
		{
			if (_mapKind == 5)
			{
				return "친구와 개인전";
			}
			else
			{
				return "2인 대전";
			}
		}
		else if (_mapMode == 1)
		{
			return "3인 대전";
		}
		else if (_mapMode == 2)
		{
			return "4인 대전";
		}
		else if (_mapMode == 3)
		{
			if (_mapKind == 5)
			{
				return "친구와 팀전";
			}
			else
			{
				return "팀대전";
			}
		}
		else if (_mapMode == 4)
		{
			return "1:1대전";
		}

		return "기타";
	}

	/// <summary>
	/// Only hundreds values 1 to 4 have labels. For example, 250 gives kind 2.
	/// </summary>
	public static string GetUsePattern2(int mapId)
	{
		int _mapKind = mapId / 100;

		if (_mapKind == 1)
		{
			return "제후";
		}
		else if (_mapKind == 2)
		{
			return "왕";
		}
		else if (_mapKind == 3)
		{
			return "황제";
		}
		else if (_mapKind == 4)
		{
			return "패황";
		}

		return "기타";
	}

	/// <summary>
	/// Matches exact, case-sensitive end-type strings.
	/// </summary>
	public static string GetResultWin(string strEndType)
	{
		if (strEndType == "OneTeam")//파산
		{
			return "상대파산";
		}
		else if (strEndType == "Round")//30턴
		{
			return "30턴종료";
		}
		else if (strEndType == "AllClear")
		{
			return "천하통일";
		}
		else if (strEndType == "Monopoly")
		{
			return "독점";
		}
		return "기타";
	}

	/// <summary>
	/// Only codes 0 to 4 have labels. Any other value gets the default.
	/// </summary>
	public static string GetResultLose(int nType)
	{
		if (nType == 0)//파산
		{
			return "파산(이민족)";
		}
		else if (nType == 1)
		{
			return "파산(상대방)";
		}
		else if (nType == 2)
		{
			return "전투 포획후 처단(이민족)";
		}
		else if (nType == 3)
		{
			return "전투 포획후 처단(상대방)";
		}
		else if (nType == 4)
		{
			return "30턴 종료";
		}
		return "기타";
	}

	public static string GetCardBattleAttack(ZoneInfo zoneInfo)
	{
		// Fortress is checked before tribe, so a zone that is both gets the fortress label.
		if (zoneInfo.IsFortress())
		{
			return "요새";
		}
		else if (zoneInfo.IsTribe())
		{
			return "이민족";
		}
		return "일반";
	}

	public static string GetCardBattleAttack2(bool bAttackWin)
	{
		if (bAttackWin)
		{
			return "승리";
		}
		return "패배";
	}

	public static string GetCardBattleDefense(ZoneInfo zoneInfo)
	{
		if (zoneInfo.IsFortress())
		{
			return "요새";
		}
		else if (zoneInfo.IsTribe())
		{
			return "이민족";
		}
		return "일반";
	}

	/// <summary>
	/// The meaning is inverted from the defender's side: an attack win means the defense failed.
	/// </summary>
	public static string GetCardBattleDefense2(bool bAttackWin)
	{
		if (bAttackWin)
		{
			return "실패";
		}
		return "성공";
	}

	public static string GetAltarWind(bool bSouthEast)
	{
		if (bSouthEast)
		{
			return "남동풍";
		}
		return "북서풍";
	}

	public static string GetZoneOccupy(bool bOccupy)
	{
		if (bOccupy)
		{
			return "전투 승리 후 점령";
		}
		return "전투 승리 후 비점령";
	}

	public static string GetMonopolyAfter(bool bStop)
	{
		if (bStop)
		{
			return "그만하기";
		}
		return "이어하기";
	}

	public static string GetUpgradeChoice(bool bUpgrade)
	{
		if (bUpgrade)
		{
			return "강화";
		}
		return "취소";
	}
	/// <summary>
	/// Only 1 and 2 have their own labels. Every other count, including 0, returns "Player3".
	/// </summary>
	public static string GetRemainPlayer(int nCount)
	{
		if (nCount == 1)
		{
			return "Player1";
		}
		else if (nCount == 2)
		{
			return "Player2";
		}
		return "Player3";
	}
}
