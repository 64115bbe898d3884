/// <summary>
/// Sets only proto and inherits FromStream unchanged from SCPacket.
/// </summary>
public class GC_SetWeeklyAllNoti : SCPacket
{
	public GC_SetWeeklyAllNoti()
	{
		base.proto = 1613;
	}
}
