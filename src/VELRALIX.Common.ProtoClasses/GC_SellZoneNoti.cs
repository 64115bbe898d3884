/// <summary>
/// Decodes a zone sale notice: sender, the receiving id and the summed payment.
/// </summary>
public class GC_SellZoneNoti : SCPacket
{
    public int toId;
    public int sumPay;

    public GC_SellZoneNoti()
    {
        proto = (int)enPROTOCOL.GC_SELLZONE_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref toId);
        pkt.Read(ref sumPay);
    }
}
