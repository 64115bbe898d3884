/// <summary>
/// Reads the long nUid of one inventory item.
/// </summary>
public class GC_RemoveInventoryItemNoti : SCPacket
{
	public long nUid;
	public GC_RemoveInventoryItemNoti()
	{
		base.proto = 1566;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<long>(ref this.nUid);
	}
}
