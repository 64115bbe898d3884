/// <summary>
/// Reads a ushort windType, followed by a bool sync flag.
/// </summary>
public class GC_SetAltarWindNoti : SCPacket
{
	public ushort windType;
	public bool sync;
	public GC_SetAltarWindNoti()
	{
		base.proto = 1319;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<ushort>(ref this.windType);
		pkt.Read<bool>(ref this.sync);
	}
}
