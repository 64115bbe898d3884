/*
 * Animates a loading message: every 0.5 s while enabled, it appends up to three dots, or
 * ideographic full stops for Chinese and Taiwanese, to the text last given by AddMessage.
 */
using UnityEngine;

public class PreLoading : MonoBehaviour {

	public GameObject[] logos;
	public UILabel lbMsg;

	private int _progress = 0;
	private string _strMsg = "Initializing";

	void Start () {

	}

	void OnEnable() {
		InvokeRepeating("UpdateMessage", 0.1f, 0.5f);
	}

	void OnDisable() {
		CancelInvoke("UpdateMessage");
	}

	public void AddMessage(string msg) {
		_strMsg = msg;
	}

	private void UpdateMessage() {

		if (string.IsNullOrEmpty (_strMsg))
			return;
		
		_progress++;

		// _progress values 1, 2, 3, 4 give 1, 2, 3 and 0 marks, so the cycle repeats.
		int moveIdx = _progress % 4;
		
		string strMessage = _strMsg;
	
		for (int i=0; i<moveIdx; i++) {
			if (Localization.language == "Chinese" || Localization.language == "Taiwanese") {
				strMessage += "。";
			}
			else {
				strMessage += ".";
			}
		}
		
		lbMsg.text = strMessage;
	}
}
