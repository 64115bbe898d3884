/*
 * Shows and hides a warning background by activating its object. It starts hidden.
 */
using UnityEngine;

public class BgWarnBhv : MonoBehaviour
{
	public TweenAlpha tweenAlpha;

	private void Start()
	{
		base.gameObject.SetActive(value: false);
	}

	public void Play()
	{
		base.gameObject.SetActive(value: true);
	}

	public void Stop()
	{
		base.gameObject.SetActive(value: false);
	}
}
