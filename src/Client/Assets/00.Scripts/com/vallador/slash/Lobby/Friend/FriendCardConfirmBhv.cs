/*
 * Popup for using a friend's card in a match. The description shows only when the user already has
 * a rented friend card. Both buttons act only when MatchController exists; they then close the
 * popup and notify the match controller.
 */
using UnityEngine;

public class FriendCardConfirmBhv : MonoBehaviour {
	public UILabel lbTitle;
	public UILabel desc;

	/// <summary>
	/// Stays INVALID_IDX until the caller sets it; OnUseFriendCard sends it as is.
	/// </summary>
	public long friendIdx = User.INVALID_IDX;

	#region MonoBehaviour functions
	void OnEnable()
	{
		if ( AccountSystem.User.RentCardFriend == User.INVALID_IDX )
			desc.enabled = false;
		else
			desc.enabled = true;
	}

	void Update () 
	{
	}
	#endregion

	#region Callbacks
	public void OnUseFriendCard()
	{
		if ( MatchController.Instance != null )
		{
			CG_UseFriendCardReq req = new CG_UseFriendCardReq();
			req.friendIdx = friendIdx;
			req.SendPacket();

			gameObject.SetActive(false);

			MatchController.Instance.OnClickedCloseFriendCard();
		}
	}

	public void OnCancelFriendCard()
	{
		if ( MatchController.Instance != null )
		{
			gameObject.SetActive(false);
			MatchController.Instance.OnClickedCloseFriendCard();
		}
	}
	#endregion
}
