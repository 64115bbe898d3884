/// <summary>
/// Decodes an end-of-battle notice that carries only the sender.
/// </summary>
public class GC_EndBattleNoti : SCPacket
{
    public GC_EndBattleNoti()
    {
        proto = (int)enPROTOCOL.GC_ENDBATTLE_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
    }
}
