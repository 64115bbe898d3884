/// <summary>
/// Decodes a notice removing an equip spell: sender, then its spell id.
/// </summary>
public class GC_RemoveEquipSpellNoti : SCPacket
{
    public int spellId;

    public GC_RemoveEquipSpellNoti()
    {
        proto = (int)enPROTOCOL.GC_REMOVEEQUIPSPELL_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref spellId);
    }
}
