/*
 * Confirmation popup for a special card exchange. On confirm it sends the type and grade the
 * caller set, and it hides on either button.
 */
using UnityEngine;

public class ExchangeConfirmPopup : MonoBehaviour {

	public UILabel lbAmount;
	public UILabel lbDesc;

	public int nType;
	public int nGrade;
	
	public void OnExchangePressed()
	{
		CG_ExchangeSpecialCardReq req = new CG_ExchangeSpecialCardReq();
		req.nType = nType;
		req.nGrade = nGrade;
		req.SendPacket();
		
		gameObject.SetActive(false);
	}
	public void OnCancelPressed()
	{		
		gameObject.SetActive(false);
	}
}
