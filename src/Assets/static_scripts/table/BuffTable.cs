/*
 * Loads buff definitions from the CSV text asset xml/buff_table into a static dictionary keyed by
 * buff id. Init runs Read once. Read splits the text into rows, and ReadBuffs turns every row
 * after the first into a BuffInfo. Get returns null for unknown ids.
 */
using System;
using System.Collections.Generic;

public class BuffInfo
{
	public int buffId;
	public string name;
	public int value;
	public string hiteffect;
	public string buffeffect;
	public string endeffect;
	public string sound;
	public string desc;
}

public class BuffTable
{
	public static bool bInit = false;
	
	public static Dictionary<int, BuffInfo> mBuffs = new Dictionary<int, BuffInfo>();

	public BuffTable()
	{
	}
	
	public static void Init()
	{
		if (bInit) return;
			
		UnityEngine.TextAsset text =  UnityEngine.Resources.Load("xml/buff_table") as UnityEngine.TextAsset;
		Read(text);
		bInit = true;
	}

	public static BuffInfo Get(int id)
	{
		if (!mBuffs.ContainsKey(id))
			return null;

		return mBuffs[id];
	}

	public static bool Read(UnityEngine.TextAsset textAsset)
	{
		if (textAsset == null)	return false;
       
		char[] newline = {'\r', '\n'};
		// Splitting on both \r and \n with RemoveEmptyEntries means CRLF line endings and blank
		// lines produce no empty rows.
		string[] rows = textAsset.text.Split(newline, StringSplitOptions.RemoveEmptyEntries);
        if (!ReadBuffs(rows)) return false;

		return true;
	}

	private static bool ReadBuffs(string[] rows)
	{
		for (int i = 1; i < rows.Length; ++i)
		{
			// This is a plain comma split, so a field cannot itself contain a comma.
			string[] cols = rows[i].Split(',');
			int index = 0;

			BuffInfo buff = new BuffInfo();
			buff.buffId = Convert.ToInt32(cols[index++].Trim());
			buff.name = cols[index++].Trim();
			buff.value = Convert.ToInt32(cols[index++].Trim());
			buff.hiteffect = cols[index++].Trim();
			buff.buffeffect = cols[index++].Trim();
			buff.endeffect = cols[index++].Trim();
			buff.sound = cols[index++].Trim();
			// The description comes from localization, not from the CSV; buff 12 uses key
			// buffdesc_12.
			buff.desc = Localization.Get(string.Format("buffdesc_{0}", buff.buffId), true);
			mBuffs.Add(buff.buffId, buff);
		}

		return true;
	}
}
