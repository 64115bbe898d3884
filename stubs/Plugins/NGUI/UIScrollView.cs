// Stand-in for NGUI's UIScrollView (Tasharen NGUI 3.x): a panel whose content is moved by drags and scrolls along its movement; the clip offset follows so the view stays on the panel.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
	}

	public Movement movement = Movement.Horizontal;
	public float scrollWheelFactor = 0.25f;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected bool mCalculatedBounds = false;
	protected Bounds mBounds;

	Vector3 mStartPos;
	Vector2 mStartOffset;
	bool mMoved = false;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	// The bounds of the widgets under the view, in its own space.
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
			}
			return mBounds;
		}
	}

	public void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
	}

	public void MoveRelative(Vector3 relative)
	{
		if (!mMoved)
		{
			mMoved = true;
			mStartPos = transform.localPosition;
			mStartOffset = panel.clipOffset;
		}
		transform.localPosition += relative;
		Vector2 offset = panel.clipOffset;
		offset.x -= relative.x;
		offset.y -= relative.y;
		panel.clipOffset = offset;
	}

	// Back to where the content stood before it was first moved.
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		if (!mMoved) return;
		transform.localPosition = mStartPos;
		panel.clipOffset = mStartOffset;
	}

	Vector3 Along(Vector2 delta)
	{
		if (movement == Movement.Horizontal) return new Vector3(delta.x, 0f, 0f);
		return new Vector3(0f, delta.y, 0f);
	}

	// On release the content is brought back within the view.
	public void Press(bool pressed)
	{
		if (enabled && !pressed) RestrictWithinBounds();
	}

	// Follows the finger by the current touch's delta.
	public void Drag()
	{
		if (!enabled || UICamera.currentTouch == null) return;
		MoveRelative(Along(UICamera.currentTouch.delta));
	}

	// Content no bigger than the view starts at its top left; bigger content leaves no gap at either end.
	public void RestrictWithinBounds()
	{
		mCalculatedBounds = false;
		Bounds b = bounds;
		if (b.size == Vector3.zero) return;
		Vector4 clip = panel.baseClipRegion;
		Vector2 offset = panel.clipOffset;
		Vector2 vmin = new Vector2(clip.x + offset.x - clip.z * 0.5f, clip.y + offset.y - clip.w * 0.5f);
		Vector2 vmax = new Vector2(clip.x + offset.x + clip.z * 0.5f, clip.y + offset.y + clip.w * 0.5f);

		Vector3 rel = Vector3.zero;
		if (b.size.x <= clip.z || vmin.x < b.min.x) rel.x = vmin.x - b.min.x;
		else if (vmax.x > b.max.x) rel.x = vmax.x - b.max.x;
		if (b.size.y <= clip.w || vmax.y > b.max.y) rel.y = vmax.y - b.max.y;
		else if (vmin.y < b.min.y) rel.y = vmin.y - b.min.y;

		rel = Along(new Vector2(rel.x, rel.y));
		if (rel != Vector3.zero) MoveRelative(rel);
	}

	// A wheel step moves the content by a share of the panel's size.
	public void Scroll(float delta)
	{
		if (!enabled) return;
		Vector4 clip = panel.baseClipRegion;
		MoveRelative(Along(new Vector2(-delta * scrollWheelFactor * clip.z, delta * scrollWheelFactor * clip.w)));
	}
}
