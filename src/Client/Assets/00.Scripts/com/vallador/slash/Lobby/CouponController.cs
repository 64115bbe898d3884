/*
 * Coupon entry window. Four input boxes of four characters each are joined into a code and sent to
 * the server. The paste button reads text through the Android activity's PasteText method and
 * spreads it across the boxes. Update slides the window with twPos while any box has focus.
 * OnEnable and OnDisable switch the lobby state.
 */
using UnityEngine;
using System.Collections.Generic;

public class CouponController : MonoBehaviour, ILobbyControl 
{
	public UIInput[] inputs;
	public TweenPosition twPos;
	private bool mMovedWindow;

	void OnEnable()
	{
		LobbyStage.SetState(LobbyState.Lobby_Coupon);
		Clear();
		GetComponentInChildren<TweenScale>().ResetToBeginning();
		GetComponentInChildren<TweenScale>().PlayForward();

		mMovedWindow = false;
	}
	void OnDisable()
	{
		LobbyStage.SetState(LobbyState.Lobby_Option);
	}
	public void SetDefaultState()
	{
		gameObject.SetActive(false);
	}
	
	public void Clear()
	{
		// Both label text and value are reset, because OnUseCoupon reads the label text rather
		// than the value.
		inputs[0].label.text = string.Empty;
		inputs[1].label.text = string.Empty;
		inputs[2].label.text = string.Empty;
		inputs[3].label.text = string.Empty;
		inputs[0].value = string.Empty;
		inputs[1].value = string.Empty;
		inputs[2].value = string.Empty;
		inputs[3].value = string.Empty;
	}
	public void OnUseCoupon()
	{
		string code = string.Empty;
		code += inputs[0].label.text;
		code += inputs[1].label.text;
		code += inputs[2].label.text;
		code += inputs[3].label.text;

		// Only the length is checked. For example, "ABCD", "EFGH", "IJKL" and "MNO" join to 15
		// characters, which shows the not-valid popup and sends nothing.
		if ( code.Length != 16 )
		{
			LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_noti_popup_coupon_notvalid"), "oui_noti_popup_default_ok", 2f);
			return;
		}

		CG_UseCouponReq req = new CG_UseCouponReq();
		req.szCode = code;
		req.SendPacket();
	}

	public void OnPasteBtnPressed()
	{
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		if (cls_UnityPlayer != null)
		{
			AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			if (obj_Activity != null)
			{
				string text = (string)obj_Activity.Call<string>("PasteText");
				PasteCoupon(text);
			}
		}
	}

	void PasteCoupon(string text)
	{
		// A 16-character string is cut into four 4-character pieces. Anything else, such as
		// "ABCD-EFGH-IJKL-MNOP" (19 characters), is split on '-' or ' '. Each part is cut to 4
		// characters, and parts after the fourth are ignored.
		if ( text.Length == 16 )
		{
			for ( int i=0; i<4; ++i )
				inputs[i].label.text = text.Substring( i*4, 4 );
		}
		else
		{
			List<string> slist = new List<string>( text.Split(new char[]{'-', ' '}) );

			for ( int i=0; i<slist.Count; ++i )
			{
				if ( i > 3 ) break;

				inputs[i].label.text = slist[i].Length > 4 ? slist[i].Substring(0, 4) : slist[i];
			}
		}
	}

	public void OnChangedValue()
	{
		
	}
	
	void Update()
	{
		// b is true while any box is focused. mMovedWindow makes the tween play forward or reverse
		// only once per change of focus, not every frame.
		bool b = false;
		for ( int i=0; i<4; ++i )
		{
			if ( inputs[i].isSelected )
				b = true;
		}

		if ( !mMovedWindow && b ) 
		{
			mMovedWindow = true;
			twPos.enabled = true;
			twPos.PlayForward();
		}
		else if ( mMovedWindow && !b )
		{
			mMovedWindow = false;
			twPos.PlayReverse();
		}
	}
}
