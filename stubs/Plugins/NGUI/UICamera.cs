// Stand-in for NGUI's UICamera (Tasharen NGUI 3.x): the camera that turns touches into NGUI's messages; the player stand-in delivers them, so only the current camera, touch, control scheme and hovered object are held.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Touch,
		Controller,
	}

	// A finger (or the mouse) and how far it moved since the last event.
	public class MouseOrTouch
	{
		public Vector2 delta;
	}

	public static UICamera current;
	public static MouseOrTouch currentTouch;
	public static ControlScheme currentScheme = ControlScheme.Touch;
	public static GameObject hoveredObject;
}
