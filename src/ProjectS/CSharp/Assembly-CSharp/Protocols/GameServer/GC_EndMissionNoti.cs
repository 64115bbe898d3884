/*
 * Decodes a mission-end notice: three ushort header fields, a ushort-counted list of ushort
 * values, then the clearmsg and cleareff strings.
 */
using System.Collections.Generic;
public class GC_EndMissionNoti : SCPacket
{
	public ushort nId;
	public ushort type;
	public ushort reward;
	public List<ushort> values;
	public string clearmsg;
	public string cleareff;
	public GC_EndMissionNoti()
	{
		base.proto = 1316;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<ushort>(ref this.nId);
		pkt.Read<ushort>(ref this.type);
		pkt.Read<ushort>(ref this.reward);
		ushort obj = (ushort)0;
		pkt.Read<ushort>(ref obj);
		// A fresh list is created on each call, so values from an earlier decode are dropped. A
		// count of 0 yields an empty list.
		this.values = new List<ushort>();
		for (int i = 0; i < (int)obj; i++)
		{
			ushort obj2 = (ushort)0;
			pkt.Read<ushort>(ref obj2);
			this.values.Add(obj2);
		}
		pkt.Read(ref this.clearmsg);
		pkt.Read(ref this.cleareff);
	}
}
