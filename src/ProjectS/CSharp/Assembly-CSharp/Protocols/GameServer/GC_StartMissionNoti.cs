/*
 * Uses the same layout as GC_EndMissionNoti: three ushorts, a ushort-counted ushort list, then two
 * strings. Here the two strings are stored as desc and openeff.
 */
using System.Collections.Generic;
public class GC_StartMissionNoti : SCPacket
{
	public ushort nId;
	public ushort type;
	public ushort reward;
	public List<ushort> values;
	public string desc;
	public string openeff;
	public GC_StartMissionNoti()
	{
		base.proto = 1309;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<ushort>(ref this.nId);
		pkt.Read<ushort>(ref this.type);
		pkt.Read<ushort>(ref this.reward);
		ushort obj = (ushort)0;
		pkt.Read<ushort>(ref obj);
		// values is rebuilt on each decode; a count of 0 gives an empty list.
		this.values = new List<ushort>();
		for (int i = 0; i < (int)obj; i++)
		{
			ushort obj2 = (ushort)0;
			pkt.Read<ushort>(ref obj2);
			this.values.Add(obj2);
		}
		pkt.Read(ref this.desc);
		pkt.Read(ref this.openeff);
	}
}
