/*
 * Shows the previous game's result as a popup. The static Load instantiates a resource prefab
 * under the scene's HUD object and calls SetResult, which sets the win or lose sprite and the
 * point, money and royal seal labels, and sends Tapjoy tracking events. While enabled, the popup
 * registers as a lobby modal; on destroy it unregisters, releases inactive draw calls and unloads
 * unused assets. Hide, back and exit all destroy the object instead of deactivating it. A win
 * while the cross-promotion win count is 1 or 5 sets the account's flag to show the promotion
 * popup.
 */
using UnityEngine;

public class LastPlayPopup : MonoBehaviour, ILobbyModal {
	public UISprite sprResult;
    public UILabel lbRp;
    public UILabel lbMoney;
	public UILabel lbRoyalSeal;
	public UISprite sprRoyalSeal;

	#region MONO BEHAVIOURS

	void OnDestroy()
	{
		if(LobbyStage.Instance != null)
		{
			LobbyStage.Instance.RemoveModal(this);
		}

		UIDrawCall.ReleaseInactive();

		Resources.UnloadUnusedAssets();
	}

	void OnEnable()
	{
		if(LobbyStage.Instance != null)
		{
			LobbyStage.Instance.AddModal(this);
		}
	}

	#endregion

	#region  IENUM CUSTOM METHODES

	public bool IsOpend()
	{
		if(this.gameObject == null) return false;
		return this.gameObject.activeInHierarchy;
	}

	public void OnHide()
	{
		if(this.gameObject != null)
		{
			GameObject.Destroy(this.gameObject);
		}		
	}

	public bool OnBackButtonPressed()
	{
		if(this.gameObject != null)
		{
			Object.Destroy(this.gameObject);
			return true;
		}

		return false;
	}

	#endregion

	#region CLASS SPECIFIC METHODES

	public void SetResult(bool bWin, int nRp, int nMoney, int nRoyalSeal)
	{
		this.gameObject.SetActive(true);

		if(bWin)
		{
			sprResult.spriteName = "result_win";
		}
		else 
		{
			sprResult.spriteName = "result_lose";
		}

        // The #,### pattern groups thousands, so 12345 shows as 12,345, and a zero value formats
        // as an empty string.
        lbRp.text = string.Format("{0:#,###}", nRp);
        lbMoney.text = string.Format("{0:#,###}", nMoney);

		if(nRoyalSeal > 0)
		{
			sprRoyalSeal.spriteName = "letter_royalseal";
			lbRoyalSeal.text = string.Format("X{0}", nRoyalSeal);
			
			TapjoyUnity.Tapjoy.TrackEvent("Economy-Get", "GetRoyalSeal", "LastGameResult", "Normal", 0);
		}
		else
		{
			sprRoyalSeal.spriteName = "result_royalseal_d";
			lbRoyalSeal.text = string.Empty;
		}

		CrossPromotionState promoState = AppSingleton<AccountSystem>.Instance.GetPromo();
		if(promoState != null)
		{
			// 프로모션 활성화 중일 때 승리하면 프로모션 팝업을 띄움
			if(promoState.m_nWin == 1 || promoState.m_nWin == 5)
            {
                if(bWin)
                {
                    AppSingleton<AccountSystem>.Instance.IsShowPromo = true;
                }
			}
		}

		TapjoyUnity.Tapjoy.TrackEvent("Economy-Get", "GetCoin", "LastGameResult", "Normal", 0);
	}

	public void OnClickedExitButton()
	{
		GameObject.Destroy(this.gameObject);
	}

	public static void Load(bool bWin, int nScore, int nGameMoney, int nRoyalSeal)
	{
		GameObject goHud = GameObject.Find("HUD");
		GameObject goResult = Util.AddChildLocal(goHud, Resources.Load("IngameUI/result/last_play_popup") as GameObject);
		if(goResult != null)
		{
			goResult.GetComponent<LastPlayPopup>().SetResult(bWin, nScore, nGameMoney, nRoyalSeal);
		}
	}

    #endregion
}
