/// <summary>
/// Reads three ints in order, sender, cId and zId, and nothing after them.
/// </summary>
public class GC_ChangeLordNoti : SCPacket
{
	public int cId;
	public int zId;
	public GC_ChangeLordNoti()
	{
		base.proto = 1145;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.sender);
		pkt.Read<int>(ref this.cId);
		pkt.Read<int>(ref this.zId);
	}
}
