/// <summary>
/// Tags itself with GC_CARD_REFUND_RES and reads one int return code from the packet.
/// </summary>
public class GC_CardRefundRes : SCPacket
{
	public int nGReturnCode;
	public GC_CardRefundRes()
	{
		base.proto = (ushort)GCProtocol.GC_CARD_REFUND_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.nGReturnCode);
	}
}
