/*
 * Decodes a user list into four parallel lists that hold one entry per user at the same index in
 * each. The host id and maxuser follow the list.
 */
using System.Collections.Generic;
public class GC_ListUsersNoti : SCPacket
{
	public List<long> characterIdxs;
	public List<string> userNames;
	public List<string> userCountries;
	public List<int> userLordcards;
	public long hostId;
	public ushort maxuser;
	public GC_ListUsersNoti()
	{
		base.proto = 1009;
	}
	public override void FromStream(NxPacket pkt)
	{
		int num = 0;
		pkt.Read<int>(ref num);
		this.characterIdxs = new List<long>();
		this.userNames = new List<string>();
		this.userCountries = new List<string>();
		this.userLordcards = new List<int>();
		// Each user record is read as id, name, country, then lord card. All four lists grow
		// together, so index i in every list refers to the same record.
		for (int i = 0; i < num; i++)
		{
			long item = 0L;
			pkt.Read<long>(ref item);
			this.characterIdxs.Add(item);
			string text = string.Empty;
			pkt.Read(ref text);
			this.userNames.Add(text);
			pkt.Read(ref text);
			this.userCountries.Add(text);
			int item2 = 0;
			pkt.Read<int>(ref item2);
			this.userLordcards.Add(item2);
		}
		// hostId and maxuser come after the last user record, so they are reached only once every
		// record has been read.
		long num2 = 0L;
		pkt.Read<long>(ref num2);
		this.hostId = num2;
		pkt.Read<ushort>(ref this.maxuser);
	}
}
