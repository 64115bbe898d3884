/*
 * Shows a modal illustration message. Load instantiates the prefab under the center UI root and
 * sets type, text and duration before Start runs. Start then adds the background for that type,
 * turns modal mode on and, for a positive duration, schedules destruction. OnDestroy clears the
 * instance and modal flag.
 */
using UnityEngine;

public class IllustMessage : MonoBehaviour 
{
	public static GameObject instance = null;
        
	public const int CAPTURE = 0 ;
	public const int LIBERATION = 1 ;
	public const int PUNISH = 2 ;
	public const int CONFISCATION = 3 ;

	public static AssetBundle illustBundle ;
        
	public GameObject bgDock ;
	public UILabel lbMsg ;
	public int illustType = 0 ;
	public float PlayTime = 0f;
    
	// Use this for initialization
	void Start () 
	{
		LoadBackground() ;
        
		GameUIContext.DoModal = true ; 

		// With PlayTime 0, the message stays until UnLoad destroys it.
		if (PlayTime > 0)
			Destroy(gameObject, PlayTime);
	}

	void OnDestroy()
	{
		instance = null;
		GameUIContext.DoModal = false;
	}
    
	private void LoadBackground()
	{
		GameObject lbg = Util.AddChildLocal ( bgDock, Resources.Load<GameObject>(string.Format ("illust/illustmsg_{0}", illustType)) ) ;
		if ( lbg != null ) 
			lbg.SetActive (true) ;
	}    
    
	public static void Load(int nIllustType, string msg, float duration = 0f)
	{
		instance = Util.AddChildLocal (GameUIContext.center, Resources.Load ("game/IllustMessage") as GameObject);
		if (instance != null)
		{
			IllustMessage dlg = instance.GetComponent<IllustMessage>();
			dlg.illustType = nIllustType ;
			dlg.lbMsg.text = msg;
			dlg.PlayTime = duration;
		}
	}

	public static void UnLoad()
	{
		if (instance != null) 
			GameObject.Destroy(instance) ;
	}
}
