/// <summary>
/// Decodes a prompt to use a defensive equip spell: sender, defender id, spell id and two target
/// zones, read in order.
/// </summary>
public class GC_StartEquipDefenseNoti : SCPacket
{
    public int defender;
    public int spellId;
    public int targetZone;
    public int targetZone2;
    public GC_StartEquipDefenseNoti()
    {
        proto = (int)enPROTOCOL.GC_STARTEQUIPDEFENSE_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref defender);
        pkt.Read(ref spellId);
        pkt.Read(ref targetZone);
        pkt.Read(ref targetZone2);
    }
}
