/// <summary>
/// Contract of one method that receives an SCPacket and returns nothing.
/// </summary>
public interface UIPacketControl
{
	void OnPacket(SCPacket pkt);
}
