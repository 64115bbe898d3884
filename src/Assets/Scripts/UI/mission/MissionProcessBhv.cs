/*
 * Shows coupon progress for the newest promotion: with no coupons both labels show wins remaining,
 * one coupon fills the first label, two fill both and reveal the another button.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionProcessBhv : MonoBehaviour {
	public UILabel firstCoupon;
	public UILabel finalCoupon;

	public UILabel descLabel;
	public UIButton anotherBtn;

	private CrossPromotionState curPromo;

	public void SetPromoInfo(List<string> coupons) {

		// Promos must be non-empty; the last entry is treated as current.
		curPromo = AccountSystem.Instance.Promos[AccountSystem.Instance.Promos.Count-1];

		if (coupons.Count == 0) {
			// For m_nWin 0 the texts get 1 and 5; more than two coupons changes nothing.
			firstCoupon.text = string.Format( Localization.Get("oui_promo_remainwin"), 1- curPromo.m_nWin );
			finalCoupon.text = string.Format( Localization.Get("oui_promo_remainwin"), 5- curPromo.m_nWin );

			descLabel.enabled = true;
			NGUITools.SetActive( anotherBtn.gameObject, false );
		}
		else if (coupons.Count == 1) {
			firstCoupon.text = coupons[0];
			finalCoupon.text = string.Format( Localization.Get("oui_promo_remainwin"), 5- curPromo.m_nWin );

			descLabel.enabled = true;
			NGUITools.SetActive( anotherBtn.gameObject, false );
		}
		else if (coupons.Count == 2) {
			firstCoupon.text = coupons[0];
			finalCoupon.text = coupons[1];

			descLabel.enabled = false;
			NGUITools.SetActive( anotherBtn.gameObject, true );
		}
	}

	public void AnotherBtnPressed() {
		NGUITools.FindInParents<PromotionEvent>(this.gameObject).ShowConfirm();
	}
}
