/*
 * Parses the coupon list: an int count, then for each coupon a seq (long), game code, code, state
 * (short) and target win count (int). Reads must follow this order exactly. The list is cleared
 * first, so reusing the object does not pile up entries.
 */
using System.Collections.Generic;
public class GC_CrossPromotionCouponListRes : SCPacket
{
	public List<CrossPromotionCoupon> couponList = new List<CrossPromotionCoupon>();
	public GC_CrossPromotionCouponListRes()
	{
		base.proto = (ushort)GCProtocol.GC_CROSS_PROMOTION_COUPON_LIST_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		this.couponList.Clear();
		int num = 0;
		pkt.Read<int>(ref num);
		for (int i = 0; i < num; i++)
		{
			CrossPromotionCoupon item = new CrossPromotionCoupon();
			pkt.Read<long>(ref item.m_nSeq);
			pkt.Read(ref item.m_szGamecode);
			pkt.Read(ref item.m_szCode);
			pkt.Read<short>(ref item.m_nState);
			pkt.Read<int>(ref item.m_nTargetWinCount);
			this.couponList.Add(item);
		}
	}
}
