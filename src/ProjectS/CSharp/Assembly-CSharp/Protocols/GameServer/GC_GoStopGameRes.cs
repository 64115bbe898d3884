/// <summary>
/// Reads sender, then a single bool, gostop.
/// </summary>
public class GC_GoStopGameRes : SCPacket
{
	public bool gostop;
	public GC_GoStopGameRes()
	{
		base.proto = 1308;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.sender);
		pkt.Read<bool>(ref this.gostop);
	}
}
