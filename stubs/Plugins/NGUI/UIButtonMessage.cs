// Stand-in for NGUI's UIButtonMessage (Tasharen NGUI 3.x): on a click sends a message, with this object, to the target (or to itself).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	[System.NonSerialized] public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
