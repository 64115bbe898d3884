/// <summary>
/// Decodes a notice holding sender, charId, lordModel and name, read in that order.
/// </summary>
public class GC_AddTribeCharNoti : SCPacket
{
	public int charId;
	public int lordModel;
	public string name;
	public GC_AddTribeCharNoti()
	{
		base.proto = 1014;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.sender);
		pkt.Read<int>(ref this.charId);
		pkt.Read<int>(ref this.lordModel);
		string name = string.Empty;
		pkt.Read(ref name);
		this.name = name;
	}
}
