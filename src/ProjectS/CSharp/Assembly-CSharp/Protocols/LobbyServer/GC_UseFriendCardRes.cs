/*
 * Decodes the friend card reply: an int return code, a long friend index, and an OLE Automation
 * date double that becomes useCardDate.
 */
using System;
public class GC_UseFriendCardRes : SCPacket
{
	public int nGReturnCode;
	public long friendIdx;
	public DateTime useCardDate;
	public GC_UseFriendCardRes()
	{
		base.proto = (ushort)GCProtocol.GC_USE_FRIEND_CARD_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.nGReturnCode);
		pkt.Read<long>(ref this.friendIdx);
		double oADate = 0.0;
		pkt.Read<double>(ref oADate);
		this.useCardDate = DateTime.FromOADate(oADate);
	}
}
