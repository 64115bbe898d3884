/*
 * Shows one chat choice and sends it when tapped. On Start it looks id up in ChatTable and shows
 * either the emoticon sprite or the localized "talk_<talkId>" text. OnSelect sends the id in a
 * chat packet and closes the container, but only while the container is open.
 */
using UnityEngine;

public class ChatItemBhv : MonoBehaviour
{
	public int id;
	
	public UILabel textLabel;
	
	public UISprite emoticonSpr;
	
	public ChatSelectBhv container;
	
	private void Start()
	{
		ChatInfo chatInfo = ChatTable.Get(this.id);
		if (chatInfo != null)
		{
			if (chatInfo.type == enChatType.Emoticon)
			{
				this.emoticonSpr.spriteName = chatInfo.spr;
				this.emoticonSpr.gameObject.SetActive(true);
			}
			else
			{
				this.textLabel.text = Localization.Get(string.Format("talk_{0}", chatInfo.talkId), true);
				this.textLabel.gameObject.SetActive(true);
			}
		}
	}
	
	public void OnSelect()
	{
		if (this.container == null)
		{
			return;
		}
		
		// Taps are ignored while the selection panel is closed.
		if (!this.container.IsOpened())
		{
			return;
		}
		
		CG_SendChatGameNoti cG_SendChatGameNoti = new CG_SendChatGameNoti();
		cG_SendChatGameNoti.chatId = this.id;
		cG_SendChatGameNoti.SendPacket();
		this.container.Close();
	}
}
