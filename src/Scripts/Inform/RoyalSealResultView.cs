/*
 * Shows a box purchase in two steps. SetReady shows the box sprite, hides the result and sends the
 * purchase request. SetRoyalSealInfo, given the reply, reveals the result with its name.
 */
using UnityEngine;

public class RoyalSealResultView : MonoBehaviour {

	public UISprite sprBox;
	public UILabel lbResult;
	public GameObject objResult;

	public void SetReady(RSItemInfo box)
	{
		sprBox.spriteName = box.boxSpr;
		lbResult.text = string.Empty;
		NGUITools.SetActive(objResult, false);

		CG_PurchaseBoxGachaponReq req = new CG_PurchaseBoxGachaponReq();
		req.nShopItemIndex = box.index;
		req.SendPacket();
	}

	public void SetRoyalSealInfo(GC_PurchaseBoxGachaponRes pkt)
	{
		NGUITools.SetActive(objResult, true);
		lbResult.text = pkt.szName;
	}
}
