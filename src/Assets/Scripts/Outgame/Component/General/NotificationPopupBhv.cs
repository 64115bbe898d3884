/*
 * A lobby popup that registers with the lobby stage whenever it is enabled, shows a localized
 * title over a fixed button label, and hides itself on close or back.
 */
using UnityEngine;

public class NotificationPopupBhv : MonoBehaviour, ILobbyModal
{
	public UILabel titleLabel;

	public UILabel btnLabel;

	private void OnEnable()
	{
		if (LobbyStage.Instance != null)
		{
			LobbyStage.Instance.AddModal(this);
		}
	}

	public void SetLabels(string key)
	{
		this.titleLabel.text = Localization.Get(key, true);
		this.btnLabel.text = Localization.Get("oui_noti_popup_upgrade_btn", true);
	}

	public bool IsOpend()
	{
		return base.gameObject.activeInHierarchy;
	}

	public void OnHide()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns true only if the popup was showing and is now hidden.
	/// </summary>
	public bool OnBackButtonPressed()
	{
		if (base.gameObject.activeInHierarchy)
		{
			base.gameObject.SetActive(false);
			return true;
		}
		return false;
	}
}
