/*
 * Shows the next level-up step and its reward, or a max-level screen when no next step exists.
 * OnEnable sets the lobby state and then calls Refresh, which reads the user's level each time, so
 * the screen matches the current level whenever it is shown.
 */
using UnityEngine;

public class LevelUpController : BaseLevelUpController
{
    public UILocalize topTitle;
    public GameObject lbMax;
    public GameObject objReward;
    public GameObject rewardNotice;
    public GameObject lvEnd;

    void OnEnable()
    {
        LobbyStage.SetState(LobbyState.Lobby_LevelUp);
        Refresh();
    }

    void Refresh()
    {
        CharLevUpInfo info = CharLevUpTable.GetCharLevUpInfo(AccountSystem.User.Level + 1);

        // If the table has no entry for the next level, the user is treated as being at the
        // maximum level.
        bool isMax = (info == null);
        if (isMax)
        {
            topTitle.enabled = false;
            topTitle.GetComponent<UILabel>().text = Localization.Get("oui_levelup_max", true);
            lbMax.SetActive(true);
            lbTitle.gameObject.SetActive(false);
            rewardNotice.SetActive(false);
            objReward.SetActive(false);
            lvEnd.SetActive(false);
        }
        else
        {
            topTitle.enabled = true;
            lbMax.SetActive(false);
            lbTitle.gameObject.SetActive(true);
            rewardNotice.SetActive(true);
            objReward.SetActive(true);
            // lvEnd is shown only when the next step's table entry has lev 100.
            if(info.lev == 100)
                lvEnd.SetActive(true);
            else
                lvEnd.SetActive(false);
            SetRewardItem(info);
            lbTitle.text = string.Format(Localization.Get("oui_levelup_current", true), AccountSystem.User.Level + 1);
            if (info.cost > 0)
            {
                // A + goes in front of the localized format string before the cost fills {0}, so a
                // cost of 50 is placed after that +; a zero or negative cost clears the
                // description.
                lbRewardDesc.text = string.Format("+" + Localization.Get("oui_levelup_reward_cost", true), info.cost);
            }
            else
            {
                lbRewardDesc.text = string.Empty;
            }
        }
    }

    public void OnBackButtonPressed()
    {
        LobbyStage.SetMainActive(true, this);
    }
}
