/*
 * Scroll view for chat rows: it instantiates one prefab copy per row, keeps the copies in a list
 * and lays them out bottom-up inside the clip region. Init rebuilds all rows, and AddItem either
 * refills the existing rows or appends one. Both call the ChangeIndexDelegate given to Init to
 * fill a row by index. After each change, the panel snaps back to the position and clip offset
 * saved in Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatDraggablePanel : UIScrollView
{
    public delegate void ChangeIndexDelegate(UIListItem item, int index);

    private ChangeIndexDelegate mCallback;

    private Vector3 mFirstPosition = Vector3.zero;
    private Vector2 mFirstClipOffset = Vector2.zero;

    private List<UIListItem> mList = new List<UIListItem>();

    public float CellWidth;
    public float CellHeight;
    public int LineCount;

    void Start()
    {
        mFirstPosition = mTrans.localPosition;
        mFirstClipOffset = this.panel.clipOffset;
    }

    void OnDestroy()
    {
        RemoveAll();
    }

    /// <summary>
    /// Computed once from the child widgets and cached until mCalculatedBounds is cleared.
    /// </summary>
    public override Bounds bounds
    {
        get
        {
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                mTrans = transform;
                mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
            }

            return mBounds;
        }
    }

    void Drag()
    {
		// Ignored while total row height is below the clip height; e.g. 3 rows of 100 in a
		// 400-high clip do not move.
		if (mList.Count * CellHeight < panel.baseClipRegion.w)
            return;

        base.Drag();
    }

    void Scroll(float delta)
    {
		if (mList.Count * CellHeight < panel.baseClipRegion.w)
            return;

        base.Scroll(delta);
    }

    public void Init(int count, ChangeIndexDelegate callback, string prefab)
    {
        mCallback = callback;
        RemoveAll();

        mList.Clear();

        int nMaxItemCount = count;

        GameObject obj = null;
        UIListItem item = null;
        UIListItem prev = null;

        for (int i = 0; i < nMaxItemCount; i++)
        {
            obj = NGUITools.AddChild(this.gameObject, Resources.Load(prefab) as GameObject);

            // A row lacking a UIDragScrollView gets one pointing at this panel, so drags that
            // start on a row scroll the list.
            if (obj.GetComponent<UIDragScrollView>() == null)
            {
                UIDragScrollView scrollView = null;
                scrollView = obj.AddComponent<UIDragScrollView>();
                scrollView.scrollView = this;
            }

            item = new UIListItem();

            UIListItem data = item;
            data.Target = obj;
            data.SetIndex(i);

            mList.Add(item);

            item.Prev = prev;
            item.Next = null;

            if (prev != null)
                prev.Next = item;
            prev = item;

            mCallback(item, i);
        }

        UpdatePosition2();

        MoveToLastPosition();
    }

    private void UpdatePosition2()
    {
        // These give the center of the bottom-left cell, and nIndex counts up from the highest
        // index, so the last row sits lowest. With clip y 0, height 400 and CellHeight 100,
        // fCenterY is -150, and three rows land at -150 (index 2), -50 (index 1) and 50 (index 0).
        float fCenterX = this.panel.baseClipRegion.x - (this.panel.baseClipRegion.z - CellWidth) * 0.5f;
        float fCenterY = this.panel.baseClipRegion.y - (this.panel.baseClipRegion.w - CellHeight) * 0.5f;

        Transform t;

        for (int i = mList.Count - 1; i >= 0; i--)
        {
            t = mList[i].Target.transform;

            Vector3 vec3 = Vector3.zero;
            int nIndex = mList.Count - (mList[i].Index + 1);
            vec3.x += fCenterX;
            vec3.y += fCenterY + nIndex * CellHeight;
            t.localPosition = vec3;
            t.name = string.Format("item index:{0}", mList[i].Index);
        }
    }

    public void RemoveAll()
    {
        UIListItem item = null;

        for (int i = 0; i < mList.Count; i++)
        {
            item = mList[i];
            // DestroyImmediate removes the row objects at once rather than at frame end.
            DestroyImmediate(item.Target);
        }

        mList.Clear();
    }

    public void AddItem(bool bRefresh, string prefab)
    {
        GameObject obj;
        UIListItem item;

        // bRefresh re-runs the callback on each existing row by list position without creating
        // objects; otherwise one row is appended with index equal to the current count. Both paths
        // need mCallback set by Init.
        if (bRefresh)
        {
            for (int i = 0; i < mList.Count; i++)
            {
                mCallback(mList[i], i);
            }
        }
        else
        {
            obj = NGUITools.AddChild(this.gameObject, Resources.Load(prefab) as GameObject);

            if (obj.GetComponent<UIDragScrollView>() == null)
            {
                UIDragScrollView scrollView = null;
                scrollView = obj.AddComponent<UIDragScrollView>();
                scrollView.scrollView = this;
            }

            int nAddIdx = mList.Count;
            UIListItem prev = nAddIdx > 0 ? mList[nAddIdx - 1] : null;

            item = new UIListItem();

            UIListItem data = item;
            data.Target = obj;
            data.SetIndex(nAddIdx);

            mList.Add(item);
            mCallback(item, nAddIdx);
            UpdatePosition2();
        }

        MoveToLastPosition();
    }
    
    private void MoveToLastPosition()
    {
        // Restores the values saved in Start after every rebuild or add.
        this.transform.localPosition = mFirstPosition;
        this.panel.clipOffset = mFirstClipOffset;
    }
}
