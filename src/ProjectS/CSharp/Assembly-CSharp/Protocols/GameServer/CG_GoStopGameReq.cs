/// <summary>
/// Client-to-server request whose ToStream writes a single go flag into the packet built in the
/// constructor.
/// </summary>
public class CG_GoStopGameReq : CSPacket
{
	public bool go;
	public CG_GoStopGameReq()
	{
		base.proto = 1307;
		this._sendPacket = new NxPacket(this.proto);
	}
	public override NxPacket ToStream()
	{
		// The constructor's packet is reused, so each call appends another flag.
		this._sendPacket.Write(this.go);
		return this._sendPacket;
	}
}
