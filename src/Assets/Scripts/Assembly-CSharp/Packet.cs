/*
 * Each class turns one incoming message into public fields. Its constructor sets proto, and
 * FromStream pulls values from an NxPacket one Read at a time, so the order of Read calls must
 * match the order in which the sender wrote the fields. Many responses read an int return code
 * first and read the payload after it only when that code equals 1. Lists arrive as a count
 * followed by that many fixed-layout records, and timestamps arrive as doubles that
 * DateTime.FromOADate converts. Besides lookups through ItemInfo, SocketCard and CardTable, the
 * mail reader also notifies MainController once its list is complete.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Mailbox listing: a count, then one record of twelve fields per mail.
/// </summary>
public class GC_GetMailsRes : SCPacket {
	public List<MailData> mails = new List<MailData>();

	public GC_GetMailsRes() {
		this.proto = 1413;
	}

	/// <summary>
	/// The mails list is emptied first, so a reused instance holds only this packet's mails; a
	/// count of zero or less leaves it empty.
	/// </summary>
	public override void FromStream(NxPacket pkt) {
		mails.Clear();

		int nResultCount = 0;
		pkt.Read(ref nResultCount);
		for (int i = 0; i < nResultCount; ++i) {
			MailData mail = new MailData();
			pkt.Read(ref mail.nUid);
			pkt.Read(ref mail.nSendOid);
			pkt.Read(ref mail.nRecvOid);
			pkt.Read(ref mail.szSendName);
			pkt.Read(ref mail.nState);
			pkt.Read(ref mail.nItemType);
			pkt.Read(ref mail.nItemId);
			pkt.Read(ref mail.nAmount);
			pkt.Read(ref mail.szMsg);
			// The three timestamps are kept in their raw double form alongside the converted
			// DateTime values below.
			pkt.Read(ref mail.SendDateVal);
			pkt.Read(ref mail.ExpiredDateVal);
			pkt.Read(ref mail.PickupDateVal);

			// FromOADate treats the double as OLE Automation days, with the fraction as time of
			// day, so 1.5 is noon one day after the epoch and 0 is the epoch itself; values
			// outside its supported range throw ArgumentException and abort the rest of the read.
			mail.SendDate = DateTime.FromOADate(mail.SendDateVal);
			mail.ExpiredDate = DateTime.FromOADate(mail.ExpiredDateVal);
			mail.PickupDate = DateTime.FromOADate(mail.PickupDateVal);

			mails.Add(mail);
		}

		// The callback runs only after every mail has been added, so AfterGetMail sees the
		// complete list; without a MainController the data is still parsed but nobody is notified.
		if (MainController.Instance != null) {
			MainController.Instance.AfterGetMail();
		}
	}
}

/// <summary>
/// Level-up result carrying a level and experience change plus the updated card.
/// </summary>
public class GC_GenCardLevupRes : SCPacket {
	public int nGReturnCode;
	public int nChangeLev;
	public int nChangeExp;
	public InventoryItem item = new InventoryItem();

	public GC_GenCardLevupRes() {
		this.proto = 1432;
	}

	public override void FromStream(NxPacket pkt) {
		// The return code and both change values are always present; only the item block depends
		// on the code.
		pkt.Read(ref nGReturnCode);
		pkt.Read(ref nChangeLev);
		pkt.Read(ref nChangeExp);

		// On any other code the ten item fields are not read and item keeps whatever values it
		// held before, so callers should check nGReturnCode before using it.
		if (nGReturnCode == 1) // RETURN_SUCCESS
		{
			// The item block is ten fields in this order, the same layout the other card and
			// socket responses in this file use.
			pkt.Read(ref item.nUid);
			pkt.Read(ref item.nSlotId);
			pkt.Read(ref item.nItemId);
			pkt.Read(ref item.nItemLev);
			pkt.Read(ref item.nItemExp);
			pkt.Read(ref item.nQuantity);
			pkt.Read(ref item.ExpiredTimeVal);
			pkt.Read(ref item.nSocketCard);
			pkt.Read(ref item.nSocketLv);
			pkt.Read(ref item.nSocketUid);
			// The expiry is converted only inside the success branch, so ExpiredTime is only
			// refreshed when the item block was read.
			item.ExpiredTime = DateTime.FromOADate(item.ExpiredTimeVal);
		}
	}
}

/// <summary>
/// Same wire layout as GC_GenCardLevupRes: return code, two change values, then the item block on
/// success.
/// </summary>
public class GC_LordCardLevupRes : SCPacket {
	public int nGReturnCode;
	public int nChangeLev;
	public int nChangeExp;
	public InventoryItem item = new InventoryItem();

	public GC_LordCardLevupRes() {
		this.proto = 1434;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
		pkt.Read(ref nChangeLev);
		pkt.Read(ref nChangeExp);

		if (nGReturnCode == 1) // RETURN_SUCCESS
		{
			pkt.Read(ref item.nUid);
			pkt.Read(ref item.nSlotId);
			pkt.Read(ref item.nItemId);
			pkt.Read(ref item.nItemLev);
			pkt.Read(ref item.nItemExp);
			pkt.Read(ref item.nQuantity);
			pkt.Read(ref item.ExpiredTimeVal);
			pkt.Read(ref item.nSocketCard);
			pkt.Read(ref item.nSocketLv);
			pkt.Read(ref item.nSocketUid);
			item.ExpiredTime = DateTime.FromOADate(item.ExpiredTimeVal);
		}
	}
}

/// <summary>
/// Return code followed by the ten-field item block on success, with no level or experience deltas.
/// </summary>
public class GC_GenCardCompositeRes : SCPacket {
	public int nGReturnCode;
	public InventoryItem item = new InventoryItem();

	public GC_GenCardCompositeRes() {
		this.proto = 1436;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);

		if (nGReturnCode == 1) // RETURN_SUCCESS
		{
			pkt.Read(ref item.nUid);
			pkt.Read(ref item.nSlotId);
			pkt.Read(ref item.nItemId);
			pkt.Read(ref item.nItemLev);
			pkt.Read(ref item.nItemExp);
			pkt.Read(ref item.nQuantity);
			pkt.Read(ref item.ExpiredTimeVal);
			pkt.Read(ref item.nSocketCard);
			pkt.Read(ref item.nSocketLv);
			pkt.Read(ref item.nSocketUid);
			item.ExpiredTime = DateTime.FromOADate(item.ExpiredTimeVal);
		}
	}
}

/// <summary>
/// Identical layout to GC_GenCardCompositeRes; only the proto value differs.
/// </summary>
public class GC_GenCardGradeUpRes : SCPacket {
	public int nGReturnCode;
	public InventoryItem item = new InventoryItem();

	public GC_GenCardGradeUpRes() {
		this.proto = 1560;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);

		if (nGReturnCode == 1) // RETURN_SUCCESS
		{
			pkt.Read(ref item.nUid);
			pkt.Read(ref item.nSlotId);
			pkt.Read(ref item.nItemId);
			pkt.Read(ref item.nItemLev);
			pkt.Read(ref item.nItemExp);
			pkt.Read(ref item.nQuantity);
			pkt.Read(ref item.ExpiredTimeVal);
			pkt.Read(ref item.nSocketCard);
			pkt.Read(ref item.nSocketLv);
			pkt.Read(ref item.nSocketUid);
			item.ExpiredTime = DateTime.FromOADate(item.ExpiredTimeVal);
		}
	}
}

/// <summary>
/// Same return-code-then-item layout as the other grade-up response.
/// </summary>
public class GC_LordCardGradeupRes : SCPacket {
	public int nGReturnCode;
	public InventoryItem item = new InventoryItem();

	public GC_LordCardGradeupRes() {
		this.proto = 1438;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);

		if (nGReturnCode == 1) // RETURN_SUCCESS
		{
			pkt.Read(ref item.nUid);
			pkt.Read(ref item.nSlotId);
			pkt.Read(ref item.nItemId);
			pkt.Read(ref item.nItemLev);
			pkt.Read(ref item.nItemExp);
			pkt.Read(ref item.nQuantity);
			pkt.Read(ref item.ExpiredTimeVal);
			pkt.Read(ref item.nSocketCard);
			pkt.Read(ref item.nSocketLv);
			pkt.Read(ref item.nSocketUid);
			item.ExpiredTime = DateTime.FromOADate(item.ExpiredTimeVal);
		}
	}
}

/// <summary>
/// Same layout: return code, then the item block only when the code is 1.
/// </summary>
public class GC_SocketExtractRes : SCPacket {
	public int nGReturnCode;
	public InventoryItem item = new InventoryItem();

	public GC_SocketExtractRes() {
		this.proto = 1525;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);

		if (nGReturnCode == 1) // RETURN_SUCCESS
		{
			pkt.Read(ref item.nUid);
			pkt.Read(ref item.nSlotId);
			pkt.Read(ref item.nItemId);
			pkt.Read(ref item.nItemLev);
			pkt.Read(ref item.nItemExp);
			pkt.Read(ref item.nQuantity);
			pkt.Read(ref item.ExpiredTimeVal);
			pkt.Read(ref item.nSocketCard);
			pkt.Read(ref item.nSocketLv);
			pkt.Read(ref item.nSocketUid);
			item.ExpiredTime = DateTime.FromOADate(item.ExpiredTimeVal);
		}
	}
}

/// <summary>
/// Carries the level and experience changes ahead of the conditional item block, like the card
/// level-up responses.
/// </summary>
public class GC_SocketLevupRes : SCPacket {
	public int nGReturnCode;
	public int nChangeLev;
	public int nChangeExp;
	public InventoryItem item = new InventoryItem();

	public GC_SocketLevupRes() {
		this.proto = 1527;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
		pkt.Read(ref nChangeLev);
		pkt.Read(ref nChangeExp);

		if (nGReturnCode == 1) // RETURN_SUCCESS
		{
			pkt.Read(ref item.nUid);
			pkt.Read(ref item.nSlotId);
			pkt.Read(ref item.nItemId);
			pkt.Read(ref item.nItemLev);
			pkt.Read(ref item.nItemExp);
			pkt.Read(ref item.nQuantity);
			pkt.Read(ref item.ExpiredTimeVal);
			pkt.Read(ref item.nSocketCard);
			pkt.Read(ref item.nSocketLv);
			pkt.Read(ref item.nSocketUid);
			item.ExpiredTime = DateTime.FromOADate(item.ExpiredTimeVal);
		}
	}
}

/// <summary>
/// Refund result: a return code followed by a list of 64-bit ids.
/// </summary>
public class GC_SocketRefundRes : SCPacket {
	public int nGReturnCode;
	public List<long> ItemUids = new List<long>();

	public GC_SocketRefundRes() {
		this.proto = 1529;
	}

	public override void FromStream(NxPacket pkt) {
		// Cleared before reading so a reused instance does not carry ids from an earlier packet.
		ItemUids.Clear();

		pkt.Read(ref nGReturnCode);

		int nRefundItemCnt = 0;
		// The count is read whatever the return code is, so the sender must always write it, even
		// if it is zero.
		pkt.Read(ref nRefundItemCnt);
		for (int i = 0; i < nRefundItemCnt; ++i) {
			long itemId = 0;
			pkt.Read(ref itemId);
			ItemUids.Add(itemId);
		}
	}
}

/// <summary>
/// Only a return code is carried.
/// </summary>
public class GC_SocketEquipRes : SCPacket {
	public int nGReturnCode;

	public GC_SocketEquipRes() {
		this.proto = 1531;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
	}
}

/// <summary>
/// Only a return code is carried.
/// </summary>
public class GC_SocketUnEquipRes : SCPacket {
	public int nGReturnCode;

	public GC_SocketUnEquipRes() {
		this.proto = 1533;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
	}
}

/// <summary>
/// Reads a return code, a 64-bit uid and a 16-bit type, all unconditionally.
/// </summary>
public class GC_GenCardTrainingRes : SCPacket {
	public int nGReturnCode;
	public long nDestUid;
	public ushort nType;

	public GC_GenCardTrainingRes() {
		this.proto = 1547;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
		pkt.Read(ref nDestUid);
		pkt.Read(ref nType);
	}
}

/// <summary>
/// All five fields are read regardless of the return code, with the reward type as a 16-bit value
/// and the reward value as an int.
/// </summary>
public class GC_GenCardUnTrainingRes : SCPacket {
	public int nGReturnCode;
	public int nChangeLev;
	public int nChangeExp;
	public UInt16 nRewardType;
	public int nRewardValue;

	public GC_GenCardUnTrainingRes() {
		this.proto = 1549;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
		pkt.Read(ref nChangeLev);
		pkt.Read(ref nChangeExp);
		pkt.Read(ref nRewardType);
		pkt.Read(ref nRewardValue);
	}
}

public class GC_GetAllMissionRes : SCPacket {
	public GC_GetAllMissionRes() {
		this.proto = 1551;
	}

	public override void FromStream(NxPacket pkt) {
	}
}

/// <summary>
/// A single boolean is the whole payload.
/// </summary>
public class GC_GetMissionRewardRes : SCPacket {
	public bool bSuccess;

	public GC_GetMissionRewardRes() {
		this.proto = 1553;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref bSuccess);
	}
}

/// <summary>
/// Four fields in fixed order, with the socket level read as a 16-bit value.
/// </summary>
public class GC_SocketActivatedNoti : SCPacket {
	public int cardOid;
	public int charId;
	public int socketId;
	public UInt16 socketLv;

	public GC_SocketActivatedNoti() {
		this.proto = 1534;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref cardOid);
		pkt.Read(ref charId);
		pkt.Read(ref socketId);
		pkt.Read(ref socketLv);
	}
}

/// <summary>
/// Header fields, then a 16-bit count of per-round results, so at most 65535 results can be sent.
/// </summary>
public class GC_BattleFriendCardNoti : SCPacket {
	public long friendIdx;
	public UInt16 friendLeague;
	public string friendNickName;
	public bool bTotalWin;
	public UInt16 myWin;
	public UInt16 enemyWin;
	public List<FriendCardBattleResult> results = new List<FriendCardBattleResult>();

	public GC_BattleFriendCardNoti() {
		this.proto = 1536;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref friendIdx);
		pkt.Read(ref friendLeague);
		pkt.Read(ref friendNickName);
		pkt.Read(ref bTotalWin);
		pkt.Read(ref myWin);
		pkt.Read(ref enemyWin);

		UInt16 nResultCount = 0;
		pkt.Read(ref nResultCount);
		// Each result is nine fields read in this order into a new FriendCardBattleResult.
		for (int i = 0; i < nResultCount; ++i) {
			FriendCardBattleResult res = new FriendCardBattleResult();
			pkt.Read(ref res.nSeq);
			pkt.Read(ref res.nMyCard);
			pkt.Read(ref res.nEnemyCard);
			pkt.Read(ref res.nMyStat);
			pkt.Read(ref res.nEnemyStat);
			pkt.Read(ref res.bMyOptActivated);
			pkt.Read(ref res.bEnemyOptActivated);
			pkt.Read(ref res.bAttack);
			pkt.Read(ref res.bWin);
			results.Add(res);
		}
	}
}

/// <summary>
/// A character id followed by a boolean flag.
/// </summary>
public class GC_SetAutoPlayNoti : SCPacket {
	public int charId;
	public bool bAuto;

	public GC_SetAutoPlayNoti() {
		this.proto = 1538;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref charId);
		pkt.Read(ref bAuto);
	}
}

/// <summary>
/// A count followed by that many 64-bit inventory uids.
/// </summary>
public class GC_AddNewGenCardPackageNoti : SCPacket {
	public List<long> invenUids = new List<long>();

	public GC_AddNewGenCardPackageNoti() {
		this.proto = 1539;
	}

	public override void FromStream(NxPacket pkt) {
		int nCount = 0;
		pkt.Read(ref nCount);
		for (int i = 0; i < nCount; ++i) {
			long invenUid = 0;
			pkt.Read(ref invenUid);
			invenUids.Add(invenUid);
		}
	}
}

/// <summary>
/// FromStream reads nothing, so no payload fields are consumed for this proto.
/// </summary>
public class GC_CheckNicknameRes : SCPacket {
	public GC_CheckNicknameRes() {
		this.proto = 1426;
	}

	public override void FromStream(NxPacket pkt) {
	}
}

/// <summary>
/// Only a return code is carried.
/// </summary>
public class GC_ChangeNicknameRes : SCPacket {
	public int nGReturnCode;

	public GC_ChangeNicknameRes() {
		this.proto = 1428;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
	}
}

/// <summary>
/// Only a return code is carried.
/// </summary>
public class GC_CreateCharacterRes : SCPacket {
	public int nGReturnCode;

	public GC_CreateCharacterRes() {
		this.proto = 1430;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
	}
}

/// <summary>
/// A 64-bit index followed by a name string.
/// </summary>
public class GC_CreateCharacterInfoRes : SCPacket {
	public long characterIdx;
	public string characterName;

	public GC_CreateCharacterInfoRes() {
		this.proto = 1583;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref characterIdx);
		pkt.Read(ref characterName);
	}
}

public class GC_ChatChannelMoveRes : SCPacket {
	public int nGReturnCode;

	public GC_ChatChannelMoveRes() {
		this.proto = 1440;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
	}
}

/// <summary>
/// A single int index is the payload.
/// </summary>
public class GC_ChatChannelEnterNoti : SCPacket {
	public int nChatChannelIdx;

	public GC_ChatChannelEnterNoti() {
		this.proto = 1441;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nChatChannelIdx);
	}
}

/// <summary>
/// Four leading fields, then a 16-bit chat type.
/// </summary>
public class GC_SendChatChannelNoti : SCPacket {
	public long charIdx;
	public string nickname;
	public string country;
	public string msg;
	public enChannelChatType type;

	public GC_SendChatChannelNoti() {
		this.proto = 1443;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref charIdx);
		pkt.Read(ref nickname);
		pkt.Read(ref country);
		pkt.Read(ref msg);
		// The type travels as UInt16 and is cast to the enum; the cast does not validate, so an
		// unknown number becomes an unnamed enum value instead of an error.
		UInt16 _type = 0;
		pkt.Read(ref _type);
		type = (enChannelChatType)_type;
	}
}


/// <summary>
/// Same as the channel chat notification but without the country string.
/// </summary>
public class GC_SendChatObserverNoti : SCPacket {
	public long charIdx;
	public string nickname;
	public string msg;
	public enChannelChatType type;

	public GC_SendChatObserverNoti() {
		this.proto = 1315;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref charIdx);
		pkt.Read(ref nickname);
		pkt.Read(ref msg);
		UInt16 _type = 0;
		pkt.Read(ref _type);
		type = (enChannelChatType)_type;
	}
}

/// <summary>
/// Friend list: a count, then one record per friend, each holding four timestamps and a rented-card
/// summary.
/// </summary>
public class GC_GetGameFriendsRes : SCPacket {
	public List<FriendInfo> friends = new List<FriendInfo>();

	public GC_GetGameFriendsRes() {
		this.proto = 1445;
	}

	public override void FromStream(NxPacket pkt) {
		// Cleared so a reused instance holds only the friends from this packet.
		friends.Clear();

		int nCount = 0;
		pkt.Read(ref nCount);
		for (int i = 0; i < nCount; ++i) {
			FriendInfo item = new FriendInfo();
			pkt.Read(ref item.nCharacterIdx);
			pkt.Read(ref item.szCharacterName);
			pkt.Read(ref item.szCountry);
			// One scratch double is reused for all four timestamps; each is converted before the
			// next Read overwrites it.
			double dateVal = 0;
			pkt.Read(ref dateVal);
			item.LastLogin = DateTime.FromOADate(dateVal);
			pkt.Read(ref dateVal);
			item.LastLogout = DateTime.FromOADate(dateVal);
			pkt.Read(ref item.nLeague);
			pkt.Read(ref item.nLordCard);
			pkt.Read(ref item.rentCard.nItemId);
			pkt.Read(ref item.rentCard.nItemLev);
			pkt.Read(ref item.rentCard.nSocketCard);
			pkt.Read(ref item.rentCard.nSocketLv);
			pkt.Read(ref item.bNotifyKakao);
			pkt.Read(ref dateVal);
			item.SendGiftDate = DateTime.FromOADate(dateVal);
			pkt.Read(ref dateVal);
			item.UseCardDate = DateTime.FromOADate(dateVal);

			// Of the friend-list readers in this file, this one alone builds a SocketCard, and
			// only when ItemInfo.IsSocketItem accepts the socket card id.
			if (ItemInfo.IsSocketItem(item.rentCard.nSocketCard)) {
				item.rentCard.socketCard = new SocketCard(item.rentCard.nSocketCard, item.rentCard.nSocketLv);
			}
			friends.Add(item);
		}
	}
}

/// <summary>
/// Same per-friend record layout as GC_GetGameFriendsRes, but no SocketCard object is built.
/// </summary>
public class GC_GetGameFriendsAddedRes : SCPacket {
	public List<FriendInfo> FriendsList = new List<FriendInfo>();

	public GC_GetGameFriendsAddedRes() {
		this.proto = 1449;
	}

	public override void FromStream(NxPacket pkt) {
		FriendsList.Clear();

		int nCount = 0;
		pkt.Read(ref nCount);
		for (int i = 0; i < nCount; ++i) {
			FriendInfo item = new FriendInfo();
			pkt.Read(ref item.nCharacterIdx);
			pkt.Read(ref item.szCharacterName);
			pkt.Read(ref item.szCountry);
			double dateVal = 0;
			pkt.Read(ref dateVal);
			item.LastLogin = DateTime.FromOADate(dateVal);
			pkt.Read(ref dateVal);
			item.LastLogout = DateTime.FromOADate(dateVal);
			pkt.Read(ref item.nLeague);
			pkt.Read(ref item.nLordCard);
			pkt.Read(ref item.rentCard.nItemId);
			pkt.Read(ref item.rentCard.nItemLev);
			pkt.Read(ref item.rentCard.nSocketCard);
			pkt.Read(ref item.rentCard.nSocketLv);
			pkt.Read(ref item.bNotifyKakao);
			pkt.Read(ref dateVal);
			item.SendGiftDate = DateTime.FromOADate(dateVal);
			pkt.Read(ref dateVal);
			item.UseCardDate = DateTime.FromOADate(dateVal);
			FriendsList.Add(item);
		}
	}
}

/// <summary>
/// Same per-friend layout and handling as GC_GetGameFriendsAddedRes.
/// </summary>
public class GC_GetGameFriendsRequestsRes : SCPacket {
	public List<FriendInfo> FriendsList = new List<FriendInfo>();

	public GC_GetGameFriendsRequestsRes() {
		this.proto = 1451;
	}

	public override void FromStream(NxPacket pkt) {
		FriendsList.Clear();

		int nCount = 0;
		pkt.Read(ref nCount);
		for (int i = 0; i < nCount; ++i) {
			FriendInfo item = new FriendInfo();
			pkt.Read(ref item.nCharacterIdx);
			pkt.Read(ref item.szCharacterName);
			pkt.Read(ref item.szCountry);
			double dateVal = 0;
			pkt.Read(ref dateVal);
			item.LastLogin = DateTime.FromOADate(dateVal);
			pkt.Read(ref dateVal);
			item.LastLogout = DateTime.FromOADate(dateVal);
			pkt.Read(ref item.nLeague);
			pkt.Read(ref item.nLordCard);
			pkt.Read(ref item.rentCard.nItemId);
			pkt.Read(ref item.rentCard.nItemLev);
			pkt.Read(ref item.rentCard.nSocketCard);
			pkt.Read(ref item.rentCard.nSocketLv);
			pkt.Read(ref item.bNotifyKakao);
			pkt.Read(ref dateVal);
			item.SendGiftDate = DateTime.FromOADate(dateVal);
			pkt.Read(ref dateVal);
			item.UseCardDate = DateTime.FromOADate(dateVal);
			FriendsList.Add(item);
		}
	}
}

public class GC_AddGameFriendsRes : SCPacket {
	public int nGReturnCode;

	public GC_AddGameFriendsRes() {
		this.proto = 1455;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
	}
}

/// <summary>
/// The friend list follows only when the return code is 1; on other codes nothing after the code is
/// read and the list stays empty because of the Clear above it.
/// </summary>
public class GC_AcceptGameFriendsRes : SCPacket {
	public int nGReturnCode;
	public List<FriendInfo> FriendsList = new List<FriendInfo>();

	public GC_AcceptGameFriendsRes() {
		this.proto = 1457;
	}

	public override void FromStream(NxPacket pkt) {
		FriendsList.Clear();

		pkt.Read(ref nGReturnCode);
		if (nGReturnCode == 1) {
			int nCount = 0;
			pkt.Read(ref nCount);
			for (int i = 0; i < nCount; ++i) {
				FriendInfo item = new FriendInfo();
				pkt.Read(ref item.nCharacterIdx);
				pkt.Read(ref item.szCharacterName);
				pkt.Read(ref item.szCountry);
				double dateVal = 0;
				pkt.Read(ref dateVal);
				item.LastLogin = DateTime.FromOADate(dateVal);
				pkt.Read(ref dateVal);
				item.LastLogout = DateTime.FromOADate(dateVal);
				pkt.Read(ref item.nLeague);
				pkt.Read(ref item.nLordCard);
				pkt.Read(ref item.rentCard.nItemId);
				pkt.Read(ref item.rentCard.nItemLev);
				pkt.Read(ref item.rentCard.nSocketCard);
				pkt.Read(ref item.rentCard.nSocketLv);
				pkt.Read(ref item.bNotifyKakao);
				pkt.Read(ref dateVal);
				item.SendGiftDate = DateTime.FromOADate(dateVal);
				pkt.Read(ref dateVal);
				item.UseCardDate = DateTime.FromOADate(dateVal);
				FriendsList.Add(item);
			}
		}
	}
}

/// <summary>
/// The user id is read even when the return code reports failure.
/// </summary>
public class GC_DeleteGameFriendsRes : SCPacket {
	public int nGReturnCode;
	public long nResultUserId;

	public GC_DeleteGameFriendsRes() {
		this.proto = 1459;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
		pkt.Read(ref nResultUserId);
	}
}

public class GC_SendGameFriendsGiftRes : SCPacket {
	public int nGReturnCode;

	public GC_SendGameFriendsGiftRes() {
		this.proto = 1461;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
	}
}

/// <summary>
/// A single int count is the whole payload.
/// </summary>
public class GC_SendGameFriendsGiftAllRes : SCPacket {
	public int nCount;

	public GC_SendGameFriendsGiftAllRes() {
		this.proto = 1582;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nCount);
	}
}

/// <summary>
/// Recommended characters: a shorter record than FriendInfo, ending with a rented-card id instead
/// of a full rented-card block.
/// </summary>
public class GC_GetRecommendFriendsRes : SCPacket {
	public List<BaseCharInfo> CharList = new List<BaseCharInfo>();

	public GC_GetRecommendFriendsRes() {
		this.proto = 1463;
	}

	public override void FromStream(NxPacket pkt) {
		CharList.Clear();

		int nCount = 0;
		pkt.Read(ref nCount);
		for (int i = 0; i < nCount; ++i) {
			BaseCharInfo item = new BaseCharInfo();
			pkt.Read(ref item.nCharacterIdx);
			pkt.Read(ref item.szCharacterName);
			pkt.Read(ref item.szCountry);
			// The raw double is kept in LastLoginVal as well as converted; LastLogoutVal is
			// handled the same way.
			pkt.Read(ref item.LastLoginVal);
			item.LastLogin = DateTime.FromOADate(item.LastLoginVal);
			pkt.Read(ref item.LastLogoutVal);
			item.LastLogout = DateTime.FromOADate(item.LastLogoutVal);
			pkt.Read(ref item.nLeague);
			pkt.Read(ref item.nLordCard);
			pkt.Read(ref item.nRentCard);

			CharList.Add(item);
		}
	}
}

/// <summary>
/// Search result: the character record follows only when the return code is 1, and unlike the
/// recommend list it has no rented-card field.
/// </summary>
public class GC_FindGameFriendsRes : SCPacket {
	public int nGReturnCode;
	public BaseCharInfo character = new BaseCharInfo();

	public GC_FindGameFriendsRes() {
		this.proto = 1467;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
		if (nGReturnCode == 1) {
			pkt.Read(ref character.nCharacterIdx);
			pkt.Read(ref character.szCharacterName);
			pkt.Read(ref character.szCountry);
			pkt.Read(ref character.LastLoginVal);
			character.LastLogin = DateTime.FromOADate(character.LastLoginVal);
			pkt.Read(ref character.LastLogoutVal);
			character.LastLogout = DateTime.FromOADate(character.LastLogoutVal);
			pkt.Read(ref character.nLeague);
			pkt.Read(ref character.nLordCard);
		}
	}
}

/// <summary>
/// The target index comes first, then the item list, and the league, nickname and country come
/// last, so those three must be read after the loop.
/// </summary>
public class GC_GetFriendsCardRes : SCPacket {
	public long nTargetCharacterIdx;
	public UInt16 nLeague;
	public string szNickname;
	public string szCountry;
	public List<InventoryItem> Items = new List<InventoryItem>();

	public GC_GetFriendsCardRes() {
		this.proto = 1465;
	}

	public override void FromStream(NxPacket pkt) {
		Items.Clear();

		pkt.Read(ref nTargetCharacterIdx);
		int nCount = 0;
		pkt.Read(ref nCount);
		for (int i = 0; i < nCount; ++i) {
			InventoryItem item = new InventoryItem();
			pkt.Read(ref item.nUid);
			pkt.Read(ref item.nSlotId);
			pkt.Read(ref item.nItemId);
			pkt.Read(ref item.nItemLev);
			pkt.Read(ref item.nItemExp);
			pkt.Read(ref item.nQuantity);
			pkt.Read(ref item.ExpiredTimeVal);
			pkt.Read(ref item.nSocketCard);
			pkt.Read(ref item.nSocketLv);
			pkt.Read(ref item.nSocketUid);
			// This 16-bit value is read only to advance past it so the following items and
			// trailing fields line up; its value is dropped.
			UInt16 tempBool = 0;
			pkt.Read(ref tempBool);
			item.ExpiredTime = DateTime.FromOADate(item.ExpiredTimeVal);
			// The card definition is looked up by item id while parsing, so each item arrives with
			// cardInfo already filled in.
			item.cardInfo = CardTable.Get(item.nItemId);
			Items.Add(item);
		}

		pkt.Read(ref nLeague);
		pkt.Read(ref szNickname);
		pkt.Read(ref szCountry);
	}
}

/// <summary>
/// Ranking: the caller's own standing, a list of ranked entries, then a list of league results.
/// </summary>
public class GC_GetRankingRes : SCPacket {
	public UInt16 nLeague;
	public string szMyNick;
	public int nMyLord;
	public int nMyScore;
	public long nMyRank;
	public long nTotalCnt;
	public int nMyPercentile;
	public List<RankInfo> ranks = new List<RankInfo>();
	public List<RankResult> RankResultList = new List<RankResult>();

	public GC_GetRankingRes() {
		this.proto = 1469;
	}

	public override void FromStream(NxPacket pkt) {
		// The ranks list is emptied before new entries are added.
		ranks.Clear();

		pkt.Read(ref nLeague);
		pkt.Read(ref szMyNick);
		pkt.Read(ref nMyLord);
		pkt.Read(ref nMyScore);
		pkt.Read(ref nMyRank);
		pkt.Read(ref nTotalCnt);
		pkt.Read(ref nMyPercentile);
		int nCount = 0;
		pkt.Read(ref nCount);
		for (int i = 0; i < nCount; ++i) {
			RankInfo item = new RankInfo();
			pkt.Read(ref item.szNick);
			pkt.Read(ref item.nCharacterIdx);
			pkt.Read(ref item.nLordCard);
			pkt.Read(ref item.nScore);
			pkt.Read(ref item.nRank);
			pkt.Read(ref item.szCountry);

			ranks.Add(item);
		}

		// League Info
		pkt.Read(ref nCount);
		// nCount is reused; the second Read overwrites it with the league result count before this
		// loop starts.
		for (int i = 0; i < nCount; ++i) {
			RankResult item = new RankResult();
			pkt.Read(ref item.nSeqId);
			pkt.Read(ref item.nScore);
			pkt.Read(ref item.nLeague);
			pkt.Read(ref item.nRank);
			// fRank_per is read with whatever Read overload matches its declared type, so the
			// sender must write that same width.
			pkt.Read(ref item.fRank_per);
			pkt.Read(ref item.nState);

			RankResultList.Add(item);
		}
	}
}

public class GC_RankRewardRes : SCPacket {
	public int nGReturnCode;

	public GC_RankRewardRes() {
		this.proto = 1473;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
	}
}

/// <summary>
/// Card ids and levels are stored in two lists that stay index-aligned: NewCards[i] and
/// NewCardLvs[i] come from the same record.
/// </summary>
public class GC_OpenCardPackRes : SCPacket {
	public List<int> NewCards = new List<int>();
	public List<UInt16> NewCardLvs = new List<UInt16>();

	public GC_OpenCardPackRes() {
		this.proto = 1475;
	}

	public override void FromStream(NxPacket pkt) {
		int nCount = 0;
		pkt.Read(ref nCount);
		for (int i = 0; i < nCount; ++i) {
			int newCard = 0;
			pkt.Read(ref newCard);
			UInt16 newCardLv = 0;
			pkt.Read(ref newCardLv);
			NewCards.Add(newCard);
			NewCardLvs.Add(newCardLv);
		}
	}
}

public class GC_GetSavingFPGiftRes : SCPacket {
	public int nGReturnCode;

	public GC_GetSavingFPGiftRes() {
		this.proto = 1477;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
	}
}


/// <summary>
/// Every field is read regardless of the return code, so the sender always writes all six.
/// </summary>
public class GC_InviteRes : SCPacket {
	public int nGReturnCode;
	public long inviterIdx;
	public string inviterName;
	public string targetName;
	public bool bKakaoFriend;
	public bool bKakaoNotify;

	public GC_InviteRes() {
		this.proto = 1487;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nGReturnCode);
		pkt.Read(ref inviterIdx);
		pkt.Read(ref inviterName);
		pkt.Read(ref targetName);
		pkt.Read(ref bKakaoFriend);
		pkt.Read(ref bKakaoNotify);
	}
}

/// <summary>
/// Two strings, inviter then target.
/// </summary>
public class GC_InviteNoti : SCPacket {
	public string inviterName;
	public string targetName;

	public GC_InviteNoti() {
		this.proto = 1488;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref inviterName);
		pkt.Read(ref targetName);
	}
}

/// <summary>
/// A single boolean is the payload.
/// </summary>
public class GC_InvitedRoomRes : SCPacket
{
	public bool join;

	public GC_InvitedRoomRes()
	{
		this.proto = 1491;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref join);
	}
}

/// <summary>
/// A 16-bit result type followed by three int values.
/// </summary>
public class GC_DisconnectedGameResultNoti : SCPacket
{
	public UInt16 nResultType;
	public int nScore;
	public int nGameMoney;
	public int nRoyalSeal;

	public GC_DisconnectedGameResultNoti()
	{
		this.proto = 1492;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nResultType);
		pkt.Read(ref nScore);
		pkt.Read(ref nGameMoney);
		pkt.Read(ref nRoyalSeal);
	}
}

/// <summary>
/// Only an int result is carried, stored in nResult rather than nGReturnCode.
/// </summary>
public class GC_AddKakaoGameFriendsRes : SCPacket
{
	public int nResult;

	public GC_AddKakaoGameFriendsRes()
	{
		this.proto = 1453;
	}

	public override void FromStream(NxPacket pkt) {
		pkt.Read(ref nResult);
	}
}
