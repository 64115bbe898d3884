using UnityEngine;

// A 2D mark kept over a zone of the board while the camera moves.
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
