/// <summary>
/// Decodes a full battle result with no sender read first. Eighteen fields arrive in fixed order
/// with mixed widths: ushort attacker and defender characters, int card ids, ushort zone, hp and st
/// totals, five flags for the win and the option and critical activations, an int toll, ushort talk
/// ids and result codes, and a closing suddenattack flag. Because widths differ, changing any
/// field's type shifts every later read.
/// </summary>
public class GC_StartBattleRes : SCPacket
{
    public ushort attChr;
    public ushort dfChr;
    public int attackCardOid;
    public int defCardOid;
    public ushort zId;
    public ushort tHp;
    public ushort tSt;
    public bool atWin;
    public bool attOptActivated;
    public bool defOptActivated;
    public bool attCriticalActivated;
    public bool defCriticalActivated;
    public int tollMoney;
    public ushort atttalk;
    public ushort deftalk;
    public ushort resultatt; //0:fail 1:win 2:draw
    public ushort resultdef; //0:fail 1:win 2:draw
    public bool suddenattack; //선제공격 : true //적이 별장 구매 버튼 누름 : false

    public GC_StartBattleRes()
    {
        proto = (int)enPROTOCOL.GC_STARTBATTLE_RES;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref attChr);
        pkt.Read(ref dfChr);
        pkt.Read(ref attackCardOid);
        pkt.Read(ref defCardOid);
        pkt.Read(ref zId);
        pkt.Read(ref tHp);
        pkt.Read(ref tSt);
        pkt.Read(ref atWin);
        pkt.Read(ref attOptActivated);
        pkt.Read(ref defOptActivated);
        pkt.Read(ref attCriticalActivated);
        pkt.Read(ref defCriticalActivated);
        pkt.Read(ref tollMoney);
        pkt.Read(ref atttalk);
        pkt.Read(ref deftalk);
        pkt.Read(ref resultatt);
        pkt.Read(ref resultdef);
        pkt.Read(ref suddenattack);
    }
}
