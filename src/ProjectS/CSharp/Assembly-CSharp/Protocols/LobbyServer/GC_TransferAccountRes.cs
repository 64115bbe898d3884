/// <summary>
/// Decodes the transfer account reply: a generated code string, then a password string, in that
/// order.
/// </summary>
public class GC_TransferAccountRes : SCPacket
{
	public string genCode;
	public string password;
	public GC_TransferAccountRes()
	{
		base.proto = (ushort)GCProtocol.GC_TRANSFER_ACCOUNT_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref this.genCode);
		pkt.Read(ref this.password);
	}
}
