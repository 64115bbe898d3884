/*
 * Sends the input text, trimmed, in a cross-promotion registration request; the label is cleared
 * on every enable, and empty text sends nothing.
 */
using UnityEngine;

public class InputCodeBhv : MonoBehaviour {
	public UIInput input;
	
	void OnEnable()
	{
		input.label.text = string.Empty;
	}
	
	public void SubmitCode()
	{
		if(input.label.text == string.Empty)
		{
			return;
		}
		
		CG_RegCrossPromotionStateReq req = new CG_RegCrossPromotionStateReq();
		req.game_code = input.label.text.Trim();
		req.SendPacket();
	}

	public void OnPasteBtnPressed()
	{

	}

	void PasteCode(string text)
	{
		input.label.text = text;
	}
}
