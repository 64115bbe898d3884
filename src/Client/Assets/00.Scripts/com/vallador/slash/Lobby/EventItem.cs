/*
 * Links each event item's drag-scroll component to the nearest scroll view above it, so dragging
 * an item scrolls the list.
 */
using UnityEngine;

public class EventItem : MonoBehaviour {
	
	public UISprite eventSprite;
	public UILabel remainTimeLabel; 

	void Start()
	{
		GetComponent<UIDragScrollView>().scrollView = NGUITools.FindInParents<UIScrollView>(transform);
	}

	void OnClick()
	{
	}

}
