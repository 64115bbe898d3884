using System.Collections;
using UnityEngine;

// Holds back the tweens on its object and plays them after delay seconds each time it is shown.
public class DelayStart : MonoBehaviour {

	public float delay;

	void OnEnable()
	{
		StartCoroutine(Play_Coroutine());
	}

	IEnumerator Play_Coroutine()
	{
		UITweener[] tweens = GetComponents<UITweener>();
		foreach (UITweener tw in tweens)
		{
			tw.enabled = false;
			tw.ResetToBeginning();
		}

		yield return new WaitForSeconds(delay);

		foreach (UITweener tw in tweens)
		{
			tw.PlayForward();
		}
	}
}
