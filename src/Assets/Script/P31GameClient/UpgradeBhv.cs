/*
 * Runs a zone-upgrade dialog where the player picks how many construction levels of one zone to
 * buy, then reports the choice to the server. SetLevelValues must be called with the zone data
 * first. It titles the level buttons by the zone's race, marks each level as owned, buyable or
 * locked, preselects the buyable ones and registers the dialog as a modal UI sequence.
 * OnSelectButton also selects the level just below a clicked one and refuses to clear a level
 * while the one above it is selected. RefreshValues re-totals cost and toll after each change, and
 * OnCompleteButton or OnExitButton sends a CG_LevUpZoneReq before Hide destroys the dialog.
 */
using UnityEngine;

public class UpgradeBhv : UISeqControl
{
    public UILabel cityName;
    public UISprite nation;
    public UIButton[] levels;
    public GameObject[] objLevelDocks;
    public UILabel[] nameLevels;
    public UILabel necessaryAmt;
    public UILabel damageAmt;
    public GameObject exitButtonObj;
    public UpgradeTutorialBhv tutorialBhv;

    public TweenPosition twPos;
    public TweenAlpha twAlpha;

    /// <summary>
    /// Zone being shown. Init clears it and SetLevelValues sets it again; RefreshValues and both
    /// send handlers read it.
    /// </summary>
    private ZoneInfo zInfo;
    /// <summary>
    /// Handle returned by GameUIContext.AddUISequence, which Hide passes back to RemoveUISequence.
    /// </summary>
    private int mUISeq;
    /// <summary>
    /// Level the zone already has. After each click, OnSelectButton deselects every level below
    /// this index.
    /// </summary>
    private int currentLevel;

    /// <summary>
    /// Race set by SetRace. LoadUpgrade reads whatever value it holds when Start runs.
    /// </summary>
    enRaceType currentRace;
    bool bLoadBundle;

    void Start()
    {
        LoadUpgrade();
    }

