/// <summary>
/// Reads two ints, sender and zId.
/// </summary>
public class GC_UpriseTribeNoti : SCPacket
{
	public int zId;
	public GC_UpriseTribeNoti()
	{
		base.proto = 1137;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.sender);
		pkt.Read<int>(ref this.zId);
	}
}
