/*
 * Parses a mission type, then an int count, then for each mission id, type, title, event type,
 * value and state, and item type as ushorts. Item id, amount and EXP follow as ints. A new list is
 * made on each parse, so a list taken from an earlier parse is left unchanged.
 */
using System.Collections.Generic;
public class GC_GetMissionNoti : SCPacket
{
	public int nMissionType;
	public List<MissionInfo> missions = new List<MissionInfo>();
	public GC_GetMissionNoti()
	{
		base.proto = (ushort)GCProtocol.GC_GET_MISSION_INFO_NOTI;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.nMissionType);
		this.missions = new List<MissionInfo>();
		int num = 0;
		pkt.Read<int>(ref num);
		for (int i = 0; i < num; i++)
		{
			MissionInfo item = new MissionInfo();
			pkt.Read<ushort>(ref item.m_Id);
			pkt.Read<ushort>(ref item.m_Type);
			pkt.Read(ref item.m_szTitle);
			pkt.Read<ushort>(ref item.m_nEventType);
			pkt.Read<ushort>(ref item.m_nEventValue);
			pkt.Read<ushort>(ref item.m_nEventState);
			pkt.Read<ushort>(ref item.m_nItemType);
			pkt.Read<int>(ref item.m_nItemId);
			pkt.Read<int>(ref item.m_nAmount);
			pkt.Read<int>(ref item.m_nEXP);
			this.missions.Add(item);
		}
	}
}
