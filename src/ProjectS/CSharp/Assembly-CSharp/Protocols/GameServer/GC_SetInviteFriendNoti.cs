/// <summary>
/// Only sets proto; it does not override FromStream, so SCPacket's version runs.
/// </summary>
public class GC_SetInviteFriendNoti : SCPacket
{
	public GC_SetInviteFriendNoti()
	{
		base.proto = 1611;
	}
}
