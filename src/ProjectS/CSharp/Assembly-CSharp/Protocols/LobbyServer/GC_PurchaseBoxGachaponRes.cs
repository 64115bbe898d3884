/// <summary>
/// Decodes the box purchase reply, whose only field is a name string.
/// </summary>
public class GC_PurchaseBoxGachaponRes : SCPacket
{
	public string szName;
	public GC_PurchaseBoxGachaponRes()
	{
		base.proto = (ushort)GCProtocol.GC_PURCHASE_BOX_GACHA_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref this.szName);
	}
}
