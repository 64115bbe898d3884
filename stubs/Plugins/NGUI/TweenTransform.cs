// Stand-in for NGUI's TweenTransform (Tasharen NGUI 3.x): moves the object from one transform's place, turn and scale to another's (from none or itself: from where it stood at the start).
using UnityEngine;

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	Vector3 mPos;
	Quaternion mRot;
	Vector3 mScale;
	bool mHasStart;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		Transform t = transform;

		Vector3 fromPos, fromScale;
		Quaternion fromRot;
		if (from == null || from == t)
		{
			if (!mHasStart || factor == 0f)
			{
				mHasStart = true;
				mPos = t.position;
				mRot = t.rotation;
				mScale = t.localScale;
			}
			fromPos = mPos;
			fromRot = mRot;
			fromScale = mScale;
		}
		else
		{
			fromPos = from.position;
			fromRot = from.rotation;
			fromScale = from.localScale;
		}

		t.position = fromPos * (1f - factor) + to.position * factor;
		t.localScale = fromScale * (1f - factor) + to.localScale * factor;
		t.rotation = Lerp(fromRot, to.rotation, factor);
	}

	// Normalised blend of two rotations, taking the shorter way round.
	static Quaternion Lerp(Quaternion a, Quaternion b, float f)
	{
		float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		float s = dot < 0f ? -1f : 1f;
		Quaternion q = new Quaternion(a.x + (s * b.x - a.x) * f, a.y + (s * b.y - a.y) * f, a.z + (s * b.z - a.z) * f, a.w + (s * b.w - a.w) * f);
		float len = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len);
	}
}
