/*
 * Shows one JeayaItem's story mode info and starts it: ShowJeayaInfo fills the labels and sprites
 * from the item's StoryModeInfo and enables Start only when the mode is unlocked and either never
 * played or repeatable. OnStartPressed sets a one-player, non-team match on the lobby's match
 * controller and sends a join request for that map; OnCancel hides the popup and turns the parent
 * JeayaController's background effect back on.
 */
using UnityEngine;

public class JeayaPopup : MonoBehaviour {

	public UISprite sprTitle;
	public UILabel lbTitle;
	public UILabel lbDesc;
	public UILabel lbObjective;
	public UISprite sprReward;
	public UILabel lbReward;
	public UIButton btnStart;

	private JeayaController jeayaController;
	private StoryModeInfo storyModeInfo;

	void Awake()
	{
		jeayaController = NGUITools.FindInParents<JeayaController>(gameObject);
	}

	public void ShowJeayaInfo(JeayaItem item)
	{
		storyModeInfo = item.GetStoryModeInfo();

		sprTitle.spriteName = storyModeInfo.titleSpr;
		lbTitle.text = Localization.Get(storyModeInfo.titleKey);
		lbDesc.text = Localization.Get(storyModeInfo.descKey);
		lbObjective.text = Localization.Get(storyModeInfo.objectiveKey);
		sprReward.spriteName = storyModeInfo.rewardSpr;
		lbReward.text = string.Format("X{0}", storyModeInfo.rewardAmount);

		btnStart.isEnabled = storyModeInfo.locked == false && (storyModeInfo.hasplay == false || storyModeInfo.repeatable);
	}

	public void OnStartPressed()
	{
		LobbyStage.Instance.matchController.maxuser = 1;
		LobbyStage.Instance.matchController.selectedMapId = storyModeInfo.mapId;
		LobbyStage.Instance.matchController.teamPlay = false;

		CG_JoinGameReq req = new CG_JoinGameReq();
		req.bPrivate = false;
		req.bTeam = false;
		req.maxuser = 1;
		req.mapId = (ushort)storyModeInfo.mapId;
		req.SendPacket();
	}

	public void OnCancel()
	{
		NGUITools.SetActive(gameObject, false);

		if (jeayaController != null)
		{
			jeayaController.ShowJeayaBgEff(true);
		}
	}
}
