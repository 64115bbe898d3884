/*
 * Shows a reward result: activates one items entry chosen by a type code and sets the description
 * and item labels.
 */
using System.Security.Cryptography;

using UnityEngine;


public class TrainingResult : MonoBehaviour
{
    public GameObject[] items;
    public UILabel descLabel;
    public UILabel itemLabel;

    public void SetRewardInfo(string desc, string item, int type)
    {
        // Unlisted codes activate nothing; no entry is deactivated here.
        if(type == 200) items[0].SetActive(true);
        else if(type == 300) items[1].SetActive(true);
        else if (type == 500) items[2].SetActive(true);
        else if (type == 100) items[3].SetActive(true);

        descLabel.text = desc;
        itemLabel.text = item;
    }
}
