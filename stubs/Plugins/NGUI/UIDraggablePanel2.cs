// Stand-in for UIDraggablePanel2, the list add-on the project imported beside NGUI: a scroll view that makes one row per index from TemplatePrefab, lays them on a grid of cells, and calls back for each row to fill it.
using System.Collections.Generic;
using UnityEngine;

public class UIDraggablePanel2 : UIScrollView
{
	public delegate void ChangeIndexDelegate(UIListItem item, int index);

	public GameObject TemplatePrefab;
	public float CellWidth = 100f;
	public float CellHeight = 100f;
	public int LineCount = 1;

	ChangeIndexDelegate mCallback;
	List<UIListItem> mList = new List<UIListItem>();

	public void Init(int count, ChangeIndexDelegate callback)
	{
		mCallback = callback;
		RemoveAll();

		UIListItem prev = null;
		for (int i = 0; i < count; i++)
		{
			GameObject obj = NGUITools.AddChild(gameObject, TemplatePrefab);
			if (obj.GetComponent<UIDragScrollView>() == null)
				obj.AddComponent<UIDragScrollView>().scrollView = this;

			UIListItem item = new UIListItem();
			item.Target = obj;
			item.SetIndex(i);
			item.Prev = prev;
			if (prev != null) prev.Next = item;
			prev = item;
			mList.Add(item);

			cUIScrollListBase row = obj.GetComponent<cUIScrollListBase>();
			if (row != null) row.ListItem = item;

			mCallback(item, i);
		}

		UpdatePosition();
	}

	public List<UIListItem> GetListItems()
	{
		return mList;
	}

	// Takes the row out; the rows after it move up one index and one cell.
	public void RemoveItem(UIListItem item)
	{
		int index = mList.IndexOf(item);
		if (index < 0) return;

		if (item.Prev != null) item.Prev.Next = item.Next;
		if (item.Next != null) item.Next.Prev = item.Prev;
		mList.RemoveAt(index);
		DestroyImmediate(item.Target);

		for (int i = index; i < mList.Count; i++) mList[i].SetIndex(i);
		UpdatePosition();
	}

	void RemoveAll()
	{
		for (int i = 0; i < mList.Count; i++) DestroyImmediate(mList[i].Target);
		mList.Clear();
	}

	// Rows fill the clip region from its top left corner, LineCount to a line (a line is a row when vertical, a column when horizontal).
	void UpdatePosition()
	{
		Vector4 clip = panel.baseClipRegion;
		float left = clip.x - (clip.z - CellWidth) * 0.5f;
		float top = clip.y + (clip.w - CellHeight) * 0.5f;
		int perLine = Mathf.Max(1, LineCount);

		for (int i = 0; i < mList.Count; i++)
		{
			int line = mList[i].Index / perLine;
			int place = mList[i].Index % perLine;
			Vector3 pos = (movement == Movement.Horizontal)
				? new Vector3(left + line * CellWidth, top - place * CellHeight, 0f)
				: new Vector3(left + place * CellWidth, top - line * CellHeight, 0f);
			mList[i].Target.transform.localPosition = pos;
		}
	}
}
