/// <summary>
/// Decodes the receipt submit reply: an int return code, then a product id string, in that order.
/// </summary>
public class GC_IAPReceiptSubmitRes : SCPacket
{
	public int nGReturnCode;
	public string szProductID;
	public GC_IAPReceiptSubmitRes()
	{
		base.proto = (ushort)GCProtocol.GC_IAP_RECEIPT_SUBMIT_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.nGReturnCode);
		pkt.Read(ref this.szProductID);
	}
}
