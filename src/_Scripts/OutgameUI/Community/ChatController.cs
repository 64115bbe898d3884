/*
 * Drives the chat window: the channel label, the message list, the send box, a card preview popup
 * and a country filter toggle. It registers with LobbyStage as a modal in Start and unregisters in
 * OnDestroy. Each Update it watches the send box's focus: gaining focus tweens the window and the
 * list clip forward, and losing it plays them back. The message list is a ChatDraggablePanel sized
 * from ChatSystem's Count, and each row is filled by index. The list is rebuilt whenever the
 * country filter changes.
 */
using UnityEngine;

public class ChatController : MonoBehaviour, ILobbyModal
{
	public UILabel						lbChnlNo;
	public UILabel						lbSendChat;
	public UIInput						inputSendChat;
	public ChatDraggablePanel			dragPanel;
	public TweenPosition				twPos;
	public TweenPosition				twPosClip;
	public GameObject					objPopupCard;
	public GameObject					objCardDock;
	public UILabel						lbPopupCard;
	public Transform					tfDragPanelClipPos;
    public UIToggle                     countryToggle;

    /// <summary>
    /// mMovedWindow records whether the window is in its raised (forward-tweened) pose.
    /// mMovingWindow is true while a tween runs, so Update keeps the clip region in step with it
    /// until OnMoveComplete clears the flag.
    /// </summary>
    bool                                mMovedWindow;
	bool								mMovingWindow;

	LordCardBhv							mLordCardBhv;
	CardBehaviour						mCardBhv;
	long								mSelectedCharIdx;

    /// <summary>
    /// Set first thing in Start so OnCountrySelect can ignore toggle notifications that arrive
    /// before Start has run.
    /// </summary>
    bool                                mStarted;

	void Start()
	{
        mStarted = true;

		if (LobbyStage.Instance != null)
		{
			LobbyStage.Instance.AddModal(this);
		}

		OnEnterChannel();

		// Each row's ChatItem is filled with its row index.
		dragPanel.Init(AppSingleton<ChatSystem>.Instance.Count, 
			delegate (UIListItem item, int index)
			{
				ChatItem chatitem = item.Target.GetComponent<ChatItem>();
				chatitem.SetListItem(index);
			}, "OutgameUI/ListItem/chat_item");

		mMovingWindow = false;
		mMovedWindow = false;
        
        // The flag icon always shows the user's own country. The toggle starts from ChatSystem's
        // current filter state.
        countryToggle.GetComponentInChildren<CountryLoader>(true).SetCountry(AccountSystem.User.Country);
        countryToggle.value = AppSingleton<ChatSystem>.Instance.Filterd;
	}

	void OnDestroy()
	{
		if (LobbyStage.Instance != null)
		{
			LobbyStage.Instance.RemoveModal(this);
		}
	}

	#region ILobbyModal
	
	/// <summary>
	/// A destroyed window compares equal to null under Unity's overloaded ==, so it reports closed.
	/// </summary>
	public bool IsOpend()
	{
		if (gameObject == null)
			return false;
		return gameObject.activeInHierarchy;
	}
	
