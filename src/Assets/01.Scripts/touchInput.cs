/*
 * Spawns a touch-effect instance under this object wherever a touch begins or the left mouse
 * button goes down. Positions are shifted so that the screen centre maps to local (0,0).
 */
using UnityEngine;

public class TouchInput : MonoBehaviour
{
	
	public GameObject touchEff;

	/// <summary>
	/// Holds the finger of the last begun touch. It is reset to -1 when a touch ends or is
	/// cancelled.
	/// </summary>
	protected int fingerId = -1;

	private void Awake()
    {
        Input.multiTouchEnabled = true;
    }

	private void Update()
	{
		foreach (var touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				if (fingerId == touch.fingerId)
				{
					// A repeated Began from the same finger ends Update at once, which also skips
					// the remaining touches and the mouse check for this frame.
					return;
				}

				fingerId = touch.fingerId;

				Vector3 pos = Input.mousePosition;
				// For example, on a 1280x720 screen a tap at (640,360) becomes local position
				// (0,0).
				pos -= new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);

				GameObject effectObj = Instantiate(touchEff) as GameObject;
				effectObj.transform.parent = this.transform;
				effectObj.transform.localPosition = pos;
				effectObj.transform.localScale = Vector3.one;
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				fingerId = -1;
			}

			
		}

		if (Input.GetMouseButtonDown(0))
		{
			Vector3 pos = Input.mousePosition;
			pos -= new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);

			GameObject effectObj = Instantiate(touchEff) as GameObject;
			effectObj.transform.parent = this.transform;
			effectObj.transform.localPosition = pos;
			effectObj.transform.localScale = Vector3.one;
		}
	}
}
