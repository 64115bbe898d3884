/// <summary>
/// Decodes a toll-free equip notice: sender, an int rate and the toll money, read in that order.
/// </summary>
public class GC_StartEquipTollFreeNoti : SCPacket
{
    public int nRate;
    public int tollMoney;
    public GC_StartEquipTollFreeNoti()
    {
        proto = (int)enPROTOCOL.GC_STARTEQUIPTOLLFREE_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref nRate);
        pkt.Read(ref tollMoney);
    }
}
