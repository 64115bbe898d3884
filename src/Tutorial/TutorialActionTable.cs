/*
 * Loads tutorial dialog steps from a CSV asset into a static dictionary keyed by message id. Read
 * splits the text into non-blank lines, and ReadActions skips the header. Each remaining row
 * supplies ten comma-separated fields: message id, dialog type, position, background alpha,
 * portrait type, a main action list, a hide action, a next action list and a funnel string. Both
 * action lists share one small format, parsed into TutorialMainAction entries, each holding an
 * action id with its sub-action numbers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TutorialAction
{
    public const int Dialog_Type1 = 1;
    public const int Dialog_Type2 = 2;

    public const int Act_None = 0;
    public const int Act_CreateCardDeck = 1;
    public const int Act_RollDiceButton = 2;
    public const int Act_CardDeckBhv = 3;
    public const int Act_BattleChoice = 4;
    public const int Act_ZonePopUpBhv = 5;
    public const int Act_EnemyPlayerInfo = 6;
    public const int Act_ForgiveChoiceBhv = 7;
    public const int Act_LocalPlayerInfo = 8;
    public const int Act_FocusZone = 9;
    public const int Act_ZoomInZone = 10;
    public const int Act_ZoomOutZone = 11;
    public const int Act_GoStopChoice = 12;
    public const int Act_UnFocusZone = 13;
    public const int Act_HighLightMonoPoly = 14;
    public const int Act_UnHighLightMonoPoly = 15;
    public const int Act_AltarChoice = 16;

    public int msgId;
    public int dialogType;
    public int posX;
    public int posY;
    public float bgAlpha;
    public int portraitType;
    public List<TutorialMainAction> mainActions = new List<TutorialMainAction>();
    public int hideAction;
    public List<TutorialMainAction> nextActions = new List<TutorialMainAction>();

    public string funnel;

    public TutorialAction()
    {
    }
}

public class TutorialMainAction
{
    public int actionId;
    /// <summary>
    /// Holds the numbers that follow the action id in one colon-separated entry. The parser only
    /// creates an entry when at least one such number is present.
    /// </summary>
    public List<int> subActions = new List<int>();

    public TutorialMainAction()
    {
    }
}

public class TutorialActionTable
{
    public static bool bInit = false;
    public static Dictionary<int, TutorialAction> mTutorialActions = new Dictionary<int, TutorialAction>();
    
    public static void Init()
    {
        // Later calls return at once, and bInit is set even when the asset is missing.
        if (bInit)
            return;
        TextAsset textAsset = Resources.Load("xml/tutorial_action") as TextAsset;
        Read(textAsset);        
        bInit = true;
    }

    public static TutorialAction Get( int key )
    {
        if (!mTutorialActions.ContainsKey(key))
            return null;

        return mTutorialActions[key];
    }

    public static bool Read(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;

        char[] split = new char[] { '\r', '\n' };
        string[] rows = textAsset.text.Split(split, StringSplitOptions.RemoveEmptyEntries);
        if (!ReadActions(rows))
            return false;
        return true;
    }

    private static bool ReadActions( string[] rows )
    {
        for (int i = 1; i < rows.Length; i++)
        {
            // Splitting on commas means no field may contain one, and a row with fewer than ten
            // fields throws IndexOutOfRangeException.
            string[] split = rows[i].Split(new char[] { ',' } );
            int index = 0;
            TutorialAction tutorialAction = new TutorialAction();
            tutorialAction.msgId = Convert.ToInt32(split[index++].Trim());
            tutorialAction.dialogType = Convert.ToInt32(split[index++].Trim());
            tutorialAction.posX = Convert.ToInt32(split[index++].Trim());
            tutorialAction.posY = Convert.ToInt32(split[index++].Trim());
            // Parsed as a double, then narrowed to float.
            tutorialAction.bgAlpha = (float)Convert.ToDouble(split[index++].Trim());            
            tutorialAction.portraitType = Convert.ToInt32(split[index++].Trim());
            string strAction = split[index++].Trim();
            // Entries are separated by ';' and their parts by ':'. For example, "3:1:2;9:4" yields
            // action 3 with sub-actions 1 and 2, plus action 9 with sub-action 4. An entry without
            // ':' such as "5", or an empty field, adds nothing. Parts are not trimmed, and
            // int.Parse throws on any non-numeric part.
            string[] split2 = strAction.Split(new char[] { ';' });
            foreach (string action in split2)
            {
                string[] split3 = action.Split(new char[] { ':' });
                if (split3.Length > 1)
                {
                    TutorialMainAction mainAction = new TutorialMainAction();
                    mainAction.actionId = int.Parse(split3[0]);
                    for (int j = 1; j < split3.Length; j++)
                    {
                        mainAction.subActions.Add(int.Parse(split3[j]));
                    }
                    tutorialAction.mainActions.Add(mainAction);
                }                
            }
            tutorialAction.hideAction = Convert.ToInt32(split[index++].Trim());

            string strNextAct = split[index++].Trim();
            // Uses the same format as the main action field, filling nextActions instead.
            string[] split4 = strNextAct.Split(new char[] { ';' });
            foreach (string nextAct in split4)
            {
                string[] split5 = nextAct.Split(new char[] { ':' });
                if (split5.Length > 1)
                {
                    TutorialMainAction mainAction = new TutorialMainAction();
                    mainAction.actionId = int.Parse(split5[0]);
                    for (int j = 1; j < split5.Length; j++)
                    {
                        mainAction.subActions.Add(int.Parse(split5[j]));
                    }
                    tutorialAction.nextActions.Add(mainAction);
                }
            }
            tutorialAction.funnel = split[index++].Trim();

            // Dictionary.Add throws on a repeated message id.
            mTutorialActions.Add(tutorialAction.msgId, tutorialAction);
        }
        return true;
    }
}
