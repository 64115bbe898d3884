// Stand-in for NGUI's UIButtonScale (Tasharen NGUI 3.x): scales the target while pressed.
using UnityEngine;

/// <summary>
/// Nothing takes a comment here: this stub behaves like NGUI's UIButtonScale.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
	[System.NonSerialized] public Transform tweenTarget;
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);

	Vector3 mScale;
	bool mStarted;

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Start();
		// Set at once; NGUI tweens it over a duration.
		tweenTarget.localScale = isPressed ? Times(mScale, pressed) : mScale;
	}

	static Vector3 Times(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
}
