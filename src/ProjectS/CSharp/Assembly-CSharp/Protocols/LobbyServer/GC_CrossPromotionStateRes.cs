/*
 * Parses an int count, then for each entry a game code, win count (int) and state (short), in that
 * order. The list is cleared first, so each parse replaces its contents.
 */
using System.Collections.Generic;
public class GC_CrossPromotionStateRes : SCPacket
{
	public List<CrossPromotionState> stateList = new List<CrossPromotionState>();
	public GC_CrossPromotionStateRes()
	{
		base.proto = (ushort)GCProtocol.GC_CROSS_PROMOTION_STATE_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		this.stateList.Clear();
		int num = 0;
		pkt.Read<int>(ref num);
		for (int i = 0; i < num; i++)
		{
			CrossPromotionState item = new CrossPromotionState();
			pkt.Read(ref item.m_szGamecode);
			pkt.Read<int>(ref item.m_nWin);
			pkt.Read<short>(ref item.m_nState);
			this.stateList.Add(item);
		}
	}
}