	/// <summary>
	/// Hiding destroys the whole window, which in turn triggers OnDestroy and removes it from
	/// LobbyStage.
	/// </summary>
	public void OnHide()
	{
		if (gameObject != null)
		{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Returns true only when the card popup was open and is now hidden. Otherwise it asks
	/// ChatSystem to close the chat window and returns false.
	/// </summary>
	public bool OnBackButtonPressed()
	{
		if (objPopupCard.gameObject.activeInHierarchy)
		{
			objPopupCard.SetActive(false);
			return true;
		}

		AppSingleton<ChatSystem>.Instance.CloseChatWindow();
		return false;
	}

	#endregion

	void Update()
	{
		if (!mMovedWindow && inputSendChat.isSelected)
		{
			mMovingWindow = true;
			mMovedWindow = true;
			twPos.enabled = true;
			twPos.PlayForward();
			twPosClip.enabled = true;
			twPosClip.PlayForward();
		}
		else if (mMovedWindow && !inputSendChat.isSelected)
		{
			mMovingWindow = true;
			mMovedWindow = false;
			twPos.PlayReverse();
			twPosClip.PlayReverse();
		}

		if (mMovingWindow)
		{
			// The clip centre's y comes from the marker transform's x, and the clip height from
			// its y, so the clip follows the animated marker frame by frame.
			dragPanel.panel.baseClipRegion = new Vector4(0f, tfDragPanelClipPos.localPosition.x, 796f, tfDragPanelClipPos.localPosition.y);
		}
	}

	/// <summary>
	/// An invalid id hides the popup. The lord-card and normal-card views are each created once
	/// under objCardDock on first use and reused afterwards. Only one of them is left visible.
	/// </summary>
	public void OpenCardPopup(int cardId, int cardLv)
	{
		if (ItemInfo.IsValid(cardId) == false)
		{
			objPopupCard.SetActive(false);
			return;
		}

		if (ItemInfo.IsLordCardItem(cardId))
		{
			if (mLordCardBhv == null)
			{
				GameObject obj = Util.AddChildLocal(objCardDock, Resources.Load("card/LordCard") as GameObject);
				mLordCardBhv = obj.GetComponent<LordCardBhv>();
			}

			LordCardInfo	info = LordCardTable.Get(cardId, cardLv);
			// If the table has no entry for this id and level, the lord card and the story text
			// are left as they were, but the popup still opens.
			if (info != null)
			{
				mLordCardBhv.gameObject.SetActive(true);
				mLordCardBhv.SetLordCard(info);
				lbPopupCard.text = info.LordStory;
			}

			if (mCardBhv != null)
			{
				mCardBhv.gameObject.SetActive(false);
			}
		}
		else
		{
			if (mCardBhv == null)
			{
				GameObject obj = Util.AddChildLocal(objCardDock, Resources.Load("card/Card") as GameObject);
				mCardBhv = obj.GetComponent<CardBehaviour>();
			}

			mCardBhv.gameObject.SetActive(true);
			mCardBhv.SetCardId(cardId, cardLv);
			lbPopupCard.text = CardTable.Get(cardId).story;

			if (mLordCardBhv != null)
			{
				mLordCardBhv.gameObject.SetActive(false);
			}
		}

		if (objPopupCard.activeInHierarchy == false)
		{
			objPopupCard.SetActive(true);
		}
	}

	public void OnEnterChannel()
	{
		lbChnlNo.text = AppSingleton<ChatSystem>.Instance.Channel.ToString();
	}

	public void OnAddChat(bool bRefresh)
	{
		dragPanel.AddItem(bRefresh, "OutgameUI/ListItem/chat_item");
	}

	public void OnOpenMoveChannel()
	{
		AppSingleton<ChatSystem>.Instance.OpenChannelWindow(this.gameObject);
	}

	public void OnExitChat()
	{
		AppSingleton<ChatSystem>.Instance.CloseChatWindow();
	}

	/// <summary>
	/// After sending, the input is cleared so the next submit starts from empty text.
	/// </summary>
	public void OnSubmitChat()
	{
		if (lbSendChat.text == string.Empty)
			return;

		AppSingleton<ChatSystem>.Instance.SendChat(lbSendChat.text);
		inputSendChat.value = string.Empty;
	}

	/// <summary>
	/// Stops the per-frame clip tracking and sets the final clip region from the marker's resting
	/// position.
	/// </summary>
	public void OnMoveComplete()
	{
		mMovingWindow = false;
		dragPanel.panel.baseClipRegion = new Vector4(0f, tfDragPanelClipPos.localPosition.x, 795f, tfDragPanelClipPos.localPosition.y);
	}

    public void OnCommunityPressed()
    {
        CommunityBridge.officialCommunityHandler();
    }

    public void OnCountrySelect()
    {
        if (!mStarted)
            return;

        // ChatSystem receives the inverse of the toggle's new value. The list is then rebuilt
        // against the filtered count.
        AppSingleton<ChatSystem>.Instance.Filter(!UIToggle.current.value);

        dragPanel.Init(AppSingleton<ChatSystem>.Instance.Count, 
            delegate (UIListItem item, int index)
            {
                ChatItem chatitem = item.Target.GetComponent<ChatItem>();
                chatitem.SetListItem(index);
            }, "OutgameUI/ListItem/chat_item");
    }
}
