// Stand-in for NGUI's UIButton (Tasharen NGUI 3.x): on a click (NGUI's OnClick message) runs its onClick list with `current` set; normalSprite names the target's sprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	[System.NonSerialized] public GameObject tweenTarget;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string hoverSprite;
	[SerializeField] string mNormalSprite;

	void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = tweenTarget != null ? tweenTarget.GetComponent<UISprite>() : null;
			if (sprite != null) sprite.spriteName = value;
		}
	}

	// Enabled means the script is on and its collider, if any, takes touches.
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}

	void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try { EventDelegate.Execute(onClick); }
			finally { current = null; }
		}
	}
}
