/*
 * Defines the client's outgoing request messages. Each class sets its protocol number in the
 * constructor and builds its NxPacket from that number there. The caller then fills the public
 * fields, and ToStream writes them into that same packet in a fixed order and returns it. The
 * order of the Write calls in each ToStream is the message layout, so the receiver must read the
 * fields in that sequence, and reordering them changes the message. Lists go out as their int
 * Count followed by each element. Classes with no fields return the packet untouched, so it
 * carries only its protocol number.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Sends a deck index and the card uids placed in it. deck_cards has no initializer, so it must be
/// assigned before ToStream, or reading its Count throws a NullReferenceException.
/// </summary>
public class CG_UpdateCardSlotReq : CSPacket
{
	public ushort nDeckIdx;
	public List<long> deck_cards;

	public CG_UpdateCardSlotReq()
	{
		// proto must be set before the packet is created, because NxPacket is constructed from it.
		// Swapping these two lines would build the packet with whatever proto held before.
		proto = 1410;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nDeckIdx);
		// The prefix is the list's int Count, written through the int overload even though the
		// index before it is a ushort. For three uids the body is the index, then 3, then three
		// longs.
		_sendPacket.Write(deck_cards.Count);
		for(int i = 0; i < deck_cards.Count; i++)
		{
			_sendPacket.Write(deck_cards[i]);
		}
		return _sendPacket;
	}
}

/// <summary>
/// Names one starting slot: the ushort slot id first, then the uid of the card to put there.
/// </summary>
public class CG_UpdateDeckStartingReq : CSPacket
{
	public ushort nSlotId;
	public long nCardUid;

	public CG_UpdateDeckStartingReq()
	{
		proto = 1561;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nSlotId);
		_sendPacket.Write(nCardUid);
		return _sendPacket;
	}
}

public class CG_UpdateDeckNumberReq : CSPacket
{
	public bool bLord;
	public ushort nDeckNum;
	public List<long> nCardUids;
	public CG_UpdateDeckNumberReq()
	{
		// The list is created here, so a request whose list is never filled still serializes as
		// bLord, nDeckNum and a count of 0 instead of throwing.
		nCardUids = new List<long>();
		proto = 1615;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		// The flag leads the body, ahead of the deck number and the counted uid list, unlike the
		// card-slot request, which starts with its index.
		_sendPacket.Write(bLord);
		_sendPacket.Write(nDeckNum);
		_sendPacket.Write(nCardUids.Count);
		for(int i = 0; i < nCardUids.Count; i++)
		{
			_sendPacket.Write(nCardUids[i]);
		}
		return _sendPacket;
	}
}

public class CG_ExchangeSpecialCardReq : CSPacket
{
	/// <summary>
	/// Both values are ints, written type first and grade second.
	/// </summary>
	public int nType;
	public int nGrade;

	public CG_ExchangeSpecialCardReq()
	{
		proto = 1563;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nType);
		_sendPacket.Write(nGrade);
		return _sendPacket;
	}
}

public class CG_ChangeCountryReq : CSPacket
{
	/// <summary>
	/// The whole body is this one string.
	/// </summary>
	public string country;

	public CG_ChangeCountryReq()
	{
		proto = 1569;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(country);
		return _sendPacket;
	}
}

public class CG_UpdateSocialReq : CSPacket
{
	public string accountName;

	public CG_UpdateSocialReq()
	{
		proto = 1571;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(accountName);
		return _sendPacket;
	}
}

public class CG_GetMailsReq : CSPacket
{

	/// <summary>
	/// No fields: ToStream returns the packet exactly as this constructor made it.
	/// </summary>
	public CG_GetMailsReq()
	{
		proto = 1412;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_GetMailItemReq : CSPacket
{
	/// <summary>
	/// Uid of the single mail whose item is requested. It is the whole body.
	/// </summary>
	public long nMailUid;

	public CG_GetMailItemReq()
	{
		proto = 1414;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nMailUid);
		return _sendPacket;
	}
}

public class CG_GetUserInfoReq : CSPacket
{
	/// <summary>
	/// The one bool in the body. Its value is passed through as set by the caller.
	/// </summary>
	public bool fullRequest;
	public CG_GetUserInfoReq()
	{
		proto = 1416;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(fullRequest);
		return _sendPacket;
	}
}

public class CG_IntrudeGameReq : CSPacket
{

	/// <summary>
	/// Empty request: only the protocol number reaches the server.
	/// </summary>
	public CG_IntrudeGameReq()
	{
		proto = 1025;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

/// <summary>
/// The body is teamPlay followed by the ushort mapId.
/// </summary>
public class CG_MatchGameRoomReq : CSPacket
{
	public bool teamPlay;
	public ushort mapId;

	public CG_MatchGameRoomReq()
	{
		proto = 1027;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(teamPlay);
		_sendPacket.Write(mapId);
		return _sendPacket;
	}
}

/// <summary>
/// Same teamPlay-then-mapId body as CG_MatchGameRoomReq. Only the protocol number differs, so the
/// two requests are told apart by proto alone.
/// </summary>
public class CG_ChangeMatchInfoReq : CSPacket
{
	public bool teamPlay;
	public ushort mapId;

	public CG_ChangeMatchInfoReq()
	{
		proto = 1029;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(teamPlay);
		_sendPacket.Write(mapId);
		return _sendPacket;
	}
}

public class CG_ObserveRoomReq : CSPacket
{
	/// <summary>
	/// The room to observe is picked by a character name string, not by a numeric index.
	/// </summary>
	public string charName;

	public CG_ObserveRoomReq()
	{
		proto = 1031;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(charName);
		return _sendPacket;
	}
}

public class CG_ObserveGameReq : CSPacket
{

	public CG_ObserveGameReq()
	{
		proto = 1033;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_PlayFriendGameReq : CSPacket
{
	public long characterIdx;
	public bool revenge;
	public ushort mapId;

	public CG_PlayFriendGameReq()
	{
		proto = 1035;
		_sendPacket = new NxPacket(proto);
	}

	/// <summary>
	/// Order is character index (long), revenge flag, then map id (ushort), matching the
	/// declaration order.
	/// </summary>
	public override NxPacket ToStream()
	{
		_sendPacket.Write(characterIdx);
		_sendPacket.Write(revenge);
		_sendPacket.Write(mapId);
		return _sendPacket;
	}
}

/// <summary>
/// Body is the destination uid, then the int count and each source uid. nSrcCardUids has no
/// initializer and must be assigned before ToStream.
/// </summary>
public class CG_GenCardLevupReq : CSPacket
{
	public long nDestCardUid;
	public List<long> nSrcCardUids;

	public CG_GenCardLevupReq()
	{
		proto = 1431;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nDestCardUid);
		_sendPacket.Write(nSrcCardUids.Count);
		for(int i = 0; i < nSrcCardUids.Count; i++)
		{
			_sendPacket.Write(nSrcCardUids[i]);
		}
		return _sendPacket;
	}
}

/// <summary>
/// Same destination-plus-counted-source layout as CG_GenCardLevupReq, under a different protocol
/// number. Its list likewise must be assigned first.
/// </summary>
public class CG_LordCardLevupReq : CSPacket
{
	public long nDestCardUid;
	public List<long> nSrcCardUids;

	public CG_LordCardLevupReq()
	{
		proto = 1433;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nDestCardUid);
		_sendPacket.Write(nSrcCardUids.Count);
		for(int i = 0; i < nSrcCardUids.Count; i++)
		{
			_sendPacket.Write(nSrcCardUids[i]);
		}
		return _sendPacket;
	}
}

/// <summary>
/// Two longs, destination uid then source uid.
/// </summary>
public class CG_GenCardCompositeReq : CSPacket
{
	public long nDestCardUid;
	public long nSrcCardUid;

	public CG_GenCardCompositeReq()
	{
		proto = 1435;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nDestCardUid);
		_sendPacket.Write(nSrcCardUid);
		return _sendPacket;
	}
}

/// <summary>
/// Same two-uid body as the composite request. Only proto distinguishes them.
/// </summary>
public class CG_GenCardGradeUpReq : CSPacket
{
	public long nDestCardUid;
	public long nSrcCardUid;

	public CG_GenCardGradeUpReq()
	{
		proto = 1559;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nDestCardUid);
		_sendPacket.Write(nSrcCardUid);
		return _sendPacket;
	}
}

/// <summary>
/// Again destination then source uid. Three request types share this exact layout, so swapping the
/// two fields in any of them changes which card is which.
/// </summary>
public class CG_LordCardGradeupReq : CSPacket
{
	public long nDestCardUid;
	public long nSrcCardUid;

	public CG_LordCardGradeupReq()
	{
		proto = 1437;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nDestCardUid);
		_sendPacket.Write(nSrcCardUid);
		return _sendPacket;
	}
}

public class CG_SocketExtractReq : CSPacket
{
	/// <summary>
	/// Single source card uid is the whole body.
	/// </summary>
	public long nSrcCardUid;

	public CG_SocketExtractReq()
	{
		proto = 1524;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nSrcCardUid);
		return _sendPacket;
	}
}

/// <summary>
/// Destination uid, then a counted list of source uids. The list must be assigned before ToStream
/// because nothing here creates it.
/// </summary>
public class CG_SocketLevupReq : CSPacket
{
	public long nDestCardUid;
	public List<long> nSrcCardUids;

	public CG_SocketLevupReq()
	{
		proto = 1526;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nDestCardUid);
		_sendPacket.Write(nSrcCardUids.Count);
		for(int i = 0; i < nSrcCardUids.Count; i++)
		{
			_sendPacket.Write(nSrcCardUids[i]);
		}
		return _sendPacket;
	}
}

public class CG_SocketRefundReq : CSPacket
{
	/// <summary>
	/// Initialized inline, so an empty request sends a count of 0 and no uids.
	/// </summary>
	public List<long> ItemUids = new List<long>();

	public CG_SocketRefundReq()
	{
		proto = 1528;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(ItemUids.Count);
		for(int i = 0; i < ItemUids.Count; i++)
		{
			_sendPacket.Write(ItemUids[i]);
		}
		return _sendPacket;
	}
}

public class CG_SocketEquipReq : CSPacket
{
	/// <summary>
	/// Card uid first, then the uid of the socket to attach to it.
	/// </summary>
	public long nDestCardUid;
	public long nSrcSocketUid;

	public CG_SocketEquipReq()
	{
		proto = 1530;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nDestCardUid);
		_sendPacket.Write(nSrcSocketUid);
		return _sendPacket;
	}
}

public class CG_SocketUnEquipReq : CSPacket
{
	/// <summary>
	/// Only the card is named. No socket uid is sent, unlike the equip request.
	/// </summary>
	public long nDestCardUid;

	public CG_SocketUnEquipReq()
	{
		proto = 1532;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nDestCardUid);
		return _sendPacket;
	}
}

public class CG_GenCardTrainingReq : CSPacket
{
	public long nUid;
	public ushort nSlot;
	public ushort nType;

	public CG_GenCardTrainingReq()
	{
		proto = 1546;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		// The uid is written as a long, then the slot and the type as two ushorts.
		_sendPacket.Write(nUid);
		_sendPacket.Write(nSlot);
		_sendPacket.Write(nType);
		return _sendPacket;
	}
}

public class CG_GenCardUnTrainingReq : CSPacket
{
	/// <summary>
	/// Only the uid is sent. No slot or type is needed here, unlike the training request.
	/// </summary>
	public long nUid;

	public CG_GenCardUnTrainingReq()
	{
		proto = 1548;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nUid);
		return _sendPacket;
	}
}

public class CG_BattleFriendCardReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_BattleFriendCardReq()
	{
		proto = 1535;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_SetAutoPlayReq : CSPacket
{

	/// <summary>
	/// Carries no setting value: the body is empty, so the request cannot say on or off by itself.
	/// </summary>
	public CG_SetAutoPlayReq()
	{
		proto = 1537;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_CheckNicknameReq : CSPacket
{

	/// <summary>
	/// Sends no nickname, only its protocol number, unlike CG_ChangeNicknameReq, which writes
	/// szNickname.
	/// </summary>
	public CG_CheckNicknameReq()
	{
		proto = 1425;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_ChangeNicknameReq : CSPacket
{
	public string szNickname;

	public CG_ChangeNicknameReq()
	{
		proto = 1427;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		// The new nickname is the whole body.
		_sendPacket.Write(szNickname);
		return _sendPacket;
	}
}

public class CG_CreateCharacterReq : CSPacket
{
	public string szNickname;
	public string country;
	public int lordCardId;
	public byte osType;
	public long prevCharIdx;

	public CG_CreateCharacterReq()
	{
		proto = 1429;
		_sendPacket = new NxPacket(proto);
	}

	/// <summary>
	/// The write order differs from the declaration order: prevCharIdx goes out before osType, so
	/// the receiver reads name, country, lordCardId, prevCharIdx, then osType.
	/// </summary>
	public override NxPacket ToStream()
	{
		_sendPacket.Write(szNickname);
		_sendPacket.Write(country);
		_sendPacket.Write(lordCardId);
		_sendPacket.Write(prevCharIdx);
		// The byte is widened to short so that the short overload of Write is used. A byte holds 0
		// to 255, so every value fits; an osType of 2 is sent as the short 2.
		_sendPacket.Write((short)osType);
		return _sendPacket;
	}
}

public class CG_ChatChannelMoveReq : CSPacket
{
	/// <summary>
	/// Target channel number, written as an int.
	/// </summary>
	public int nChannel;

	public CG_ChatChannelMoveReq()
	{
		proto = 1439;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nChannel);
		return _sendPacket;
	}
}

public class CG_SendChatChannelNoti : CSPacket
{
	/// <summary>
	/// The message text is the whole body.
	/// </summary>
	public string msg;

	public CG_SendChatChannelNoti()
	{
		proto = 1442;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(msg);
		return _sendPacket;
	}
}

public class CG_SendChatObserverNoti : CSPacket
{
	/// <summary>
	/// Same single-string body as CG_SendChatChannelNoti. Only proto separates the two chat
	/// targets.
	/// </summary>
	public string msg;

	public CG_SendChatObserverNoti()
	{
		proto = 1314;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(msg);
		return _sendPacket;
	}
}

public class CG_SelectAltarReq : CSPacket
{
	/// <summary>
	/// The selection is one ushort.
	/// </summary>
	public ushort selectType;

	public CG_SelectAltarReq()
	{
		proto = 1318;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(selectType);
		return _sendPacket;
	}
}

public class CG_GetGameFriendsReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_GetGameFriendsReq()
	{
		proto = 1444;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_GetGameFriendsAddedReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_GetGameFriendsAddedReq()
	{
		proto = 1448;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_GetGameFriendsRequestsReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_GetGameFriendsRequestsReq()
	{
		proto = 1450;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_AddGameFriendsReq : CSPacket
{
	/// <summary>
	/// The target is named by nickname string. The accept, delete and gift requests below name it
	/// by a long character index instead.
	/// </summary>
	public string szTargetNick;

	public CG_AddGameFriendsReq()
	{
		proto = 1454;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(szTargetNick);
		return _sendPacket;
	}
}

public class CG_AcceptGameFriendsReq : CSPacket
{
	public long nTargetCharacterIdx;
	public bool bAccept;

	public CG_AcceptGameFriendsReq()
	{
		proto = 1456;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		// Index first, then the accept flag. A false flag still sends the same two fields.
		_sendPacket.Write(nTargetCharacterIdx);
		_sendPacket.Write(bAccept);
		return _sendPacket;
	}
}

public class CG_DeleteGameFriendsReq : CSPacket
{
	public long nTargetCharacterIdx;

	public CG_DeleteGameFriendsReq()
	{
		proto = 1458;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		// Only the target index is sent.
		_sendPacket.Write(nTargetCharacterIdx);
		return _sendPacket;
	}
}

public class CG_SendGameFriendsGiftReq : CSPacket
{
	public long nTargetCharacterIdx;

	public CG_SendGameFriendsGiftReq()
	{
		proto = 1460;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		// A single target index. The all-friends variant below sends no target at all.
		_sendPacket.Write(nTargetCharacterIdx);
		return _sendPacket;
	}
}

public class CG_SendGameFriendsGiftAllReq : CSPacket
{

	/// <summary>
	/// No target is written, so the body is empty.
	/// </summary>
	public CG_SendGameFriendsGiftAllReq()
	{
		proto = 1581;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_GetRecommendFriendsReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_GetRecommendFriendsReq()
	{
		proto = 1462;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_FindGameFriendsReq : CSPacket
{
	/// <summary>
	/// The search text is the only field.
	/// </summary>
	public string szNick;

	public CG_FindGameFriendsReq()
	{
		proto = 1466;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(szNick);
		return _sendPacket;
	}
}

public class CG_GetFriendsCardReq : CSPacket
{
	public long nTargetCharacterIdx;

	public CG_GetFriendsCardReq()
	{
		proto = 1464;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		// Target character index as a long.
		_sendPacket.Write(nTargetCharacterIdx);
		return _sendPacket;
	}
}

public class CG_GetRankingReq : CSPacket
{
	public ushort nLeague;
	public long nBeginRank;
	public long nEndRank;

	public CG_GetRankingReq()
	{
		proto = 1468;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		// League as a ushort, then the begin and end ranks as longs. The values go out as set, and
		// this class does not check that begin is at most end.
		_sendPacket.Write(nLeague);
		_sendPacket.Write(nBeginRank);
		_sendPacket.Write(nEndRank);
		return _sendPacket;
	}
}

public class CG_RankRewardReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_RankRewardReq()
	{
		proto = 1472;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_OpenCardPackReq : CSPacket
{
	/// <summary>
	/// The item uid of the pack to open.
	/// </summary>
	public long nItemUid;

	public CG_OpenCardPackReq()
	{
		proto = 1474;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nItemUid);
		return _sendPacket;
	}
}

public class CG_OpenSelectCardPackReq : CSPacket
{
	public long nItemUid;
	public int nReplaceId;

	public CG_OpenSelectCardPackReq()
	{
		proto = 1541;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		// Item uid first, then the int id that picks the replacement.
		_sendPacket.Write(nItemUid);
		_sendPacket.Write(nReplaceId);
		return _sendPacket;
	}
}

public class CG_GetSavingFPGiftReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_GetSavingFPGiftReq()
	{
		proto = 1476;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_InviteReq : CSPacket
{
	public string szCharacterName;
	public bool bKakaoFriend;
	public bool bKakaoNotify;

	public CG_InviteReq()
	{
		proto = 1486;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		// The name string, then two bools in the declared order.
		_sendPacket.Write(szCharacterName);
		_sendPacket.Write(bKakaoFriend);
		_sendPacket.Write(bKakaoNotify);
		return _sendPacket;
	}
}

public class CG_AddKakaoGameFriendsReq : CSPacket
{
	/// <summary>
	/// Initialized inline, so an empty list sends a count of 0. Otherwise it sends the count, then
	/// each id string.
	/// </summary>
	public List<string> siteUserIds = new List<string>();

	public CG_AddKakaoGameFriendsReq()
	{
		proto = 1452;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(siteUserIds.Count);
		for(int i = 0; i < siteUserIds.Count; i++)
		{
			_sendPacket.Write(siteUserIds[i]);
		}
		return _sendPacket;
	}
}

public class CG_GetKakaoGameFriendsReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_GetKakaoGameFriendsReq()
	{
		proto = 1446;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_GetKakaoGameFriendsLeaderboardReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_GetKakaoGameFriendsLeaderboardReq()
	{
		proto = 1470;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_KakaoInviteReq : CSPacket
{
	/// <summary>
	/// A single site user id string.
	/// </summary>
	public string szSiteUserId;

	public CG_KakaoInviteReq()
	{
		proto = 1478;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(szSiteUserId);
		return _sendPacket;
	}
}

public class CG_GetKakaoInviteListReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_GetKakaoInviteListReq()
	{
		proto = 1480;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_PurchaseSpellItemReq : CSPacket
{

	/// <summary>
	/// Empty request: nothing here says which item is bought.
	/// </summary>
	public CG_PurchaseSpellItemReq()
	{
		proto = 1484;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_UseFriendCardReq : CSPacket
{
	/// <summary>
	/// Friend index as a long.
	/// </summary>
	public long friendIdx;

	public CG_UseFriendCardReq()
	{
		proto = 1482;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(friendIdx);
		return _sendPacket;
	}
}

public class CG_InviteReplyNoti : CSPacket
{
	/// <summary>
	/// One bool carries the reply.
	/// </summary>
	public bool bAccept;

	public CG_InviteReplyNoti()
	{
		proto = 1489;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(bAccept);
		return _sendPacket;
	}
}

public class CG_InvitedRoomReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_InvitedRoomReq()
	{
		proto = 1490;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_PurchaseBoxGachaponReq : CSPacket
{
	/// <summary>
	/// Shop item index, written as an int.
	/// </summary>
	public int nShopItemIndex;

	public CG_PurchaseBoxGachaponReq()
	{
		proto = 1493;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nShopItemIndex);
		return _sendPacket;
	}
}

public class CG_CardRefundReq : CSPacket
{
	/// <summary>
	/// Same counted-uid layout as CG_SocketRefundReq, under a different protocol number. It starts
	/// empty, so an untouched request sends a count of 0.
	/// </summary>
	public List<long> ItemUids = new List<long>();

	public CG_CardRefundReq()
	{
		proto = 1495;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(ItemUids.Count);
		for(int i = 0; i < ItemUids.Count; i++)
		{
			_sendPacket.Write(ItemUids[i]);
		}
		return _sendPacket;
	}
}

public class CG_AccountDropReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_AccountDropReq()
	{
		proto = 1497;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_TransferAccountReq : CSPacket
{
	/// <summary>
	/// The whole body is this one string.
	/// </summary>
	public string password;

	public CG_TransferAccountReq()
	{
		proto = 1576;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(password);
		return _sendPacket;
	}
}

public class CG_SetUrlSchemeParamReq : CSPacket
{
	public string pid;
	public string coupon;
	public string token;

	public CG_SetUrlSchemeParamReq()
	{
		proto = 1578;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		// Three strings in the order pid, coupon, token. The receiver depends on this order to
		// tell them apart.
		_sendPacket.Write(pid);
		_sendPacket.Write(coupon);
		_sendPacket.Write(token);
		return _sendPacket;
	}
}

public class CG_SkipTutorialReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_SkipTutorialReq()
	{
		proto = 1579;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_IAPProductsReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_IAPProductsReq()
	{
		proto = 1501;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_IAPNewProductsReq : CSPacket
{

	/// <summary>
	/// Empty request. It differs from CG_IAPProductsReq only by protocol number.
	/// </summary>
	public CG_IAPNewProductsReq()
	{
		proto = 1573;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_BuyMonthlySalesReq : CSPacket
{
	/// <summary>
	/// The int event id is the whole body.
	/// </summary>
	public int monthlyEvent;

	public CG_BuyMonthlySalesReq()
	{
		proto = 1575;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(monthlyEvent);
		return _sendPacket;
	}
}

public class CG_IAPPurchaseKeyReq : CSPacket
{
	/// <summary>
	/// Shop index, written as an int.
	/// </summary>
	public int nShopIdx;

	public CG_IAPPurchaseKeyReq()
	{
		proto = 1503;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nShopIdx);
		return _sendPacket;
	}
}

public class CG_IAPReceiptSubmitReq : CSPacket
{
	public string szPayload;
	public string szPurchaseData;
	public string szSignature;
	public string szProductID;
	public string szOrderID;

	public CG_IAPReceiptSubmitReq()
	{
		proto = 1505;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		// Five strings in a fixed order: payload, purchase data, signature, product id, order id.
		// Reordering them would shift every value into the wrong field on the receiving side.
		_sendPacket.Write(szPayload);
		_sendPacket.Write(szPurchaseData);
		_sendPacket.Write(szSignature);
		_sendPacket.Write(szProductID);
		_sendPacket.Write(szOrderID);
		return _sendPacket;
	}
}

public class CG_IAPGemcoinReceiptSubmitReq : CSPacket
{
	public string szPayload;
	public string szEmail;
	public string szProductID;

	public CG_IAPGemcoinReceiptSubmitReq()
	{
		proto = 1540;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		// Payload, email and product id, in that order.
		_sendPacket.Write(szPayload);
		_sendPacket.Write(szEmail);
		_sendPacket.Write(szProductID);
		return _sendPacket;
	}
}

public class CG_UpdateKakoaNotifyReq : CSPacket
{
	/// <summary>
	/// One bool with the caller's choice.
	/// </summary>
	public bool allow;

	public CG_UpdateKakoaNotifyReq()
	{
		proto = 1507;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(allow);
		return _sendPacket;
	}
}

public class CG_GetFiveRocksRewardReq : CSPacket
{
	public string id;
	public string name;
	public int quantity;
	public string token;

	public CG_GetFiveRocksRewardReq()
	{
		proto = 1513;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(id);
		_sendPacket.Write(name);
		// The int quantity sits between the string fields, so the layout is string, string, int,
		// string.
		_sendPacket.Write(quantity);
		_sendPacket.Write(token);
		return _sendPacket;
	}
}

public class CG_CrossPromotionCouponListReq : CSPacket
{
	/// <summary>
	/// The game code string is the whole body.
	/// </summary>
	public string game_code;

	public CG_CrossPromotionCouponListReq()
	{
		proto = 1516;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(game_code);
		return _sendPacket;
	}
}

public class CG_RegCrossPromotionStateReq : CSPacket
{
	/// <summary>
	/// Same single game_code body as the coupon-list request. Only proto differs.
	/// </summary>
	public string game_code;

	public CG_RegCrossPromotionStateReq()
	{
		proto = 1518;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(game_code);
		return _sendPacket;
	}
}

public class CG_RegCrossPromotionStateCharNameReq : CSPacket
{
	public string game_code;
	public string char_name;

	public CG_RegCrossPromotionStateCharNameReq()
	{
		proto = 1523;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		// The game code first, then the character name.
		_sendPacket.Write(game_code);
		_sendPacket.Write(char_name);
		return _sendPacket;
	}
}

public class CG_CrossPromotionStateReq : CSPacket
{

	/// <summary>
	/// Empty request.
	/// </summary>
	public CG_CrossPromotionStateReq()
	{
		proto = 1520;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}
