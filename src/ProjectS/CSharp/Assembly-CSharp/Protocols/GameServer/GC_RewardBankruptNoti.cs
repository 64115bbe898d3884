/// <summary>
/// Decodes a teambattle flag followed by a single GameResult. rank, seq and win arrive as ushorts
/// and are widened to int or compared to produce bool.
/// </summary>
public class GC_RewardBankruptNoti : SCPacket
{
	public bool teambattle;
	public GameResult result;
	public GC_RewardBankruptNoti()
	{
		base.proto = 1304;
	}
	public override void FromStream(NxPacket pkt)
	{
		this.result = new GameResult();
		pkt.Read<bool>(ref this.teambattle);
		// num is reused as scratch space for each ushort that needs converting.
		ushort num = 0;
		pkt.Read<ushort>(ref num);
		this.result.rank = (int)num;
		pkt.Read<long>(ref this.result.charIdx);
		pkt.Read<int>(ref this.result.charId);
		pkt.Read<int>(ref this.result.teamId);
		pkt.Read<ushort>(ref num);
		this.result.seq = (int)num;
		pkt.Read<int>(ref this.result.lordCardId);
		pkt.Read(ref this.result.charName);
		pkt.Read(ref this.result.country);
		pkt.Read<ushort>(ref num);
		// Only a value of exactly 1 means a win; 0, 2 or any other value gives false.
		this.result.win = (num == 1);
		pkt.Read<int>(ref this.result.gameMoney);
		pkt.Read<int>(ref this.result.coinMapMoney);
		pkt.Read<int>(ref this.result.gameScore);
		// No royalseal is read here, unlike in GC_RewardGameNoti, so the two record layouts differ
		// by that one field.
		pkt.Read<ushort>(ref this.result.clearZones);
		pkt.Read<bool>(ref this.result.bankrupt);
		pkt.Read<ushort>(ref this.result.missionAddRate);
		pkt.Read<ushort>(ref this.result.eventAddRate);
		pkt.Read<ushort>(ref this.result.moneyAddRate);
	}
}
