/*
 * Decodes a teambattle flag and a ushort-counted list of GameResult records, each read field by
 * field in a fixed order.
 */
using System.Collections.Generic;
public class GC_RewardGameNoti : SCPacket
{
	public bool teambattle;
	public List<GameResult> results;
	public GC_RewardGameNoti()
	{
		base.proto = 1305;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<bool>(ref this.teambattle);
		ushort obj = (ushort)0;
		pkt.Read<ushort>(ref obj);
		this.results = new List<GameResult>();
		for (int i = 0; i < (int)obj; i++)
		{
			GameResult gameResult = new GameResult();
			// num is scratch space for the three ushort fields that become int or bool: rank, seq
			// and win.
			ushort num = 0;
			pkt.Read<ushort>(ref num);
			gameResult.rank = (int)num;
			pkt.Read<long>(ref gameResult.charIdx);
			pkt.Read<int>(ref gameResult.charId);
			pkt.Read<int>(ref gameResult.teamId);
			pkt.Read<ushort>(ref num);
			gameResult.seq = (int)num;
			pkt.Read<int>(ref gameResult.lordCardId);
			pkt.Read(ref gameResult.charName);
			pkt.Read(ref gameResult.country);
			pkt.Read<ushort>(ref num);
			// win is true only when the wire value is exactly 1.
			gameResult.win = (num == 1);
			pkt.Read<int>(ref gameResult.gameMoney);
			pkt.Read<int>(ref gameResult.coinMapMoney);
			pkt.Read<int>(ref gameResult.gameScore);
			// royalseal sits between gameScore and clearZones; GC_RewardBankruptNoti's record does
			// not include it.
			pkt.Read<ushort>(ref gameResult.royalseal);
			pkt.Read<ushort>(ref gameResult.clearZones);
			pkt.Read<bool>(ref gameResult.bankrupt);
			pkt.Read<ushort>(ref gameResult.missionAddRate);
			pkt.Read<ushort>(ref gameResult.eventAddRate);
			pkt.Read<ushort>(ref gameResult.moneyAddRate);
			this.results.Add(gameResult);
		}
	}
}
