/// <summary>
/// Notice with no payload; FromStream consumes nothing from the packet.
/// </summary>
public class GC_LeaveForceGameRoomNoti : SCPacket
{
	public GC_LeaveForceGameRoomNoti()
	{
		base.proto = 1313;
	}
	public override void FromStream(NxPacket pkt)
	{
	}
}
