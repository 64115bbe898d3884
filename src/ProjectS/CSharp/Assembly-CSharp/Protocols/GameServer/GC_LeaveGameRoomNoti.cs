/// <summary>
/// Also carries no payload; only its proto value tells it apart from GC_LeaveForceGameRoomNoti.
/// </summary>
public class GC_LeaveGameRoomNoti : SCPacket
{
	public GC_LeaveGameRoomNoti()
	{
		base.proto = 1311;
	}
	public override void FromStream(NxPacket pkt)
	{
	}
}
