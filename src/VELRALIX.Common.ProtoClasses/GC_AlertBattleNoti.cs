/// <summary>
/// Decodes a battle alert as four ushort fields, attacker, defender, zone and alert type, with no
/// sender read before them.
/// </summary>
public class GC_AlertBattleNoti : SCPacket
{
	public ushort attId;
	public ushort defId;
	public ushort zoneId;
	public ushort alertType;
	public GC_AlertBattleNoti()
	{
		proto = (int)enPROTOCOL.GC_ALERTBATTLE_NOTI;
	}

	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref attId);
		pkt.Read(ref defId);
		pkt.Read(ref zoneId);
		pkt.Read(ref alertType);
	}
}
