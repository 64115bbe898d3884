/*
 * Shows a selection effect that deactivates itself duration seconds after each enable, optionally
 * drawing child particles above creatures in the render queue.
 */
using UnityEngine;

public class CardSelectEffBhv : MonoBehaviour
{
	public bool bAlterRenderQueue;
	public float duration = 1f;

	void Start()
	{
		if (bAlterRenderQueue)
		{
			ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem particle in particles)
			{
				particle.GetComponent<Renderer>().material.renderQueue = GameDefine.CREATURE_ABOVE_RENDERQUEUE;
			}
		}
	}

	void OnEnable()
	{
		Invoke("_Hide", duration);
	}

	void _Hide()
	{
		gameObject.SetActive(false);
	}
}
