/*
 * Load instantiates the GambleMessage prefab under the bottom UI root and keeps it in a static
 * field for UnLoad to destroy; on Start the instance adds an illustration under objDock.
 */
using UnityEngine;

public class GambleMessage : MonoBehaviour 
{
	private static GameObject _instance = null ;
	public GameObject objDock;

	// Use this for initialization
	void Start () 
	{
		Util.AddChildLocal (objDock, (Resources.Load ("illust/gamble_man") as GameObject)) ;
	}

	void OnDestroy()
	{
		_instance = null ;
	}

	
	public static void Load()
	{
		_instance = Util.AddChildLocal (GameUIContext.bottom, Resources.Load ("IngameUI/event/GambleMessage") as GameObject) ;
	}
	
	public static void UnLoad()
	{
		if (_instance != null) 
			GameObject.Destroy(_instance) ;
	}
}
