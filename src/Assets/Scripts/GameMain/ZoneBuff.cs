/*
 * Each LateUpdate, moves this GUI object onto target's screen position.
 */
using UnityEngine;

public class ZoneBuff : MonoBehaviour
{
	public GameObject target;

	void LateUpdate()
	{
		if ( target != null )
		{
			transform.position = Util.GuiPosFromWorldPos( target.transform.position );
		}
	}
}
