// Stand-in for NGUI's UIButtonActivate (Tasharen NGUI 3.x): a click shows (or hides) its target.
using UnityEngine;

public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick()
	{
		if (target != null) NGUITools.SetActive(target, state);
	}
}
