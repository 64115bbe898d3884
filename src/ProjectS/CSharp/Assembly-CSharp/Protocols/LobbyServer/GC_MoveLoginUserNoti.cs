/// <summary>
/// Reads two ushorts, scene then logintype, with nothing else in the payload.
/// </summary>
public class GC_MoveLoginUserNoti : SCPacket
{
	public ushort scene;
	public ushort logintype;
	public GC_MoveLoginUserNoti()
	{
		base.proto = 1418;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<ushort>(ref this.scene);
		pkt.Read<ushort>(ref this.logintype);
	}
}
