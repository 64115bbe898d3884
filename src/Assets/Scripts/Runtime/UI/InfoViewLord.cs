/*
 * Shows a lord card and its option texts in a three-slot info panel. Awake spawns the card under
 * the dock, and SetInfo fills the card and the slots.
 */
using UnityEngine;

public class InfoViewLord : MonoBehaviour
{
    public LordCardBhv lord;
    public GameObject objLordDock;
    public GameObject[] options;
    public UILabel[] titles;
    public UILabel[] descs;

    void Awake()
    {
        if (objLordDock != null)
        {
            GameObject obj = Util.AddChildLocal(objLordDock, Resources.Load("card/LordCard") as GameObject);
            lord = obj.GetComponent<LordCardBhv>();
        }
    }

    public void SetInfo(LordCardInfo info)
    {
        // The level-1 table entry for the card id is shown, not the passed-in info itself.
        LordCardInfo target = LordCardTable.Get(info.LordCardId, 1);

        lord.SetLordCard(target);

        options[0].SetActive(false);
        options[1].SetActive(false);
        options[2].SetActive(false);
        // Slots fill in reverse, so slot i shows option OptionCount-1-i: with two options, slot 0
        // shows option 1. A single option goes to the middle slot.
        for (int i = 0; i < target.OptionCount; i++)
        {
            if(target.OptionCount == 1)
            { 
                options[1].SetActive(true);
                titles[1].text = target.GetDesc(target.OptionCount - 1 - i);
                descs[1].text = target.GetDesc2(target.OptionCount - 1 - i);
            }
            else
            {
                options[i].SetActive(true);
                titles[i].text = target.GetDesc(target.OptionCount - 1 - i);
                descs[i].text = target.GetDesc2(target.OptionCount - 1 - i);
            }
        }
    }
}
