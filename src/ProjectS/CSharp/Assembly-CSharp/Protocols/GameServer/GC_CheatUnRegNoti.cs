/// <summary>
/// Notice with no payload: FromStream reads nothing, so only its proto value identifies it.
/// </summary>
public class GC_CheatUnRegNoti : SCPacket
{
	public GC_CheatUnRegNoti()
	{
		base.proto = 1608;
	}
	public override void FromStream(NxPacket pkt)
	{
	}
}
