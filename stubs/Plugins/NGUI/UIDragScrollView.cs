// Stand-in for NGUI's UIDragScrollView (Tasharen NGUI 3.x): passes presses and drags on its object to the scroll view it belongs to.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	[System.NonSerialized] public UIScrollView scrollView;

	void Start()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}

	void OnPress(bool pressed)
	{
		if (scrollView != null && enabled) scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled) scrollView.Drag();
	}
}
