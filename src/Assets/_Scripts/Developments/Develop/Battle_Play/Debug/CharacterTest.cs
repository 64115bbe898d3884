/*
 * Logs a fixed warning whenever its public OnSubmit method is invoked.
 */
using UnityEngine;

public class CharacterTest : MonoBehaviour 
{
	public void OnSubmit()
	{
		Debug.LogWarning ("blabla");
	}
}
