/// <summary>
/// Decodes a reconnect notice holding one bool, bMoveToLogin.
/// </summary>
public class GC_ReconnectNoti : SCPacket
{
	public bool bMoveToLogin;
	public GC_ReconnectNoti()
	{
		base.proto = (ushort)GCProtocol.GC_RECONNECT_NOTI;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<bool>(ref this.bMoveToLogin);
	}
}
