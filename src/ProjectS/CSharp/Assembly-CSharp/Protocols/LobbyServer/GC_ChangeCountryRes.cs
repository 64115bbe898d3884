/// <summary>
/// Reads one string, country, as the whole response.
/// </summary>
public class GC_ChangeCountryRes : SCPacket
{
	public string country;
	public GC_ChangeCountryRes()
	{
		base.proto = 1570;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref this.country);
	}
}
