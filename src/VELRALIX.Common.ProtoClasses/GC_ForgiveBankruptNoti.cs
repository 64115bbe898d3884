/// <summary>
/// Decodes a forgiveness offer after bankruptcy: sender, attacker id, the summed payment, then an
/// int cast unchecked to enCaptureChoiceType.
/// </summary>
public class GC_ForgiveBankruptNoti : SCPacket
{
    public int attacker;
    public int sumPay;
    public enCaptureChoiceType type;
    public GC_ForgiveBankruptNoti()
    {
        proto = (int)enPROTOCOL.GC_FORGIVEBANKRUPT_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref attacker);
        pkt.Read(ref sumPay);
        int dtype = 0;
        pkt.Read(ref dtype);
        type = (enCaptureChoiceType)dtype;
    }
}
