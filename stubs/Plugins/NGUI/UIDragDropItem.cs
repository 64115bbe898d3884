// Stand-in for NGUI's UIDragDropItem (Tasharen NGUI 3.x): an item that can be dragged off and dropped; on release it takes touches again, goes back under its parent and has the grid or table there re-laid.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	protected Transform mTrans;
	protected Transform mParent;
	protected Collider mCollider;
	protected UIDragScrollView mDragScrollView;
	bool mDragging;

	protected virtual void Start()
	{
		mTrans = transform;
		mParent = mTrans.parent;
		mCollider = GetComponent<Collider>();
		mDragScrollView = GetComponent<UIDragScrollView>();
	}

	void OnDragStart()
	{
		if (!enabled) return;
		mDragging = true;
		mParent = mTrans.parent;
		if (mCollider != null) mCollider.enabled = false;
		if (mDragScrollView != null) mDragScrollView.enabled = false;
	}

	void OnDrag(Vector2 delta)
	{
		if (!mDragging) return;
		mTrans.localPosition += new Vector3(delta.x, delta.y, 0f);
	}

	// Dropped on what the finger is over.
	void OnDragEnd()
	{
		if (!mDragging) return;
		mDragging = false;
		OnDragDropRelease(UICamera.hoveredObject);
	}

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (mCollider != null) mCollider.enabled = true;
		if (mDragScrollView != null) mDragScrollView.enabled = true;
		mTrans.parent = mParent;

		UIGrid grid = NGUITools.FindInParents<UIGrid>(gameObject);
		if (grid != null) grid.repositionNow = true;
		UITable table = NGUITools.FindInParents<UITable>(gameObject);
		if (table != null) table.repositionNow = true;
	}
}
