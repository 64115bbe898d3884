/*
 * When destroyed, it tells the lobby, if one exists, to move to its level-up step.
 */
using UnityEngine;

public class LordLevelup : MonoBehaviour
{
	public void OnDestroy()
	{
		if(LobbyStage.Instance != null)
		{
			LobbyStage.Instance.MoveToCurrLevelUp();
		}
	}
}
