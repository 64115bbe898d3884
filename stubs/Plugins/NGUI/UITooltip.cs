// Stand-in for NGUI's UITooltip (Tasharen NGUI 3.x): one tooltip in the scene whose label shows the given text, hidden when the text is empty.
using UnityEngine;

public class UITooltip : MonoBehaviour
{
	static UITooltip mInstance;

	public UILabel text;

	void Awake() { mInstance = this; }

	void OnDestroy() { if (mInstance == this) mInstance = null; }

	public static void ShowText(string tooltipText)
	{
		if (mInstance == null) return;
		bool show = !string.IsNullOrEmpty(tooltipText);
		if (mInstance.text != null)
		{
			mInstance.text.text = show ? tooltipText : "";
			mInstance.text.gameObject.SetActive(show);
		}
	}
}
