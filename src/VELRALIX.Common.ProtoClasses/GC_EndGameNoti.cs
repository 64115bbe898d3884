/// <summary>
/// Decodes a game-end notice holding a single int end type, with no sender.
/// </summary>
public class GC_EndGameNoti : SCPacket
{
    public int nEndType;

    public GC_EndGameNoti()
    {
        proto = (int)enPROTOCOL.GC_ENDGAME_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref nEndType);
    }
}
