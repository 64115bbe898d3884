/*
 * Plays the lord ability sound and spawns a LordAbility popup prefab in one of four screen
 * corners; each popup destroys itself 2.5 seconds after Start.
 */
using UnityEngine;

public class LordAbilityMessage : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		Destroy(gameObject, 2.500f);
	}
	
	public static void Load(string strType, string strPos)
	{
		if (SceneSingleton<AudioController>.Instance != null)
			SceneSingleton<AudioController>.Instance.LordAbility ();

		bool bType = false;
		GameObject _instance = null;
		Vector3 vec = new Vector3 (0f, 0f, 0f);
		// Left corners load the _L variant and right corners the _R variant; bottom corners place
		// the popup 115 up and top corners 240 down, so LeftTop with type strType loads strType_L.
		if ( strPos == "LeftBottom" )
		{	
			// 왼쪽 아래, 위로 튀어나 오고,
			bType = true;
			_instance = GameUIContext.leftbottom;
			vec = new Vector3 (0f, 115f, 0f);
		}
		else if ( strPos == "LeftTop" )
		{
			// 왼쪽 위, 아래로 눌려 나오고,
			bType = true;
			_instance = GameUIContext.lefttop;
			vec = new Vector3 (0f, -240f, 0f);
		}
		else if ( strPos == "RightBottom" )
		{
			// 오른쪽 아래, 위로 튀어 나오고,
			_instance = GameUIContext.rightbottom;
			vec = new Vector3 (0f, 115f, 0f);
		}
		else if ( strPos == "RightTop" )
		{
			// 오른쪽 위, 아래로 눌려 나온다.
			_instance = GameUIContext.righttop;
			vec = new Vector3 (0f, -240f, 0f);
		}
		if (bType)
			strType = string.Format ("{0}_L", strType);
		else
			strType = string.Format ("{0}_R", strType);

		GameObject _obj = Util.AddChildLocal (_instance, Resources.Load (string.Format ("IngameUI/LordAbility/{0}", strType)) as GameObject);
		_obj.transform.localPosition = vec;
	}
}
