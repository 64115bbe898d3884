/// <summary>
/// Decodes a zone buy battle choice notice: sender, zone id, then an int cast to enBattleChoiceType
/// without validation.
/// </summary>
public class GC_BuyZoneBattleNoti : SCPacket
{
    public int zId;
    public enBattleChoiceType type;
    public GC_BuyZoneBattleNoti()
    {
        proto = (int)enPROTOCOL.GC_OMBUYZONECHOICE_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref zId);
        int v = 0;
        pkt.Read(ref v);
        type = (enBattleChoiceType)v;
    }
}
