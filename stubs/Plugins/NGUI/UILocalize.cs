// Stand-in for NGUI's UILocalize (Tasharen NGUI 3.x): sets its label's text (or sprite's name) to Localization.Get(key) when started and on each enable after.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	bool mStarted = false;

	void OnEnable()
	{
		if (mStarted) OnLocalize();
	}

	void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	void OnLocalize()
	{
		UILabel label = GetComponent<UILabel>();
		if (string.IsNullOrEmpty(key) && label != null) key = label.text;
		if (string.IsNullOrEmpty(key)) return;
		string value = Localization.Get(key);
		if (label != null) label.text = value;
		else
		{
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}
}
