/// <summary>
/// Decodes an honor sync: sender, int honor, then ushort rate and level, the change notice's layout
/// without its last two fields.
/// </summary>
public class GC_SyncHonorNoti : SCPacket
{
	public int honor; //명예
	public ushort rate; //등급
	public ushort lv; // 해당등급의 레벨

	public GC_SyncHonorNoti()
	{
		proto = (int)enPROTOCOL.GC_SYNCHONOR_NOTI;
	}

	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref sender);
		pkt.Read(ref honor);
		pkt.Read(ref rate);
		pkt.Read(ref lv);
	}
}
