/*
 * Sets camera settings once at startup based on screen shape, and exposes the most recent instance
 * through a static property. Start checks for an iPad first and then tests the aspect ratio
 * against fixed values. It sets isDefaultResolution, and for some shapes it changes the
 * CameraController on the main camera's parent. The UI camera's orthographic size is set to 1 on
 * every path.
 */
using UnityEngine;

public class CameraResolution : MonoBehaviour
{
	private static CameraResolution _instance;

	public Camera uiCam;

	public Camera mainCam;

	public bool isDefaultResolution = true;

	public static CameraResolution Instance => _instance;

	private void Awake()
	{
		_instance = this;
	}

	private void Start()
	{
		float widthRatio = 1280f / (float)Screen.width;
		float heightRatio = 720f / (float)Screen.height;
		float scale = ((!(widthRatio > heightRatio)) ? heightRatio : widthRatio);
		float aspect = (float)Screen.width / (float)Screen.height;
		isDefaultResolution = true;
		// The 4:3 test runs first, so a 1024x768 screen never reaches the aspect checks below.
		if (IsiPad())
		{
			scale = 1.22f;
			isDefaultResolution = false;
			if (null != mainCam)
			{
				CameraController cameraController = mainCam.transform.parent.GetComponent<CameraController>();
				cameraController.DefaultOrthoSize = 245f;
				cameraController.ZoomSize = 170f;
			}
		}
		else if (aspect == 1.5f)
		{
			scale = 1.08f;
			isDefaultResolution = false;
			if (null != mainCam)
			{
				mainCam.transform.parent.GetComponent<CameraController>().DefaultOrthoSize = 215f;
			}
		}
		else if (aspect >= 1.65f && aspect < 1.8f && aspect != 1.6f)
		{
			scale = 1f;
			isDefaultResolution = true;
		}
		else if (aspect == 1.6f)
		{
			scale = 1.1f;
			isDefaultResolution = false;
			if (null != mainCam)
			{
				mainCam.transform.parent.GetComponent<CameraController>().DefaultOrthoSize = 200f;
			}
		}
		else if (aspect == 2f)
		{
			// A 2:1 screen changes only the ortho size. isDefaultResolution stays true from its
			// reset above.
			scale = 1.05f;
			if (null != mainCam)
			{
				mainCam.transform.parent.GetComponent<CameraController>().DefaultOrthoSize = 165f;
			}
		}
		else if (aspect > 1.85f && aspect < 1.86f)
		{
			scale = 1f;
			isDefaultResolution = true;
		}
		uiCam.orthographicSize = 1f;
	}

	private void OnDestroy()
	{
		_instance = null;
	}

	public static bool IsiPad()
	{
		// Compares height to width, so a landscape 1024x768 gives 0.75 and counts as an iPad. A
		// portrait 768x1024 gives about 1.33 and does not.
		if (Mathf.Approximately((float)Screen.height / (float)Screen.width, 0.75f))
		{
			return true;
		}
		return false;
	}
}
