/*
 * Stores a character id on a button object and does nothing else.
 */
using UnityEngine;

public class CharButtonBhv : MonoBehaviour
{
	public int charId;
}
