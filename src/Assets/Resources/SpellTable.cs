/*
 * Loads spell definitions from a CSV text resource into two static lookup tables, one keyed by
 * spell id and one by shop item id, and builds a Spell subclass for each row from its type column.
 * Init loads the resource only on its first call; later calls just refresh the localized names and
 * descriptions of spells already built. Read drops the first CSV row and passes each remaining row
 * to AddSpellCSV, which parses the columns in a fixed order, swaps the name and description text
 * for localized strings keyed by spell id, and registers the spell. Get and GetSpellByItemId
 * return null for unknown keys, and three small Spell subclasses follow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpellTable
{
    /// <summary>
    /// Base for the action description keys, ten key numbers per spell: spell 5 gives
    /// ui_spell_40050, ui_spell_40051 and ui_spell_40052 for the three getters below.
    /// </summary>
    public const int STRING_ACTION_DESC_BASE = 40000;
    /// <summary>
    /// Marks that the table has been loaded, so a later Init reloads text instead of parsing the
    /// CSV again.
    /// </summary>
    public static bool bInit = false;
    public static void Init()
    {
        if (bInit)
        {
            ReloadLanguage();
        }
        else
        {
            // The as cast yields null when the loaded asset is missing or not a TextAsset, and
            // Read then returns false without adding spells.
            TextAsset textAsset = Resources.Load("xml/spell_table") as TextAsset;
            Read(textAsset);
            bInit = true;
        }
    }

    /// <summary>
    /// Only mSpells is walked, but mSpellItemCards holds the same Spell instances, so item card
    /// lookups see the new text as well.
    /// </summary>
    private static void ReloadLanguage()
    {
        foreach (Spell spell in mSpells.Values)
        {
            spell.mSpellName = Localization.Get(string.Format("spellname_{0}", spell.mSpellId), true);
            spell.mDesc = Localization.Get(string.Format("spelldesc_{0}", spell.mSpellId), true);
        }
    }

    /// <summary>
    /// Returns the first of the spell's three action description strings, the one at the base key
    /// with offset 0.
    /// </summary>
    public static string GetSpellActionDesc1(int nSpellId)
    {
        return Localization.Get(string.Format("ui_spell_{0}", STRING_ACTION_DESC_BASE + nSpellId * 10), true);
    }

    public static string GetSpellActionDesc2(int nSpellId)
    {
        return Localization.Get(string.Format("ui_spell_{0}", STRING_ACTION_DESC_BASE + nSpellId * 10 + 1), true);
    }

    public static string GetSpellActionDesc3(int nSpellId)
    {
        return Localization.Get(string.Format("ui_spell_{0}", STRING_ACTION_DESC_BASE + nSpellId * 10 + 2), true);
    }

    /// <summary>
    /// Spells keyed by spell id; the second table keys the same objects by shop item id and holds
    /// only spells whose shop item id is above zero.
    /// </summary>
    public static Dictionary<int, Spell> mSpells = new Dictionary<int, Spell>();
    public static Dictionary<int, Spell> mSpellItemCards = new Dictionary<int, Spell>();

    /// <summary>
    /// Returns null rather than throwing when the id was never loaded or its row was skipped.
    /// </summary>
    public static Spell Get(int id)
    {
        if (!mSpells.ContainsKey(id))
        {
            return null;
        }

        return mSpells[id];
    }

    public static Spell GetSpellByItemId(int shopItemId)
    {
        if (mSpellItemCards.ContainsKey(shopItemId))
            return mSpellItemCards[shopItemId];

        return null;
    }

    /// <summary>
    /// Returns false only for a null asset; the results of AddSpellCSV are ignored, so a true
    /// result does not mean every row was added.
    /// </summary>
    public static bool Read(TextAsset textAsset)
    {
        if (textAsset == null)
        {
            return false;
        }

        ByteReader br = new ByteReader(textAsset);

        BetterList<string> cols = br.ReadCSV();
        // The first row read is overwritten unused, which treats it as a header row.
        cols = br.ReadCSV();

        // ReadCSV returns null at the end of the data, which ends the loop.
        while (cols != null)
        {
            AddSpellCSV(cols);
            cols = br.ReadCSV();
        }
        return true;
    }

    /// <summary>
    /// Columns are read in this order: skip flag, id, name, type, code, value, value2, scope,
    /// target, use type, shop item id, buff type, hit effect, description. Convert.ToInt32 throws
    /// on non-numeric text, and Dictionary.Add throws on a repeated spell id or a repeated positive
    /// shop item id, so such rows stop the load.
    /// </summary>
    private static bool AddSpellCSV(BetterList<string> columns)
    {
        int idx = 0;

        // A row whose first column is 0 is left out of both tables but still counts as handled.
        bool bSkip = (Convert.ToInt32(columns[idx++]) == 0);
        if (bSkip)
            return true;

        int nSpellId = Convert.ToInt32(columns[idx++]);

        string name = columns[idx++];
        // The name column is read only to keep idx in step; the stored name always comes from
        // localization under spellname_ plus the id.
        name = Localization.Get(string.Format("spellname_{0}", nSpellId), true);

        // The cast does not check the number, so a type value with no case below falls through to
        // a plain Spell.
        enSpellType eType = (enSpellType)Convert.ToInt32(columns[idx++]);
        // The code column is stepped over and never used.
        idx++; // code

        int value = Convert.ToInt32(columns[idx++]);
        int value2 = Convert.ToInt32(columns[idx++]);
        // The scope value is held in target and the target value in aim, and the constructors
        // receive them in that order.
        enSpellScope target = (enSpellScope)Convert.ToInt32(columns[idx++]);
        enSpellTarget aim = (enSpellTarget)Convert.ToInt32(columns[idx++]);
        enSpellUseType useType = (enSpellUseType)Convert.ToInt32(columns[idx++]);

        int shopItemId = Convert.ToInt32(columns[idx++]);
        enBuffType buffType = (enBuffType)Convert.ToInt32(columns[idx++]);

        string hitEffect = columns[idx++];

        string desc = columns[idx++];
        // Like the name, the description column only advances idx; the stored text is the
        // spelldesc_ localization for the id.
        desc = Localization.Get(string.Format("spelldesc_{0}", nSpellId), true);

        Spell spell;
        // Each case builds the subclass for its type with the same seven arguments, so the
        // subclass sets its own mType on top of the base constructor.
        switch (eType)
        {
            case enSpellType.Beauty: spell = new SpellBeauty(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.Refugees: spell = new SpellRefugees(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.Provocation: spell = new SpellProvocation(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.Sacrifice: spell = new SpellSacrifice(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.Rest: spell = new SpellRest(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.Donation: spell = new SpellDonation(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.Fire: spell = new SpellFire(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.Harvest: spell = new SpellHarvest(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.Thunder: spell = new SpellThunder(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.Plague: spell = new SpellPlague(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.Flood: spell = new SpellFlood(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.Grasshopper: spell = new SpellGrasshopper(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.EarthQuake: spell = new SpellEarthQuake(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.RedHorse: spell = new SpellRedHorse(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.UnluckHorse: spell = new SpellUnluckHorse(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.Soul: spell = new SpellSoul(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.ChangeZone: spell = new SpellChangeZone(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.SpellDefense: spell = new SpellDefense(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.TollFree: spell = new SpellTollFree(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.MoveGamble: spell = new SpellMoveGamble(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.MoveStart: spell = new SpellMoveStart(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.ChangeCard: spell = new SpellChangeCard(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.ExitRestZone: spell = new SpellExitRestZone(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.MoraleInit: spell = new SpellMoraleInit(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.Ambush: spell = new SpellAmbush(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.ExchangeZone: spell = new SpellExchangeZone(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.RedHorse2: spell = new SpellRedHorse2(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.AltarNoWind: spell = new SpellAltarNoWind(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.MoveTribe: spell = new SpellMoveTribe(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.Salvation: spell = new SpellSalvation(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.AttackDown: spell = new SpellAttackDown(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.HPDown: spell = new SpellHPDown(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.MoveArena: spell = new SpellMoveArena(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.MoveRestZone: spell = new SpellMoveRestZone(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.MoveNonLevUpZone: spell = new SpellMoveNonLevUpZone(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.TollPlus: spell = new SpellTollPlus(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.MoveReverse: spell = new SpellMoveReverse(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.ChangeRestZone: spell = new SpellChangeRestZone(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.MoveFortSupport: spell = new SpellMoveFortSupport(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.MoveArena2: spell = new SpellMoveArena2(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.MoveAltar: spell = new SpellMoveAltar(nSpellId, name, value, value2, useType, target, aim); break;
            case enSpellType.HandHPDown: spell = new SpellHandHpDown(nSpellId, name, value, value2, useType, target, aim); break;
            // Any type without a case of its own becomes a base Spell with the row's values.
            default: spell = new Spell(nSpellId, name, value, value2, useType, target, aim); break;
        }

        // These fields are not constructor arguments, so they are set on whichever subclass was
        // built.
        spell.mHitEffect = hitEffect;
        spell.mShopItemId = shopItemId;
        spell.mBuffType = buffType;
        spell.mDesc = desc;

        mSpells.Add(nSpellId, spell);
        // A shop item id of 0 or less means the spell is not an item card and gets no entry in the
        // second table.
        if (spell.mShopItemId > 0)
            mSpellItemCards.Add(spell.mShopItemId, spell);
        return true;
    }
}
//--------------------------------------------------------------
public class SpellThunder : Spell
{
    /// <summary>
    /// Passes all row values to the base constructor, then sets mType to Thunder.
    /// </summary>
    public SpellThunder(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.Thunder;
    }

    /// <summary>
    /// Places no condition on the character id, so it reports true for every character.
    /// </summary>
    public override bool CanUse(int charId)
    {
        return true;
    }

    /// <summary>
    /// Returns false without reading the response packet.
    /// </summary>
    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }
}
//--------------------------------------------------------------
public class SpellTollFree : Spell
{
    /// <summary>
    /// Passes all row values to the base constructor, then sets mType to TollFree.
    /// </summary>
    public SpellTollFree(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.TollFree;
    }

    /// <summary>
    /// Reports true for any character id.
    /// </summary>
    public override bool CanUse(int charId)
    {
        return true;
    }

    /// <summary>
    /// Returns false without reading the packet; the visible effect of this spell is played in
    /// OnLateUse.
    /// </summary>
    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }

    /// <summary>
    /// Shows the spell's hit effect on the given character with no hit sound; the zone is not used,
    /// and a null character makes this do nothing.
    /// </summary>
    public override void OnLateUse(ZoneInfo zoneInfo, Character chr)
    {
        if (chr != null)
        {
            chr.Add2DEffect(mHitEffect, enZoneHitSound.SoundNone);
        }
    }
}
//--------------------------------------------------------------
public class SpellUnluckHorse : Spell
{
    /// <summary>
    /// Passes all row values to the base constructor, then sets mType to UnluckHorse.
    /// </summary>
    public SpellUnluckHorse(int id, string strName, int nValue, int nValue2, enSpellUseType useType, enSpellScope target, enSpellTarget targetType)
        : base(id, strName, nValue, nValue2, useType, target, targetType)
    {
        mType = enSpellType.UnluckHorse;
    }

    /// <summary>
    /// Reports true for any character id.
    /// </summary>
    public override bool CanUse(int charId)
    {
        return true;
    }

    /// <summary>
    /// Returns false without reading the response packet.
    /// </summary>
    public override bool OnUse(GC_UseSpellRes pkt)
    {
        return false;
    }
}
//--------------------------------------------------------------