    /// <summary>
    /// Clears the zone and every level's selection and check mark, so SetLevelValues starts from an
    /// empty selection.
    /// </summary>
    void Init()
    {
        zInfo = null;
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].GetComponent<UpgradeItem>().selected = false;
            levels[i].GetComponent<UpgradeItem>().check.enabled = false;
        }
        currentLevel = 0;
    }

    /// <summary>
    /// Fills each level title from one of three four-key localization sets: Choc and Oh have their
    /// own and every other race uses the default set. Each set has four keys, so nameLevels can
    /// hold at most four labels.
    /// </summary>
    void SetRace(enRaceType race)
    {
        currentRace = race;

        string[] keyChoc = new string[4] { "ui_upgradezone_lv_title_choc1", "ui_upgradezone_lv_title_choc2", "ui_upgradezone_lv_title_choc3", "ui_upgradezone_lv_title_choc4" };
        string[] keyOh = new string[4] { "ui_upgradezone_lv_title_oh1", "ui_upgradezone_lv_title_oh2", "ui_upgradezone_lv_title_oh3", "ui_upgradezone_lv_title_oh4" };
        string[] keyDef = new string[4] { "ui_upgradezone_lv_title1", "ui_upgradezone_lv_title2", "ui_upgradezone_lv_title3", "ui_upgradezone_lv_title4" };
        for (int i = 0; i < nameLevels.Length; i++)
        {
            if (race == enRaceType.Choc)
                nameLevels[i].text = Localization.Get(keyChoc[i]);
            else if (race == enRaceType.Oh)
                nameLevels[i].text = Localization.Get(keyOh[i]);
            else
                nameLevels[i].text = Localization.Get(keyDef[i]);
        }
    }

    /// <summary>
    /// canStep is how many levels above currentLv may be bought now, and passbtn shows the exit
    /// button. When passbtn is false the tutorial overlay is added and level hints are lit for the
    /// listed currentLv/canStep pairs; a hidden exit button also disables the back key in Update.
    /// </summary>
    public void SetLevelValues(ZoneInfo zoneInfo, int canStep, int currentLv, bool passbtn)
    {
        currentLevel = currentLv;

        if (passbtn)
        {
            exitButtonObj.SetActive(true);
        }
        else
        {
            // 지역강화 튜토리얼이면 버튼 감추기
            exitButtonObj.SetActive(false);

            GameObject TutorialFoc = Util.AddChildLocal(this.gameObject, Resources.Load("IngameUI/tutorial/tutorial_select_Upgrade") as GameObject);
            tutorialBhv = TutorialFoc.GetComponent<UpgradeTutorialBhv>();
            if (tutorialBhv != null)
            {
                if (currentLv == 0 && canStep == 1)
                    tutorialBhv.objLevels[0].SetActive(true);
                else if (currentLv == 1 && canStep == 1)
                    tutorialBhv.objLevels[1].SetActive(true);
                else if (currentLv == 0 && canStep == 2)
                {
                    tutorialBhv.objLevels[0].SetActive(true);
                    tutorialBhv.objLevels[1].SetActive(true);
                }
            }
        }

        // Init runs after the tutorial setup and before zInfo is assigned, because it clears zInfo
        // and all selections.
        Init();
        zInfo = zoneInfo;

        // SetRace must run before the next loop, which formats the third and fourth descriptions
        // with the title of the level below.
        SetRace(zInfo.Race);

        cityName.text = zInfo.Name;
        nation.spriteName = GameDefine.GetCreatureRaceName(zInfo.Race);

        // Each value entry fills the button at the same index. RefreshValues later reads
        // mValueInfos for every button, so the list needs at least levels.Length entries.
        for (int i = 0; i < zoneInfo.mValueInfos.Count; i++)
        {
            ZoneValueInfo zvInfo = zoneInfo.mValueInfos[i];
            UpgradeItem item = levels[i].GetComponent<UpgradeItem>();

            if (i == 2)
                item.lbCheck.text = string.Format(Localization.Get("ui_upgradezone_lv_desc3"), nameLevels[i - 1].text);
            else if (i == 3)
                item.lbCheck.text = string.Format(Localization.Get("ui_upgradezone_lv_desc4"), nameLevels[i - 1].text);

            item.SetInfo(zvInfo.construct);
        }

        // Example: currentLv 0 with canStep 2 makes level 0 owned, levels 1 and 2 buyable and
        // preselected, and level 3 locked. Owned and locked buttons are disabled.
        for (int i = 0; i < levels.Length; i++)
        {
            if (i <= currentLv)
            {
                levels[i].GetComponent<UpgradeItem>().SetPossible(UpgradeItem.UPGRADE_ALREADY);
                levels[i].GetComponent<UpgradeItem>().price.color = new Color(108 / 255f, 62 / 255f, 55 / 255f, 1f);
                levels[i].GetComponent<UpgradeItem>().checkBG.alpha = 0.35f;
                levels[i].isEnabled = false;
            }
            else if (i > (currentLv + canStep))
            {
                levels[i].GetComponent<UpgradeItem>().SetPossible(UpgradeItem.UPGRADE_NOTAVAIL);
                levels[i].isEnabled = false;
            }
            else
            {
                levels[i].GetComponent<UpgradeItem>().SetPossible(UpgradeItem.UPGRADE_POSSIBLE);
                levels[i].GetComponent<UpgradeItem>().price.color = Color.white;
                levels[i].isEnabled = true;

                // 검문소 선택 하도록
                levels[i].GetComponent<UpgradeItem>().ToggleItem();
            }
        }

        RefreshValues();

        twPos.ResetToBeginning();
        twAlpha.ResetToBeginning();

        twPos.PlayForward();
        twAlpha.PlayForward();

        // The returned handle lets Hide remove exactly this entry.
        mUISeq = GameUIContext.AddUISequence(this);
    }

    /// <summary>
    /// Makes the UI modal and shows the upgrade tip; Hide undoes both.
    /// </summary>
    public override void OnActivation()
    {
        base.OnActivation();

        GameUIContext.DoModal = true;

        GameUIContext.tipController.ShowGameTip("upgrade_zone");
    }

    /// <summary>
    /// A click is ignored when the next level is still selected; the literal 3 is the top level
    /// index. Otherwise the level below is selected if it was not, the clicked level toggles, and
    /// levels under currentLevel are cleared. Example with levels 1 and 2 selected: clicking 1 does
    /// nothing, while clicking 2 deselects it.
    /// </summary>
    public void OnSelectButton()
    {
        int index = GetIndexOfItemArray(UIButton.current);

        if (index != 3)
            if (levels[index + 1].GetComponent<UpgradeItem>().selected)
                return;

        if (!levels[index - 1].GetComponent<UpgradeItem>().selected)
            levels[index - 1].GetComponent<UpgradeItem>().ToggleItem();

        UIButton.current.GetComponent<UpgradeItem>().ToggleItem();

        for (int i = 0; i < currentLevel; i++)
        {
            if (levels[i].GetComponent<UpgradeItem>().selected)
                levels[i].GetComponent<UpgradeItem>().ToggleItem();
        }

        RefreshValues();
    }

    /// <summary>
    /// Cost is the sum of construct over all selected levels. Toll is the tollLose of the highest
    /// selected level, since each match overwrites it. The sum is shown in thousands for English
    /// and Indonesian and in ten-thousands otherwise, truncated, so 130000 shows as 130 or 13.
    /// </summary>
    void RefreshValues()
    {
        int sum = 0;
        int tollLose = 0;

        for (int i = 0; i < levels.Length; i++)
        {
            ZoneValueInfo zv = zInfo.mValueInfos[i];

            if (levels[i].GetComponent<UpgradeItem>().selected)
            {
                sum += zv.construct;
                tollLose = zv.tollLose;
            }
        }

        int temp = sum;
        if (Localization.language == "English" || Localization.language == "Indonesian")
        {
            temp = sum / 1000;
        }
        else
        {
            temp = sum / 10000;
        }

        necessaryAmt.text = string.Format(Localization.Get("ui_upgradezone_money"), temp);
        damageAmt.text = string.Format(Localization.Get("ui_upgradezone1"), Util.DisplayMoney(tollLose));
    }

    /// <summary>
    /// Removes the tip, any open tutorial message and this UI sequence, clears modal mode and
    /// destroys the dialog, so it is never reused after closing.
    /// </summary>
    public void Hide()
    {
        GameUIContext.tipController.HideGameTip();

        if (NewTutorialMsgBhv.Instance != null)
            NewTutorialMsgBhv.Instance.Close();

        GameUIContext.RemoveUISequence(mUISeq);

        GameUIContext.DoModal = false;

        Destroy(gameObject);
    }

    /// <summary>
    /// The step sent is the number of selected levels, not the index of the highest one.
    /// </summary>
    public void OnCompleteButton()
    {
        int nCount = 0;

        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i].GetComponent<UpgradeItem>().selected)
                nCount++;
        }

        CG_LevUpZoneReq packet = new CG_LevUpZoneReq();
        packet.cancel = false;
        packet.step = nCount;
        packet.zId = zInfo.mZoneId;
        packet.SendPacket();

        TapjoyUnity.Tapjoy.TrackEvent("Play", "지역 강화 여부", TapJoyInfo.GetUpgradeChoice(true), zInfo.Name);

        Hide();
    }

    /// <summary>
    /// The cancel request carries a zero step and zone id; zInfo is read only for the tracked
    /// event.
    /// </summary>
    public void OnExitButton()
    {
        CG_LevUpZoneReq packet = new CG_LevUpZoneReq();
        packet.cancel = true;
        packet.step = 0;
        packet.zId = 0;
        packet.SendPacket();

        TapjoyUnity.Tapjoy.TrackEvent("Play", "지역 강화 여부", TapJoyInfo.GetUpgradeChoice(false), zInfo.Name);

        Hide();
    }


    /// <summary>
    /// The Android back key acts as the exit button only while that button is shown, so during the
    /// tutorial it does nothing.
    /// </summary>
    void Update()
    {
        if (Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && exitButtonObj.activeSelf)
            {
                OnExitButton();
            }
        }
    }

    /// <summary>
    /// Returns -1 when btn is not one of the level buttons.
    /// </summary>
    int GetIndexOfItemArray(UIButton btn)
    {
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i] == btn)
                return i;
        }

        return -1;
    }
    /// <summary>
    /// Adds the illustration prefab numbered i + 1 into each dock. Choc uses the choc set and every
    /// other race uses the oh set.
    /// </summary>
    void LoadUpgrade()
	{
        for (int i = 0; i < objLevelDocks.Length; i++)
        {
            if (currentRace == enRaceType.Choc)
                Util.AddChildLocal(objLevelDocks[i], Resources.Load<GameObject>(string.Format("illust/upgrade_choc_lv{0}", i + 1)));
            else if (currentRace == enRaceType.Oh)
                Util.AddChildLocal(objLevelDocks[i], Resources.Load<GameObject>(string.Format("illust/upgrade_oh_lv{0}", i + 1)));
            else
                Util.AddChildLocal(objLevelDocks[i], Resources.Load<GameObject>(string.Format("illust/upgrade_oh_lv{0}", i + 1)));
        }
	}
}

