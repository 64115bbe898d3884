/// <summary>
/// Tags itself with GC_GET_FIVEROCKS_REWARD_RES, and its FromStream reads a single int into
/// GReturnCode.
/// </summary>
public class GC_GetFiveRocksRewardRes : SCPacket
{
	public int GReturnCode;
	public GC_GetFiveRocksRewardRes()
	{
		base.proto = (ushort)GCProtocol.GC_GET_FIVEROCKS_REWARD_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.GReturnCode);
	}
}
