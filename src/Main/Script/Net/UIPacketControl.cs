// A screen part that NetworkSystem hands each received game packet to.
public interface UIPacketControl
{
	void OnPacket(SCPacket pkt);
}
