/// <summary>
/// Decodes a timer notice with sender, a timer type sent as an int and cast to enGameTimer, a
/// ushort strId and an int duration.
/// </summary>
public class GC_AddTimerNoti : SCPacket
{
	public enGameTimer type;
	public ushort strId;
	public int duration;
	public GC_AddTimerNoti()
	{
		base.proto = 1129;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.sender);
		int obj = 0;
		pkt.Read<int>(ref obj);
		// The cast accepts any int, including values with no named enGameTimer member.
		this.type = (enGameTimer)obj;
		pkt.Read<ushort>(ref this.strId);
		pkt.Read<int>(ref this.duration);
	}
}
