/*
 * Runs one top-level tab of the upgrade screen and its optional row of sub-tabs. Activate and
 * DeActivate set the tab's toggle, label colour and sub-tab panel, and Activate also switches on
 * the first sub-tab. OnSubTabChanged takes the sub-tab that was switched on and, by its index in
 * subTabs and this tab's baseType, passes a ReinforceType to the lobby's upgrade controller.
 */
using UnityEngine;

public class UpgradeTab : MonoBehaviour
{
	public ReinforceType baseType;

	public UIToggle toggle;

	public GameObject objSubtab;

	public UIToggle[] subTabs;

	public Color trueColor;

	public Color falseColor;

	public void Activate()
	{
		this.toggle.value = true;
		this.toggle.GetComponentInChildren<UILabel>().color = this.trueColor;
		if (this.objSubtab != null)
		{
			this.objSubtab.SetActive(true);
		}
		// Turning on the first sub-tab gives a default selection each time the tab opens; with an
		// empty array nothing is selected.
		if (this.subTabs.Length > 0)
		{
			this.subTabs[0].value = true;
		}
	}

	public void DeActivate()
	{
		this.toggle.value = false;
		this.toggle.GetComponentInChildren<UILabel>().color = this.falseColor;
		if (this.objSubtab != null)
		{
			this.objSubtab.SetActive(false);
		}
	}

	public void OnSubTabChanged()
	{
		// UIToggle.current is the toggle raising the event, which also fires when a toggle turns
		// off, so only the one being switched on sets a state.
		if (UIToggle.current.value)
		{
			if (this.baseType == ReinforceType.LevelUp_General)
			{
				// When the first entry doesn't match, the checks go on to subTabs[1] and
				// subTabs[2], so this tab's array needs three entries.
				if (UIToggle.current == this.subTabs[0])
				{
					LobbyStage.Instance.upgradeController.SetReinforceState(ReinforceType.LevelUp_General);
				}
				else if (UIToggle.current == this.subTabs[1])
				{
					LobbyStage.Instance.upgradeController.SetReinforceState(ReinforceType.LevelUp_Lord);
				}
				else if (UIToggle.current == this.subTabs[2])
				{
					LobbyStage.Instance.upgradeController.SetReinforceState(ReinforceType.LevelUp_Socket);
				}
			}
			else if (this.baseType == ReinforceType.Composite_General)
			{
				if (UIToggle.current == this.subTabs[0])
				{
					LobbyStage.Instance.upgradeController.SetReinforceState(ReinforceType.Composite_General);
				}
			}
			else if (this.baseType == ReinforceType.GradeUp_General)
			{
				if (UIToggle.current == this.subTabs[0])
				{
					LobbyStage.Instance.upgradeController.SetReinforceState(ReinforceType.GradeUp_General);
				}
				else if (UIToggle.current == this.subTabs[1])
				{
					LobbyStage.Instance.upgradeController.SetReinforceState(ReinforceType.GradeUp_Lord);
				}
			}
			else if (this.baseType == ReinforceType.Extract_Socket && UIToggle.current == this.subTabs[0])
			{
				LobbyStage.Instance.upgradeController.SetReinforceState(ReinforceType.Extract_Socket);
			}
		}
	}
}
