/// <summary>
/// Decodes the invite reply, which carries only one int result.
/// </summary>
public class GC_KakaoInviteRes : SCPacket
{
	public int nResult;
	public GC_KakaoInviteRes()
	{
		base.proto = (ushort)GCProtocol.GC_KAKAO_INVITE_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.nResult);
	}
}
