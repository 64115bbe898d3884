/// <summary>
/// Decodes an arena start notice: sender, the starting player id and member count, then ushort
/// arena and race type codes.
/// </summary>
public class GC_StartEventArenaNoti : SCPacket
{
    public int startPlayer;
    public int membercount;
    public ushort arenaType; // 1: 일반투기장 2: 우승투기장
    public ushort raceType;  // 인간, 야수, 마족, 스피릿

    public GC_StartEventArenaNoti()
    {
        proto = (int)enPROTOCOL.GC_STARTEVENTARENA_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref startPlayer);
        pkt.Read(ref membercount);
        pkt.Read(ref arenaType);
        pkt.Read(ref raceType);
    }
}
