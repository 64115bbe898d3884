/// <summary>
/// Account drop response; it sets its proto id and reads no body.
/// </summary>
public class GC_AccountDropRes : SCPacket
{
	public GC_AccountDropRes()
	{
		base.proto = (ushort)GCProtocol.GC_ACCOUNT_DROP_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
	}
}
