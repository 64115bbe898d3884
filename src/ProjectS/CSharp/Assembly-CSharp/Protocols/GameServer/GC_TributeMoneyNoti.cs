/// <summary>
/// Reads sender, cId and zId as three ints, the same layout as GC_ChangeLordNoti.
/// </summary>
public class GC_TributeMoneyNoti : SCPacket
{
	public int cId;
	public int zId;
	public GC_TributeMoneyNoti()
	{
		base.proto = 1136;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.sender);
		pkt.Read<int>(ref this.cId);
		pkt.Read<int>(ref this.zId);
	}
}
