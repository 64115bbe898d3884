/// <summary>
/// Decodes a notice that the sender got an equip spell, identified by spell id.
/// </summary>
public class GC_GetEquipSpellNoti : SCPacket
{
    public int spellid;
    public GC_GetEquipSpellNoti()
    {
        proto = (int)enPROTOCOL.GC_GETEQUIPSPELL_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref spellid);
    }
}
