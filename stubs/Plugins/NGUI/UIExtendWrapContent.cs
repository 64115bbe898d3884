// Stand-in for UIExtendWrapContent, the extension of NGUI's UIWrapContent the project imported: its children are the rows (the first is copied when more are needed), one per index, laid every itemSize along the scroll view, and each is filled by the callback; the page is the index scrolled to.
using System.Collections.Generic;
using UnityEngine;

public class UIExtendWrapContent : MonoBehaviour
{
	public enum PAGE
	{
		FIRST,
		CURRENT,
	}

	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;

	OnInitializeItem mCallback;
	int mCount;
	float mPage;

	public float currentPage { get { return mPage; } }

	public void Init(int count, OnInitializeItem callback, float page)
	{
		mCallback = callback;
		mPage = page;
		SetCount(count, PAGE.CURRENT);
	}

	public void SetCount(int count, PAGE page)
	{
		mCount = count;
		if (page == PAGE.FIRST) mPage = 0f;
		mPage = Mathf.Clamp(mPage, 0f, Mathf.Max(0, count - 1));

		Transform myTrans = transform;
		if (myTrans.childCount > 0)
		{
			GameObject template = myTrans.GetChild(0).gameObject;
			while (myTrans.childCount < count) NGUITools.AddChild(gameObject, template);
		}

		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		bool vertical = scrollView != null && scrollView.movement == UIScrollView.Movement.Vertical;
		for (int i = 0; i < myTrans.childCount; i++)
		{
			Transform t = myTrans.GetChild(i);
			t.localPosition = vertical ? new Vector3(0f, -i * itemSize, 0f) : new Vector3(i * itemSize, 0f, 0f);
		}

		if (scrollView != null)
		{
			scrollView.ResetPosition();
			float shift = mPage * itemSize;
			scrollView.MoveRelative(vertical ? new Vector3(0f, shift, 0f) : new Vector3(-shift, 0f, 0f));
		}

		Refresh();
	}

	// Fills each row again from its index; rows past the count are hidden.
	public void Refresh()
	{
		Transform myTrans = transform;
		UIListItem prev = null;
		for (int i = 0; i < myTrans.childCount; i++)
		{
			GameObject row = myTrans.GetChild(i).gameObject;
			if (i >= mCount)
			{
				NGUITools.SetActive(row, false);
				continue;
			}
			NGUITools.SetActive(row, true);

			UIListItem item = new UIListItem();
			item.Target = row;
			item.SetIndex(i);
			item.Prev = prev;
			if (prev != null) prev.Next = item;
			prev = item;
			cUIScrollListBase listBase = row.GetComponent<cUIScrollListBase>();
			if (listBase != null) listBase.ListItem = item;

			if (mCallback != null) mCallback(row, i, i);
		}
	}
}
