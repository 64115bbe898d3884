/// <summary>
/// Reads sender and an int timer type cast to enGameTimer, the same leading layout as
/// GC_AddTimerNoti.
/// </summary>
public class GC_CancelTimerNoti : SCPacket
{
	public enGameTimer type;
	public GC_CancelTimerNoti()
	{
		base.proto = 1130;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.sender);
		int obj = 0;
		pkt.Read<int>(ref obj);
		this.type = (enGameTimer)obj;
	}
}
