/// <summary>
/// Decodes a rest zone equip start notice holding only the sender.
/// </summary>
public class GC_StartEquipRestZoneNoti : SCPacket
{
    public GC_StartEquipRestZoneNoti()
    {
        proto = (int)enPROTOCOL.GC_STARTEQUIPRESTZONE_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
    }
}
