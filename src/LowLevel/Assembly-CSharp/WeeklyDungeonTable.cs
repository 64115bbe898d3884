/*
 * Loads the weekly dungeon CSV from Resources once and indexes its rows by week and league. Init
 * reads xml/weekly_dungeon through Read and sets bInit, so later calls return early. Read passes
 * each row to AddDungeonCSV. Get returns null for keys with no row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeeklyDungeonTable
{
	public static bool bInit = false;

	public static Dictionary<string, WeeklyDungeonInfo> mDungeons = new Dictionary<string, WeeklyDungeonInfo>();

	public static void Init()
	{
		if (bInit)
			return;

		TextAsset textAsset = Resources.Load("xml/weekly_dungeon") as TextAsset;
		Read(textAsset);
		bInit = true;
	}

	// key: "{week}{league}", week as DayOfWeek (0 = Sunday)
	public static WeeklyDungeonInfo Get(string key)
	{
		if (!mDungeons.ContainsKey(key))
		{
			return null;
		}

		return mDungeons[key];
	}

	public static bool Read(TextAsset textAsset)
	{
		if (textAsset == null)
		{
			return false;
		}

		ByteReader br = new ByteReader(textAsset);

		BetterList<string> cols = br.ReadCSV();
		// The first ReadCSV reads the header row, which is discarded.
		cols = br.ReadCSV();

		while (cols != null)
		{
			AddDungeonCSV(cols);
			cols = br.ReadCSV();
		}
		return true;
	}

	// week, league, mapId, rewardType, rewardValue, usepeach, usecash
	private static bool AddDungeonCSV(BetterList<string> columns)
	{
		int idx = 0;

		WeeklyDungeonInfo info = new WeeklyDungeonInfo();
		// Convert.ToInt32 throws on non-numeric text, and each row needs at least seven columns.
		info.week = Convert.ToInt32(columns[idx++]);
		info.league = Convert.ToInt32(columns[idx++]);
		info.mapId = Convert.ToInt32(columns[idx++]);
		info.rewardType = Convert.ToInt32(columns[idx++]);
		info.rewardValue = Convert.ToInt32(columns[idx++]);
		info.usepeach = Convert.ToInt32(columns[idx++]);
		info.usecash = Convert.ToInt32(columns[idx++]);

		// Example: week 3 and league 2 give key "32". Two rows with the same week and league make
		// Add throw.
		mDungeons.Add(string.Format("{0}{1}", info.week, info.league), info);
		return true;
	}
}
