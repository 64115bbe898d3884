/*
 * Base for queued panels; the hooks default to showing or hiding the GameObject.
 */
using UnityEngine;

public abstract class UISeqControl : MonoBehaviour, ISeqControl
{
	public virtual void OnActivation()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnDeActivation()
    {
        gameObject.SetActive(false);
    }
}
