/// <summary>
/// Reads two ushorts, currentType then actionType, with no sender prefix.
/// </summary>
public class GC_SelectAltarNoti : SCPacket
{
	public ushort currentType;
	public ushort actionType;
	public GC_SelectAltarNoti()
	{
		base.proto = 1317;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<ushort>(ref this.currentType);
		pkt.Read<ushort>(ref this.actionType);
	}
}
