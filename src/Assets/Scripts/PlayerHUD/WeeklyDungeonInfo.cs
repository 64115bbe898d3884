/*
 * Plain data record of week, league, map, reward and usage values.
 */
using UnityEngine;

public class WeeklyDungeonInfo
{
    public int week;
    public int league;
    public int mapId;
    public int rewardType;
    public int rewardValue;
    public int usepeach;
    public int usecash;
}
