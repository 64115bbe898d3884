/*
 * Row for a social friend with an invite button. It finds its FriendController in Start and
 * handles the confirm-cancel and send-error callbacks.
 */
using UnityEngine;

public class KakaoSocialListItem : cUIScrollListBase
{
	public UISprite bg;
	public UITexture userImg;
	public UILabel nickname;
	public UIButton inviteBtn;

	public FriendController parent;
	private int idx;

	private EventDelegate confirmSendInviteApply = new EventDelegate();
	private EventDelegate confirmSendInviteCancel = new EventDelegate();

	void Start()
	{
		parent = NGUITools.FindInParents<FriendController>(this.gameObject);
	}
	
	private void Refresh()
	{
	}
	
	public void SetInviteButtonEnabled( bool bEnabled )
	{
		inviteBtn.isEnabled = bEnabled;
	}

	public void OnInviteButtonPressed()
	{
	}
	
	private void ConfirmSendInviteApply()
	{
	}
	
	/// <summary>
	/// Cancel only closes the confirm popup.
	/// </summary>
	private void ConfirmSendInviteCancel()
	{
		LobbyStage.Instance.HideConfirmNormalPopup();
	}
	
	private void OnSendMessageComplete()
	{
	}
	
	private void OnSendMessageError( string status, string message )
	{	
		// A send error shows a message popup for two seconds and also hides the loading popup.
		LobbyStage.Instance.ShowMsgPopup( Localization.Get( "oui_noti_popup_kakao_match_deny" ), "oui_noti_popup_default_ok", 2f );
		LobbyStage.Instance.ActiveLoadingPopup( false ); 
	}
}
