/// <summary>
/// Marks a coin map notice; FromStream reads nothing from the packet.
/// </summary>
public class GC_SendCoinMapNoti : SCPacket
{
    public GC_SendCoinMapNoti()
    {
        proto = (int)enPROTOCOL.GC_SENDCOINMAP_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
    }
}