/// <summary>
/// Per-level button state. The checks[0] overlay marks an owned level and checks[1] a locked one,
/// while selected together with the check sprite marks a level chosen for purchase.
/// </summary>
public class UpgradeItem : MonoBehaviour
{
    public const int UPGRADE_ALREADY = 0;
    public const int UPGRADE_POSSIBLE = 1;
    public const int UPGRADE_NOTAVAIL = 2;

    public GameObject[] checks;
    public UILabel price;
    public UISprite check;
    public UISprite checkBG;
    public UILabel lbCheck;
    public bool selected;

    /// <summary>
    /// Uses the same unit scaling as RefreshValues so item prices match the total; for example,
    /// 50000 shows as 50 or 5.
    /// </summary>
    public void SetInfo(int cost)
    {
        if (Localization.language == "English" || Localization.language == "Indonesian")
        {
            price.text = string.Format(Localization.Get("ui_upgradezone_money"), (cost / 1000).ToString());
        }
        else
        {
            price.text = string.Format(Localization.Get("ui_upgradezone_money"), (cost / 10000).ToString());
        }
    }

    /// <summary>
    /// Any other nType value leaves both overlays unchanged.
    /// </summary>
    public void SetPossible(int nType)
    {
        if (nType == UPGRADE_ALREADY)
        {
            checks[0].SetActive(true);
            checks[1].SetActive(false);
        }
        else if (nType == UPGRADE_NOTAVAIL)
        {
            checks[0].SetActive(false);
            checks[1].SetActive(true);
        }
        else if (nType == UPGRADE_POSSIBLE)
        {
            checks[0].SetActive(false);
            checks[1].SetActive(false);
        }
    }

    /// <summary>
    /// A level with either overlay active in the hierarchy is forced to unselected, so owned or
    /// locked levels cannot be chosen. Otherwise the selection and the check mark flip together.
    /// </summary>
    public void ToggleItem()
    {
        if (checks[0].activeInHierarchy || checks[1].activeInHierarchy)
        {
            selected = false;
            check.enabled = false;
            return;
        }

        if (selected)
        {
            selected = false;
            check.enabled = false;
        }
        else
        {
            selected = true;
            check.enabled = true;
        }
    }
}
