/*
 * Loads zone placements from the xml/zone_pos CSV resource once through Init, grouping rows by
 * layout id in file order. Get returns the placement at an index within a layout, or null for an
 * unknown layout or an index out of range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZonePosTable
{
    public static bool bInit = false;

    public static Dictionary<int, List<ZonePosInfo>> mPositions = new Dictionary<int, List<ZonePosInfo>>();

    public static void Init()
    {
        if (bInit)
            return;

        TextAsset textAsset = Resources.Load("xml/zone_pos") as TextAsset;
        Read(textAsset);
        // Set even if the resource failed to load, so Init will not try again.
        bInit = true;
    }

    public static ZonePosInfo Get(int posId, int index)
    {
        if (!mPositions.ContainsKey(posId))
        {
            return null;
        }

        List<ZonePosInfo> positions = mPositions[posId];
        if (index < 0 || index >= positions.Count)
        {
            return null;
        }

        return positions[index];
    }

    public static bool Read(TextAsset textAsset)
    {
        if (textAsset == null)
        {
            return false;
        }

        ByteReader br = new ByteReader(textAsset);

        BetterList<string> cols = br.ReadCSV();
        // The first row is discarded.
        cols = br.ReadCSV();

        while (cols != null)
        {
            AddPosCSV(cols);
            cols = br.ReadCSV();
        }
        return true;
    }

    // posId, x, y, z, scale: the rows of one layout in zone order
    private static bool AddPosCSV(BetterList<string> columns)
    {
        int idx = 0;

        int posId = Convert.ToInt32(columns[idx++]);

        ZonePosInfo info = new ZonePosInfo();
        // Parsed with the invariant culture, so "1.5" reads the same whatever the device locale.
        float x = Convert.ToSingle(columns[idx++], System.Globalization.CultureInfo.InvariantCulture);
        float y = Convert.ToSingle(columns[idx++], System.Globalization.CultureInfo.InvariantCulture);
        float z = Convert.ToSingle(columns[idx++], System.Globalization.CultureInfo.InvariantCulture);
        info.mPos = new Vector3(x, y, z);
        info.mScale = Convert.ToSingle(columns[idx++], System.Globalization.CultureInfo.InvariantCulture);

        // A placement's index is its order among rows with the same posId: the third row for
        // layout 2 is Get(2, 2).
        if (!mPositions.ContainsKey(posId))
        {
            mPositions.Add(posId, new List<ZonePosInfo>());
        }
        mPositions[posId].Add(info);
        return true;
    }
}
