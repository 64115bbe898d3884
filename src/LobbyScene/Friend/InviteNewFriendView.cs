/*
 * Shows the invite-friend screen: a background image loaded from the resource server, the player's
 * invite count, and a button that shares an invite message. The count is re-read each time the
 * view is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class InviteNewFriendView : MonoBehaviour
{
	public UILabel inviteCount;
	public UITexture texBg;

	private ushort count;

	void Awake()
	{
		string strResUrl = string.Format("{0}{1}", MainConfig.RESOURCE_URL, "images/invite_friend_event.png" );
		// The loader caches the image, and the texture is assigned through onItemImageLoaded once
		// it arrives.
		LeanLoader.load( strResUrl, new LLOptions().setOnLoad( onItemImageLoaded ).setUseCache( true ).setCacheLife( 86400 ) );
	}
	#region Mono's method
	void OnEnable()
	{
		RefreshInviteCount();
	}

	public void RefreshInviteCount()
	{
		count = AccountSystem.User.InviteCount;
		inviteCount.text = string.Format( Localization.Get( "oui_friend_invite_desc4" ), count );
	}
	#endregion

	#region FB
	public void OnSuccessToInvite()
	{
	}
	#endregion

	public void OnInvitePressed()
	{
		string inviteUrl = string.Empty;
		// The account name is URL-escaped before it is put in the query string.
		inviteUrl = string.Format( "https://game.example/sns/invite.php?player_id={0}",  WWW.EscapeURL( AccountSystem.User.AccountName ) );
		
		string inviteMessage = string.Format( Localization.Get( "oui_friend_invite_share_msg" ), AccountSystem.User.NickName, inviteUrl );

		// Nothing is shared when no LobbyStage exists.
		if( LobbyStage.Instance != null )
			LobbyStage.Instance.ShareTextOnly( inviteMessage );
	}

	#region ImageLoader
	private void onItemImageLoaded( Texture2D tex, Dictionary<string,object> hash )
	{
		texBg.mainTexture = tex;
	}
	#endregion
}
