/*
 * On click, runs the configured delegates, then forwards the click to the lobby tutorial message
 * instance if one exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyTutorialDlg : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		EventDelegate.Execute(onClick);

		if (LobbyTutorialMsgBhv.Instance != null)
			LobbyTutorialMsgBhv.Instance.Click();
	}
}
