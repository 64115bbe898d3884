// Stand-in for NGUI's NGUIMath (Tasharen NGUI 3.x): the bounds of the widgets under an object, in another object's space (widgets centred on their position).
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		bool any = false;
		Vector3 lo = Vector3.zero;
		Vector3 hi = Vector3.zero;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			Vector3 half = new Vector3(w.width * 0.5f, w.height * 0.5f, 0f);
			Vector3 min = ToSpace(w.transform, relativeTo, -half);
			Vector3 max = ToSpace(w.transform, relativeTo, half);
			if (!any)
			{
				lo = hi = min;
				any = true;
			}
			foreach (Vector3 p in new Vector3[] { min, max })
			{
				lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
				hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
			}
		}
		return new Bounds((lo + hi) * 0.5f, hi - lo);
	}

	// A point in t's own space, carried up the tree by each local scale and position until relativeTo's space.
	static Vector3 ToSpace(Transform t, Transform relativeTo, Vector3 p)
	{
		for (; t != null && t != relativeTo; t = t.parent)
			p = new Vector3(p.x * t.localScale.x, p.y * t.localScale.y, p.z * t.localScale.z) + t.localPosition;
		return p;
	}
}
