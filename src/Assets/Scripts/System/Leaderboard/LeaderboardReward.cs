/*
 * Loads leaderboard reward rows from an XML resource into a static dictionary keyed by reward id
 * and serves them to the UI. Init runs Read once, and Read parses the document and passes its
 * rewards element to ReadRewards. Get and the two filter methods then read the shared dictionary,
 * so they find nothing until Init has run.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LeaderboardRewardInfo
{
    public int rewardId;
    public string title;
    public int amount1;
    public int amount2;
    public int amount3;
    public int amount4;
    public bool type;
    public int min;
    public int max;
}

public class LeaderboardReward
{
    /// <summary>
    /// Init sets this after its first Read whether or not that Read succeeded, so a failed load is
    /// not tried again.
    /// </summary>
    public static bool bInit = false;
    public static Dictionary<int, LeaderboardRewardInfo> mRewards = new Dictionary<int, LeaderboardRewardInfo>();

    public static void Init()
    {
        if (bInit)
            return;

        string fileName = string.Format("xml/leaderboard_reward");
        Read(fileName);

        bInit = true;
    }

    public static LeaderboardRewardInfo Get(int id)
    {
        if (!mRewards.ContainsKey(id))
            return null;

        return mRewards[id];
    }

    public static List<LeaderboardRewardInfo> GetRewardsWithRank()
    {
        List<LeaderboardRewardInfo> result = new List<LeaderboardRewardInfo>();

        foreach (LeaderboardRewardInfo info in mRewards.Values)
        {
            // Entries whose type attribute parsed as false go here and those with true go to
            // GetRewardsWithPercent, so the two lists split the dictionary between them.
            if (info.type == false)
                result.Add(info);
        }
        return result;
    }

    public static List<LeaderboardRewardInfo> GetRewardsWithPercent()
    {
        List<LeaderboardRewardInfo> result = new List<LeaderboardRewardInfo>();

        foreach (LeaderboardRewardInfo info in mRewards.Values)
        {
            if (info.type == true)
                result.Add(info);
        }
        return result;
    }

    public static bool Read(string fileName)
    {
        TextAsset textAsset = (TextAsset)Resources.Load(fileName);
        if (textAsset == null)
            return false;

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver set, the parser does not fetch external DTDs or entities that the text
        // refers to.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(textAsset.text);

        XmlElement eleRoot = xmlDoc.DocumentElement;
        if (eleRoot == null)
            return false;

        // A missing rewards element arrives as null, and ReadRewards treats that as success with
        // nothing loaded.
        if (!ReadRewards(eleRoot["rewards"]))
            return false;

        return true;
    }
    private static bool ReadRewards(XmlElement elem)
    {
        if (elem == null)
            return true;

        foreach (XmlNode node in elem.ChildNodes)
        {
            XmlElement curElem = node as XmlElement;
            // Comments, text nodes and elements with other names are skipped, and so are reward
            // elements without an id.
            if (curElem == null || curElem.LocalName != "reward")
                continue;
            if (!curElem.HasAttribute("id"))
                continue;

            LeaderboardRewardInfo info = new LeaderboardRewardInfo();
            info.rewardId = int.Parse(curElem.GetAttribute("id"));
            info.title = curElem.GetAttribute("title");
            info.amount1 = int.Parse(curElem.GetAttribute("amount1"));
            info.amount2 = int.Parse(curElem.GetAttribute("amount2"));
            info.amount3 = int.Parse(curElem.GetAttribute("amount3"));
            info.amount4 = int.Parse(curElem.GetAttribute("amount4"));
            info.type = bool.Parse(curElem.GetAttribute("type"));
            info.min = int.Parse(curElem.GetAttribute("min"));
            info.max = int.Parse(curElem.GetAttribute("max"));

            // When an id repeats, Add throws, so the first entry is kept and the later one is only
            // logged.
            try
            {
                mRewards.Add(info.rewardId, info);
            }
            catch (System.ArgumentException e)
            {
                Debug.Log("reward id=" + info.rewardId + " / e : " + e);
            }
        }
        return true;
    }
}
