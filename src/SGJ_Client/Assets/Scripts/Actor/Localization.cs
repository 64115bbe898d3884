/*
 * Holds localized strings in four tables. Each table maps a language name to a column of
 * key-to-text entries. The tables are filled from CSV text: the header row names the languages,
 * and each later row starts with a key. The general table loads itself from Resources on first
 * use, while the card, notice and tip tables fill only when their Load methods run. Lookups try
 * the current language's column, then the first column enumerated, and each getter has its own
 * fallback when both miss. Setting language broadcasts OnLocalize so views can refresh.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    const string GeneralPath = "xml/Localization_general";
    const string CountryPrefix = "country_";
    const string TitleTipPrefix = "tip_title_";
    const string LoadingTipPrefix = "tip_loading_";

    /// <summary>
    /// Null until set; while null, Column falls back to the first column of each table.
    /// </summary>
    static string mLanguage = null;

    static Dictionary<string, Dictionary<string, string>> mGeneral = new Dictionary<string, Dictionary<string, string>>();
    static Dictionary<string, Dictionary<string, string>> mCard = new Dictionary<string, Dictionary<string, string>>();
    static Dictionary<string, Dictionary<string, string>> mNotice = new Dictionary<string, Dictionary<string, string>>();
    static Dictionary<string, Dictionary<string, string>> mTip = new Dictionary<string, Dictionary<string, string>>();
    static List<string> mCountries = new List<string>();

    public static string language
    {
        get { return mLanguage; }
        set
        {
            mLanguage = value;
            // FindObjectsOfType returns only active objects, and DontRequireReceiver keeps objects
            // without an OnLocalize method from raising errors.
            foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
                go.SendMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
        }
    }

    public static string[] knownLanguages
    {
        get
        {
            LoadGeneral();
            return new List<string>(mGeneral.Keys).ToArray();
        }
    }

    public static List<string> Countries
    {
        get
        {
            LoadGeneral();
            // Returns the live list, which the next LoadCSV clears and refills.
            return mCountries;
        }
    }

    public static void LoadCSV(TextAsset asset, bool merge)
    {
        Read(new ByteReader(asset), mGeneral, merge);

        mCountries.Clear();
        // Country codes are first-column keys that start with country_, with the prefix cut off,
        // so country_xx gives xx.
        foreach (string key in First(mGeneral).Keys)
        {
            if (key.StartsWith(CountryPrefix))
                mCountries.Add(key.Substring(CountryPrefix.Length));
        }
    }

    public static void LoadCardCSV(TextAsset asset)
    {
        Read(new ByteReader(asset), mCard, false);
    }

    public static void ReLoadCardCSV(byte[] bytes)
    {
        Read(new ByteReader(bytes), mCard, true);
    }

    public static void LoadNoticeCSV(byte[] bytes)
    {
        Read(new ByteReader(bytes), mNotice, false);
    }

    public static void LoadTipCSV(TextAsset asset)
    {
        Read(new ByteReader(asset), mTip, false);
    }

    public static string Get(string key)
    {
        return Get(key, false);
    }

    public static string Get(string key, bool warnIfMissing)
    {
        LoadGeneral();
        string value;
        if (Find(mGeneral, key, out value))
            return value;

        if (warnIfMissing)
            Debug.LogWarning("Localization key not found: " + key);
        // A missing key comes back unchanged, so untranslated text still shows its key.
        return key;
    }

    public static string GetCard(string key)
    {
        string value;
        // Unlike Get and GetNotice, a missing card key gives an empty string, and the card table
        // never loads itself.
        return Find(mCard, key, out value) ? value : string.Empty;
    }

    public static string GetNotice(string key)
    {
        string value;
        return Find(mNotice, key, out value) ? value : key;
    }

    public static string GetTitleTip()
    {
        return GetRandomTip(TitleTipPrefix);
    }

    public static string GetLoadingTip()
    {
        return GetRandomTip(LoadingTipPrefix);
    }

    static string GetRandomTip(string prefix)
    {
        List<string> tips = new List<string>();
        foreach (KeyValuePair<string, string> pair in Column(mTip))
        {
            if (pair.Key.StartsWith(prefix))
                tips.Add(pair.Value);
        }

        if (tips.Count == 0)
            return string.Empty;
        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
        // Count minus 1.
        return tips[Random.Range(0, tips.Count)];
    }

    static void LoadGeneral()
    {
        // Only an empty table triggers a load, so a CSV with no language columns leaves it empty
        // and the load repeats on every call.
        if (mGeneral.Count == 0)
            LoadCSV(Resources.Load(GeneralPath, typeof(TextAsset)) as TextAsset, false);
    }

    static void Read(ByteReader reader, Dictionary<string, Dictionary<string, string>> table, bool merge)
    {
        // Without merge every language is dropped. With merge, existing entries stay and only the
        // keys in the new rows are overwritten.
        if (!merge)
            table.Clear();

        BetterList<string> header = reader.ReadCSV();
        if (header == null)
            return;

        string[] languages = header.ToArray();
        // Column 0 holds the keys, so languages start at index 1.
        for (int i = 1; i < languages.Length; ++i)
        {
            if (!table.ContainsKey(languages[i]))
                table.Add(languages[i], new Dictionary<string, string>());
        }

        BetterList<string> row = reader.ReadCSV();
        while (row != null)
        {
            // A short row fills only the languages it reaches, and extra cells past the header are
            // dropped. For example, header key,en,ko and row hi,Hello set en[hi] only. A repeated
            // key overwrites the earlier one.
            for (int i = 1; i < row.size && i < languages.Length; ++i)
                table[languages[i]][row[0]] = row[i];
            row = reader.ReadCSV();
        }
    }

    static Dictionary<string, string> Column(Dictionary<string, Dictionary<string, string>> table)
    {
        Dictionary<string, string> column;
        if (mLanguage != null && table.TryGetValue(mLanguage, out column))
            return column;
        return First(table);
    }

    static Dictionary<string, string> First(Dictionary<string, Dictionary<string, string>> table)
    {
        foreach (Dictionary<string, string> first in table.Values)
            return first;
        return new Dictionary<string, string>();
    }

    static bool Find(Dictionary<string, Dictionary<string, string>> table, string key, out string value)
    {
        // When the current column lacks the key, the first column is tried too.
        return Column(table).TryGetValue(key, out value) || First(table).TryGetValue(key, out value);
    }
}
