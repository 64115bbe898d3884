/*
 * Uses the same layout as GC_UpdateCardSlotRes: a flag, then an int-counted list of long uids. The
 * list is appended to, never cleared, so a reused instance keeps older uids.
 */
using System.Collections.Generic;
public class GC_UpdateDeckNumberRes : SCPacket
{
	public bool bSuccess;
	public List<long> updatedUids = new List<long>();
	public GC_UpdateDeckNumberRes()
	{
		base.proto = 1616;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<bool>(ref this.bSuccess);
		int num = 0;
		pkt.Read<int>(ref num);
		for (int i = 0; i < num; i++)
		{
			long item = 0L;
			pkt.Read<long>(ref item);
			this.updatedUids.Add(item);
		}
	}
}
