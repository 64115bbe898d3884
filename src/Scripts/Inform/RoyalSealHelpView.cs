/*
 * Writes the reward ranges of the first four royal seal boxes into four labels each time the view
 * is shown. It reads the item data from the RoyalSealController found in its parents during Awake.
 * Each label gets five lines: coin, gold, peach and two card grades. A value shows once when its
 * minimum and maximum match; otherwise it is shown as a range joined with "~".
 */
using UnityEngine;

public class RoyalSealHelpView : MonoBehaviour {

    public UILabel[] items;

    private RoyalSealController rsController;

    void Awake()
    {
        rsController = NGUITools.FindInParents<RoyalSealController>(gameObject);
    }

    void OnEnable()
    {
        string coin = string.Empty;
        string gold = string.Empty;
        string peach = string.Empty;
        string gen = string.Empty;
        string lord = string.Empty;

        // Needs at least four entries in both rsController.items and items; fewer entries throw.
        for (int i = 0; i < 4; ++i)
        {
            if (rsController.items[i].coin_min == rsController.items[i].coin_max)
            {
                // "#,###" inserts thousands separators, e.g. coin_min 1500 and coin_max 3000 give
                // "1,500~3,000".
                coin = string.Format("{0:#,###}", rsController.items[i].coin_max);
            }
            else
            {
                coin = string.Format("{0:#,###}~{1:#,###}", rsController.items[i].coin_min, rsController.items[i].coin_max);
            }

            if (rsController.items[i].gold_min == rsController.items[i].gold_max)
            {
                gold = string.Format("{0}", rsController.items[i].gold_max);
            }
            else
            {
                gold = string.Format("{0}~{1}", rsController.items[i].gold_min, rsController.items[i].gold_max);
            }

            if (rsController.items[i].peach_min == rsController.items[i].peach_max)
            {
                peach = string.Format("{0}", rsController.items[i].peach_max);
            }
            else
            {
                peach = string.Format("{0}~{1}", rsController.items[i].peach_min, rsController.items[i].peach_max);
            }

            if (rsController.items[i].card_gen_min == rsController.items[i].card_gen_max)
            {
                gen = string.Format("{0}", rsController.items[i].card_gen_max);
            }
            else
            {
                gen = string.Format("{0}~{1}", rsController.items[i].card_gen_max, rsController.items[i].card_gen_min);
            }

            if(rsController.items[i].card_lord_min == rsController.items[i].card_lord_max)
            {
                lord = string.Format("{0}", rsController.items[i].card_lord_max);
            }
            else
            {
                lord = string.Format("{0}~{1}", rsController.items[i].card_lord_max, rsController.items[i].card_lord_min);
            }

            // One label per box, with the five values on separate lines.
            items[i].text = string.Format("{0}\n{1}\n{2}\n{3}\n{4}", coin, gold, peach, gen, lord);
        }
    }
}
