/*
 * Collects a coupon code typed or pasted into four input fields and sends it to the server as a
 * CG_UseCouponReq. Opening the popup clears the fields and switches the lobby state to the coupon
 * state. Closing it switches the state back to the option state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CouponPopup : BasePopup<CouponPopup>
{
	public InputField[] inputCoupon;

	protected override void OnOpen()
	{
		base.OnOpen();

		foreach(InputField input in inputCoupon)
		{
			input.text = string.Empty;
		}

		LobbyStage.SetState(LobbyState.Lobby_Coupon);
	}

	protected override void OnClose()
	{
		base.OnClose();
		LobbyStage.SetState(LobbyState.Lobby_Option);
	}

	public void OnUseCouponPressed()
	{
		// Assumes inputCoupon has at least four fields. The joined text must be exactly 16
		// characters, for example four fields of 4 characters each.
		string couponCode = string.Format("{0}{1}{2}{3}", inputCoupon[0].text, inputCoupon[1].text, inputCoupon[2].text, inputCoupon[3].text);
		if(couponCode.Length != 16)
		{
			ConfirmPopup.OpenNoti(Localization.Get("oui_noti_popup_coupon_notvalid"), true);
			return;
		}

		CG_UseCouponReq packet = new CG_UseCouponReq();
		packet.szCode = couponCode;
		packet.SendPacket();
	}

	public void OnPasteBtnPressed()
	{
		// Calls a PasteText method on the current Android activity and hands the returned text to
		// PasteCoupon.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		if ((null != jc))
		{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			if ((null != jo))
			{
				string strText = jo.Call<string>("PasteText");
				PasteCoupon(strText);
			}
		}
	}

	/// <summary>
	/// A 16-character string is cut into four 4-character chunks. For any other length the text is
	/// split on '-' or space. For example, "ABCD-EFGH-IJKL-MNOP" gives four parts.
	/// </summary>
	void PasteCoupon(string text)
	{
		if (text.Length == 16)
		{
			for (int i = 0; i < 4; i++)
			{
				inputCoupon[i].text = text.Substring(i * 4, 4);
			}
		}
		else
		{
			// Consecutive separators produce empty parts, which clear their field. Fields beyond
			// the number of parts keep their old text.
			List<string> parselist = new List<string>(text.Split(new char[] { '-', ' ' }));
			for (int i = 0; i < parselist.Count; i++)
			{
				if (i > 3)
					break;
				// Each part is truncated to at most 4 characters. Only the first four parts are
				// used.
				inputCoupon[i].text = parselist[i].Substring(0, Mathf.Min(4, parselist[i].Length));
			}
		}
	}
}
