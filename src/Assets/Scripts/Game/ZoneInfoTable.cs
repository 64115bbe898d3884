/*
 * Loads the zone table from the xml/zone_info CSV resource into a static dictionary keyed by zone
 * id, once per run through Init. Read discards the first row and passes each later row to
 * AddZoneCSV, which fills six fixed fields and then one ZoneValueInfo per full group of five
 * columns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZoneInfoTable
{
    public static bool bInit = false;

    public static Dictionary<int, ZoneBasicInfo> mZones = new Dictionary<int, ZoneBasicInfo>();

    public static void Init()
    {
        if (bInit)
            return;

        TextAsset textAsset = Resources.Load("xml/zone_info") as TextAsset;
        Read(textAsset);
        // Set even when the resource is missing, so Init will not retry.
        bInit = true;
    }

    public static ZoneBasicInfo Get(int id)
    {
        if (!mZones.ContainsKey(id))
        {
            return null;
        }

        return mZones[id];
    }

    public static bool Read(TextAsset textAsset)
    {
        if (textAsset == null)
        {
            return false;
        }

        ByteReader br = new ByteReader(textAsset);

        BetterList<string> cols = br.ReadCSV();
        // The first row is read and discarded.
        cols = br.ReadCSV();

        while (cols != null)
        {
            AddZoneCSV(cols);
            cols = br.ReadCSV();
        }
        return true;
    }

    // id, type, racetype, canLevelup, nameId, model, then construct, buy, sell, tollWin, tollLose for each level
    private static bool AddZoneCSV(BetterList<string> columns)
    {
        int idx = 0;

        ZoneBasicInfo info = new ZoneBasicInfo();
        info.id = Convert.ToInt32(columns[idx++]);
        info.type = Convert.ToInt32(columns[idx++]);
        info.racetype = Convert.ToInt32(columns[idx++]);
        info.canLevelup = (Convert.ToInt32(columns[idx++]) != 0);
        info.nameId = Convert.ToInt32(columns[idx++]);
        info.model = columns[idx++];

        // A partial group is ignored: 6 fixed plus 12 columns gives two groups, leaving 2 columns
        // unused.
        while (idx + 5 <= columns.size)
        {
            ZoneValueInfo value = new ZoneValueInfo();
            value.construct = Convert.ToInt32(columns[idx++]);
            value.buy = Convert.ToInt32(columns[idx++]);
            value.sell = Convert.ToInt32(columns[idx++]);
            value.tollWin = Convert.ToInt32(columns[idx++]);
            value.tollLose = Convert.ToInt32(columns[idx++]);
            info.valueInfos.Add(value);
        }

        // A duplicate id throws from Dictionary.Add and stops the rest of the read.
        mZones.Add(info.id, info);
        return true;
    }
}
