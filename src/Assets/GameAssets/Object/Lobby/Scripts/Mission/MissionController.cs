/*
 * Runs the lobby mission screen. Each time it is shown, it clears the saved scroll pages, shows
 * the team-event and Event2 tabs only when the user has those missions, and lays out the tab strip
 * for the number of tabs now visible. GetMissions then fetches the list for the current
 * missionType and chooses the Daily/Weekly panel or the other panel. It also takes out the summary
 * mission to fill the reward area and starts the wrap content at a saved page or at the first
 * mission that can be claimed. Tab clicks, Reload and the reward button all act through the shared
 * missionType, lastPages, dragPanel and completeMission.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// OnEnable and OnToggleChange address tabs by index 0 to 4, so the inspector must supply at least
/// five toggles in MissionType order.
/// </summary>
public class MissionController : MonoBehaviour, ILobbyControl
{
    public UIToggle[] tabs;
    public UISprite bg_DW;
    public UISprite bg_M;
    public UIExtendWrapContent dragPanel_DW;
    public UIExtendWrapContent dragPanel_M;
    /// <summary>
    /// Holds whichever wrap content GetMissions chose last, dragPanel_DW or dragPanel_M. It is null
    /// when an event tab has no missions, and Reload reads currentPage from it only when it is not
    /// null.
    /// </summary>
    UIExtendWrapContent dragPanel;

    public GameObject completeObj;

    public UISprite bgLeft;
    public UISprite rewardFrame;

    /// <summary>
    /// The bgLeft widths pair with the rewardFrame widths below, and each pair sums to 608
    /// (308+300, 388+220, 483+125), so the left background and the reward frame always fill the
    /// same total width.
    /// </summary>
    const int bgLeftFullWidth		= 308;
    const int bgLeftOnlyReward	= 388;
    const int bgLeftOnlyEXP		= 483;
	
    const int rewardFrameFullWidth	= 300;
    const int rewardFrameOnlyReward	= 220;
    const int rewardFrameOnlyEXP	= 125;

    public GameObject expIcon;
    public UILabel expLabel;
    public UISprite completeItem;
    public UILabel completeAmt;
    public UILabel completeDesc;
    public UILabel rewardDesc;
    public UIButton getRewardBtn;
    public GameObject objCompleteSpr;
    public Color trueColor;
    public Color falseColor;

#region Commit Enum Class
    /// <summary>
    /// The values are ordered to match the tab indexes 0 to 4, and they are also used as indexes
    /// into lastPages.
    /// </summary>
    public enum MissionType
    {
        Daily,
        Weekly,
        Monthly,
        TeamEvent,
        Event2,
    }
    /// <summary>
    /// Passed to each MissionItem so the first and last rows of the list can be styled differently
    /// from the middle ones.
    /// </summary>
    public enum MissionListType
    {
        None,
        First,
        Last
    }
#endregion

    /// <summary>
    /// Holds one saved scroll page per MissionType. A value of -1 means no page is saved, so
    /// GetMissions starts at the first claimable mission instead.
    /// </summary>
    float[] lastPages;

    MissionType missionType = MissionType.Daily;

    MissionInfo completeMission = null;

    void Awake()
    {
        // The array is sized from the enum's member count (five), so (int)missionType is always a
        // valid index.
        lastPages = new float[Enum.GetNames(typeof(MissionType)).Length];
    }

    void OnEnable()
    {
        for (int i = 0; i < lastPages.Length; i++)
        {
            // The pages are cleared on every enable, so reopening the screen starts fresh instead
            // of restoring the scroll from the last visit.
            lastPages[i] = -1;
        }

        LobbyStage.SetState(LobbyState.Lobby_Mission);

        // The tabs share a parent UIGrid, which must be repositioned after their widths change at
        // the end of this method.
        UIGrid grid = tabs[0].transform.parent.GetComponent<UIGrid>();
        // Counts how many of the two event tabs are visible, from 0 to 2.
        int tabPosIntervalCnt = 0;

        if (AccountSystem.User.GetTeamEventMissions().Count > 0)
        {
            NGUITools.SetActive(tabs[3].gameObject, true);
            tabPosIntervalCnt++;
        }
        else
        {
            NGUITools.SetActive(tabs[3].gameObject, false);
        }

        if (AccountSystem.User.GetEvent2Missions().Count > 0)
        {
            NGUITools.SetActive(tabs[4].gameObject, true);
            tabPosIntervalCnt++;
        }
        else
        {
            NGUITools.SetActive(tabs[4].gameObject, false);
        }

        // These are the default sizes when at most one event tab is shown: each tab is 250 wide in
        // a 255 cell, leaving a 5-unit gap.
        int tabWidth = 250;
        int gridCellWidth = 255;

        // When both event tabs are visible, their labels get " 1" and " 2" so they can be told
        // apart. All tabs also shrink to 200 in 205-wide cells, so five cells take 1025 instead of
        // 1275.
        if (1 < tabPosIntervalCnt)
        {
            UILabel label = tabs[3].GetComponentInChildren<UILabel>();
            UILocalize localize = label.GetComponent<UILocalize>();

            if (localize == null)
            {
                label.text += " 1";
            }
            else
            {
                // UILocalize is disabled so it cannot reset the label back to the plain localized
                // text and drop the suffix.
                localize.enabled = false;
                label.text = Localization.Get(localize.key) + " 1";
            }

            label = tabs[4].GetComponentInChildren<UILabel>();
            localize = label.GetComponent<UILocalize>();

            if (localize == null)
            {
                label.text += " 2";
            }
            else
            {
                localize.enabled = false;
                label.text = Localization.Get(localize.key) + " 2";
            }

            tabWidth = 200;
            gridCellWidth = 205;
        }

        // The screen always opens on the Daily tab. The loop below turns tabs[0] on and every
        // other tab off.
        missionType = MissionType.Daily;

        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].value = (i == 0) ? true : false;

            UIWidget[] tabWidgets = tabs[i].GetComponentsInChildren<UIWidget>();

            for (int j = 0; j < tabWidgets.Length; j++)
            {
                tabWidgets[j].width = tabWidth;
            }
        }
        grid.cellWidth = gridCellWidth;
        grid.Reposition();

        // SetRewardDesc and GetMissions both read missionType, so it must be reset before they
        // run.
        SetRewardDesc();
        GetMissions();
    }
    
    void OnDisable()
    {
        LobbyStage.SetState(LobbyState.Lobby_Main);
    }
    
    public void SetDefaultState()
    {
        gameObject.SetActive(false);
    }

    public void Reload()
    {
        // The current page is saved before the list is rebuilt, so after a reward claim the list
        // keeps its scroll position instead of jumping.
        MainController.Instance.CheckMissionBadge();

        if(null != dragPanel)
        {
            lastPages[(int)missionType] = dragPanel.currentPage;
        }

        GetMissions();
    }

    /// <summary>
    /// Fetches the list for missionType, switches the visible panel and background, fills the
    /// summary reward area and the claim button, and then initialises the wrap content. index
    /// becomes the first mission whose target is met and that is not yet claimed.
    /// </summary>
    public void GetMissions()
    {
        List<MissionInfo> arrMissions = new List<MissionInfo>();

        int index = 0;
        if (missionType == MissionType.Daily)
        {
            arrMissions = AccountSystem.User.GetDailyMissions();
            // The daily state is read as packed decimal digits, and m_nEventState picks one digit.
            // For example, state 110 with m_nEventState 10 gives 11 % 10 = 1, which counts as
            // claimed, so that mission is not chosen.
            index = arrMissions.FindIndex(mission => AccountSystem.User.GetDailyEventValue(mission.m_nEventType) >= mission.m_nEventValue && (AccountSystem.User.GetDailyEventState(mission.m_nEventType) / mission.m_nEventState) % 10 != 1);
            NGUITools.SetActive(completeObj, true);
            NGUITools.SetActive(dragPanel_DW.transform.parent.gameObject, true);
            NGUITools.SetActive(dragPanel_M.transform.parent.gameObject, false);
            dragPanel = dragPanel_DW;
            bg_DW.enabled = true;
            bg_M.enabled = false;
        }
        else if (missionType == MissionType.Weekly)
        {
            arrMissions = AccountSystem.User.GetWeeklyMissions();
            // Weekly and monthly missions count as unclaimed only when their state is exactly 0.
            index = arrMissions.FindIndex(mission => AccountSystem.User.GetWeeklyEventValue(mission.m_nEventType) >= mission.m_nEventValue && AccountSystem.User.GetWeeklyEventState(mission.m_nEventType) == 0);
            NGUITools.SetActive(completeObj, true);
            NGUITools.SetActive(dragPanel_DW.transform.parent.gameObject, true);
            NGUITools.SetActive(dragPanel_M.transform.parent.gameObject, false);
            dragPanel = dragPanel_DW;
            bg_DW.enabled = true;
            bg_M.enabled = false;
        }
        else if (missionType == MissionType.Monthly)
        {
            arrMissions = AccountSystem.User.GetMonthlyMissions();
            index = arrMissions.FindIndex(mission => AccountSystem.User.GetMonthlyEventValue(mission.m_nEventType) >= mission.m_nEventValue && AccountSystem.User.GetMonthlyEventState(mission.m_nEventType) == 0);
            // The Monthly and event tabs use the dragPanel_M panel and hide the completion area.
            NGUITools.SetActive(completeObj, false);
            NGUITools.SetActive(dragPanel_DW.transform.parent.gameObject, false);
            NGUITools.SetActive(dragPanel_M.transform.parent.gameObject, true);
            dragPanel = dragPanel_M;
            bg_DW.enabled = false;
            bg_M.enabled = true;
        }
        else if (missionType == MissionType.TeamEvent)
        {
            arrMissions = AccountSystem.User.GetTeamEventMissions();
            if (0 < arrMissions.Count)
            {
                index = arrMissions.FindIndex(mission => AccountSystem.User.GetDailyEventValue(mission.m_nEventType) >= mission.m_nEventValue && (AccountSystem.User.GetEventState(mission.m_nEventType) / mission.m_nEventState) % 10 != 1);
                NGUITools.SetActive(completeObj, false);
                NGUITools.SetActive(dragPanel_DW.transform.parent.gameObject, false);
                NGUITools.SetActive(dragPanel_M.transform.parent.gameObject, true);
                dragPanel = dragPanel_M;
                bg_DW.enabled = false;
                bg_M.enabled = true;
            }
            else
            {
                // With no event missions, both panels are hidden and dragPanel is null, so the
                // list setup at the end is skipped.
                NGUITools.SetActive(completeObj, false);
                NGUITools.SetActive(dragPanel_DW.transform.parent.gameObject, false);
                NGUITools.SetActive(dragPanel_M.transform.parent.gameObject, false);
                dragPanel = null;
                bg_M.enabled = true;
            }
        }
        else if (missionType == MissionType.Event2)
        {
            arrMissions = AccountSystem.User.GetEvent2Missions();
            if (0 < arrMissions.Count)
            {
                // Event2 compares the user's Level, not an event counter, against m_nEventValue,
                // and treats a state of 1 as claimed.
                index = arrMissions.FindIndex(mission => AccountSystem.User.Level >= mission.m_nEventValue && AccountSystem.User.GetEventState(mission.m_nEventType) != 1);
                NGUITools.SetActive(completeObj, false);
                NGUITools.SetActive(dragPanel_DW.transform.parent.gameObject, false);
                NGUITools.SetActive(dragPanel_M.transform.parent.gameObject, true);
                dragPanel = dragPanel_M;
                bg_DW.enabled = false;
                bg_M.enabled = true;
            }
            else
            {
                NGUITools.SetActive(completeObj, false);
                NGUITools.SetActive(dragPanel_DW.transform.parent.gameObject, false);
                NGUITools.SetActive(dragPanel_M.transform.parent.gameObject, false);
                dragPanel = null;
                bg_M.enabled = true;
            }
        }

        // A mission whose id ends in 99 (for example 1099) is the summary reward. If there are
        // several, the last one found wins. It is removed from the list below so it is not drawn
        // as a row.
        foreach (MissionInfo mission in arrMissions)
        {
            if (mission.m_Id % 100 == 99)
            {
                completeMission = mission;
            }
        }

        if (null != completeMission)
        {
            completeItem.gameObject.SetActive(true);
            completeAmt.gameObject.SetActive(true);
            objCompleteSpr.SetActive(false);

            arrMissions.Remove(completeMission);

            // For an EXP-only reward, the item sprite and amount are hidden, bgLeft widens to 483
            // and the frame shrinks to 125.
            if (completeMission.m_nItemType == (int)GS2C.MissionItemType.EXP)
            {
                completeItem.gameObject.SetActive(false);
                completeAmt.gameObject.SetActive(false);

                bgLeft.width	= bgLeftOnlyEXP;
                rewardFrame.width = rewardFrameOnlyEXP;

                if (0 < completeMission.m_nEXP)
                {
                    expIcon.SetActive(true);
                    expLabel.gameObject.SetActive(true);
                    expLabel.text = completeMission.m_nEXP.ToString();
                }
            }
            else
            {
                switch(completeMission.m_nItemType)
                {
                case (int)GS2C.MissionItemType.CARD:

                    // These two item ids get dedicated card sprites. Any other card keeps the
                    // sprite name completeItem already has.
                    if(completeMission.m_nItemId == 30000504)
                    {
                        completeItem.spriteName = "card_a_b";
                    }
                    else if(completeMission.m_nItemId == 30000607)
                    {
                        completeItem.spriteName = "card_s_a";
                    }

                    ShopItemInfo card = ShopItemTable.GetItem(completeMission.m_nItemId);

                    if (null != card)
                    {
                        completeDesc.text = card.name;
                        completeAmt.text = completeMission.m_nAmount.ToString();
                    }
                    break;
                case (int)GS2C.MissionItemType.CASH:
                    {
                        completeItem.spriteName = "icon_cash";
                        // The "#,##0" format adds group separators, so 12000 shows as "12,000"
                        // under a culture that uses commas.
                        completeAmt.text = completeMission.m_nAmount.ToString("#,##0");
                        completeDesc.text = string.Format(Localization.Get("oui_mail_msg_itemtype_cash"), completeMission.m_nAmount);
                    }
                    break;
                default:
                    break;
                }

                // The sprite is reset to its native size, then scaled to 80%, so a 100x80 sprite
                // becomes 80x64.
                completeItem.MakePixelPerfect();
                completeItem.width = Mathf.RoundToInt(completeItem.width * 0.8f);
                completeItem.height = Mathf.RoundToInt(completeItem.height * 0.8f);

                // When ShopItemTable.Get finds the item, its name replaces the description set in
                // the switch above.
                ShopItemInfo info = ShopItemTable.Get(completeMission.m_nItemId);
                if (null != info)
                {
                    completeDesc.text = info.name;
                }

                // An item reward with EXP uses the full widths (308 and 300). An item without EXP
                // hides the EXP widgets and uses 388 and 220.
                if (0 < completeMission.m_nEXP)
                {
                    expIcon.SetActive(true);
                    expLabel.gameObject.SetActive(true);
                    expLabel.text = completeMission.m_nEXP.ToString();

                    bgLeft.width	= bgLeftFullWidth;
                    rewardFrame.width = rewardFrameFullWidth;
                }
                else
                {
                    expIcon.SetActive(false);
                    expLabel.gameObject.SetActive(false);

                    bgLeft.width	= bgLeftOnlyReward;				
                    rewardFrame.width = rewardFrameOnlyReward;
                }
            }
            // The button is enabled only when the target is met and the state is 0. Once the
            // reward is claimed, the complete sprite replaces every reward visual. The Monthly and
            // event tabs always leave the button disabled.
            if (missionType == MissionType.Daily)
            {
                int curValue = AccountSystem.User.GetDailyEventValue(completeMission.m_nEventType);
                if (curValue >= completeMission.m_nEventValue)
                {
                    int state = AccountSystem.User.GetDailyEventState(completeMission.m_nEventType);
                    if (state == 0)
                    {
                        getRewardBtn.isEnabled = true;
                    }
                    else
                    {
                        objCompleteSpr.SetActive(true);
                        expIcon.SetActive(false);
                        expLabel.gameObject.SetActive(false);
                        completeItem.gameObject.SetActive(false);
                        completeAmt.gameObject.SetActive(false);
                        getRewardBtn.isEnabled = false;
                    }
                }
                else
                {
                    getRewardBtn.isEnabled = false;
                }
            }
            else if (missionType == MissionType.Weekly)
            {
                int curValue = AccountSystem.User.GetWeeklyEventValue(completeMission.m_nEventType);
                if (curValue >= completeMission.m_nEventValue)
                {
                    int state = AccountSystem.User.GetWeeklyEventState(completeMission.m_nEventType);
                    if (state == 0)
                    {
                        getRewardBtn.isEnabled = true;
                    }
                    else
                    {
                        objCompleteSpr.SetActive(true);
                        expIcon.SetActive(false);
                        expLabel.gameObject.SetActive(false);
                        completeItem.gameObject.SetActive(false);
                        completeAmt.gameObject.SetActive(false);
                        getRewardBtn.isEnabled = false;
                    }
                }
                else
                {
                    getRewardBtn.isEnabled = false;
                }
            }
            else
            {
                getRewardBtn.isEnabled = false;
            }
        }

        if (null != dragPanel)
        {
            // FindIndex returns -1 when no mission can be claimed, so the list starts at the top.
            if(index < 0)
                index = 0;

            // The callback fills each visible row from its realIndex and marks the first and last
            // rows. In a one-row list, row 0 gets First. The start position is the saved page
            // unless it is -1, in which case it is index.
            dragPanel.Init(arrMissions.Count, delegate(GameObject item, int wrapIndex, int realIndex)
            {
                MissionItem missionItem = item.GetComponent<MissionItem>();
                if (realIndex == 0)
                {
                    missionItem.SetMissionItem(arrMissions[realIndex], MissionListType.First);
                }
                else if(realIndex == arrMissions.Count - 1)
                {
                    missionItem.SetMissionItem(arrMissions[realIndex], MissionListType.Last);
                }
                else
                {
                    missionItem.SetMissionItem(arrMissions[realIndex], MissionListType.None);
                }
            }, lastPages[(int)missionType] == -1 ? index : lastPages[(int)missionType]);
        }
    }

    public void OnBackButtonPressed()
    {
        LobbyStage.SetMainActive(true, this);
    }

    /// <summary>
    /// Asks for the summary mission's reward and disables the button so it cannot be sent twice.
    /// The button is enabled again only if a later GetMissions finds the state still at 0.
    /// </summary>
    public void OnCompleteRewardPressed()
    {
        if (null == completeMission)
        {
            return;
        }
        CG_GetMissionRewardReq quest = new CG_GetMissionRewardReq();
        quest.nMissionId = completeMission.m_Id;
        quest.SendPacket();

        getRewardBtn.isEnabled = false;
    }
    
    /// <summary>
    /// NGUI calls this both when a tab turns on and when one turns off, and UIToggle.current is the
    /// tab that changed. The off call saves the page of the tab being left while missionType still
    /// names it.
    /// </summary>
    public void OnToggleChange()
    {
        if (UIToggle.current.value)
        {
            if (UIToggle.current == tabs[0])
            {
                missionType = MissionType.Daily;
            }
            else if (UIToggle.current == tabs[1])
            {
                missionType = MissionType.Weekly;
            }
            else if (UIToggle.current == tabs[2])
            {
                missionType = MissionType.Monthly;
            }
            else if (UIToggle.current == tabs[3])
            {
                missionType = MissionType.TeamEvent;
            }
            else if (UIToggle.current == tabs[4])
            {
                missionType = MissionType.Event2;
            }

            GetMissions();
            SetRewardDesc();
        }
        else
        {
            lastPages[(int)missionType] = dragPanel.currentPage;
        }

        // Recolours every tab label so that only the selected tab uses trueColor.
        foreach (UIToggle toggle in tabs)
        {
            if (toggle.value)
            {
                toggle.GetComponentInChildren<UILabel>().color = trueColor;
            }
            else
            {
                toggle.GetComponentInChildren<UILabel>().color = falseColor;
            }
        }
    }

    /// <summary>
    /// For Daily, Weekly and Monthly, the localized tab name is inserted into the completion
    /// template. The event tabs have no summary reward text, so the label is cleared.
    /// </summary>
    public void SetRewardDesc()
    {
        if(missionType == MissionType.Daily)
        {
            rewardDesc.text = string.Format(Localization.Get("oui_mission_complete_desc"), Localization.Get("oui_mission_tab_daily"));
        }
        else if(missionType == MissionType.Weekly)
        {
            rewardDesc.text = string.Format(Localization.Get("oui_mission_complete_desc"), Localization.Get("oui_mission_tab_weekly"));
        }
        else if(missionType == MissionType.Monthly)
        {
            rewardDesc.text = string.Format(Localization.Get("oui_mission_complete_desc"), Localization.Get("oui_mission_tab_monthly"));
        }
        else
        {
            rewardDesc.text = string.Empty;
        }
    }
}
