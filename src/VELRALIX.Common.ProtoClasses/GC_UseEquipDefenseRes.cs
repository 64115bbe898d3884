/// <summary>
/// Decodes a defensive equip spell result: sender and defender id, then the GC_UseSpellRes field
/// order of spell, target character and two target zones, with a use flag read just before
/// turnover.
/// </summary>
public class GC_UseEquipDefenseRes : SCPacket
{
    public int defender;
    public int spellid;
    public int targetchar;
    public int targetzone; 
    public int targetzone2; 
    public bool use;
    public bool turnover;


    public GC_UseEquipDefenseRes()
    {
        proto = (int)enPROTOCOL.GC_USEEQUIPDEFENSE_RES;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref defender);
        pkt.Read(ref spellid);
        pkt.Read(ref targetchar);
        pkt.Read(ref targetzone);
        pkt.Read(ref targetzone2);
        pkt.Read(ref use);
        pkt.Read(ref turnover);
    }
}
