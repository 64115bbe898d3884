/*
 * Keeps two static, case-insensitive sets of banned entries filled from CSV text assets and tests
 * input against them. Init must run before ReadWords or ReadNames, because the add helpers write
 * into the sets it creates. It uses ordinal comparison when the localization language is English
 * and invariant-culture comparison otherwise. HasForbiddenWord splits a sentence on spaces and
 * flags any word starting with a listed entry, while HasForbiddenName needs a whole-key match.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class ForbiddenTable
{
    public static bool bInit = false;
    public static HashSet<string> mForbiddenWords = null;
    public static HashSet<string> mForbiddenNames = null;

    public static void Init()
    {
        // Existing sets are emptied and then replaced, so calling Init again discards every entry
        // loaded before.
        if (mForbiddenWords != null)
            mForbiddenWords.Clear();

        if (mForbiddenNames != null)
            mForbiddenNames.Clear();

        if (Localization.language != null && Localization.language.Equals("English"))
        {
            mForbiddenNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }
        else
        {
            mForbiddenNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
        }

        if (Localization.language != null && Localization.language.Equals("English"))
        {
            mForbiddenWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }
        else
        {
            mForbiddenWords = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
        }

        bInit = true;
    }

    public static bool ReadWords(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;

        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();       // 컬럼 스킵
        while (columns != null)
        {
            AddWords(columns);
            columns = reader.ReadCSV();
        }

        return true;
    }

    static bool AddWords(BetterList<string> columns)
    {
        // Rows with no cells are skipped and only the first cell is kept; repeated entries
        // collapse into one in the set.
        if (columns.size > 0)
        {
            mForbiddenWords.Add(columns[0]);
        }

        return true;
    }

    public static bool ReadNames(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;

        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();
        columns = reader.ReadCSV();       // 컬럼 스킵
        while (columns != null)
        {
            AddNames(columns);
            columns = reader.ReadCSV();
        }

        return true;
    }

    static bool AddNames(BetterList<string> columns)
    {
        if (columns.size > 0)
        {
            mForbiddenNames.Add(columns[0]);
        }

        return true;
    }
    public static bool HasForbiddenWord(string sentence)
    {
        var words = sentence.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        var forbiddenWords = from x in words
                             from y in mForbiddenWords
                             where x.StartsWith(y, StringComparison.OrdinalIgnoreCase)
                             select x;
        // Returns true when any word matches; a sentence of only spaces yields no words and
        // returns false.
        return forbiddenWords.Count() > 0 ? true : false;
    }
    public static bool HasForbiddenName(string key)
    {
        return mForbiddenNames.Contains(key);
    }
}
