/// <summary>
/// Reads one long updatedUid, then a ushort slotId.
/// </summary>
public class GC_UpdateDeckStartingRes : SCPacket
{
	public long updatedUid;
	public ushort slotId;
	public GC_UpdateDeckStartingRes()
	{
		base.proto = 1562;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<long>(ref this.updatedUid);
		pkt.Read<ushort>(ref this.slotId);
	}
}
