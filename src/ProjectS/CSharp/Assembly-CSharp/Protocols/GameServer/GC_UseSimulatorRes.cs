/// <summary>
/// Reads a name string, then an int maxround, in that order.
/// </summary>
public class GC_UseSimulatorRes : SCPacket
{
	public string name;
	public int maxround;
	public GC_UseSimulatorRes()
	{
		base.proto = 1603;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref this.name);
		pkt.Read<int>(ref this.maxround);
	}
}
