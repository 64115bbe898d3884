/*
 * Parses a friends leaderboard. First come the player's own nickname, lord, score (ints) and rank
 * (long). Then an int count, and for each friend a nickname, character index, lord card, score,
 * rank and country. The own fields are overwritten and the rank list is cleared on each parse.
 */
using System.Collections.Generic;
public class GC_GetKakaoGameFriendsLeaderboardRes : SCPacket
{
	public string szMyNick;
	public int nMyLord;
	public int nMyScore;
	public long nMyRank;
	public List<RankInfo> ranks = new List<RankInfo>();
	public GC_GetKakaoGameFriendsLeaderboardRes()
	{
		base.proto = (ushort)GCProtocol.GC_GET_KAKAO_FRIEND_LEADERBOARD_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref this.szMyNick);
		pkt.Read<int>(ref this.nMyLord);
		pkt.Read<int>(ref this.nMyScore);
		pkt.Read<long>(ref this.nMyRank);
		this.ranks.Clear();
		int num = 0;
		pkt.Read<int>(ref num);
		for (int i = 0; i < num; i++)
		{
			RankInfo item = new RankInfo();
			pkt.Read(ref item.szNick);
			pkt.Read<long>(ref item.nCharacterIdx);
			pkt.Read<int>(ref item.nLordCard);
			pkt.Read<int>(ref item.nScore);
			pkt.Read<long>(ref item.nRank);
			pkt.Read(ref item.szCountry);
			this.ranks.Add(item);
		}
	}
}
