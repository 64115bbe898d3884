/*
 * Parses an int count followed by that many product id strings, replacing the list's contents.
 */
using System.Collections.Generic;
public class GC_IAPNewProductsRes : SCPacket
{
	public List<string> productIds = new List<string>();
	public GC_IAPNewProductsRes()
	{
		base.proto = (ushort)GCProtocol.GC_IAP_NEW_PRODUCTS_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		this.productIds.Clear();
		int num = 0;
		pkt.Read<int>(ref num);
		for (int i = 0; i < num; i++)
		{
			string productId = string.Empty;
			pkt.Read(ref productId);
			this.productIds.Add(productId);
		}
	}
}
