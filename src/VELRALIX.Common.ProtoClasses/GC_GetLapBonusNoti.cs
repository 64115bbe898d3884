/// <summary>
/// Decodes a lap bonus notice made of the sender and a zone id.
/// </summary>
public class GC_GetLapBonusNoti : SCPacket
{
	public int zId;
	public GC_GetLapBonusNoti()
	{
		proto = (int)enPROTOCOL.GC_GETLAPBONUS_NOTI;
	}

	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref sender);
		pkt.Read(ref zId);
	}
}
