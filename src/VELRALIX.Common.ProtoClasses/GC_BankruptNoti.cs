/// <summary>
/// Decodes a bankruptcy notice of defender and attacker ids plus a tribe flag, read in that order
/// without a sender.
/// </summary>
public class GC_BankruptNoti : SCPacket
{
    public int defender;
    public int attacker;
    public bool tribe;
    public GC_BankruptNoti()
    {
        proto = (int)enPROTOCOL.GC_BANKRUPT_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref defender);
        pkt.Read(ref attacker);
        pkt.Read(ref tribe);
    }
}
