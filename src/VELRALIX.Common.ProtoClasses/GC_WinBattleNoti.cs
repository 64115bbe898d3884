public class GC_WinBattleNoti : SCPacket
{
    public int dfChr;
    public int zId;
    public bool useSpell;
    public int val;     //양측의 승패가 결정된 직후 체력 (승자 +, 패자 -) *별도 동기화 하지 않음
    public int sum;
    public GC_WinBattleNoti()
    {
        proto = (int)enPROTOCOL.GC_WINBATTLE_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref sender);
        pkt.Read(ref dfChr);
        pkt.Read(ref zId);
        pkt.Read(ref useSpell);
        pkt.Read(ref val);
        pkt.Read(ref sum);
    }
}
