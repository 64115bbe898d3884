/// <summary>
/// Decodes a deck open notice. The act type arrives as a ushort and is cast to enCardDeckActType
/// unchecked, followed by a ushort zone id, a pass button flag and a ushort delay time.
/// </summary>
public class GC_OpenDeckNoti : SCPacket
{
    public enCardDeckActType acttype;
    public ushort zId;
    public bool passbtn;
    public ushort delayTime; // 해당 시간 이후에 카드뽑기 나온다 초단위

    public GC_OpenDeckNoti()
    {
        proto = (int)enPROTOCOL.GC_OPENDECK_NOTI;
    }

    public override void FromStream(NxPacket pkt)
    {
        ushort acttypeValue = 0;
        pkt.Read(ref acttypeValue);
        acttype = (enCardDeckActType)acttypeValue;
        pkt.Read(ref zId);
        pkt.Read(ref passbtn);
        pkt.Read(ref delayTime);
    }
}
