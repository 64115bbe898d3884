/*
 * Parses an invite list: an int count, then for each invite a site user id and a double
 * registration date. The double is converted with FromOADate, which throws on out-of-range values.
 * The list is cleared first.
 */
using System;
using System.Collections.Generic;
public class GC_GetKakaoInviteListRes : SCPacket
{
	public List<KakaoInviteInfo> invites = new List<KakaoInviteInfo>();
	public GC_GetKakaoInviteListRes()
	{
		base.proto = (ushort)GCProtocol.GC_GET_KAKAO_INVITE_LIST_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		this.invites.Clear();
		int num = 0;
		pkt.Read<int>(ref num);
		for (int i = 0; i < num; i++)
		{
			KakaoInviteInfo item = new KakaoInviteInfo();
			pkt.Read(ref item.szSiteUserId);
			pkt.Read<double>(ref item.RegDateVal);
			item.RegDate = DateTime.FromOADate(item.RegDateVal);
			this.invites.Add(item);
		}
	}
}
