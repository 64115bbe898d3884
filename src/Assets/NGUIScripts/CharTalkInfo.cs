/*
 * Holds one talk message and the time it was created.
 */
using UnityEngine;

public class CharTalkInfo {

	public string strMsg;
	public float timeCreated;
}
