/// <summary>
/// Decodes an honor change after the sender: an int honor followed by four ushorts for rate, level,
/// added level and zone, so field widths must match the writer.
/// </summary>
public class GC_ChangeHonorNoti : SCPacket
{
	public int honor; //명예
	public ushort rate; //등급
	public ushort lv; // 해당등급의 레벨
	public ushort addlv; // 승진하면 2
	public ushort zoneId;
	public GC_ChangeHonorNoti()
	{
		proto = (int)enPROTOCOL.GC_CHANGEHONOR_NOTI;
	}

	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref sender);
		pkt.Read(ref honor);
		pkt.Read(ref rate);
		pkt.Read(ref lv);
		pkt.Read(ref addlv);
		pkt.Read(ref zoneId);
	}
}
