/// <summary>
/// Decodes a rest zone prompt carrying only a flag for having an equip spell, with no sender.
/// </summary>
public class GC_SelectRestZoneNoti : SCPacket
{
    public bool hasEquipSpell;
    public GC_SelectRestZoneNoti()
    {
        proto = (int)enPROTOCOL.GC_SELECTREST_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref hasEquipSpell);
    }
}
