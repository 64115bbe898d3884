/*
 * On each enable, stops and rewinds every UITweener on the object, waits delay seconds, then plays
 * them all forward.
 */
using System.Collections;
using UnityEngine;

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
