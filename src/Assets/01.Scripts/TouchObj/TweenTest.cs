/*
 * Restarts every child UITweener from the beginning each time the object is enabled, and rewinds
 * them on disable.
 */
using UnityEngine;

public class TweenTest : MonoBehaviour
{
	private UITweener[] tweeners;

	private void Awake()
	{
		// Cached once in Awake, so tweeners added later are not included.
		tweeners = this.GetComponentsInChildren<UITweener>();
	}

	private void OnDisable()
	{
		foreach (UITweener tweener in tweeners)
		{
			tweener.ResetToBeginning();
		}
	}

	private void OnEnable()
	{
		foreach (UITweener tweener in tweeners)
		{
			tweener.ResetToBeginning();
			tweener.PlayForward();
		}
	}

	// Use this for initialization
	private void Start ()
	{
	    
	}
	
	// Update is called once per frame
	private void Update ()
	{
	    
	}
}
