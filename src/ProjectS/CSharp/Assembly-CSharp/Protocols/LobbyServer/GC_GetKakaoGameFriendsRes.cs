/*
 * Parses a friend list: an int count, then for each friend a character index, site user id, name,
 * lord card, score, league and a double last-login date. The double is converted with FromOADate,
 * which throws on out-of-range values. The list is cleared first.
 */
using System;
using System.Collections.Generic;
public class GC_GetKakaoGameFriendsRes : SCPacket
{
	public List<KakaoFriendsLeaderboard> friends = new List<KakaoFriendsLeaderboard>();
	public GC_GetKakaoGameFriendsRes()
	{
		base.proto = (ushort)GCProtocol.GC_GET_KAKAO_FRIEND_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		this.friends.Clear();
		int num = 0;
		pkt.Read<int>(ref num);
		for (int i = 0; i < num; i++)
		{
			KakaoFriendsLeaderboard item = new KakaoFriendsLeaderboard();
			pkt.Read<long>(ref item.nCharacterIdx);
			pkt.Read(ref item.szSiteUserId);
			pkt.Read(ref item.szCharacterName);
			pkt.Read<int>(ref item.nLordCard);
			pkt.Read<int>(ref item.nScore);
			pkt.Read<int>(ref item.nLeague);
			pkt.Read<double>(ref item.LastLoginVal);
			item.LastLogin = DateTime.FromOADate(item.LastLoginVal);
			this.friends.Add(item);
		}
	}
}
