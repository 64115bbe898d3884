/*
 * Defines the client's outgoing messages. Each subclass sets its protocol id in the constructor,
 * creates an NxPacket with that id, and overrides ToStream to append its public fields in a fixed
 * order. Types prefixed CA_ take their ids from ACProtocol and those prefixed CG_ from GAProtocol.
 * Callers fill the fields and then call SendPacket, which goes through NetworkSystem and, off
 * mobile, records the size per protocol, or SendAuthPacket, which goes through AuthSystem. The
 * receiver reads fields in the order they are written, so reordering a Write or changing a field's
 * type changes the wire format.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is the base of all outgoing messages. proto holds the id that was passed to the NxPacket,
/// and the size accounting uses it as its key.
/// </summary>
public class CSPacket
{
	protected NxPacket _sendPacket;
	public ushort proto;
	public int sender;

	/// <summary>
	/// The send happens only when NetworkSystem reports that it is awake. The size accounting below
	/// does not depend on that check: on non-mobile platforms it runs whenever an instance exists.
	/// Because it reads _sendPacket after the send step, it counts whatever has been written into
	/// the packet by then.
	/// </summary>
	public void SendPacket()
	{
        if (NetworkSystem.IsAwake)
        {
            NetworkSystem.Instance.SendPacket(this);
        }
        if (!Application.isMobilePlatform && NetworkSystem.Instance != null)
        {
            NetworkSystem.Instance.AddSendPacketSize(proto, _sendPacket.GetPacketSize());
        }
	}

	/// <summary>
	/// AuthSystem serializes and sends only while its link is open, so a packet sent through here
	/// during a disconnect is lost.
	/// </summary>
	public void SendAuthPacket()
	{
		if (AuthSystem.Instance != null) {
			AuthSystem.Instance.SendPacket(this) ;
		}
	}

	/// <summary>
	/// The default writes nothing after the header made in the constructor. Overrides append to the
	/// same packet on every call, so serializing one instance twice writes its fields twice; each
	/// send needs a new object, as SpellOpenBhv creates one per click.
	/// </summary>
	public virtual NxPacket ToStream()
	{
		return _sendPacket;
	}
}

/// <summary>
/// This is the keep-alive for the auth link, sent by AuthSystem.SendHeartbeat; it has no body.
/// </summary>
public class CA_HeartBeatReq : CSPacket
{
	public CA_HeartBeatReq()
	{
		proto = (ushort)ACProtocol.CA_HEARTBEAT_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

/// <summary>
/// This is the game-server keep-alive, built from GAProtocol; it also has no body.
/// </summary>
public class CG_HeartBeatReq : CSPacket
{
	public CG_HeartBeatReq()
	{
		proto = (ushort)GAProtocol.CG_HEARTBEAT_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

/// <summary>
/// The body is two strings in order, szGuid then szBuildGuid.
/// </summary>
public class CA_CheckGuidReq : CSPacket
{
	public CA_CheckGuidReq()
	{
		proto = (ushort)ACProtocol.CA_CHECK_GUID_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public string szGuid;
	public string szBuildGuid;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(szGuid);
		_sendPacket.Write(szBuildGuid);
		return _sendPacket;
	}
}

/// <summary>
/// The account name is written first, then accountType as a ushort, so the type must fit in 0 to
/// 65535.
/// </summary>
public class CA_ValidateAuthReq : CSPacket
{
	public CA_ValidateAuthReq()
	{
		proto = (ushort)ACProtocol.CA_VALIDATE_AUTH_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public string szAccountName;
	public ushort accountType;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(szAccountName);
		_sendPacket.Write(accountType);
		return _sendPacket;
	}
}

/// <summary>
/// The body is four fields in order: three strings (account name, generated code, password) and
/// then accountType as a ushort.
/// </summary>
public class CA_TransferAuthReq : CSPacket
{
	public CA_TransferAuthReq()
	{
		proto = (ushort)ACProtocol.CA_TRANSFER_AUTH_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public string szAccountName;
	public string szGenCode;
	public string szPassword;
	public ushort accountType;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(szAccountName);
		_sendPacket.Write(szGenCode);
		_sendPacket.Write(szPassword);
		_sendPacket.Write(accountType);
		return _sendPacket;
	}
}

/// <summary>
/// The body is a single string, the coupon code.
/// </summary>
public class CG_UseCouponReq : CSPacket
{
	public CG_UseCouponReq()
	{
		proto = (ushort)GAProtocol.CG_USE_COUPON_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public string szCode;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(szCode);
		return _sendPacket;
	}
}

/// <summary>
/// Despite the Res suffix, this is a client-to-server message, and it has no body.
/// </summary>
public class CG_StartMapLoadRes : CSPacket
{
	public CG_StartMapLoadRes()
	{
		proto = (ushort)GAProtocol.CG_START_MAP_LOAD_RES;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

/// <summary>
/// It has no body; the id alone is the request.
/// </summary>
public class CG_RefillTicketReq : CSPacket
{
	public CG_RefillTicketReq()
	{
		proto = (ushort)GAProtocol.CG_REFILL_TICKET_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_PurchaseShopItemReq : CSPacket
{
	public CG_PurchaseShopItemReq()
	{
		proto = (ushort)GAProtocol.CG_PURCHASE_SHOP_ITEM_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int nShopItemIndex;   // 그리드상의 몇번째 인덱스인가, 서버 상점 목록에서 찾을때는 인덱스로 찾는거 아님

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nShopItemIndex);

		return _sendPacket;
	}
}

/// <summary>
/// The body is two bools and then two ushorts: bPrivate, bTeam, maxuser, mapId. Their types limit
/// maxuser and mapId to 0 to 65535.
/// </summary>
public class CG_JoinGameReq : CSPacket
{
	public bool bPrivate;
	public bool bTeam;
	public ushort maxuser;
	public ushort mapId;

	public CG_JoinGameReq()
	{
		proto = (ushort)GAProtocol.CG_JOIN_GAME_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(bPrivate);
		_sendPacket.Write(bTeam);
		_sendPacket.Write(maxuser);
		_sendPacket.Write(mapId);

		return _sendPacket;
	}
}

/// <summary>
/// The body is one int, the item id.
/// </summary>
public class CG_UseTeamCoin : CSPacket
{
	public int nItemID;

	public CG_UseTeamCoin()
	{
		proto = (ushort)GAProtocol.CG_USE_TEAMCOIN;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nItemID);
		return _sendPacket;
	}
}

/// <summary>
/// The body is mapId as a ushort, followed by the restart flag.
/// </summary>
public class CG_PlayWeekGameReq : CSPacket
{
	public ushort mapId;
	public bool restart;

	public CG_PlayWeekGameReq()
	{
		proto = (ushort)GAProtocol.CG_PLAYWEEK_GAME_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		_sendPacket.Write(mapId);
		_sendPacket.Write(restart);
		return _sendPacket;
	}
}

/// <summary>
/// cardOId starts at 0, and that value is sent if the caller leaves it unset.
/// </summary>
public class CG_GetFirstTurnReq : CSPacket
{
	public CG_GetFirstTurnReq()
	{
		proto = (ushort)GAProtocol.CG_GET_FIRST_TURN_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int cardOId = 0;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(cardOId);
		return _sendPacket;
	}
}

/// <summary>
/// The body is one int, the chat id.
/// </summary>
public class CG_SendChatGameNoti : CSPacket
{
	public CG_SendChatGameNoti()
	{
		proto = (ushort)GAProtocol.CG_SEND_CHAT_GAME_NOTI;
		_sendPacket = new NxPacket(proto);
	}

	public int chatId;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(chatId);

		return _sendPacket;
	}
}

/// <summary>
/// The body is the zone id followed by the card object id, the same layout that CG_ChangeCardReq
/// and CG_StartBattleReq use.
/// </summary>
public class CG_OccupyZoneReq : CSPacket
{
	public CG_OccupyZoneReq()
	{
		proto = (ushort)GAProtocol.CG_OCCUPY_ZONE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int zId;
	public int cardOid;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(zId);
		_sendPacket.Write(cardOid);

		return _sendPacket;
	}
}

/// <summary>
/// The body is the zone id alone, without a card.
/// </summary>
public class CG_OccupyOnlyZoneReq : CSPacket
{
	public CG_OccupyOnlyZoneReq()
	{
		proto = (ushort)GAProtocol.CG_OCCUPY_ONLY_ZONE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int zId;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(zId);

		return _sendPacket;
	}
}

/// <summary>
/// The body is five values in order: rVal, bVal, doubled, spellId, fillamount. doubled is not
/// derived from the two dice here, so the caller must set it to match them.
/// </summary>
public class CG_RollDiceReq : CSPacket
{
	public CG_RollDiceReq()
	{
		proto = (ushort)GAProtocol.CG_ROLL_DICE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int rVal;
	public int bVal;
	public bool doubled;
	public int spellId;
	public int fillamount;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(rVal);
		_sendPacket.Write(bVal);
		_sendPacket.Write(doubled);
		_sendPacket.Write(spellId);
		_sendPacket.Write(fillamount);
		return _sendPacket;
	}
}

/// <summary>
/// The body is zId then cardOid.
/// </summary>
public class CG_ChangeCardReq : CSPacket
{
	public CG_ChangeCardReq()
	{
		proto = (ushort)GAProtocol.CG_CHANGE_CARD_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int zId;
	public int cardOid;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(zId);
		_sendPacket.Write(cardOid);

		return _sendPacket;
	}
}

/// <summary>
/// Unlike most requests here, the bool comes first: cancel, then zId, then step.
/// </summary>
public class CG_LevUpZoneReq : CSPacket
{
	public CG_LevUpZoneReq()
	{
		proto = (ushort)GAProtocol.CG_LEVUP_ZONE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public bool cancel;
	public int zId;
	public int step;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(cancel);
		_sendPacket.Write(zId);
		_sendPacket.Write(step);

		return _sendPacket;
	}
}

/// <summary>
/// It has no body.
/// </summary>
public class CG_BankruptReq : CSPacket
{
	public CG_BankruptReq()
	{
		proto = (ushort)GAProtocol.CG_BANKRUPT_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

/// <summary>
/// The body is a target id followed by a list of zone ids with a length prefix.
/// </summary>
public class CG_SellZoneReq : CSPacket
{
	public CG_SellZoneReq()
	{
		proto = (ushort)GAProtocol.CG_SELL_ZONE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int toId;
	public List<int> sellzones;

	/// <summary>
	/// Writes toId, then the element count as an int, then each zone id in list order. With toId 5
	/// and sellzones {3, 7}, the body is 5, 2, 3, 7. An empty list writes a count of 0 and no ids.
	/// sellzones has no default, so it must be assigned before this call, or the Count access
	/// throws.
	/// </summary>
	public override NxPacket ToStream()
	{
		_sendPacket.Write(toId);
		_sendPacket.Write(sellzones.Count);
		for (int i=0; i<sellzones.Count; i++) {
			_sendPacket.Write(sellzones[i]);
		}
		return _sendPacket;
	}
}

/// <summary>
/// It has no body.
/// </summary>
public class CG_SendPassNoti : CSPacket
{
	public CG_SendPassNoti()
	{
		proto = (ushort)GAProtocol.CG_SEND_PASS_NOTI;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

/// <summary>
/// The body is one int, the zone id.
/// </summary>
public class CG_LevUpStartReq : CSPacket
{
	public CG_LevUpStartReq()
	{
		proto = (ushort)GAProtocol.CG_LEVUP_START_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int zId;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(zId);
		return _sendPacket;
	}
}

/// <summary>
/// All five ints are always written, whichever targets the spell uses, so an unused target goes out
/// as whatever the caller left in it, which is 0 by default.
/// </summary>
public class CG_UseSpellReq : CSPacket
{
	public CG_UseSpellReq()
	{
		proto = (ushort)GAProtocol.CG_USE_SPELL_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int spellid;
	public int targetchar;
	public int targetzone;
	public int targetzone2;
	public int targetcard;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(spellid);
		_sendPacket.Write(targetchar);
		_sendPacket.Write(targetzone);
		_sendPacket.Write(targetzone2);
		_sendPacket.Write(targetcard);
		return _sendPacket;
	}
}

/// <summary>
/// SpellOpenBhv sends this with change true from OnClickedGet and false from OnClickedPass.
/// </summary>
public class CG_ChangeSpellReq : CSPacket
{
	public CG_ChangeSpellReq()
	{
		proto = (ushort)GAProtocol.CG_CHANGE_SPELL_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int spellid;
	public bool change;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(spellid);
		_sendPacket.Write(change);
		return _sendPacket;
	}
}

/// <summary>
/// The body is the defender id as an int, followed by the use flag.
/// </summary>
public class CG_UseEquipDefenseReq : CSPacket
{
	public CG_UseEquipDefenseReq()
	{
		proto = (ushort)GAProtocol.CG_USE_EQUIP_DEFENSE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int defender;
	public bool use;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(defender);
		_sendPacket.Write(use);
		return _sendPacket;
	}
}

/// <summary>
/// The body is a single bool.
/// </summary>
public class CG_UseEquipRestZoneReq : CSPacket
{
	public CG_UseEquipRestZoneReq()
	{
		proto = (ushort)GAProtocol.CG_USE_EQUIP_RESTZONE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public bool use;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(use);
		return _sendPacket;
	}
}

/// <summary>
/// The body is one int, the destination zone.
/// </summary>
public class CG_UsePortalReq : CSPacket
{
	public CG_UsePortalReq()
	{
		proto = (ushort)GAProtocol.CG_USE_PORTAL_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int targetzone;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(targetzone);
		return _sendPacket;
	}
}

/// <summary>
/// The body is one int, the card object id.
/// </summary>
public class CG_UseEventGambleReq : CSPacket
{
	public CG_UseEventGambleReq()
	{
		proto = (ushort)GAProtocol.CG_USE_EVENTGAMBLE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int cardOid;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(cardOid);
		return _sendPacket;
	}
}

/// <summary>
/// The body is a single bool.
/// </summary>
public class CG_UseEventQuestReq : CSPacket
{
	public CG_UseEventQuestReq()
	{
		proto = (ushort)GAProtocol.CG_USE_EVENTQUEST_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public bool use;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(use);
		return _sendPacket;
	}
}

/// <summary>
/// The body is zId then cardOid, the same layout as the occupy request.
/// </summary>
public class CG_StartBattleReq : CSPacket
{
	public CG_StartBattleReq()
	{
		proto = (ushort)GAProtocol.CG_START_BATTLE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int zId;
	public int cardOid;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(zId);
		_sendPacket.Write(cardOid);

		return _sendPacket;
	}
}

/// <summary>
/// The body is a single bool.
/// </summary>
public class CG_BuyZoneBattleReq : CSPacket
{
	public CG_BuyZoneBattleReq()
	{
		proto = (ushort)GAProtocol.CG_BUY_ZONEBATTLE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public bool buy;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(buy);
		return _sendPacket;
	}
}

/// <summary>
/// The body is the defending card's object id only; no zone is sent.
/// </summary>
public class CG_StartBattleDefenseReq : CSPacket
{
	public CG_StartBattleDefenseReq()
	{
		proto = (ushort)GAProtocol.CG_START_BATTLE_DEFENSE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int cardOid;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(cardOid);

		return _sendPacket;
	}
}

/// <summary>
/// The body is the chosen zone id alone; the attacking and defending cards go in the two requests
/// that follow.
/// </summary>
public class CG_SelectSuddenAttackReq : CSPacket
{
	public CG_SelectSuddenAttackReq()
	{
		proto = (ushort)GAProtocol.CG_SELECT_SUDDENATTACK_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int zoneId;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(zoneId);
		return _sendPacket;
	}
}

/// <summary>
/// The body is one int, the card object id.
/// </summary>
public class CG_StartSuddenAttackReq : CSPacket
{
	public CG_StartSuddenAttackReq()
	{
		proto = (ushort)GAProtocol.CG_START_SUDDENATTACK_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int cardOid;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(cardOid);
		return _sendPacket;
	}
}

/// <summary>
/// The body is one int, the card object id.
/// </summary>
public class CG_StartSuddenDefenseReq : CSPacket
{
	public CG_StartSuddenDefenseReq()
	{
		proto = (ushort)GAProtocol.CG_START_SUDDENDEFENSE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int cardOid;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(cardOid);
		return _sendPacket;
	}
}

/// <summary>
/// The body is a single bool.
/// </summary>
public class CG_ForgiveBankruptReq : CSPacket
{
	public CG_ForgiveBankruptReq()
	{
		proto = (ushort)GAProtocol.CG_FORGIVE_BANKRUPT_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public bool forgive;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(forgive);
		return _sendPacket;
	}
}

/// <summary>
/// The body is a single bool.
/// </summary>
public class CG_ForgiveDenyReq : CSPacket
{
	public CG_ForgiveDenyReq()
	{
		proto = (ushort)GAProtocol.CG_FORGIVE_DENY_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public bool bankrupt;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(bankrupt);
		return _sendPacket;
	}
}

/// <summary>
/// The body is three ints: action type, index, card.
/// </summary>
public class CG_UseCardDeckReq : CSPacket
{
	public CG_UseCardDeckReq()
	{
		proto = (ushort)GAProtocol.CG_USE_CARDDECK_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public enCardDeckActType acttype;
	public int index;
	public int card;

	public override NxPacket ToStream()
	{
		// The enum is cast to int before writing, so its numeric value is what gets sent, and
		// renumbering enCardDeckActType changes the message.
		_sendPacket.Write((int)acttype);
		_sendPacket.Write(index);
		_sendPacket.Write(card);
		return _sendPacket;
	}
}

/// <summary>
/// The body is one int, the card object id.
/// </summary>
public class CG_UseEventArenaReq : CSPacket
{
	public CG_UseEventArenaReq()
	{
		proto = (ushort)GAProtocol.CG_USE_EVENT_ARENA_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int cardOid;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(cardOid);
		return _sendPacket;
	}
}

/// <summary>
/// The body is one int, the zone id.
/// </summary>
public class CG_RewardEventArenaReq : CSPacket
{
	public CG_RewardEventArenaReq()
	{
		proto = (ushort)GAProtocol.CG_REWARD_EVENT_ARENA_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int zoneId;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(zoneId);
		return _sendPacket;
	}
}

/// <summary>
/// It has no body.
/// </summary>
public class CG_ResumeTutorialReq : CSPacket
{
	public CG_ResumeTutorialReq()
	{
		proto = (ushort)GAProtocol.CG_RESUME_TUTORIAL_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

public class CG_RecommZoneReq : CSPacket
{
	public CG_RecommZoneReq()
	{
		proto = (ushort)GAProtocol.CG_RECOMM_ZONE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int zoneId;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(zoneId);
		return _sendPacket;
	}
}

/// <summary>
/// The body is one int, nUseType.
/// </summary>
public class CG_SelectRestZoneReq : CSPacket
{
	public CG_SelectRestZoneReq()
	{
		proto = (ushort)GAProtocol.CG_SELECT_RESTZONE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int nUseType;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nUseType);
		return _sendPacket;
	}
}

/// <summary>
/// The body is a single bool.
/// </summary>
public class CG_UseEquipTollFreeReq : CSPacket
{
	public CG_UseEquipTollFreeReq()
	{
		proto = (ushort)GAProtocol.CG_USE_EQUIP_TOLLFREE_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public bool use;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(use);
		return _sendPacket;
	}
}

public class CG_ForceReadyGameNoti : CSPacket
{
	public CG_ForceReadyGameNoti()
	{
		proto = (ushort)GAProtocol.CG_FORCE_READYGAME_Noti;
		_sendPacket = new NxPacket(proto);
	}

	/// <summary>
	/// This starts as false, so the message asks for no AI unless the caller sets it.
	/// </summary>
	public bool useAI = false;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(useAI);
		return _sendPacket;
	}
}

/// <summary>
/// It has no body.
/// </summary>
public class CG_LeaveGameRoomReq : CSPacket
{
	public CG_LeaveGameRoomReq()
	{
		proto = (ushort)GAProtocol.CG_LEAVE_GAMEROOM_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

/// <summary>
/// The body is one int, the round limit.
/// </summary>
public class CG_UseSimulatorReq : CSPacket
{
	public CG_UseSimulatorReq()
	{
		proto = (ushort)GAProtocol.CG_SIMULATOR_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int maxround;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(maxround);
		return _sendPacket;
	}
}

/// <summary>
/// It has no body; it asks for the whole mission list at once.
/// </summary>
public class CG_GetAllMissionReq : CSPacket
{
	public CG_GetAllMissionReq()
	{
		proto = (ushort)GAProtocol.CG_GET_ALLMISSION_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

/// <summary>
/// The body is one int, the mission id.
/// </summary>
public class CG_GetMissionRewardReq : CSPacket
{
	public CG_GetMissionRewardReq()
	{
		proto = (ushort)GAProtocol.CG_GET_MISSION_REWARD_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int nMissionId;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(nMissionId);
		return _sendPacket;
	}
}

/// <summary>
/// The body is six fields in a fixed order: guid, passport, market, os_version, language,
/// buildidentifier. market is the only one that is not a string, and it is written as a ushort.
/// </summary>
public class CG_CheckAuthReq : CSPacket
{
	public CG_CheckAuthReq()
	{
		proto = (ushort)GAProtocol.CG_CHECK_AUTH_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public string guid;
	public string passport;
	public ushort market;
	public string os_version;
	public string language;
	public string buildidentifier;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(guid);
		_sendPacket.Write(passport);
		_sendPacket.Write(market);
		_sendPacket.Write(os_version);
		_sendPacket.Write(language);
		_sendPacket.Write(buildidentifier);
		return _sendPacket;
	}
}

/// <summary>
/// The body is the token string followed by socialType as a ushort.
/// </summary>
public class CG_BindSocialaccountReq : CSPacket
{
	public CG_BindSocialaccountReq()
	{
		proto = (ushort)GAProtocol.CG_BIND_SOCIALACCOUNT_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public string token;
	public ushort socialType;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(token);
		_sendPacket.Write(socialType);
		return _sendPacket;
	}
}

/// <summary>
/// It has no body.
/// </summary>
public class CG_ReleaseSocialaccountReq : CSPacket
{
	public CG_ReleaseSocialaccountReq()
	{
		proto = (ushort)GAProtocol.CG_RELEASE_SOCIALACCOUNT_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public override NxPacket ToStream()
	{
		return _sendPacket;
	}
}

/// <summary>
/// The body is two strings, guid then name.
/// </summary>
public class CG_CheckTestAuthReq : CSPacket
{
	public CG_CheckTestAuthReq()
	{
		proto = (ushort)GAProtocol.CG_CHECK_TESTAUTH_REQ;
		_sendPacket = new NxPacket(proto);
	}
		
	public string guid;
	public string name;

	public override NxPacket ToStream()
	{
		_sendPacket.Write(guid);
		_sendPacket.Write(name);
		return _sendPacket;
	}
}

public class CG_UseGachaponReq : CSPacket
{
	public CG_UseGachaponReq()
	{
		proto = (ushort)GAProtocol.CG_USE_GACHAPON_REQ;
		_sendPacket = new NxPacket(proto);
	}

	public int gachaIdx;
	public int nSelectIdx;

	//1회차(index) : nGachaCount 1 (시트린 or 보석)
	//10회차(index) : nGachaCount 10 (시트린 or 보석)
	//11회차(index) : nGachaCount 0 (pass)
	public int nGachaCount;

	/// <summary>
	/// The body is three ints in order: gachaIdx, nSelectIdx, nGachaCount.
	/// </summary>
	public override NxPacket ToStream()
	{
		_sendPacket.Write(gachaIdx);
		_sendPacket.Write(nSelectIdx);
		_sendPacket.Write(nGachaCount);
		return _sendPacket;
	}
}
