/// <summary>
/// Decodes a game-over alert: a ushort type, a description string, a zone id and a team id, read in
/// this order without a sender.
/// </summary>
public class GC_AlertGameOverNoti : SCPacket
{
    public ushort type;
    public string desc;
    public int zId;
    public int teamId;
    public GC_AlertGameOverNoti()
    {
        proto = (int)enPROTOCOL.GC_ALERTGAMEOVER_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref type);
        pkt.Read(ref desc);
        pkt.Read(ref zId);
        pkt.Read(ref teamId);
    }
}
