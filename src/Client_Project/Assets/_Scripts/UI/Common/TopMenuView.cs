/*
 * Shows the user's CashAll and Coin balances in the crystal and gold labels, and toggles the
 * new-item marker.
 */
using UnityEngine;

public class TopMenuView : MonoBehaviour {

	public UILabel crystalLabel;
	public UILabel goldLabel;
	public UISprite[] keySprites;
	public GameObject newSprite;

	public void UpdateCurrency (User user) {
		crystalLabel.text 	= user.CashAll.ToString();
		goldLabel.text		= user.Coin.ToString();
	}

	public void ActivateNewSprite(bool flag)
	{
		newSprite.SetActive(flag);
	}
}
