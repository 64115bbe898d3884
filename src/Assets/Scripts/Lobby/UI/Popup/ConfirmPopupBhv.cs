/*
 * A confirm popup adds itself to the lobby stage's modal list whenever enabled, fills its labels
 * from localization keys or given strings, and closes on back press.
 */
using UnityEngine;

public class ConfirmPopupBhv : MonoBehaviour, ILobbyModal
{
	public UILabel titleLabel;
	public UILabel descLabel;
	public UIButton applyBtn;
	public UIButton cancelBtn;
	
	/// <summary>
	/// Turns the title back on each time, since the three-string SetLabels hides it.
	/// </summary>
	void OnEnable()
	{
		if (this.titleLabel != null)
		{
			this.titleLabel.enabled = true;
		}
		if (LobbyStage.Instance != null)
		{
			LobbyStage.Instance.AddModal(this);
		}
	}

	public bool IsOpend()
	{
		return gameObject.activeInHierarchy;
	}

	public void OnHide()
	{
		this.gameObject.SetActive(false);
	}

	public bool OnBackButtonPressed()
	{
		// Runs only the first cancel listener, then clears them all; with none, it just hides an
		// open popup. Returns false only when nothing listens and it is hidden.
		if (this.cancelBtn.onClick.Count > 0)
		{
			this.cancelBtn.onClick[0].Execute();
			this.cancelBtn.onClick.Clear();
			this.gameObject.SetActive(false);
			return true;
		}
		else if (gameObject.activeInHierarchy)
		{
			this.gameObject.SetActive(false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Builds four keys from one prefix, e.g. "quit" gives "quit_title", "quit_desc", "quit_apply",
	/// "quit_cancel".
	/// </summary>
	public void SetLabels(string key)
	{
		if (this.titleLabel != null)
		{
			this.titleLabel.text = Localization.Get(key + "_title");
		}
		if (this.descLabel != null)
		{
			this.descLabel.text = Localization.Get(key + "_desc");
		}
		if (this.applyBtn != null)
		{
			this.applyBtn.GetComponentInChildren<UILabel>().text = Localization.Get(key + "_apply");
		}
		if (this.cancelBtn != null)
		{
			this.cancelBtn.GetComponentInChildren<UILabel>().text = Localization.Get(key + "_cancel");
		}
	}

	public void SetLabels(string desc, string apply, string cancel)
	{
		if (titleLabel != null)
		{
			titleLabel.enabled = false;
		}
		if (this.descLabel != null)
		{
			this.descLabel.text = desc;
		}
		if (this.applyBtn != null)
		{
			this.applyBtn.GetComponentInChildren<UILabel>().text = apply;
		}
		if (this.cancelBtn != null)
		{
			this.cancelBtn.GetComponentInChildren<UILabel>().text = cancel;
		}
	}
}
