/*
 * Loads the training table CSV from Resources once and answers price and experience lookups. Both
 * lookups use a key made from the card grade followed by the train type rounded down to a multiple
 * of 100. Init must run before GetPrice or GetExp; until then every lookup returns 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class TrainingTable : MonoBehaviour
{
    public static bool bInit = false;
    public static Dictionary<string, int> mTrainingPrice = new Dictionary<string, int>();
    public static Dictionary<string, int> mTrainingGetExp = new Dictionary<string, int>();
    
    public static void Init()
    {
        if (bInit)
            return;
        TextAsset text = Resources.Load("xml/training_table") as TextAsset;
        Read(text);
        bInit = true;
    }
    public static int GetPrice(enCardGrade grade, ushort nTrainType )
    {
        // Integer division drops the last two digits. For example, nTrainType 1205 becomes 1200,
        // and with grade value 3 the key is "31200".
        int trainType = nTrainType / 100 * 100;
        string strId = string.Format("{0}{1}", (int)grade, trainType);
        if (!mTrainingPrice.ContainsKey(strId))
            return 0;
        return mTrainingPrice[strId];
    }
    public static int GetExp(enCardGrade grade, ushort nTrainType )
    {
        int trainType = nTrainType / 100 * 100;
        string strId = string.Format("{0}{1}", (int)grade, trainType);
        if (!mTrainingGetExp.ContainsKey(strId))
            return 0;
        return mTrainingGetExp[strId];
    }

    public static bool Read(TextAsset textAsset)
    {
        if (textAsset == null)
            return false;
        ByteReader reader = new ByteReader(textAsset);
        BetterList<string> columns = reader.ReadCSV();
        // The first row is read and discarded as a header.
        columns = reader.ReadCSV();
        while (columns != null)
        {
            AddTrainCSV(columns);
            columns = reader.ReadCSV();
        }
        return true;
    }
    private static bool AddTrainCSV(BetterList<string> columns)
    {
        int i = 0;
        string grade = columns[i++];
        string strType = columns[i++];
        // The grade and type columns are joined as text, so they must match the digits GetPrice
        // builds. Dictionary.Add throws on a repeated grade/type pair.
        int price = Convert.ToInt32(columns[i++]);
        int exp = Convert.ToInt32(columns[i++]);

        string strId = string.Format("{0}{1}", grade, strType);
        mTrainingPrice.Add(strId, price);
        mTrainingGetExp.Add(strId, exp);
        return true;
    }
}
