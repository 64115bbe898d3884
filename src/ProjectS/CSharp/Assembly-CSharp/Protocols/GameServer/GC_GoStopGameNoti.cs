/// <summary>
/// Reads sender, type and gocount as ints, then a ushort choice code cast to enGoStopChoiceType.
/// </summary>
public class GC_GoStopGameNoti : SCPacket
{
	public int type;
	public int gocount;
	public enGoStopChoiceType choiceType;
	public GC_GoStopGameNoti()
	{
		base.proto = 1306;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.sender);
		pkt.Read<int>(ref this.type);
		pkt.Read<int>(ref this.gocount);
		ushort obj = (ushort)0;
		pkt.Read<ushort>(ref obj);
		// The choice travels as a ushort, unlike the int-encoded enGameTimer in the timer notices,
		// so it must be read at that width.
		this.choiceType = (enGoStopChoiceType)obj;
	}
}
