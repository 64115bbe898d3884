public class GC_UseEventCoinNoti : SCPacket
{
    public ushort rate;//적중률
    public bool bInstanceShow; //동전이미지 interval없이 보여주기 bool
    public bool bPlayFriend; //동기화 코스 좌표 받았을 때 친구가 pc인지 bool

    public GC_UseEventCoinNoti()
    {
        proto = (int)enPROTOCOL.GC_USEEVENTCOIN_NOTI;
    }
    public override void FromStream(NxPacket pkt)
    {
        pkt.Read(ref rate);
        pkt.Read(ref bInstanceShow);
        pkt.Read(ref bPlayFriend);
    }

}
