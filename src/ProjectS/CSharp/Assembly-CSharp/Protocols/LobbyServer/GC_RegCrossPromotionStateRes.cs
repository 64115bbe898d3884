/// <summary>
/// Decodes the registration reply, whose only payload is the int nAffectCount.
/// </summary>
public class GC_RegCrossPromotionStateRes : SCPacket
{
	public int nAffectCount;
	public GC_RegCrossPromotionStateRes()
	{
		base.proto = (ushort)GCProtocol.GC_REG_CROSS_PROMOTION_STATE_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.nAffectCount);
	}
}
