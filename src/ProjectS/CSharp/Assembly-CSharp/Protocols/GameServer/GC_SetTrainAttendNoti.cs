/// <summary>
/// Reads a single int attend value and nothing else.
/// </summary>
public class GC_SetTrainAttendNoti : SCPacket
{
	public int attend;
	public GC_SetTrainAttendNoti()
	{
		base.proto = 1606;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.attend);
	}
}
