/*
 * Defines the packets the client receives from the server, one class per message. Each subclass
 * sets `proto` in its constructor to a `MAPS` or `Protocols` value, then overrides `FromStream` to
 * fill its public fields from an `NxPacket`. Each `Read(ref x)` call picks its overload from the
 * static type of `x`, and the reads consume fields strictly in sequence. So the order and declared
 * types of the reads in each `FromStream` are the message layout: reordering, skipping or retyping
 * a read shifts every field after it. Repeated data is sent as an `int` count followed by that
 * many records. Dates arrive as doubles and are converted with `DateTime.FromOADate`.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Base type for every received message: `proto` identifies the message kind and `sender` holds the
/// value read by the base `FromStream`.
/// </summary>
public class SCPacket
{
	/// <summary>
	/// The base constructor leaves this at 0, and every subclass shown overwrites it in its own
	/// constructor with a `MAPS` or `Protocols` value cast to `ushort`.
	/// </summary>
	public ushort proto;
	public int sender;

	public SCPacket()
	{

	}

	/// <summary>
	/// Reads only `sender`. No override here calls `base.FromStream`, so a subclass whose message
	/// starts with the sender reads it itself as its first step. A subclass that omits that read
	/// does not consume a sender value at all.
	/// </summary>
	public virtual void FromStream(NxPacket pkt)
	{
		pkt.Read(ref sender);
	}
}

////////////////////////////////////////////////////////////////////
// AntiHackProtocol
public class AC_HelloNoti : SCPacket
{
	public AC_HelloNoti()	
	{
		proto = (ushort)MAPS.AP_HELLO_NOTI;
	}

	/// <summary>
	/// Empty override: the message carries no body, and unlike the base method it does not read
	/// `sender` either.
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{
	}
}

public class AC_HeartbeatRes : SCPacket
{
	public AC_HeartbeatRes()	
	{
		proto = (ushort)MAPS.AP_HEARTBEAT_RES;
	}

	public override void FromStream(NxPacket pkt)
	{
	}
}

public class AC_CheckGuidRes : SCPacket
{
	public bool bResult;
	
	public AC_CheckGuidRes() 
	{
		proto = (ushort)MAPS.AP_CHECKGUID_RES;
	}

	public override void FromStream(NxPacket pkt)
	{
		// A single flag is the entire body.
		pkt.Read(ref bResult);
	}
}

public class AC_ValidateAuthRes : SCPacket
{
	public int nErrorCode;
	public string szPassport;
	public bool bGuideGameServerIP;
	public string szIP;
	public ushort nPort;
	
	public AC_ValidateAuthRes() 
	{
		proto = (ushort)MAPS.AP_VALIDATEAUTH_RES;
	}

	/// <summary>
	/// All five values are read unconditionally in this order, whatever `nErrorCode` holds. The
	/// server must therefore send the passport, flag, IP and port even on failure.
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref nErrorCode);
		pkt.Read(ref szPassport);
		pkt.Read(ref bGuideGameServerIP);
		pkt.Read(ref szIP);
		pkt.Read(ref nPort);
	}
}

public class AC_DuplicateLoginNoti : SCPacket
{
	public AC_DuplicateLoginNoti()	
	{
		proto = (ushort)MAPS.AP_DUPLICATELOGIN_NOTI;
	}

	public override void FromStream(NxPacket pkt)
	{
	}
}

////////////////////////////////////////////////////////////////////
// GameProtocol
public class GC_UseCouponRes : SCPacket
{
    public int nGReturnCode;
    public string szMsg;
	/// <summary>
	/// Allocated at construction so `FromStream` can pass its fields by `ref`. On a non-success
	/// return code it keeps the default field values of a fresh `InventoryItem`.
	/// </summary>
	public InventoryItem item = new InventoryItem();

	public GC_UseCouponRes()
	{					
		proto = (ushort)Protocols.GC_USECOUPON_RES;
	}

	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref this.nGReturnCode);
	    // The message text is read into a local and then copied to `szMsg`, so `szMsg` holds
	    // whatever the read produced for the local.
	    string strMsg = string.Empty;
        pkt.Read(ref strMsg);
        this.szMsg = strMsg;

        // The item block is present only when the return code equals `GReturnCode.SUCCESS`. For
        // any other code the message ends after the text, and reading the item would consume bytes
        // that are not part of this message.
        if (nGReturnCode == GReturnCode.SUCCESS)
	    {
			pkt.Read(ref item.nUid);
			pkt.Read(ref item.nSlotId);
			pkt.Read(ref item.nItemId);
			pkt.Read(ref item.nQuantity);
			pkt.Read(ref item.ExpiredTimeVal);
			
			// `ExpiredTimeVal` is an OLE Automation date: whole days since 30 December 1899 plus a
			// day fraction. For example 0 gives 1899-12-30 00:00 and 1.5 gives 1899-12-31 12:00.
			// `FromOADate` throws `ArgumentException` for values outside its supported range.
			item.ExpiredTime = DateTime.FromOADate(item.ExpiredTimeVal);
	    }
	}
}

public class GC_RestrictionNoti : SCPacket
{
	public DateTime dtBegin;
	public DateTime dtEnd;
	public ushort reason;
	public string msg;
	public ushort type;
	public string szMsg;
	
	public GC_RestrictionNoti()
	{
		proto = (ushort)Protocols.GC_RESTRICTION_NOTI;
	}
	
	/// <summary>
	/// Layout: begin date, end date, reason (`ushort`), message text, type (`ushort`).
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{
		// The same local carries both dates. `dtBegin` is converted before the second read
		// overwrites `val`, so the conversion has to stay between the two reads.
		double val = 0;
		pkt.Read(ref val);
		dtBegin = DateTime.FromOADate(val);
		pkt.Read(ref val);
		dtEnd = DateTime.FromOADate(val);
		
		pkt.Read(ref reason);
		pkt.Read(ref msg);

		pkt.Read(ref type);
	}
}

public class GC_SendEventNotice : SCPacket
{
	public string szMsg;
	public bool bMyEvent;
	public bool bFormatted;

	public GC_SendEventNotice()
	{					
		proto = (ushort)Protocols.GC_SEND_EVENT_NOTICE;
	}
	
	/// <summary>
	/// Text first, then two flags.
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref szMsg);
		pkt.Read(ref bMyEvent);
		pkt.Read(ref bFormatted);
	}
}

public class GC_SendMissionNotice : SCPacket
{
    public string szMsg;
	
	public GC_SendMissionNotice()
	{					
		// This class is registered under `GC_SEND_SERVERNOTICE`, so the dispatch match depends on
		// that constant, not on the class name.
		proto = (ushort)Protocols.GC_SEND_SERVERNOTICE;
	}
	
	public override void FromStream(NxPacket pkt)
	{
	    pkt.Read(ref szMsg);
	}
}

public class GC_SendPlacement : SCPacket
{
	public string szPlacement;	
	
    public GC_SendPlacement()
    {					
	    proto = (ushort)Protocols.GC_SEND_PLACEMENT_RES;
    }
	
    public override void FromStream(NxPacket pkt)
    {
	    // The body is one string.
	    pkt.Read(ref szPlacement);
    }
}

public class GC_SendTrainingCardsNoti : SCPacket
{
	/// <summary>
	/// Created once with the object. `FromStream` only appends, so calling it twice on the same
	/// instance accumulates entries from both messages.
	/// </summary>
	public List<TrainingInfo> trainings = new List<TrainingInfo>();
	
	public GC_SendTrainingCardsNoti()
	{
		proto = (ushort)Protocols.GC_SEND_TRAINING_CARDS_NOTI;
	}
	
	/// <summary>
	/// Layout: `int` count, then per card a uid, a slot, an end date as an OA double and a type.
	/// With count 3 the loop performs 3 × 4 reads.
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{
		int count = 0;
		// A count of 0 or less skips the loop and leaves the list empty.
		pkt.Read(ref count);

		for(int i = 0; i < count; ++i)
		{
			TrainingInfo info = new TrainingInfo();
			pkt.Read(ref info.nUid);
			pkt.Read(ref info.nSlot);
			double val = 0;
			pkt.Read(ref val);
			// Converts the OA double to a `DateTime`; the note on `FromOADate` range in the coupon
			// response applies here too.
			info.endDate = DateTime.FromOADate(val);
			pkt.Read(ref info.type);
			trainings.Add(info);
		}
	}
}

public class GC_SendMapPlayNoti : SCPacket
{
	/// <summary>
	/// As with training cards, the list is created at construction and only appended to by
	/// `FromStream`.
	/// </summary>
	public List<MapPlayInfo> mapPlays = new List<MapPlayInfo>();
	
	public GC_SendMapPlayNoti()
	{
		proto = (ushort)Protocols.GC_SEND_MAP_PLAY_INFO_NOTI;
	}
	
	/// <summary>
	/// Each record is map id, rating, win count, lose count and an OA-date update time, in that
	/// order.
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{
		int count = 0;
		pkt.Read(ref count);
		
		for(int i = 0; i < count; ++i)
		{
			MapPlayInfo info = new MapPlayInfo();
			pkt.Read(ref info.nMapId);
			pkt.Read(ref info.nMapRating);
			pkt.Read(ref info.nWin);
			pkt.Read(ref info.nLose);
			double val = 0;
			pkt.Read(ref val);
			info.updateDate = DateTime.FromOADate(val);
			mapPlays.Add(info);
		}
	}
}

public class GC_ServerNoticeMsgNoti : SCPacket
{
    public string szMsg;

	public GC_ServerNoticeMsgNoti()
	{
		proto = (ushort)Protocols.GC_SERVERNOTICEMSG_NOTI;
	}

	public override void FromStream(NxPacket pkt)
	{
	    // Reads into a local initialised to `string.Empty`, then copies the result to `szMsg`.
	    string strMsg = string.Empty;
        pkt.Read(ref strMsg);
        this.szMsg = strMsg;
	}
}

////////////////////////////////////////////////////////////////////
// GameProtocol
public class GC_StartMapLoadReq : SCPacket
{
	public ushort maxuser;
	public GC_StartMapLoadReq()
	{
		proto = (ushort)MAPS.GC_STARTMAPLOAD_REQ;
	}
	
	public override void FromStream(NxPacket pkt)
	{
		// The body is only the maximum user count.
		pkt.Read(ref this.maxuser);
	}
}

public class GC_PurchaseShopItemRes : SCPacket
{
    public int nGReturnCode;
    public bool bRecvMailBox;
	public int nProductType;
	public int nItemID;

    public GC_PurchaseShopItemRes()
	{					
		proto = (ushort)Protocols.GC_PURCHASESHOPITEM_RES;
	}

	public override void FromStream(NxPacket pkt)
	{
		// Return code, mailbox flag, product type and item id are all read unconditionally.
		pkt.Read(ref this.nGReturnCode);
		pkt.Read(ref bRecvMailBox);
		pkt.Read(ref nProductType);
		pkt.Read(ref nItemID);
	}
}

public class GC_UseEquipRestZoneRes : SCPacket
{
    public int spellid;
	
	public GC_UseEquipRestZoneRes()
	{					
		proto = (ushort)MAPS.GC_USEEQUIP_RESTZONE_RES;
	}
	
	public override void FromStream(NxPacket pkt)
	{
	    // The message starts with the sender, so it is read here in place of the base
	    // implementation.
	    pkt.Read(ref sender);
	    pkt.Read(ref spellid);
	}
}

public class GC_BuyZoneBattleRes : SCPacket
{
    public int zoneId;
	public int attacker;
	public int defender;
	public bool buy;
	
	public GC_BuyZoneBattleRes()
	{
		proto = (ushort)MAPS.GC_BUYZONEBATTLE_RES;
	}
	
	public override void FromStream(NxPacket pkt)
	{
		// Wire order is attacker, defender, zone, flag, which differs from the field declaration
		// order above. Keep this read order when editing.
		pkt.Read(ref attacker);
		pkt.Read(ref defender);
		pkt.Read(ref zoneId);
		pkt.Read(ref buy);
	}
}

public class GC_UseEquipTollFreeRes : SCPacket
{
    public int spellid;
	
	public GC_UseEquipTollFreeRes()
	{					
		proto = (ushort)MAPS.GC_USEEQUIP_TOLLFREE_RES;
	}
	
	public override void FromStream(NxPacket pkt)
	{
	    // The same two-field layout as the rest-zone equipment response: sender, then spell id.
	    pkt.Read(ref sender);
	    pkt.Read(ref spellid);
	}
}

/// <summary>
/// 메일 첨부파일 아이템 획득 응답
/// </summary>
public class GC_GetMailItemRes : SCPacket
{
  
	/// <summary>
	/// 메일 UID
	/// </summary>
    public long nMailUid;

	/// <summary>
	/// 결과 코드
	/// </summary>
	public int nResult;

	/// <summary>
	/// 아이템 종류
	/// </summary>
    public ushort nAttachedItemType;

	public GC_GetMailItemRes()
	{					
		proto = (ushort)Protocols.GC_GETMAILITEM_RES;
	}
	
	/// <summary>
	/// The mail uid is read as a 64-bit `long`, followed by the `int` result and the `ushort` item
	/// type.
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref nMailUid);
		pkt.Read(ref nResult);
		pkt.Read(ref nAttachedItemType);
	}
}

public class GC_JoinGameRes : SCPacket
{
    public ushort	roomType;	
	public long		roomIdx;	
	public long		characterIdx;
	public string		userName;
	public ushort	maxuser;	
	public bool		bTeamPlay;	
	public ushort	mapId;	
		
	public GC_JoinGameRes()
	{
		proto = (ushort)MAPS.GC_JOINGAME_RES;
	}
	
	/// <summary>
	/// Room type, room index, character index, user name, max users, team flag and map id.
	/// `roomIdx` and `characterIdx` use the `long` overload.
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref roomType);
		pkt.Read(ref roomIdx);
		pkt.Read(ref characterIdx);
		pkt.Read(ref userName);
		pkt.Read(ref maxuser);
		pkt.Read(ref bTeamPlay);
		pkt.Read(ref mapId);
	}
}

public class GC_AddCharNoti : SCPacket
{
    public long characterIdx;
    public int charId;
    public ushort seq;
    public ushort charModel;
    public int teamId;
	public string name;
    public string country;
    public bool userChar;
    public int startMoney;
    public ushort currentZone;

	public GC_AddCharNoti()
	{
		proto = (ushort)MAPS.GC_ADDCHAR_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
	    // The character index is read into a local `long` and then assigned, which has the same
	    // effect as reading into the field directly.
	    long nCharIdx = 0;
		pkt.Read(ref nCharIdx);
		characterIdx = nCharIdx;
        pkt.Read(ref charId);
	    pkt.Read(ref seq);
		pkt.Read(ref charModel);
        pkt.Read(ref teamId);
		// Two strings sit in the middle of the layout. Every field after them depends on how the
		// string overload of `Read` consumes them.
		pkt.Read(ref name);
        pkt.Read(ref country);
        pkt.Read(ref userChar);
        pkt.Read(ref startMoney);
        pkt.Read(ref currentZone);
	}
}

public class GC_SetLordCardNoti : SCPacket
{
	public int charId;
	public int lordId;
	public int lordLv;
	
	public GC_SetLordCardNoti()
	{
		proto = (ushort)MAPS.GC_SETLORD_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
		// Three `int` values with no sender prefix.
		pkt.Read(ref charId);
		pkt.Read(ref lordId);
		pkt.Read(ref lordLv);
	}
}

public class GC_SetRestZoneNoti : SCPacket
{
	public int nSpellId;
	
	public GC_SetRestZoneNoti()
	{
		proto = (ushort)MAPS.GC_SETRESTZONE_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref nSpellId);
	}
}

public class GC_ChangeMoneyNoti : SCPacket
{
	public int money;
	public int asset;
	public bool damaged;
	
	public GC_ChangeMoneyNoti()
	{
		proto = (ushort)MAPS.GC_CHANGEMONEY_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
	    // Sender, then money and asset totals, then a flag.
	    pkt.Read(ref sender);
		pkt.Read(ref money);
		pkt.Read(ref asset);
		pkt.Read(ref damaged);	
	}
}

public class GC_GetFirstTurnRes : SCPacket
{
	public int cardOid;
	
	public GC_GetFirstTurnRes()
	{
		proto = (ushort)MAPS.GC_GETFIRSTTURN_RES;
	}
	
	public override void FromStream(NxPacket pkt)
	{
	    // Sender first, then the card object id.
	    pkt.Read(ref sender);
		pkt.Read(ref cardOid);
	}
}

public class GC_GetFirstTurnNoti : SCPacket
{
	public List<int> charIds;
	public List<int> cardOids;
	public List<int> totalSts;
	public List<bool> optActivateds;
	public int firstCharId;
	
	public GC_GetFirstTurnNoti()
	{
		proto = (ushort)MAPS.GC_GETFIRSTTURN_NOTI;
	}
	
	/// <summary>
	/// Layout: sender, count, `count` records of (char id, card oid, total, flag), then
	/// `firstCharId`. The four lists are parallel: index i across them describes record i. For
	/// example, count 2 gives 8 reads in the loop before `firstCharId`.
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{ 	    
        pkt.Read(ref sender);
		
		int count = 0;
		pkt.Read(ref count);
		// The lists are replaced on every call, so unlike the training-card list they never keep
		// entries from an earlier message.
		charIds = new List<int>();
		cardOids = new List<int>();
		totalSts = new List<int>();
		optActivateds = new List<bool>();
		
		for( int i = 0 ; i < count ; i++ )
		{
			int charId = 0;
			int cardOid = 0;
			int totalSt = 0;
			bool optActivate = false;
			
			pkt.Read(ref charId);
			pkt.Read(ref cardOid);
			pkt.Read(ref totalSt);
			pkt.Read(ref optActivate);
				
			charIds.Add( charId );
			cardOids.Add( cardOid );
			totalSts.Add( totalSt );
			optActivateds.Add( optActivate );
		}
		
		// Read only after all records, so a wrong count misplaces this value as well.
		pkt.Read(ref firstCharId);
	}
}

public class GC_StartGameNoti : SCPacket
{
    public int starter;
    
    public GC_StartGameNoti()
    {
	    proto = (ushort)MAPS.GC_STARTGAME_NOTI;
    }
    
    public override void FromStream(NxPacket pkt)
    {
	    // Sender, then the id of the starting participant.
	    pkt.Read(ref sender);		
		pkt.Read(ref starter);		
    }
}

public class GC_IntrudeGameNoti : SCPacket
{
    public long userId;	
    public long room_idx;	
	
    public GC_IntrudeGameNoti()
    {
	    proto = (ushort)MAPS.GC_INTRUDEGAME_NOTI;
    }
    
    public override void FromStream(NxPacket pkt)
    {
	    // Sender, then two 64-bit values.
	    pkt.Read(ref sender);
	    pkt.Read(ref userId);	
	    pkt.Read(ref room_idx);
    }
}

public class GC_SyncGameNoti : SCPacket
{
	public long userId;	
	public UInt16		maxturn;	
	public int		mapId;	
	public bool		bPvp;	
	public bool		bTeamBattle;	
	public bool		bArenaBattle;
	public string	model;	
	public int 		posId;	
	public List<int> infos;
	public List<ZoneResistance> zoneBuffs;
	public int	startbonus;	
	public int		currentTurn;
	public List<int>	zonechars;	
	public List<int>	zonecards;	
	public List<int>	zonelevels;	
	public List<int>	zonedefenses;	
	public List<int>	playcards;	
	public List<long> userIds;
	public List<int> charIds;
	public List<UInt16> seqs;
	public List<UInt16> charModels;
	public List<UInt16> teamIds;
	public List<string> userNames;
	public List<string> userCountries;
	public List<UInt16> startzones;
	public List<UInt16> curzones;
	public List<int> moneys;
	public List<int> assets;
	public List<UInt16> arenaWins;
	public bool		bFirstTurnResult;
	public GC_SyncGameNoti()
	{
		proto = (ushort)MAPS.GC_SYNCGAME_NOTI;
	}
	
	/// <summary>
	/// Full game-state snapshot read in sections: header scalars, `infos`, zone buffs, start bonus
	/// and current turn, zone records, play cards, per-user records, then a trailing flag.
	/// `maxturn` comes before `userId` on the wire although it is declared after it. Every list is
	/// recreated here, so each call reflects only the current message.
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref maxturn);		
		pkt.Read(ref userId);		
		pkt.Read(ref mapId);		
		pkt.Read(ref bPvp);		
		pkt.Read(ref bTeamBattle);		
		pkt.Read(ref bArenaBattle);		
		pkt.Read(ref model);		
		pkt.Read(ref posId);		
		int count = 0;
		// Each section has its own count. `count` is reset to 0 before each count read, so a read
		// that leaves it unchanged yields an empty section.
		pkt.Read(ref count);
		this.infos = new List<int>();
		for (int i = 0; i < count; i++)
		{
			int val = 0;
			pkt.Read(ref val);
			this.infos.Add(val);
		}
		count = 0;
		pkt.Read(ref count);
		this.zoneBuffs = new List<ZoneResistance>();
		for (int i = 0; i < count; i++)
		{
			int val1 = 0;
			int val2 = 0;
			int val3 = 0;
			pkt.Read(ref val1);
			pkt.Read(ref val2);
			pkt.Read(ref val3);
			ZoneResistance r = new ZoneResistance();
			// Raw `int` values are cast to `enRaceType` without any range check, so an
			// out-of-range number becomes an unnamed enum value rather than an error.
			r.zone = (enRaceType) val1;
			r.creature = (enRaceType) val2;
			r.buffvalue = val3;
			this.zoneBuffs.Add(r);
		}
		pkt.Read(ref startbonus);		
		pkt.Read(ref currentTurn);		
		count = 0;
		pkt.Read(ref count);
		this.zonechars = new List<int>();
		this.zonecards = new List<int>();
		this.zonelevels = new List<int>();
		this.zonedefenses = new List<int>();
		// Each zone record is four `int` values. The four lists stay parallel, so `zonechars[i]`,
		// `zonecards[i]`, `zonelevels[i]` and `zonedefenses[i]` describe zone i.
		for (int i = 0; i < count; i++)
		{
			int val = 0;
			// One local is reused for all four fields. Each `Add` stores the current value before
			// the next `Read` overwrites it.
			pkt.Read(ref val);
			this.zonechars.Add(val);
			pkt.Read(ref val);
			this.zonecards.Add(val);
			pkt.Read(ref val);
			this.zonelevels.Add(val);
			pkt.Read(ref val);
			this.zonedefenses.Add(val);
		}
		count = 0;
		pkt.Read(ref count);
		// Present in the game snapshot only; the observer snapshot has no play-card section.
		this.playcards = new List<int>();
		for (int i = 0; i < count; i++)
		{
			int val = 0;
			pkt.Read(ref val);
			this.playcards.Add(val);
		}
		count = 0;
		pkt.Read(ref count);
		this.userIds = new List<long>();
		this.charIds = new List<int>();
		this.seqs = new List<UInt16>();
		this.charModels = new List<UInt16>();
		this.teamIds = new List<UInt16>();
		this.userNames = new List<string>();
		this.userCountries = new List<string>();
		this.startzones = new List<UInt16>();
		this.curzones = new List<UInt16>();
		this.moneys = new List<int>();
		this.assets = new List<int>();
		this.arenaWins = new List<UInt16>();
		// Each user record is 12 values: `long` id, `int` char id, three `ushort` values, two
		// strings, two `ushort` zones, two `int` amounts and a `ushort` arena win count. Index i
		// across the twelve lists is user i.
		for (int i = 0; i < count; i++)
		{
			int _int = 0;
			string _string = string.Empty;
			long _long = 0;
			UInt16 _ushort = 0;
			// The four temporaries are reused across fields of the same type. Reading into
			// `_ushort` five times works only because each value is added to its list before the
			// next read.
			pkt.Read(ref _long);
			this.userIds.Add(_long);			
			pkt.Read(ref _int);
			this.charIds.Add(_int);			
			pkt.Read(ref _ushort);
			this.seqs.Add(_ushort);			
			pkt.Read(ref _ushort);
			this.charModels.Add(_ushort);			
			pkt.Read(ref _ushort);
			this.teamIds.Add(_ushort);			
			pkt.Read(ref _string);
			this.userNames.Add(_string);			
			pkt.Read(ref _string);
			this.userCountries.Add(_string);			
			pkt.Read(ref _ushort);
			this.startzones.Add(_ushort);			
			pkt.Read(ref _ushort);
			this.curzones.Add(_ushort);			
			pkt.Read(ref _int);
			this.moneys.Add(_int);			
			pkt.Read(ref _int);
			this.assets.Add(_int);			
			pkt.Read(ref _ushort);
			this.arenaWins.Add(_ushort);
		}
		// A trailing flag read after all user records; observers do not receive it.
		pkt.Read(ref this.bFirstTurnResult);
	}
}

public class GC_ObserveGameRes : SCPacket
{
	public bool join;
	
	public GC_ObserveGameRes()
	{
		proto = (ushort)MAPS.GC_OBSERVEGAME_RES;
	}
	
	public override void FromStream(NxPacket pkt)
	{
		// The body is one flag.
		pkt.Read(ref join);
	}
}

public class GC_SyncObserverNoti : SCPacket
{
	public long userId;	
	public UInt16		maxturn;	
	public int		mapId;	
	public bool		bPvp;	
	public bool		bTeamBattle;	
	public bool		bArenaBattle;	
	public string	model;	
	public int 		posId;	
	public List<int> infos;
	public List<ZoneResistance> zoneBuffs;
	public int	startbonus;	
	public int		currentTurn;
	public List<int>	zonechars;	
	public List<int>	zonecards;	
	public List<int>	zonelevels;	
	public List<int>	zonedefenses;	
	public List<long> userIds;
	public List<int> charIds;
	public List<UInt16> seqs;
	public List<UInt16> charModels;
	public List<UInt16> teamIds;
	public List<string> userNames;
	public List<string> userCountries;
	public List<UInt16> startzones;
	public List<UInt16> curzones;
	public List<int> moneys;
	public List<int> assets;
	public List<UInt16> arenaWins;
	
	public GC_SyncObserverNoti()
	{
		proto = (ushort)MAPS.GC_SYNCOBSERVER_NOTI;
	}
	
	/// <summary>
	/// Same layout as `GC_SyncGameNoti` up to the zone records. It then goes straight to the user
	/// records, with no play-card section and no trailing first-turn flag.
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref maxturn);		
		pkt.Read(ref userId);		
		pkt.Read(ref mapId);		
		pkt.Read(ref bPvp);		
		pkt.Read(ref bTeamBattle);		
		pkt.Read(ref bArenaBattle);		
		pkt.Read(ref model);		
		pkt.Read(ref posId);		
		int count = 0;
		// As in the game snapshot, every section is count-prefixed and each list is freshly
		// allocated.
		pkt.Read(ref count);
		this.infos = new List<int>();
		for (int i = 0; i < count; i++)
		{
			int val = 0;
			pkt.Read(ref val);
			this.infos.Add(val);
		}
		count = 0;
		pkt.Read(ref count);
		this.zoneBuffs = new List<ZoneResistance>();
		for (int i = 0; i < count; i++)
		{
			int val1 = 0;
			int val2 = 0;
			int val3 = 0;
			pkt.Read(ref val1);
			pkt.Read(ref val2);
			pkt.Read(ref val3);
			ZoneResistance r = new ZoneResistance();
			r.zone = (enRaceType) val1;
			r.creature = (enRaceType) val2;
			r.buffvalue = val3;
			this.zoneBuffs.Add(r);
		}
		pkt.Read(ref startbonus);		
		pkt.Read(ref currentTurn);		
		count = 0;
		pkt.Read(ref count);
		this.zonechars = new List<int>();
		this.zonecards = new List<int>();
		this.zonelevels = new List<int>();
		this.zonedefenses = new List<int>();
		for (int i = 0; i < count; i++)
		{
			int val = 0;
			pkt.Read(ref val);
			this.zonechars.Add(val);
			pkt.Read(ref val);
			this.zonecards.Add(val);
			pkt.Read(ref val);
			this.zonelevels.Add(val);
			pkt.Read(ref val);
			this.zonedefenses.Add(val);
		}
		count = 0;
		pkt.Read(ref count);
		this.userIds = new List<long>();
		this.charIds = new List<int>();
		this.seqs = new List<UInt16>();
		this.charModels = new List<UInt16>();
		this.teamIds = new List<UInt16>();
		this.userNames = new List<string>();
		this.userCountries = new List<string>();
		this.startzones = new List<UInt16>();
		this.curzones = new List<UInt16>();
		this.moneys = new List<int>();
		this.assets = new List<int>();
		this.arenaWins = new List<UInt16>();
		// The 12-field user record matches the game snapshot's field for field.
		for (int i = 0; i < count; i++)
		{
			int _int = 0;
			string _string = string.Empty;
			long _long = 0;
			UInt16 _ushort = 0;
			pkt.Read(ref _long);
			this.userIds.Add(_long);			
			pkt.Read(ref _int);
			this.charIds.Add(_int);			
			pkt.Read(ref _ushort);
			this.seqs.Add(_ushort);			
			pkt.Read(ref _ushort);
			this.charModels.Add(_ushort);			
			pkt.Read(ref _ushort);
			this.teamIds.Add(_ushort);			
			pkt.Read(ref _string);
			this.userNames.Add(_string);			
			pkt.Read(ref _string);
			this.userCountries.Add(_string);			
			pkt.Read(ref _ushort);
			this.startzones.Add(_ushort);			
			pkt.Read(ref _ushort);
			this.curzones.Add(_ushort);			
			pkt.Read(ref _int);
			this.moneys.Add(_int);			
			pkt.Read(ref _int);
			this.assets.Add(_int);			
			pkt.Read(ref _ushort);
			this.arenaWins.Add(_ushort);
		}
	}
}

public class GC_NotUseCouponNoti : SCPacket
{
	public GC_NotUseCouponNoti()
	{					
		proto = (ushort)Protocols.GC_NOTUSECOUPON_NOTI;
	}
	
	/// <summary>
	/// No body and no sender read.
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{
	}
}

public class GC_MatchGameRoomRes : SCPacket
{
    public ushort	roomType;	
	public long		roomIdx;	
	public ushort	maxuser;	
	public bool		bTeamPlay;	
	public ushort	mapId;		

	public GC_MatchGameRoomRes()
	{
		proto = (ushort)MAPS.GC_MATCHGAMEROOM_RES;
	}
	
	/// <summary>
	/// Like the join response but without the character index and user name.
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{
		pkt.Read(ref roomType);
		pkt.Read(ref roomIdx);
		pkt.Read(ref maxuser);
		pkt.Read(ref bTeamPlay);
		pkt.Read(ref mapId);
	}
}

public class GC_ChangeMatchInfoRes : SCPacket
{	
	public ushort	maxuser;	
	public bool		bTeamPlay;
    public bool     bChanged;
    public int      nTeamCoinID;

    public GC_ChangeMatchInfoRes()
	{
		proto = (ushort)MAPS.GC_CHANGEMATCHINFO_RES;
	}
	
	public override void FromStream(NxPacket pkt)
	{
		// Max users, team flag, changed flag, then the team coin id.
		pkt.Read(ref maxuser);
		pkt.Read(ref bTeamPlay);
		pkt.Read(ref bChanged);
        pkt.Read(ref nTeamCoinID);
	}
}

// 팀 연합 진행중, 사용한 팀코인을 동기화 받음
public class GC_UseTeamCoin : SCPacket
{
    // 유저 UID, 코인 수량
    public Dictionary<long, int> mTeamCoins;

    public GC_UseTeamCoin()
    {
        proto = (ushort)Protocols.GC_USE_TEAM_COIN;
        // Created once in the constructor. `FromStream` never clears it, so entries from an
        // earlier call on the same instance remain.
        mTeamCoins = new Dictionary<long, int>();
    }

    /// <summary>
    /// Layout: `int` count, then `count` pairs of (`long` user uid, `int` coin count).
    /// </summary>
    public override void FromStream(NxPacket pkt)
    {
        int nCount = 0;
        pkt.Read(ref nCount);
        for (int i = 0; i < nCount; ++i)
        {
            long userUID = 0;
            pkt.Read(ref userUID);
            int teamCoinCount = 0;
            pkt.Read(ref teamCoinCount);
            // The indexer inserts or overwrites, so a uid repeated within a message keeps only its
            // last count and never throws as `Add` would.
            mTeamCoins[userUID] = teamCoinCount;
        }
    }
}

public class GC_MoveCharNoti : SCPacket
{
	public int move;
	public int time;
	public bool forward;
	
	public GC_MoveCharNoti()
	{
		proto = (ushort)MAPS.GC_MOVECHAR_NOTI;
	}
	
	/// <summary>
	/// Sender, move amount, time, then a direction flag.
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{
	    pkt.Read(ref sender);
		pkt.Read(ref move);
		pkt.Read(ref time);
		pkt.Read(ref forward);
	}
}

public class GC_PassCharNoti : SCPacket
{
	public int nPassType;
	
	public GC_PassCharNoti()
	{
		proto = (ushort)MAPS.GC_PASSCHAR_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
	    // Sender, then the pass type.
	    pkt.Read(ref sender);
		pkt.Read(ref nPassType);
	}
}

public class GC_MovedCharNoti : SCPacket
{
	public int zId;
	
	public GC_MovedCharNoti()
	{
		proto = (ushort)MAPS.GC_MOVEDCHAR_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
	    // Sender, then the zone id the character ended on.
	    pkt.Read(ref sender);
		pkt.Read(ref zId);
	}
}

public class GC_SendChatGameNoti : SCPacket
{
	public int chatId;
	public UInt16 talkId;
	
	public GC_SendChatGameNoti()
	{
		proto = (ushort)MAPS.GC_SENDCHATGAME_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
	    // Sender, chat id, then a `ushort` talk id.
	    pkt.Read(ref sender);
		pkt.Read(ref chatId);
		pkt.Read(ref talkId);
	}
}

public class GC_SendChatGeneralNoti : SCPacket
{	
	public string msg;

	public GC_SendChatGeneralNoti()
	{
		proto = (ushort)MAPS.GC_SENDCHATGENERAL_NOTI;
	}

	public override void FromStream(NxPacket pkt)
	{
        // Only the message text; no sender is read.
        pkt.Read(ref msg);
	}
}

public class GC_SelectSuddenAttackNoti : SCPacket
{
	public List<int> targetzones;
	
	public GC_SelectSuddenAttackNoti()
	{
		proto = (ushort)MAPS.GC_SELECTSUDDENATTACK_NOTI;
	}
	
	/// <summary>
	/// Count, then that many zone ids; a count of 0 or less gives an empty list.
	/// </summary>
	public override void FromStream(NxPacket pkt)
	{
		int count = 0;
		pkt.Read(ref count);
		targetzones = new List<int>();
		for( int i = 0 ; i < count ; i++ )
		{
			int zoneid = 0;
			pkt.Read(ref zoneid);
				
			targetzones.Add( zoneid );
		}
	}
}


public class GC_SetCharStartZoneNoti : SCPacket
{
	public int charId;
	public UInt16 startzone;
	
	public GC_SetCharStartZoneNoti()
	{
		proto = (ushort)MAPS.GC_SETCHARSTARTZONE_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
		// `charId` is an `int` here but `startzone` is read with the `UInt16` overload.
		pkt.Read(ref charId);
		pkt.Read(ref startzone);
	}
}

public class GC_WinSuddenAttackNoti : SCPacket
{
	public int attackChr;
	public int defenseChr;
	public int zoneId;
	public bool retreat;
	
	public GC_WinSuddenAttackNoti()
	{
		proto = (ushort)MAPS.GC_WINSUDDENATTACK_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
		// Attacker, defender, zone, then a retreat flag; no sender prefix.
		pkt.Read(ref attackChr);
		pkt.Read(ref defenseChr);
		pkt.Read(ref zoneId);
		pkt.Read(ref retreat);
	}
}

public class GC_LoseSuddenAttackNoti : SCPacket
{
	public int attackChr;
	public int defenseChr;
	public int attackerZone;
	public int zoneId;
	public int sumPay;
	
	public GC_LoseSuddenAttackNoti()
	{
		proto = (ushort)MAPS.GC_LOSESUDDENATTACK_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
		// Same opening as the win message, but with the attacker's zone between the two characters
		// and the zone, followed by a payment sum.
		pkt.Read(ref attackChr);
		pkt.Read(ref defenseChr);
		pkt.Read(ref attackerZone);
		pkt.Read(ref zoneId);
		pkt.Read(ref sumPay);
	}
}

public class GC_GetMoneyZoneNoti : SCPacket
{
	public int charId;
	public int money;
	public int asset;
	public int zoneId;
	
	public GC_GetMoneyZoneNoti()
	{
		proto = (ushort)MAPS.GC_GETMONEYZONE_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
		// Four `int` values: character, money, asset, zone.
		pkt.Read(ref charId);
		pkt.Read(ref money);
		pkt.Read(ref asset);
		pkt.Read(ref zoneId);
	}
}

public class GC_SendTutorialNoti : SCPacket
{
	public int msgId;
	public int delay;
	public int duration;
	public bool resumegame;
	
	public GC_SendTutorialNoti()
	{
		proto = (ushort)MAPS.GC_SENDTUTORIAL_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
		// Message id, delay, duration and a resume flag.
		pkt.Read(ref msgId);
		pkt.Read(ref delay);
		pkt.Read(ref duration);
		pkt.Read(ref resumegame);
	}
}

public class GC_PassByStartNoti : SCPacket
{
	public int bonus;
	public int money;
	public int asset;
	public List<int> ranks;
	
	public GC_PassByStartNoti()
	{
		proto = (ushort)MAPS.GC_PASSBYSTART_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
	    // Sender, bonus, money and asset, then a count-prefixed list of ranks.
	    pkt.Read(ref sender);
		pkt.Read(ref bonus);
		pkt.Read(ref money);
		pkt.Read(ref asset);
		int count = 0;
		pkt.Read(ref count);
		ranks = new List<int>();
		for( int i = 0 ; i < count ; i++ )
		{
			int rank = 0;
			pkt.Read(ref rank);
				
			ranks.Add( rank );
		}
	}
}

public class GC_LevUpStartNoti : SCPacket
{
	public List<int> myzones;
		
	public GC_LevUpStartNoti()
	{
		proto = (ushort)MAPS.GC_LEVUPSTART_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
	    // Sender, then a count-prefixed list of zone ids.
	    pkt.Read(ref sender);
		int count = 0;
		pkt.Read(ref count);
		myzones = new List<int>();
		for( int i = 0 ; i < count ; i++ )
		{
			int zone = 0;
			pkt.Read(ref zone);
			
			this.myzones.Add( zone );
		}
	}
}

public class GC_TurnOverNoti : SCPacket
{
    public int curChar;
	public bool doubledice;
	public bool roundover;
	public int nextChar;
	
	public GC_TurnOverNoti()
	{
		proto = (ushort)MAPS.GC_TURNOVER_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
	    // Sender, current character, two flags, then the next character.
	    pkt.Read(ref sender);
		pkt.Read(ref curChar);
		pkt.Read(ref doubledice);
		pkt.Read(ref roundover);
		pkt.Read(ref nextChar);
	}
}

public class GC_AddCardObjNoti : SCPacket
{
	public int oid;
	public int cardId;
	public UInt16 charId;
	public bool friendcard;
	public UInt16 level;
	public UInt16 hp;
	public UInt16 st;
	public int socketId;
	public UInt16 socketLv;
	public bool system;
	
	public GC_AddCardObjNoti()
	{
		proto = (ushort)MAPS.GC_ADDCARDOBJ_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
		// `charId`, `level`, `hp`, `st` and `socketLv` use the `UInt16` overload here, whereas the
		// update message reads `charId`, `hp` and `st` as `int`. Each message's field types must
		// match what the server writes for that message.
		pkt.Read(ref oid);
		pkt.Read(ref cardId);
		pkt.Read(ref charId);
		pkt.Read(ref friendcard);
		pkt.Read(ref level);
		pkt.Read(ref hp);
		pkt.Read(ref st);
		pkt.Read(ref socketId);
		pkt.Read(ref socketLv);
		pkt.Read(ref system);
	}
}

public class GC_UpdateCardObjNoti : SCPacket
{
	public int oid;
	public int charId;
	public int hp;
	public int st;
	
	public GC_UpdateCardObjNoti()
	{
		proto = (ushort)MAPS.GC_UPDATECARDOBJ_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
		// Card object id, owner, then `hp` and `st` as `int` values.
		pkt.Read(ref oid);
		pkt.Read(ref charId);
		pkt.Read(ref hp);
		pkt.Read(ref st);
	}
}

public class GC_AddCharBuffNoti : SCPacket
{
	public int id;
	public enBuffType bufftype;
	public int targetvalue;
	public int targetchar;
	public int remainturn;
	public int spellId;
	public bool sync;
	
	public GC_AddCharBuffNoti()
	{
		proto = (ushort)MAPS.GC_ADDCHARBUFF_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
	    pkt.Read(ref sender);
		pkt.Read(ref id);
		// The buff type is read as an `int` and cast to `enBuffType` without a range check, so
		// unknown numbers pass through as unnamed enum values.
		int bt = 0;
		pkt.Read(ref bt);
		this.bufftype = (enBuffType)bt;
		pkt.Read(ref targetvalue);
		pkt.Read(ref targetchar);
		pkt.Read(ref remainturn);
		pkt.Read(ref spellId);
		// A trailing flag after the spell id.
		pkt.Read(ref sync);
	}
}

public class GC_RemoveCharBuffNoti : SCPacket
{
	public int buffId;
	
	public GC_RemoveCharBuffNoti()
	{
		proto = (ushort)MAPS.GC_REMOVECHARBUFF_NOTI;
	}
	
	public override void FromStream(NxPacket pkt)
	{
	    // Sender, then the id of the buff to remove.
	    pkt.Read(ref sender);
		pkt.Read(ref buffId);
	}
}
