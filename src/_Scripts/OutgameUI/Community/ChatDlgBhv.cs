/*
 * Forwards NGUI press, drag and scroll events from this object to the chat list's draggable panel,
 * ignoring them when no panel is set.
 */
using UnityEngine;

public class ChatDlgBhv : MonoBehaviour 
{
	public ChatDraggablePanel	dragPanel;



	void OnPress(bool pressed)
	{
		if (dragPanel != null)
			dragPanel.Press(pressed);
	}
	
	void OnDrag(Vector2 delta)
	{
		if (dragPanel != null)
			dragPanel.Drag();
	}
	
	void OnScroll(float delta)
	{
		if (dragPanel != null)
			dragPanel.Scroll(delta);
	}
}
