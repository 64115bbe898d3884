/// <summary>
/// Reads a single int addRp, with no sender before it, unlike most notices here.
/// </summary>
public class GC_CheatAddRpNoti : SCPacket
{
	public int addRp;
	public GC_CheatAddRpNoti()
	{
		base.proto = 1609;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.addRp);
	}
}
