/// <summary>
/// Decodes the spell item purchase reply, which carries only an int return code.
/// </summary>
public class GC_PurchaseSpellItemRes : SCPacket
{
	public int nGReturnCode;
	public GC_PurchaseSpellItemRes()
	{
		base.proto = (ushort)GCProtocol.GC_PURCHASE_SPELLITEM_RES;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.nGReturnCode);
	}
}
