/*
 * Decodes the user profile response as one fixed sequence of ints, longs, ushorts, a string and
 * doubles. Each of the four dates arrives as an OLE Automation double. Three of them are kept both
 * as the raw double and as a converted DateTime, while regDate keeps only the converted value.
 */
using System;
public class GC_GetUserInfoRes : SCPacket
{
	public int type;
	public string country;
	public ushort league;
	public int lev;
	public long exp;
	public long money;
	public long cash;
	public long cashfree;
	public long royal_seal;
	public int win;
	public int lose;
	public int ticket_count;
	public long friends_point;
	public int sent_friends_point;
	public int saving_friends_point;
	public double last_pick_fp_dateVal;
	public DateTime last_pick_fp_date;
	public double ticketting_timeVal;
	public DateTime ticketting_time;
	public double current_timeVal;
	public DateTime current_time;
	public ushort invite_count;
	public long rentFriendIdx;
	public ushort continousAttend;
	public ushort continousAttendEvent;
	public DateTime regDate;
	public GC_GetUserInfoRes()
	{
		base.proto = 1417;
	}
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read<int>(ref this.type);
		pkt.Read(ref this.country);
		pkt.Read<ushort>(ref this.league);
		pkt.Read<int>(ref this.lev);
		pkt.Read<long>(ref this.exp);
		pkt.Read<long>(ref this.money);
		pkt.Read<long>(ref this.cash);
		pkt.Read<long>(ref this.cashfree);
		pkt.Read<long>(ref this.royal_seal);
		pkt.Read<int>(ref this.win);
		pkt.Read<int>(ref this.lose);
		pkt.Read<int>(ref this.ticket_count);
		pkt.Read<long>(ref this.friends_point);
		pkt.Read<int>(ref this.sent_friends_point);
		pkt.Read<int>(ref this.saving_friends_point);
		pkt.Read<double>(ref this.last_pick_fp_dateVal);
		// Each conversion runs right after its read. DateTime.FromOADate throws ArgumentException
		// for out-of-range values, which stops the rest of the decode. For example, a value of 0.5
		// adds twelve hours to the OLE base date.
		this.last_pick_fp_date = DateTime.FromOADate(this.last_pick_fp_dateVal);
		pkt.Read<double>(ref this.ticketting_timeVal);
		this.ticketting_time = DateTime.FromOADate(this.ticketting_timeVal);
		pkt.Read<double>(ref this.current_timeVal);
		this.current_time = DateTime.FromOADate(this.current_timeVal);
		pkt.Read<ushort>(ref this.invite_count);
		pkt.Read<long>(ref this.rentFriendIdx);
		pkt.Read<ushort>(ref this.continousAttend);
		pkt.Read<ushort>(ref this.continousAttendEvent);
		// The registration date is read into a local, so no raw double for it is stored on the
		// object.
		double oADate = 0.0;
		pkt.Read<double>(ref oADate);
		this.regDate = DateTime.FromOADate(oADate);
	}
}
