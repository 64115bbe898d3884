/*
 * Models spells on the client: the base Spell holds the values a spell is built from, sends a use
 * request, and offers three hooks that each subclass overrides for its own spell type. Use packs
 * the caster id, the spell id and the chosen targets into a CG_UseSpellReq and hands it to the
 * character to send. A GC_UseSpellRes is passed to OnUse, which in several subclasses looks up the
 * sender or a target zone through GameContext.gameStage and then shows a status window or plays
 * the hit effect. OnLateUse takes a zone and a character and plays the effect on one of them. Each
 * subclass constructor forwards its arguments unchanged and then sets mType, which the base
 * constructor leaves at the enum's default value.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Used directly, a Spell plays a zone effect in OnLateUse, returns false from OnUse, and keeps
/// mType at the enum default because its constructor never sets it.
/// </summary>
public class Spell
{
	/// <summary>
	/// Shared sentinel id of -1. It is a static field, not a const, so code can reassign it.
	/// </summary>
	public static int INVALID_ID = -1;

    /// <summary>
    /// Use copies this into the request. The status-window subclasses also pass it to
    /// SpellTable.GetSpellActionDesc3 to fetch their text.
    /// </summary>
    public int mSpellId;
	public string mSpellName;
    /// <summary>
    /// The Spell constructor doesn't set this. Each subclass constructor assigns its own value
    /// right after the base constructor runs.
    /// </summary>
    public enSpellType mType;
    /// <summary>
    /// These two numeric parameters are stored exactly as passed to the constructor, and no method
    /// in these classes reads them.
    /// </summary>
    public int mValue;
    public int mValue2;
    /// <summary>
    /// IsEquipSpell compares this field with enSpellUseType.Infinite.
    /// </summary>
    public enSpellUseType mUseType;	
    /// <summary>
    /// Filled from the constructor parameter named target, not from targetType, which goes to
    /// mTargetType.
    /// </summary>
    public enSpellScope mUserScope;
    public enSpellTarget mTargetType;
    /// <summary>
    /// Every effect call in these classes uses this name (Add3DEffect, Add2DEffect,
    /// Add3DBuffEffect, PlayEffectOnce). The constructor doesn't set it, so it is null until it is
    /// assigned after construction.
    /// </summary>
    public string mHitEffect;
    /// <summary>
    /// Like mHitEffect, the fields from here to mBuffType are not set by the constructor. The
    /// strings start as null, and the id and the enum start at their default zero value.
    /// </summary>
    public string mAction;
    public string mDesc;
    public int mShopItemId;
    public enBuffType mBuffType;

    /// <summary>
    /// Copies each argument into its field one to one, with nValue going to mValue and nValue2 to
    /// mValue2. Subclasses call this through base(...) and then set mType themselves.
    /// </summary>
    public Spell(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
    {
        mSpellId = id;
		mSpellName = strName;
        mValue = nValue;
        mValue2 = nValue2;
        mUseType = useType;
        mUserScope = target;
        mTargetType = targetType;     
    }

	/// <summary>
	/// Builds and sends the use request. It doesn't call CanUse and always returns true, so CanUse
	/// has to be checked before calling this if a check is wanted. The four target arguments are
	/// copied as given: targetChrId to targetchar, zoneId to targetzone, zoneId2 to targetzone2 and
	/// cardOid to targetcard.
	/// </summary>
	public bool Use(Character chr, int targetChrId, int zoneId, int zoneId2, int cardOid)
    {
        CG_UseSpellReq req = new CG_UseSpellReq();
        // sender carries the caster's Id, and the character object then performs the send itself.
        req.sender = chr.Id;
        req.spellid = mSpellId;
		req.targetchar = targetChrId;
        req.targetzone = zoneId;
        req.targetzone2 = zoneId2;
		req.targetcard = cardOid;
        chr.SendPacket(req);
        return true;
    }

    /// <summary>
    /// By default any character id is allowed. SpellProvocation is the only override in these
    /// classes that can refuse.
    /// </summary>
    public virtual bool CanUse(int charId)
    {
        return true;        
    }

    /// <summary>
    /// The default handler for the use response does nothing and returns false. Subclasses vary
    /// between true and false with no common rule.
    /// </summary>
    public virtual bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }

    /// <summary>
    /// By default the hit effect plays as a 3D effect on the given zone, with no sound, at
    /// enZoneEffectPos.Zone, with the argument 5. With a null zone nothing happens, and chr is
    /// never used here.
    /// </summary>
    public virtual void OnLateUse(ZoneInfo zoneInfo, Character chr)
    {
        if (zoneInfo != null)
        {
            zoneInfo.Add3DEffect(mHitEffect, enZoneHitSound.SoundNone, enZoneEffectPos.Zone, 5);
        }
    }

	/// <summary>
	/// Returns true only when the use type is Infinite. Every other use type gives false.
	/// </summary>
	public bool IsEquipSpell()
	{
		if (mUseType == enSpellUseType.Infinite)
			return true;
		return false;
	}

	/// <summary>
	/// Maps a spell type to a sprite name. Only ExitRestZone yields item_red. TollFree,
	/// SpellDefense and every unlisted type all give item_blue, so for example enSpellType.Fire
	/// gives item_blue.
	/// </summary>
	public static string GetEquipSprName(enSpellType type)
    {
		switch (type)
		{
		case enSpellType.TollFree:
			return "item_blue";
		case enSpellType.SpellDefense:
			return "item_blue";
		case enSpellType.ExitRestZone:
			return "item_red";
		default:
			return "item_blue";
		}

    }
}

/// <summary>
/// Several classes share this pattern: this one, SpellMoveStart, SpellMoveTribe, SpellMoveArena,
/// SpellMoveRestZone and SpellMoveNonLevUpZone. Their OnUse shows the caster a status window with
/// the spell's action text, and they keep the base OnLateUse zone effect.
/// </summary>
public class SpellMoveGamble : Spell
{
    public SpellMoveGamble(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.MoveGamble;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    /// <summary>
    /// Returns false on both paths, so the result doesn't tell whether the window was shown.
    /// </summary>
    public override bool OnUse(GC_UseSpellRes pkt)
    {
        // Looks up the caster from the response's sender id. If no character is found, the method
        // returns before touching the UI.
        Character chr = GameContext.gameStage.GetCharacter(pkt.sender);
        if (chr == null)
            return false;

		// The text comes from SpellTable, keyed by mSpellId, so two spells of this class with
		// different ids can show different messages. 1000 is passed to OpenStatusWindow as given.
		chr.OpenStatusWindow(SpellTable.GetSpellActionDesc3(mSpellId), 1000);

        return false;
    }
}

/// <summary>
/// Same flow as SpellMoveGamble: a status window for the sender in OnUse, a false result, and the
/// base zone effect in OnLateUse.
/// </summary>
public class SpellMoveStart : Spell
{
    public SpellMoveStart(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.MoveStart;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        // If the sender isn't found, the window is skipped. The return value is false either way.
        Character chr = GameContext.gameStage.GetCharacter(pkt.sender);
        if (chr == null)
            return false;

		chr.OpenStatusWindow(SpellTable.GetSpellActionDesc3(mSpellId), 1000);

        return false;
    }

 
}

/// <summary>
/// Does nothing in OnUse. Its effect comes in OnLateUse as a 2D effect placed at the creature
/// position rather than at the zone.
/// </summary>
public class SpellChangeCard : Spell
{
    public SpellChangeCard(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.ChangeCard;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }

    public override void OnLateUse(ZoneInfo zoneInfo, Character chr)
    {
        if (zoneInfo != null)
        {
            // Uses enZoneEffectPos.Creature with 2.2f. The base class uses a 3D effect at the zone
            // with 5.
            zoneInfo.Add2DEffect(mHitEffect, enZoneHitSound.SoundNone, enZoneEffectPos.Creature, 2.2f);
        }
    }
}


/// <summary>
/// Plays its effect on the character instead of the zone, and ignores the zone argument in
/// OnLateUse.
/// </summary>
public class SpellExitRestZone : Spell
{
    public SpellExitRestZone(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.ExitRestZone;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }

    public override void OnLateUse(ZoneInfo zoneInfo, Character chr)
    {
        // With a null character nothing is shown, even when a zone is passed.
        if (chr != null)
        {
            chr.Add2DEffect(mHitEffect, enZoneHitSound.SoundNone);
        }
    }
}

/// <summary>
/// Adds no behaviour of its own. OnUse returns false and OnLateUse is inherited, so the only
/// visible result is the base zone effect.
/// </summary>
public class SpellMoraleInit : Spell
{
    public SpellMoraleInit(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.MoraleInit;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }
}


/// <summary>
/// A status-window spell with the same OnUse as SpellMoveGamble: look up the sender, open the
/// window with its action text, and return false.
/// </summary>
public class SpellMoveTribe : Spell
{
    public SpellMoveTribe(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.MoveTribe;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        Character chr = GameContext.gameStage.GetCharacter(pkt.sender);
        if (chr == null)
            return false;

		chr.OpenStatusWindow(SpellTable.GetSpellActionDesc3(mSpellId),1000);

        return false;
    }
}


/// <summary>
/// Like SpellMoraleInit, it only sets its type. OnUse gives false and the base OnLateUse zone
/// effect applies.
/// </summary>
public class SpellSalvation : Spell
{
    public SpellSalvation(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Salvation;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }
}


/// <summary>
/// Another subclass that only sets its type. Apart from mType, it behaves exactly like the base
/// class.
/// </summary>
public class SpellAttackDown : Spell
{
    public SpellAttackDown(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.AttackDown;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }
}


/// <summary>
/// Only sets mType. OnUse returns false and the inherited zone effect plays in OnLateUse.
/// </summary>
public class SpellHPDown : Spell
{
    public SpellHPDown(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.HPDown;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }
}

/// <summary>
/// A status-window spell with the same OnUse as SpellMoveGamble. Compare SpellMoveArena2, which
/// returns true and replaces the late effect with nothing.
/// </summary>
public class SpellMoveArena : Spell
{
	public SpellMoveArena(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
		: base(id, strName, nValue, nValue2, useType, target, targetType)
	{
		mType = enSpellType.MoveArena;
	}

	public override bool CanUse(int charId)
	{
		return true;
	}

	public override bool OnUse(GC_UseSpellRes pkt)
	{
		Character chr = GameContext.gameStage.GetCharacter(pkt.sender);
		if (chr == null)
			return false;

		chr.OpenStatusWindow(SpellTable.GetSpellActionDesc3(mSpellId), 1000);

		return false;
	}

}

/// <summary>
/// A status-window spell. The caster lookup, the window text from mSpellId and the false result all
/// match SpellMoveGamble.
/// </summary>
public class SpellMoveRestZone: Spell
{
    public SpellMoveRestZone(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.MoveRestZone;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        Character chr = GameContext.gameStage.GetCharacter(pkt.sender);
        if (chr == null)
            return false;

		chr.OpenStatusWindow(SpellTable.GetSpellActionDesc3(mSpellId), 1000);

        return false;
    }
}


/// <summary>
/// Same status-window flow as SpellMoveGamble, and it keeps the inherited zone effect in OnLateUse.
/// </summary>
public class SpellMoveNonLevUpZone : Spell
{
    public SpellMoveNonLevUpZone(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.MoveNonLevUpZone;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        Character chr = GameContext.gameStage.GetCharacter(pkt.sender);
        if (chr == null)
            return false;

		chr.OpenStatusWindow(SpellTable.GetSpellActionDesc3(mSpellId), 1000);

        return false;
    }
}

/// <summary>
/// OnUse looks up the caster but shows nothing, and both branches return false. OnLateUse is the
/// base zone effect.
/// </summary>
public class SpellTollPlus: Spell
{
    public SpellTollPlus(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.TollPlus;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }
  
    public override bool OnUse(GC_UseSpellRes pkt)
    {
        Character chr = GameContext.gameStage.GetCharacter(pkt.sender);
        if (chr == null)
            return false;

        // Reached when the caster exists. The result is the same false as when it doesn't.
        return false;
    }
}

/// <summary>
/// Same shape as SpellTollPlus: a caster lookup that doesn't change the outcome, plus the inherited
/// zone effect.
/// </summary>
public class SpellMoveReverse : Spell
{
    public SpellMoveReverse(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.MoveReverse;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        Character chr = GameContext.gameStage.GetCharacter(pkt.sender);
        if (chr == null)
            return false;

        return false;
    }
}


// 간수의 몽유병(휴게소의 자유화)
public class SpellChangeRestZone : Spell
{
    public SpellChangeRestZone(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.ChangeRestZone;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        // The lookup only decides which return statement runs, and both return false.
        Character chr = GameContext.gameStage.GetCharacter(pkt.sender);
        if (chr == null)
            return false;

        return false;
    }
}

/// <summary>
/// Returns true from OnUse. Its OnLateUse override holds the same code as the base, so the late
/// effect matches Spell's. SpellExchangeZone follows the same shape.
/// </summary>
public class SpellAmbush: Spell
{
    public SpellAmbush(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Ambush;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return true;
    }

    public override void OnLateUse(ZoneInfo zoneInfo, Character chr)
    {
        if (zoneInfo != null)
        {
            zoneInfo.Add3DEffect(mHitEffect, enZoneHitSound.SoundNone, enZoneEffectPos.Zone, 5);
        }
    }
}

// 교통의 요지
public class SpellExchangeZone : Spell
{
    public SpellExchangeZone(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.ExchangeZone;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return true;
    }

    /// <summary>
    /// Same as Spell.OnLateUse: a 3D zone effect when a zone is given, and nothing otherwise.
    /// </summary>
    public override void OnLateUse(ZoneInfo zoneInfo, Character chr)
    {
        if (zoneInfo != null)
        {
            zoneInfo.Add3DEffect(mHitEffect, enZoneHitSound.SoundNone, enZoneEffectPos.Zone, 5);
        }
    }
}

/// <summary>
/// This class and the five after it (AltarNoWind, MoveFortSupport, MoveArena2, MoveAltar,
/// HandHpDown) return true from OnUse and override OnLateUse with an empty body.
/// </summary>
public class SpellRedHorse2 : Spell
{
    public SpellRedHorse2(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.RedHorse2;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return true;
    }

    /// <summary>
    /// The empty override replaces the base zone effect, so this spell plays its hit effect from
    /// neither hook.
    /// </summary>
    public override void OnLateUse(ZoneInfo zoneInfo, Character chr)
    {
    }
}

// 재앙의 제단
public class SpellAltarNoWind : Spell
{
    public SpellAltarNoWind(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.AltarNoWind;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return true;
    }

    /// <summary>
    /// Overriding with an empty body means the base 3D zone effect is never played for this spell.
    /// </summary>
    public override void OnLateUse(ZoneInfo zoneInfo, Character chr)
    {
    }
}

// 지원령
public class SpellMoveFortSupport : Spell
{
    public SpellMoveFortSupport(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.MoveFortSupport;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return true;
    }

    /// <summary>
    /// Empty, so no zone or character effect is played when this hook runs.
    /// </summary>
    public override void OnLateUse(ZoneInfo zoneInfo, Character chr)
    {
    }
}

// 투기장
public class SpellMoveArena2 : Spell
{
    public SpellMoveArena2(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.MoveArena2;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return true;
    }

    /// <summary>
    /// Empty override. Unlike SpellMoveArena, this class also shows no status window in OnUse.
    /// </summary>
    public override void OnLateUse(ZoneInfo zoneInfo, Character chr)
    {
    }
}

// 성지
public class SpellMoveAltar : Spell
{
    public SpellMoveAltar(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.MoveAltar;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }
    
    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return true;
    }

    /// <summary>
    /// Empty, which suppresses the inherited zone effect.
    /// </summary>
    public override void OnLateUse(ZoneInfo zoneInfo, Character chr)
    {
    }
}

// 빈곤의 주머니
public class SpellHandHpDown : Spell
{
    public SpellHandHpDown(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.HandHPDown;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return true;
    }

    /// <summary>
    /// Empty override, so the spell shows nothing in either hook.
    /// </summary>
    public override void OnLateUse(ZoneInfo zoneInfo, Character chr)
    {
    }
}

/// <summary>
/// Only sets its type. OnUse gives false and the inherited zone effect is used.
/// </summary>
public class SpellBeauty : Spell
{
    public SpellBeauty(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Beauty;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }
}

/// <summary>
/// Behaves like the base class except for mType: OnUse returns false and OnLateUse plays the 3D
/// zone effect.
/// </summary>
public class SpellChangeZone: Spell
{
    public SpellChangeZone(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.ChangeZone;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }
}

// 방어 주문
public class SpellDefense : Spell
{
    public SpellDefense(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.SpellDefense;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }

    /// <summary>
    /// The zone takes priority. When both arguments are non-null, only the zone gets a 2D effect at
    /// the Zone position. The character gets the effect only when the zone is null, and with both
    /// null nothing happens.
    /// </summary>
    public override void OnLateUse(ZoneInfo zoneInfo, Character chr)
    {
        if (zoneInfo != null)
        {
            zoneInfo.Add2DEffect(mHitEffect, enZoneHitSound.SoundNone, enZoneEffectPos.Zone, 2.2f);
        }
        else if (chr != null)
        {
            chr.Add2DEffect(mHitEffect, enZoneHitSound.SoundNone);            
        }
    }
}


// 기부 주문
public class SpellDonation : Spell
{
    /// <summary>
    /// Only sets its type. OnUse returns false and the base zone effect applies.
    /// </summary>
    public SpellDonation(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Donation;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }
}

// 지진
public class SpellEarthQuake : Spell
{
    public SpellEarthQuake(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.EarthQuake;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    /// <summary>
    /// Returns true without doing anything here. Like SpellFlood, SpellGrasshopper, SpellHarvest
    /// and SpellPlague, its visible effect comes only from the inherited OnLateUse.
    /// </summary>
    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return true;
    }
}

// Fire
public class SpellFire: Spell
{
    public SpellFire(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Fire;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    /// <summary>
    /// Plays the hit effect once at the position of the target zone's object, found from
    /// pkt.targetzone. The base OnLateUse is also kept, so both hooks can play mHitEffect.
    /// </summary>
    public override bool OnUse(GC_UseSpellRes pkt)
    {
        ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(pkt.targetzone);
        // An unknown zone id still returns true; only the effect is skipped.
        if (zoneInfo == null)
        {
            return true;
        }

        Util.PlayEffectOnce(mHitEffect, zoneInfo.mObjZone.transform.position);
        return true;
    }
}


// Flood
public class SpellFlood: Spell
{
    public SpellFlood(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Flood;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    /// <summary>
    /// Returns true with no work. The inherited OnLateUse supplies the only effect.
    /// </summary>
    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return true;
    }
}

//Grasshopper

public class SpellGrasshopper: Spell
{
    public SpellGrasshopper(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Grasshopper;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return true;
    }
}

// Harvest
public class SpellHarvest : Spell
{
    public SpellHarvest(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Harvest;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return true;
    }
}

//Plague
public class SpellPlague : Spell
{
    public SpellPlague(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Plague;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return true;
    }
}

//Provocation
public class SpellProvocation : Spell
{
    public SpellProvocation(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Provocation;
    }

    /// <summary>
    /// Allowed only when GetMyZoneInCreature returns at least one id for this character. For
    /// example, an empty list gives false and a list with one creature gives true; the ids
    /// themselves aren't examined.
    /// </summary>
    public override bool CanUse(int charId)
    {
        List<int> charIdList = GameContext.gameStage.GetMyZoneInCreature(charId);
        if (charIdList.Count == 0)
            return false;

        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }
}


/// <summary>
/// Does nothing in OnUse. In OnLateUse it attaches a 3D buff effect to the character and ignores
/// the zone argument.
/// </summary>
public class SpellRedHorse: Spell
{
    public SpellRedHorse(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.RedHorse;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }

    public override void OnLateUse(ZoneInfo zoneInfo, Character chr)
    {
        if (chr != null)
        {
            chr.Add3DBuffEffect(mHitEffect);
        }
    }
}


public class SpellRefugees: Spell
{
    public SpellRefugees(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Refugees;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    /// <summary>
    /// Plays the effect once at the position of the caster's game object. A missing caster still
    /// returns true, only without the effect.
    /// </summary>
    public override bool OnUse(GC_UseSpellRes pkt)
    {
        Character chr = GameContext.gameStage.GetCharacter(pkt.sender);
        if (chr == null)
        {
            return true;
        }
      
        Util.PlayEffectOnce(mHitEffect, chr.gameObject.transform.position);
        return true;
    }
}

// 안식
public class SpellRest : Spell
{
    public SpellRest(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Rest;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    /// <summary>
    /// Finds the caster's current zone through GetCurrentPos and adds a 3D effect there, with the
    /// same settings as the base OnLateUse.
    /// </summary>
    public override bool OnUse(GC_UseSpellRes pkt)
    {
        Character chr = GameContext.gameStage.GetCharacter(pkt.sender);
        int zonePos = chr.GetCurrentPos();
        ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(zonePos);

        // A zone id that resolves to nothing skips the effect but still returns true.
        if (zoneInfo != null)
        {
            zoneInfo.Add3DEffect(mHitEffect, enZoneHitSound.SoundNone, enZoneEffectPos.Zone, 5);
        }
        return true;
    }
}


public class SpellSacrifice: Spell
{
    public SpellSacrifice(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Sacrifice;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    /// <summary>
    /// Needs both target zones. If either pkt.targetzone or pkt.targetzone2 isn't found, no effect
    /// plays at all, not even on the zone that was found. For example, if targetzone is found and
    /// targetzone2 is missing, it returns true and shows nothing.
    /// </summary>
    public override bool OnUse(GC_UseSpellRes pkt)
    {
        ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(pkt.targetzone);
        if (zoneInfo == null)
        {
            return true;
        }            
        ZoneInfo zoneInfo2 = GameContext.gameStage.GetZoneInfo(pkt.targetzone2);
        if (zoneInfo2 == null)
        {
            return true;
        }            

        // Both calls use the same mHitEffect, one at each zone object's position.
        Util.PlayEffectOnce(mHitEffect, zoneInfo.mObjZone.transform.position);
        Util.PlayEffectOnce(mHitEffect, zoneInfo2.mObjZone.transform.position);
        return true;
    }
}


public class SpellSoul: Spell
{
    public SpellSoul(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Soul;
    }

    public override bool CanUse(int charId)
    {
        return true;
    }

    /// <summary>
    /// Returns true and plays nothing in OnUse. Its late effect is the inherited zone effect.
    /// </summary>
    public override bool OnUse(GC_UseSpellRes pkt)
    {        
        return true;
    }
}
