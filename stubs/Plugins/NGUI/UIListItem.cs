// Stand-in for UIListItem, of the UIDraggablePanel2 list add-on the project imported beside NGUI: one row of a list (its object, index and neighbours).
using UnityEngine;

public class UIListItem
{
	public GameObject Target;
	public UIListItem Prev;
	public UIListItem Next;

	int mIndex;

	public int Index { get { return mIndex; } }

	public void SetIndex(int index) { mIndex = index; }
}
