/*
 * Spell item card popup: the description shows only while the user's LastSpellItemCard is nonzero,
 * and buy (which sends a purchase request) or cancel closes it only when a match controller
 * exists.
 */
using UnityEngine;

public class ItemCardPopUp : MonoBehaviour {
	public UILabel desc;

	void OnEnable()
	{
		if(AccountSystem.User.LastSpellItemCard == 0)
		{
			desc.enabled = false;
		}
		else
		{
			desc.enabled = true;
		}
	}

	public void OnBuyItemCard()
	{
		if(MatchController.Instance != null)
		{
			CG_PurchaseSpellItemReq req = new CG_PurchaseSpellItemReq();
			req.SendPacket ();
			
			gameObject.SetActive(false);
		}
		
	}
	
	public void OnCancelItemCard()
	{
		if(MatchController.Instance != null)
		{
			gameObject.SetActive(false);
		}
	}
}
