/*
 * Opens the parent GachaResultView's card box once per enable, on the first drag whose delta
 * length exceeds 2 while the view allows opening, and plays the open sound.
 */
using UnityEngine;

public class GachaBoxTrigger : MonoBehaviour {
	private GachaResultView parent;
	private bool isSend;

	void OnEnable()
	{
		isSend = false;
	}

	void Start()
	{
		parent = NGUITools.FindInParents<GachaResultView>(gameObject);
	}

	void OnDrag(Vector2 delta)
	{
		if(parent.CanOpenCardBox() == false)
		{
			return;
		}

		if(delta.magnitude > 2.0f && !isSend)
		{
			parent.OnOpenCardBox();

            if(SceneSingleton<MetaGameAudioController>.Instance != null)
            	SceneSingleton<MetaGameAudioController>.Instance.OpenCardpack();

			isSend = true;
		}
	}
}
