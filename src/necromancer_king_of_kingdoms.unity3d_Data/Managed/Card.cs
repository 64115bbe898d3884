/*
 * Sort orders for cards and lord cards, plus a card model whose strength and health come either
 * from the server or from table data. Table-built cards start from base stats, add a level bonus
 * chosen by grade, level and tendency, then lord bonuses and the socket bonus, all in
 * ReloadStatWithWeight, which runs at construction and on every SetLevel. Server-built cards keep
 * the values they were given until SetLevel or SetCardUpdate changes them. Buffs are applied when
 * added and unapplied when removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Sorts by strength, highest first; returning 1 when a is weaker puts a after b.
/// </summary>
public class CardSTComparer : IComparer<Card>
{
    public int Compare(Card a, Card b)
    {
        if (a.GetST() == b.GetST())
            return 0;
        else if (a.GetST() < b.GetST())
            return 1;
        else
            return -1;
    }
}
/// <summary>
/// Strength highest first; on equal strength, lower health first. E.g. (ST 5, HP 8), (5, 3), (7, 1)
/// sorts to (7, 1), (5, 3), (5, 8).
/// </summary>
public class CardSTHPLowComparer : IComparer<Card>
{
    public int Compare(Card a, Card b)
    {
        if (a.GetST() == b.GetST() && a.GetHP() == b.GetHP())
            return 0;
        else if (a.GetST() == b.GetST() && a.GetHP() > b.GetHP())
            return 1;
        else if (a.GetST() < b.GetST())
            return 1;
        else
            return -1;
    }
}
/// <summary>
/// Sorts by health, highest first.
/// </summary>
public class CardHPComparer : IComparer<Card>
{
    public int Compare(Card a, Card b)
    {
        if (a.GetHP() == b.GetHP())
            return 0;
        else if (a.GetHP() < b.GetHP())
            return 1;
        else
            return -1;
    }
}
/// <summary>
/// Health highest first; on equal health, lower strength first.
/// </summary>
public class CardHPSTLowComparer : IComparer<Card>
{
    public int Compare(Card a, Card b)
    {
        if (a.GetHP() == b.GetHP() && a.GetST() == b.GetST())
            return 0;
        else if (a.GetHP() == b.GetHP() && a.GetST() > b.GetST())
            return 1;
        else if (a.GetHP() < b.GetHP())
            return 1;
        else
            return -1;
    }
}
/// <summary>
/// Health lowest first; on equal health, lower strength first.
/// </summary>
public class CardHPLowSTLowComparer : IComparer<Card>
{
    public int Compare(Card a, Card b)
    {
        if (a.GetHP() == b.GetHP() && a.GetST() == b.GetST())
            return 0;
        else if (a.GetHP() == b.GetHP() && a.GetST() > b.GetST())
            return 1;
        else if (a.GetHP() > b.GetHP())
            return 1;
        else
            return -1;
    }
}
/// <summary>
/// Grade lowest first; within a grade, lower strength plus health first. E.g. two same-grade cards
/// totalling 12 and 9 put the 9 card ahead.
/// </summary>
public class CardGambleComparer : IComparer<Card>
{
    public int Compare(Card a, Card b)
    {
        if (a.Grade == b.Grade && a.GetST() + a.GetHP() == b.GetST() + b.GetHP())
            return 0;
        else if (a.Grade == b.Grade && a.GetST() + a.GetHP() > b.GetST() + b.GetHP())
            return 1;
        else if (a.Grade > b.Grade)
            return 1;
        else
            return -1;
    }
}
/// <summary>
/// Sorts lord cards by grade, highest first.
/// </summary>
public class LordGradeComparer: IComparer<LordCardInfo>
{
    public int Compare(LordCardInfo a, LordCardInfo b)
    {
        if (a.Grade < b.Grade)
            return 1;
        else if(a.Grade == b.Grade)
            return 0;
        return -1;
    }
}

public class Card
{
    /// <summary>
    /// Object id given by both table-based constructors; only the server constructor assigns
    /// another.
    /// </summary>
    public const int INVALID_OID = 999;
    public const int MAX_LEVEL = 4;

    /// <summary>
    /// Table row for the card id; the name, grade, race, sprite data and the base stats used by the
    /// buff checks all read from it.
    /// </summary>
    private CardInfo mInfo;
    private int mLevel;
    private int mOwnerId;
	private bool mFriendCard;
    private int mOid;
    /// <summary>
    /// Current strength and health, including level, lord and socket bonuses, or as sent by the
    /// server.
    /// </summary>
    private int mST;
    private int mHP;
    private bool mSystem;

    private SocketCard mSocketCard = null;
    private List<CardAddBuff> mBuffs;

    /// <summary>
    /// Supplies race and general bonuses to ReloadStatWithWeight; left null by the server
    /// constructor, so a later SetLevel on such a card adds only level and socket bonuses.
    /// </summary>
    private LordCardInfo mLordCardInfo = null;

	/// <summary>
	/// Builds a card from table data, using the lord card of the current deck, or of deck 0 when no
	/// DeckController instance exists.
	/// </summary>
	public Card( int cardId, int cardLevel, SocketCard socketCard)
	{
		mOid = INVALID_OID;
		
		// 카드 정보 등록.
		mInfo = CardTable.Get(cardId);
		mLevel = cardLevel;
		mOwnerId = Character.INVALID_ID;
        mBuffs = new List<CardAddBuff>();
		mFriendCard=false;
        mSystem = false;

        mSocketCard = socketCard;

        // 군주 카드의 카드 승급 및 종족 보너스.
        mLordCardInfo = AccountSystem.User.GetCurrentLordCard((DeckController.Instance == null) ? (ushort)0 : 
            DeckController.Instance.currentDeckNumber).lordInfo;

        // Must run after mSocketCard and mLordCardInfo are set, since both feed the stat
        // calculation.
        ReloadStatWithWeight();
	}
    /// <summary>
    /// Same as the constructor above but with the lord card passed in, so it does not depend on the
    /// current deck.
    /// </summary>
    public Card(int cardId, int cardLevel, LordCardInfo lordCardInfo, SocketCard socketCard)
    {
        mOid = INVALID_OID;

        // 카드 정보 등록.
        mInfo = CardTable.Get(cardId);
        mLevel = cardLevel;
        mOwnerId = Character.INVALID_ID;
        mBuffs = new List<CardAddBuff>();
        mFriendCard = false;
        mSystem = false;
        mSocketCard = socketCard;
        mLordCardInfo = lordCardInfo;

        ReloadStatWithWeight();
    }
	/// <summary>
	/// <see cref="Card"/> class를 서버에서 보낸 정보로 새로 생성.
	/// </summary>
	/// <param name="cardId">Card identifier.</param>
	/// <param name="charId">Char identifier.</param>
	/// <param name="friendcard">If set to <c>true</c> friendcard.</param>
	/// <param name="level">Level.</param>
	/// <param name="st">St.</param>
	/// <param name="hp">Hp.</param>
	public Card( int oid, int cardId, int charId, bool friendcard, int level, int st, int hp, int socketId, int socketLv, bool bSystem )
	{
		// Stats come straight from the server and are not recomputed here, so no lord bonus is
		// looked up.
		mOid = oid;
		mInfo = CardTable.Get(cardId);
		mLevel = level;
		mST = st;
		mHP = hp;
		mOwnerId = charId;
		mFriendCard=friendcard;
        mSystem = bSystem;
        // A socket is attached only when socketId names a socket item; otherwise mSocketCard stays
        // null and adds nothing.
        if(ItemInfo.IsSocketItem(socketId))
            mSocketCard = new SocketCard(socketId, socketLv);

        mBuffs = new List<CardAddBuff>();
	}

    /// <summary>
    /// Overwrites owner and stats directly; these values hold until the next SetLevel recomputes
    /// them.
    /// </summary>
    public void SetCardUpdate(int charId, int st, int hp)
    {
        mOwnerId = charId;
        mST = st;
        mHP = hp;
    }
    public void SetLevel(int nLevel)
    {
        mLevel = nLevel;
        ReloadStatWithWeight();
    }
    /// <summary>
    /// Recomputes ST and HP from scratch, discarding values set by SetCardUpdate or the server.
    /// </summary>
    private void ReloadStatWithWeight()
    {
        CardLevelOption option = CardTable.GetCardLevelOption((int)mInfo.grade, mLevel);
        if (mLordCardInfo != null && option != null)
        {
            // Index 0 of each list is the strength bonus and index 1 the health bonus; the card
            // gets both its own race's bonus and the one for enRaceType.None.
            List<int> oldPowers = mLordCardInfo.GetLordBuffWithRace(mInfo.race);
            List<int> newPowers = mLordCardInfo.GetLordBuffWithRace(enRaceType.None);
            // E.g. base st 10, level add 3, race bonus 2 and None bonus 1 give 16 before the
            // socket is added.
            mST = (int)mInfo.st + option.attackAdds[(int)mInfo.tendency] + oldPowers[0] + newPowers[0];
            mHP = (int)mInfo.hp + option.defenseAdds[(int)mInfo.tendency] + oldPowers[1] + newPowers[1];
        }
        else if (option != null)
        {
            mST = (int)mInfo.st + option.attackAdds[(int)mInfo.tendency];
            mHP = (int)mInfo.hp + option.defenseAdds[(int)mInfo.tendency];
        }
        else
        {
            // No level option exists for this grade and level, so only base stats are used.
            mST = (int)mInfo.st;
            mHP = (int)mInfo.hp;
        }

        // Socket bonuses are added in every case, after level and lord bonuses.
        if (mSocketCard != null)
        {
            int addSt = mSocketCard.AddST;
            int addHp = mSocketCard.AddHP;
            mST += addSt;
            mHP += addHp;
        }
    }

	/// <summary>
	/// 카드의 이름.
	/// </summary>
	/// <value>The name.</value>
	public string Name
	{
		get { return mInfo.cardName;}
	}

    public enCardGrade Grade
    {
        get { return mInfo.grade; }
    }

    /// <summary>
    /// 종족 타입 반환.
    /// </summary>
    public enRaceType Race
    {
        get { return mInfo.race; }
    }

	/// <summary>
	/// 프랜드 카드인지 여부.
	/// </summary>
	/// <value><c>true</c> if friend card; otherwise, <c>false</c>.</value>
	public bool FriendCard
	{
		get { return mFriendCard; }
	}

    /// <summary>
    /// 시스템 카드 여부.
    /// </summary>
    public bool SystemCard
    {
        get { return mSystem; }
    }

	/// <summary>
	/// 카드의 레벨.
	/// </summary>
	/// <value>The level.</value>
	public int Level 
	{ 
		get { return mLevel;}
	}

	/// <summary>
	/// Gets the atlas.
	/// </summary>
	/// <value>The atlas.</value>
	public string Atlas
	{
		get { return mInfo.atlas;}
	}

	/// <summary>
	/// 카드의 스프라이트.
	/// </summary>
	/// <value>The spr.</value>
	public string Spr
	{
		get { return mInfo.spr;}
	}

    public int OID
    {
        get { return mOid;  }
    }

    /// <summary>
	/// 카드의 카드 정보.
	/// </summary>
	/// <value>The card info.</value>
	public CardInfo CardInfo
	{
        get { return mInfo; }
    }

    /// <summary>
    /// 카드 ID.
    /// </summary>
    public int CardID
    {
        get { return mInfo.cardId;}
    }

    public int OwnerID
    {
        get { return mOwnerId; }
    }

    /// <summary>
    /// 착용한 소켓 정보.
    /// </summary>
    public SocketCard EquipSocket
    {
        get { return mSocketCard; }
    }

    public List<CardAddBuff> GetBuffs()
    {
        return mBuffs;
    }
    /// <summary>
    /// Links the buff to this card and applies it before storing it, so RemoveBuff can later
    /// unapply it.
    /// </summary>
    public void AddBuff(CardAddBuff buff)
    {
        buff.SetCardDeck(this);
        buff.Apply();

        mBuffs.Add(buff);
    }
    /// <summary>
    /// Removes only the first buff with this id; the break is needed because removing from mBuffs
    /// while the foreach continues would throw.
    /// </summary>
    public void RemoveBuff(int nBuffId)
    {
        foreach(CardAddBuff addBuff in mBuffs)
        {
            if(addBuff.nId == nBuffId)
            {
                addBuff.UnApply();
                mBuffs.Remove(addBuff);
                break;
            }
        }
    }
    /// <summary>
    /// True whenever current strength exceeds the table base, so level, lord and socket bonuses
    /// count as well as buffs.
    /// </summary>
    public bool HasSTBuff()
    {
        if (mST > mInfo.st)
            return true;
        return false;
    }
    public bool HasHPBuff()
    {
        if (mHP > mInfo.hp)
            return true;
        return false;
    }

    /// <summary>
    /// Stats are stored as int and returned as float; the comparers above compare these exact
    /// values.
    /// </summary>
    public float GetST()
    {
        return mST;
    }
    public float GetHP()
    {
        return mHP;
    }
}
