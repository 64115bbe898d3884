/// <summary>
/// Decodes a spell use reply: sender, spell id, target character, two target zones and a turnover
/// flag. GC_UseEquipDefenseRes uses the same order with a defender id before it and a use flag
/// before turnover.
/// </summary>
public class GC_UseSpellRes : SCPacket
{
    public int spellid;
    public int targetchar; //조우, 정착, 추방, 강제매입, 이동, 로켓이동, 도약
    public int targetzone;
    public int targetzone2; //도약, 로켓이동
    public bool turnover;


    public GC_UseSpellRes()
    {
        proto = (int)enPROTOCOL.GC_USESPELL_RES;
    }

    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref spellid);
        pkt.Read(ref targetchar);
        pkt.Read(ref targetzone);
        pkt.Read(ref targetzone2);
        pkt.Read(ref turnover);
    }
}
