/*
 * Shows the channel-move window, where the player types a channel number. A valid number, 1 to
 * 999, is sent to the chat system, which then closes the window. Anything else shows a localized
 * warning and keeps the window open.
 */
using UnityEngine;

public class ChannelController : MonoBehaviour 
{
	public UIInput			inputMoveChannel;
	public UILabel			lbMoveChannel;
	public UILabel			lbDesc;
    public TweenPosition    twPos;

    void Start()
    {
        // On mobile platforms only, the position tween plays forward once when the window first
        // starts.
        if (GameDefine.IsMobilePlatform())
        {
            twPos.enabled = true;
            twPos.PlayForward();
        }
    }

    public void OnClickClose()
    {
		AppSingleton<ChatSystem>.Instance.CloseChannelWindow();
    }

	/// <summary>
	/// The text is read from the label, not from the input. "12" moves to channel 12 and closes the
	/// window. "0", "1000" and non-numeric text become a warning. Empty text returns without any
	/// warning.
	/// </summary>
	public void OnSubmitChannelMove()
	{
		if (lbMoveChannel.text == string.Empty)
			return;
		
		int	newChnl;
		if (!int.TryParse(lbMoveChannel.text, out newChnl))
			newChnl = 0;
		if (newChnl <= 0 || newChnl > 999)
		{
			lbDesc.text = Localization.Get("oui_chatmovechnl_warn");
			return;
		}

		AppSingleton<ChatSystem>.Instance.MoveChannel(newChnl);
		AppSingleton<ChatSystem>.Instance.CloseChannelWindow();
	}	
}
