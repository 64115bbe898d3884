/*
 * Popup that starts a weekly dungeon run if the user holds enough goods. Opening the popup replays
 * its fade tween. Start checks nUseCash of goods type nType, then sends a restart play request for
 * currentMapId or shows a shortage prompt.
 */
using UnityEngine;

public class WeeklyDungeonPopup : MonoBehaviour
{
	public UISprite spCost;

	public UILabel lbAmount;

	public TweenAlpha taDlg;

	public ushort currentMapId;

	public ushort nType;

	public int nUseCash;

	private void OnEnable()
	{
		this.taDlg.ResetToBeginning();
		this.taDlg.PlayForward();
	}

	public void OnClosePressed()
	{
		base.gameObject.SetActive(false);
	}

	public void OnStartPressed()
	{
		if (AccountSystem.User.CheckGoods(this.nType, this.nUseCash))
		{
			new CG_PlayWeekGameReq
			{
				mapId = this.currentMapId,
				restart = true
			}.SendPacket();
		}
		else
		{
			// For types 200, 300 and 600, the confirm callbacks close the popup and open shop tab
			// 1, 3 or 2. Types 400 and 500 only show a notice, and any other type shows nothing.
			switch (this.nType)
			{
			case 200:
				ConfirmPopup.OpenBuyGoodsConfirm("oui_confirm_popup_nocoin_title", delegate(bool confirm)
				{
					base.gameObject.SetActive(false);
					LobbyStage.Instance.MoveToShop(1);
				}, true);
				break;
			case 300:
				ConfirmPopup.OpenBuyGoldConfirm(delegate(bool confirm)
				{
					base.gameObject.SetActive(false);
					LobbyStage.Instance.MoveToShop(3);
				}, true);
				break;
			case 400:
				ConfirmPopup.OpenNoti(Localization.Get("oui_noti_popup_nofriendship_title", true), true);
				break;
			case 500:
				ConfirmPopup.OpenNoti(Localization.Get("oui_royalseal_notenough", true), true);
				break;
			case 600:
				ConfirmPopup.OpenBuyGoodsConfirm("oui_noti_popup_match_noticket", delegate(bool confirm)
				{
					base.gameObject.SetActive(false);
					LobbyStage.Instance.MoveToShop(2);
				}, true);
				break;
			}
		}
	}
}
