/// <summary>
/// Reads sender, zId, currentLv and canStep as ints, then the passbtn bool last.
/// </summary>
public class GC_LevUpZoneNoti : SCPacket
{
	public int zId;
	public int currentLv;
	public int canStep;
	public bool passbtn;
	public GC_LevUpZoneNoti()
	{
		base.proto = 1146;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.sender);
		pkt.Read<int>(ref this.zId);
		pkt.Read<int>(ref this.currentLv);
		pkt.Read<int>(ref this.canStep);
		pkt.Read<bool>(ref this.passbtn);
	}
}
