/*
 * Confirmation modal for daily missions. It fills its texts once from mainMission, registers
 * itself with the lobby on every enable, and closes on back press.
 */
using UnityEngine;

public class DailyMissionConfirmBhv : MonoBehaviour, ILobbyModal {

	public UILabel title;
	public UILabel desc1;
	public UILabel desc2;
	
	public bool mainMission = false;
	
	// Use this for initialization
	void Start () 
	{
		// Start runs only once, so changing mainMission later does not update the labels.
		if ( mainMission )
		{
			title.text = Localization.Get("oui_dailymission_confirm_main_title");
			desc1.text = Localization.Get("oui_dailymission_confirm_main_desc1");
			desc2.text = Localization.Get("oui_dailymission_confirm_main_desc2");
		}
		else
		{
			title.text = Localization.Get("oui_dailymission_confirm_sub_title");
			desc1.text = Localization.Get("oui_dailymission_confirm_sub_desc1");
			desc2.text = Localization.Get("oui_dailymission_confirm_sub_desc2");
		}
	}
	
	void OnEnable() { if ( LobbyStage.Instance != null ) LobbyStage.Instance.AddModal(this); }

	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public bool IsOpend()
	{ 
		return gameObject.activeInHierarchy;
	}
	public void OnHide()
	{
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Returns true only when the modal was open and closed itself, so the caller knows the back
	/// press was used.
	/// </summary>
	public bool OnBackButtonPressed()
	{
		if ( gameObject.activeInHierarchy )
		{			
			gameObject.SetActive(false);
			return true;
		}
		else
			return false;
	}
}
