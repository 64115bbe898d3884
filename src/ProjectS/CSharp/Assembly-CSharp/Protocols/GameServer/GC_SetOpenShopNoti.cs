/// <summary>
/// Reads one int, shopIndex, as the whole payload.
/// </summary>
public class GC_SetOpenShopNoti : SCPacket
{
	public int shopIndex;
	public GC_SetOpenShopNoti()
	{
		base.proto = 1612;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.shopIndex);
	}
}
