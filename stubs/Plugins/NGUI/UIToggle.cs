// Stand-in for NGUI's UIToggle (Tasharen NGUI 3.x): a checkbox or a tab of a group; a click flips it, turning one on turns the rest of its group off, and each change runs onChange with `current` set.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> mList = new List<UIToggle>();
	public static UIToggle current;

	public int group = 0;
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted = false;

	// Before Start the value is the starting state.
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value) Set(value);
		}
	}

	void OnEnable() { mList.Add(this); }

	void OnDisable() { mList.Remove(this); }

	void Start()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;

		if (group != 0 && state)
		{
			foreach (UIToggle other in mList.ToArray())
			{
				if (other == this || other.group != group) continue;
				if (other.mStarted) other.Set(false);
				else other.startsActive = false;
			}
		}

		mIsActive = state;

		if (current == null)
		{
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}
