/*
 * Unity component whose empty Start and Update hooks add no behaviour.
 */
using UnityEngine;

public class TrainingChar : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
