/*
 * Shared base for lobby level-up popups. Subclasses pass a CharLevUpInfo to SetRewardItem, which
 * fills the reward label and item image, and disabling the popup returns the lobby to Lobby_Main.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public abstract class BaseLevelUpController : MonoBehaviour, ILobbyControl {
	public UILabel lbTitle;
	public ChangeGoodsAtlas sprItem;
	public UILabel lbRewardName;
	public UILabel lbRewardDesc;

	void OnDisable()
	{
		LobbyStage.SetState (LobbyState.Lobby_Main);
	}

	public virtual void SetDefaultState()
	{
		gameObject.SetActive (false);
	}

	protected void SetRewardItem(CharLevUpInfo info)
	{
		string strItemKey = string.Empty;
		// A rewardItem of 0 means a currency reward chosen by rewardType. Any type other than 200
		// or 300 leaves the label unchanged and passes an empty key to SetImage.
		if (info.rewardItem == 0)
		{
			if (info.rewardType == 200)
			{
				strItemKey = "gold_3";
				lbRewardName.text = string.Format (Localization.Get ("oui_shop_gold_title"), info.rewardAmount);
			}
			else if (info.rewardType == 300)
			{
				strItemKey = "cash_2";
				lbRewardName.text = string.Format (Localization.Get ("oui_shop_cash_title"), info.rewardAmount);
			}
		}
		else
		{
			ShopItemInfo itemInfo = ShopItemTable.GetItem (info.rewardItem);
			if (itemInfo != null)
			{
				strItemKey = itemInfo.itemImgName;
			}
			// Each digit in the localized text is replaced by the amount, so with amount 5 the
			// text "x10" becomes "x55".
			lbRewardName.text = Regex.Replace (Localization.GetCard(info.rewardItem.ToString()), @"\d", info.rewardAmount.ToString());
		}

		sprItem.SetImage (strItemKey);
	}
}
