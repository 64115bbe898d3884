/// <summary>
/// Reads one string, charName, and nothing else from the packet.
/// </summary>
public class GC_CheatObserverNoti : SCPacket
{
	public string charName;
	public GC_CheatObserverNoti()
	{
		base.proto = 1607;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref this.charName);
	}
}
