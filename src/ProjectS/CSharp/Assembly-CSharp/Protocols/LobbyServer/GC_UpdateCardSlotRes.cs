/*
 * Reads a bSuccess flag, then an int count and that many long uids into updatedUids.
 */
using System.Collections.Generic;
public class GC_UpdateCardSlotRes : SCPacket
{
	public bool bSuccess;
	public List<long> updatedUids = new List<long>();
	public GC_UpdateCardSlotRes()
	{
		base.proto = 1411;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<bool>(ref this.bSuccess);
		int num = 0;
		pkt.Read<int>(ref num);
		// updatedUids is only appended to and never cleared, so a reused instance accumulates
		// uids.
		for (int i = 0; i < num; i++)
		{
			long item = 0L;
			pkt.Read<long>(ref item);
			this.updatedUids.Add(item);
		}
	}
}
