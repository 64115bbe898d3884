/*
 * Loads the attendance reward table from the CSV text asset xml/attend7_table into a static
 * dictionary keyed by the attend column. Init loads it once and sets bInit. Read skips the header
 * row and hands each later row to AddAttend7CSV, which parses six fixed columns. Get then looks
 * rows up by key and returns null for unknown keys.
 */
using System;
using System.Collections.Generic;

public class Attend7Reward
{
    public int attend;
    public int itemType;
    public int itemId;
    public int itemAmout;
    public string itemSpr;
    public float itemScale;
}

public class AttendRewardTable
{
	public static bool bInit = false;
	public static Dictionary<int, Attend7Reward> mAttend7Rewards = new Dictionary<int, Attend7Reward>();

	public AttendRewardTable() {
	}
	
	public static void Init()
	{
		if (bInit) return;
		
		UnityEngine.TextAsset text = (UnityEngine.TextAsset)UnityEngine.Resources.Load("xml/attend7_table");
		Read(text);
		bInit = true;
	}

	public static Attend7Reward Get(int nKey) {
		if (!mAttend7Rewards.ContainsKey(nKey))
			return null;
		
		return mAttend7Rewards[nKey];
	}

    public static bool Read(UnityEngine.TextAsset textAsset)
    {
        if (textAsset == null) return false;

        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();

        // skip the first line
        columns = reader.ReadCSV();
        while (columns != null)
        {
            AddAttend7CSV(columns);
            columns = reader.ReadCSV();
        }

        return true;
    }

    private static bool AddAttend7CSV(BetterList<string> columns)
    {
        int index = 0;
       
        Attend7Reward attend7 = new Attend7Reward();

        attend7.attend = Convert.ToInt32(columns[index++]);
        attend7.itemType = Convert.ToInt32(columns[index++]);
        attend7.itemId = Convert.ToInt32(columns[index++]);
        attend7.itemAmout = Convert.ToInt32(columns[index++]);
        attend7.itemSpr = columns[index++];
        // The sixth column holds an integer percentage, so "150" becomes a scale of 1.5.
        attend7.itemScale = Convert.ToInt32(columns[index++])/100f;
        // Dictionary.Add throws on a repeated attend value, so each key may appear only once in
        // the file.
        mAttend7Rewards.Add(attend7.attend, attend7);

        return true;
    }
}
