/*
 * Shows a modal mission message under the center UI root. Load sets id, text and duration before
 * Start localises the title, turns modal mode on and, for a positive duration, schedules
 * destruction; OnDestroy turns modal off.
 */
using UnityEngine;

public class MissionMessage : MonoBehaviour 
{
	public const int NONE = -1 ;
	public const int ZONE = 0 ;
	public const int KILL = 1 ;
	public const int UNIFICATION = 2 ;

	public UILabel lbTitle;
	public UILabel lbMsg;
	public float PlayTime = 0f;
	public int nId = NONE ;
	public GameObject objDock;

	// Use this for initialization
	void Start () 
	{
		lbTitle.text = Localization.Get ("msg_mission_title");
		GameUIContext.DoModal = true ;
        
		if (PlayTime > 0)
			Destroy(gameObject, PlayTime);
	}
    
    void OnDestroy()
    {
		GameUIContext.DoModal = false ;
    }
    
	public static void Load (int nId, string msg, int nReward, float duration = 0f)
	{
		GameObject _instance = Util.AddChildLocal (GameUIContext.center, Resources.Load ("game/MissionMessage") as GameObject);

		if (_instance != null)
		{
			MissionMessage dlg = _instance.GetComponent<MissionMessage> ();
			dlg.nId = nId ;
			// The reward uses integer division by 100 before formatting, so 250 shows 2.
			dlg.lbMsg.text = string.Format (Localization.Get(msg), nReward / 100);
			dlg.PlayTime = duration;
		}
	}	
}
