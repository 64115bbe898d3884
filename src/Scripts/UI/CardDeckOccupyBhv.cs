/*
 * Holds labels and objects for an occupy panel. Pressing occupy sends an occupy-only-zone request,
 * and pressing pass sends a pass notification, each as a new packet.
 */
using UnityEngine;

public class CardDeckOccupyBhv : MonoBehaviour {
	
	public UILabel         lbCity;
	public UISprite        sprRace;
	public UILabel         lbMoney;
	public UILabel		   lbMoneyOnlyZone;

	public GameObject      objOccupy;
	public GameObject	   objOccupyOnlyZone;
	
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void OnOccupyPressed()
	{
		CG_OccupyOnlyZoneReq req = new CG_OccupyOnlyZoneReq();
		req.SendPacket();
	}

	public void OnPassPressed()
	{
		CG_SendPassNoti req = new CG_SendPassNoti();
		req.SendPacket();
	}
}
