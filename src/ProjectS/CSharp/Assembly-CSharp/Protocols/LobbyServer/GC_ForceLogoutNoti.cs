/// <summary>
/// Tags itself with GC_FORCE_LOGOUT_NOTI; FromStream reads nothing, so the packet has no body.
/// </summary>
public class GC_ForceLogoutNoti : SCPacket
{
	public GC_ForceLogoutNoti()
	{
		base.proto = (ushort)GCProtocol.GC_FORCE_LOGOUT_NOTI;
	}
	public override void FromStream(NxPacket pkt)
	{
	}
}
