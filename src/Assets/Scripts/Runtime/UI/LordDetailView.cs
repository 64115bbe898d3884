/*
 * Shows a lord card with its option texts in a detail panel. Enabling resets the panel to deck 0's
 * current lord with all options hidden. SetLord or Refresh then fill the card and slots from the
 * table entry for an inventory item, which GetCurrentLord returns.
 */
using UnityEngine;

public class LordDetailView : MonoBehaviour
{
    public LordCardBhv lordCard;
    public GameObject objLordDock;

    public GameObject[] options;
    public UILabel[] optTitles;
    public UILabel[] optDescs;
    public UISprite cutSprite;

    InventoryItem currentLord;

    void Awake()
    {
        GameObject obj = Util.AddChildLocal(objLordDock, Resources.Load("card/LordCard") as GameObject);
        lordCard = obj.GetComponent<LordCardBhv>();
    }

    void OnEnable()
    {
        Init();

        if (SceneSingleton<MetaGameAudioController>.Instance != null) { SceneSingleton<MetaGameAudioController>.Instance.ChangeLordBtn(); }
    }

    public InventoryItem GetCurrentLord()
    {
        return currentLord;
    }

    void Init()
    {
        // Init does not set currentLord, so GetCurrentLord keeps whatever SetLord last stored.
        LordCardInfo info = AccountSystem.User.GetCurrentLordCard(0).lordInfo;

        lordCard.SetLordCard(info);

        for (int i = 0; i < options.Length; ++i)
        {
            options[i].SetActive(false);
        }
    }

    public void SetLord(InventoryItem item)
    {
        if (SceneSingleton<MetaGameAudioController>.Instance != null) { SceneSingleton<MetaGameAudioController>.Instance.SelectLord(); }

        // Stored before the lookup, so an item with no table entry still becomes current while the
        // card and slots keep their previous contents.
        currentLord = item;

        LordCardInfo info = LordCardTable.Get(item.nItemId, item.nItemLev);
        if (info == null)
        {
            return;
        }
        lordCard.SetLordCard(info);

        // cutSprite is hidden only for exactly one option; zero or several options show it.
        if (info.OptionCount == 1)
        {
            cutSprite.enabled = false;
        }
        else
        {
            cutSprite.enabled = true;
        }

        for (int i = 0; i < options.Length; ++i)
        {
            options[i].SetActive(false);
        }

        // Options beyond the slot count are skipped, and shown slots take options in reverse, with
        // slot i getting option OptionCount-1-i.
        for (int i = 0; i < info.OptionCount; ++i)
        {
            if(i<options.Length)
            {
                options[i].SetActive(true);
                optTitles[i].text = info.GetDesc(info.OptionCount-1-i);
                optDescs[i].text = info.GetDesc2(info.OptionCount - 1 - i);
            }
        }
    }

    public void Refresh(ushort currentDeckNumber = 0)
    {
        SetLord(AccountSystem.User.GetCurrentLordCard(currentDeckNumber));
    }
}
