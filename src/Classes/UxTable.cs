/*
 * Loads a comma-separated table from the resource xml/ux_table into one static dictionary of
 * UxInfo keyed by id, shared by every caller. Init reads the resource once and sets bInit, and Get
 * returns null for an unknown id. Read splits the text into non-empty lines and hands them to
 * ReadUXs. ReadUXs skips the header row and turns each later row into one UxAction, appending it
 * to the existing entry when its id repeats.
 */
using System;
using System.Collections.Generic;

public class UxTable
{
    public static bool bInit = false;
    /// <summary>
    /// Nothing here clears this map, so a second Read call appends its rows' actions to entries
    /// already present.
    /// </summary>
    public static Dictionary<int, UxInfo> mUxInfos = new Dictionary<int, UxInfo>();

    //----------------------------------------------------------------------------
    public UxTable() { }

    //----------------------------------------------------------------------------
    public static void Init()
    {
        if (bInit)
        {
            return;
        }

        // Resources.Load returns null when no asset exists at that path, and Read then returns
        // false.
        UnityEngine.TextAsset textAsset1 = (UnityEngine.TextAsset)UnityEngine.Resources.Load("xml/ux_table");
        Read(textAsset1);

        // Set even when Read returned false, so a later Init call never retries the load.
        bInit = true;
    }

    public static UxInfo Get(int key)
    {
        if (!mUxInfos.ContainsKey(key))
        {
            return null;
        }

        return mUxInfos[key];
    }
    //----------------------------------------------------------------------------

    public static bool Read(UnityEngine.TextAsset textAsset)
    {
        if (textAsset == null)
        {
            return false;
        }

        char[] separator = new char[] { '\r', '\n' };
        // Splitting on both CR and LF with empty entries removed handles CRLF and LF endings and
        // drops blank lines, so each entry is one row.
        string[] rows = textAsset.text.Split(separator, StringSplitOptions.RemoveEmptyEntries);

        // UX_Table
        if (!ReadUXs(rows))
        {
            return false;
        }

        return true;
    }

    //----------------------------------------------------------------------------

    private static bool ReadUXs(string[] rows)
    {
        // Row 0 is the header and is never parsed, so a file with only a header adds nothing.
        for (int i = 1; i < rows.Length; ++i)  // 첫줄 제외
        {
            string[] columns = rows[i].Split(',');
            int column = 0;

            // Columns are read by position: id, name, seven integers, unfocus ids, tutorial
            // messages, reload flag and funnel. A shorter row throws IndexOutOfRangeException, and
            // a non-numeric integer cell throws FormatException.
            int id = Convert.ToInt32(columns[column++].Trim());

            string name = columns[column++].Trim();

            UxAction iaction = new UxAction();
            iaction.action = Convert.ToInt32(columns[column++].Trim());
            iaction.eventType = Convert.ToInt32(columns[column++].Trim());
            iaction.eventValue = Convert.ToInt32(columns[column++].Trim());
            iaction.eventState = Convert.ToInt32(columns[column++].Trim());
            iaction.lv = Convert.ToInt32(columns[column++].Trim());
            iaction.eventCompare = Convert.ToInt32(columns[column++].Trim());
            iaction.os = Convert.ToInt32(columns[column++].Trim());

            //List<int>         
            string unfocus_ids = columns[column++].Trim();
            // Empty pieces are skipped: "3;;7" gives [3, 7], and an empty cell gives an empty
            // list.
            string[] ids = unfocus_ids.Split(';');
            iaction.unfocusIds = new List<int>();
            foreach (string tmp_id in ids)
            {
                if (tmp_id.Equals(string.Empty))
                {
                    continue;
                }
                else
                {
                    iaction.unfocusIds.Add(Int32.Parse(tmp_id));
                }
            }

            //List<int>
            string strMsgs = columns[column++].Trim();
            iaction.tutorialmsgs = new List<int>();
            if (!string.IsNullOrEmpty(strMsgs) )
            {
                string[] msgs = strMsgs.Split(';');
                foreach (string tmp_id in msgs)
                {
                    // Both empty pieces and "0" are dropped, so "12;0" gives [12] and "0" gives an
                    // empty list.
                    if (tmp_id.Equals(string.Empty) || tmp_id.Equals("0"))
                    {
                        continue;
                    }
                    else
                    {
                        iaction.tutorialmsgs.Add(Int32.Parse(tmp_id));
                    }
                }
            }

            //bool
            iaction.reloadInstant = Convert.ToInt32(columns[column++].Trim()) == 1 ? true : false;

            iaction.funnel = columns[column++].Trim();

            //이미 맵에 있다면
            if (mUxInfos.ContainsKey(id))
            {
                //같은 UX아이디로 Action들이 여러개 들어가도록 
                mUxInfos[id].actions.Add(iaction);
            }
            else
            {
                UxInfo uxInfo = new UxInfo();
                uxInfo.id = id;
                uxInfo.name = name;
                uxInfo.actions.Add(iaction);

                mUxInfos.Add(uxInfo.id, uxInfo);
            }
        }

        // Returns true whenever the loop finishes; bad rows throw instead of returning false.
        return true;
    }
}
