// Stand-in for NGUI's UIButtonOffset (Tasharen NGUI 3.x): moves the target by an offset while pressed.
using UnityEngine;

public class UIButtonOffset : MonoBehaviour
{
	[System.NonSerialized] public Transform tweenTarget;
	public Vector3 pressed = new Vector3(2f, -2f);

	Vector3 mPos;
	bool mStarted;

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mPos = tweenTarget.localPosition;
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Start();
		tweenTarget.localPosition = isPressed ? mPos + pressed : mPos;
	}
}
