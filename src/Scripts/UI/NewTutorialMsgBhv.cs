/*
 * Data record for a tutorial message: map id, message id, text, duration and a resumegame flag.
 */
using UnityEngine;

public class NewTutorialMsg
{
	public int mapId;
	public int durationTime;
	public int msgId;
	public string strMsg;
	public bool resumegame;
}
