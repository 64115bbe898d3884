/// <summary>
/// Notice with no payload: FromStream is empty and the proto value alone identifies it.
/// </summary>
public class GC_EnableSimulatorNoti : SCPacket
{
	public GC_EnableSimulatorNoti()
	{
		base.proto = 1604;
	}
	public override void FromStream(NxPacket pkt)
	{
	}
}
