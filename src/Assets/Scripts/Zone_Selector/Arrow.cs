/*
 * Keeps this arrow over target's screen position. The position is updated through CameraController
 * callbacks, which the arrow joins in Start and leaves in OnDestroy.
 */
using UnityEngine;

public class Arrow : MonoBehaviour, ICameraUpdatable
{
	public GameObject target;

	private void Start()
	{
		if (CameraController.Instance != null)
		{
			CameraController.Instance.AddUpdateControls(this);
		}
	}

	private void OnDestroy()
	{
		if (CameraController.Instance != null)
		{
			CameraController.Instance.RemoveUpdatControls(this);
		}
	}

	public void UpdateCamera()
	{
		base.transform.position = Util.GuiPosFromWorldPos(this.target.transform.position);
	}
}
