/// <summary>
/// The skip tutorial reply: its protocol id is the whole message, since FromStream reads nothing.
/// </summary>
public class GC_SkipTutorialRes : SCPacket
{
	public GC_SkipTutorialRes()
	{
		base.proto = (ushort)GCProtocol.GC_SKIP_TUTORIAL_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
	}
}
