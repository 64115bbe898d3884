/// <summary>
/// Decodes the purchase key reply: two ints, then a string, read in order into return code, shop
/// index and payload.
/// </summary>
public class GC_IAPPurchaseKeyRes : SCPacket
{
	public int nGReturnCode;
	public int nShopIdx;
	public string szPayload;
	public GC_IAPPurchaseKeyRes()
	{
		base.proto = (ushort)GCProtocol.GC_IAP_PURCHASE_KEY_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.nGReturnCode);
		pkt.Read<int>(ref this.nShopIdx);
		pkt.Read(ref this.szPayload);
	}
}
