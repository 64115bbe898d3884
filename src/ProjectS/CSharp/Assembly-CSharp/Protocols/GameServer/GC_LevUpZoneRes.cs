/// <summary>
/// Reads zId, currentLv and showplay; unlike GC_LevUpZoneNoti, no sender field leads the payload.
/// </summary>
public class GC_LevUpZoneRes : SCPacket
{
	public int zId;
	public int currentLv;
	public bool showplay;
	public GC_LevUpZoneRes()
	{
		base.proto = 1148;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.zId);
		pkt.Read<int>(ref this.currentLv);
		pkt.Read<bool>(ref this.showplay);
	}
}
