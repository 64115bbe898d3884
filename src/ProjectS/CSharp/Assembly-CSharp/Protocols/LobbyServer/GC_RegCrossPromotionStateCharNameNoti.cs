/// <summary>
/// Decodes a notice whose only payload is one string, stored in gamecode.
/// </summary>
public class GC_RegCrossPromotionStateCharNameNoti : SCPacket
{
	public string gamecode;
	public GC_RegCrossPromotionStateCharNameNoti()
	{
		base.proto = (ushort)GCProtocol.GC_REG_CROSS_PROMOTION_STATE_CHARNAME_NOTI;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref this.gamecode);
	}
}
