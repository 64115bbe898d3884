/*
 * Reads the story table asset once and groups its rows by mode. Read splits the text into lines
 * and drops blank ones. ReadStorys skips the header line, splits each remaining line on commas,
 * trims every field and appends the row to its mode's list. Get returns that stored list itself,
 * so changes made through it, such as to the runtime flags, persist in the table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StoryModeInfo
{
    public const int StoryMode_Tutorial = 1;

    public int mode;
    public int mapId;
    public int seq;
    public bool repeatable;
    public string titleKey;
    public string descKey;
    public string titleSpr;
    public string objectiveKey;
    public int rewardRating;
    public int rewardType;
    public int rewardItem;
    public int rewardAmount;
    public string rewardSpr;

    // runtime data
    public bool hasplay;
    public bool locked;
    public bool getreward;
    
    public StoryModeInfo()
    {
    }
}

public class StoryModeTable
{
    public static bool bInit = false;
    public static Dictionary<int, List<StoryModeInfo>> mStoryModes =
        new Dictionary<int, List<StoryModeInfo>>();
    
    public static void Init()
    {
        if (bInit)
        {
            return;
        }
        TextAsset textAsset = Resources.Load("xml/story_table") as TextAsset;
        Read(textAsset);
        
        bInit = true;
    }

    public static List<StoryModeInfo> Get(int mode)
    {
        // Returns null, not an empty list, for a mode that has no rows.
        if (!mStoryModes.ContainsKey(mode))
            return null;
        return mStoryModes[mode];
    }

    public static bool Read(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;

        char[] split = new char[] { '\r', '\n' };
        string[] rows = textAsset.text.Split(split, StringSplitOptions.RemoveEmptyEntries);
        if (!ReadStorys(rows))
            return false;
        return true;
    }

    private static bool ReadStorys(string[] rows)
    {
        for (int i = 1; i < rows.Length; i++)
        {
            // Fields are split on every comma, so no field can contain one; a row needs thirteen
            // fields or the indexing throws IndexOutOfRangeException.
            string[] split = rows[i].Split(new char[] { ',' } );
            int index = 0;
            StoryModeInfo info = new StoryModeInfo();
            info.mode = Convert.ToInt32(split[index++].Trim());
            info.mapId = Convert.ToInt32(split[index++].Trim());
            info.seq = Convert.ToInt32(split[index++].Trim());
            // Any nonzero value counts as repeatable, for example 2.
            info.repeatable = Convert.ToInt32(split[index++].Trim()) == 0 ? false : true;
            info.titleKey = split[index++].Trim();
            info.descKey = split[index++].Trim();
            info.titleSpr = split[index++].Trim();
            info.objectiveKey = split[index++].Trim();
            info.rewardRating = Convert.ToInt32(split[index++].Trim());
            info.rewardType = Convert.ToInt32(split[index++].Trim());
            info.rewardItem = Convert.ToInt32(split[index++].Trim());
            info.rewardAmount = Convert.ToInt32(split[index++].Trim());
            info.rewardSpr = split[index++].Trim();

            // Creates the list on the first row of a mode and appends later rows to it, so order
            // within a mode follows the file.
            if (mStoryModes.ContainsKey(info.mode))
            {
                mStoryModes[info.mode].Add(info);
            }
            else
            {
                List<StoryModeInfo> pList = new List<StoryModeInfo>();
                pList.Add(info);
                mStoryModes.Add(info.mode, pList);
            }
        }
        return true;
    }
}
