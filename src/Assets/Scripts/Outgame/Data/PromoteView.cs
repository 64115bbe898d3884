/*
 * A MonoBehaviour whose Awake, OnEnable and Update hooks do nothing.
 */
using UnityEngine;

public class PromoteView : MonoBehaviour
{
	private void Awake()
	{
	}

	private void OnEnable()
	{
	}

	private void Update()
	{
	}
}
