/*
 * Pairs a socket card with a target card in two slots and equips or unequips it through server
 * requests. subState records which slot the shared card list currently feeds. AddCard sends each
 * pick from the list to that slot, and CheckEquipButtonState then shows the equip or unequip
 * button from the two items' uids. Replacing an existing socket and unequipping both go through
 * the lobby confirm popup. The success callbacks re-read the cards from AccountSystem to show
 * their new socket links.
 */
using UnityEngine;

public class SocketEquipView : MonoBehaviour
{
	/// <summary>
	/// None only occurs after Clear. AddCard treats it like Target.
	/// </summary>
	public enum SubState
	{
		None,
		Target,
		Source
	}

	public CardListView cardListView;
	public CardSlot sourceCardSlot;
	public CardSlot targetCardSlot;
	public UILabel lbSourceDesc;
	public UIButton unEquipBtn;
	public UIButton equipBtn;
	public GameObject socketEquipEff;
	public GameObject socketClearEff;

	SubState subState;

	EventDelegate pressTargetSlot = new EventDelegate();
	EventDelegate pressSourceSlot = new EventDelegate();

	/// <summary>
	/// These confirm delegates are bound once in Start and attached to the shared popup buttons
	/// each time a popup opens.
	/// </summary>
	EventDelegate confirmReEquipApply = new EventDelegate();
	EventDelegate confirmReEquipCancel = new EventDelegate();
	
	EventDelegate confirmUnEquipApply = new EventDelegate();
	EventDelegate confirmUnEquipCancel = new EventDelegate();

	void Start()
	{
		pressTargetSlot.Set(this, "SelectTargetSlot");
		pressSourceSlot.Set(this, "SelectSourceSlot");

		targetCardSlot.GetComponent<UIButton>().onClick.Add(pressTargetSlot);
		sourceCardSlot.GetComponent<UIButton>().onClick.Add(pressSourceSlot);

		confirmReEquipApply.Set(this, "ConfirmReEquipApply");
		confirmReEquipCancel.Set(this, "ConfirmReEquipCancel");

		confirmUnEquipApply.Set(this, "ConfirmUnEquipApply");
		confirmUnEquipCancel.Set(this, "ConfirmUnEquipCancel");
	}

	void OnEnable()
	{
		Clear();
	}

	void Clear()
	{
		sourceCardSlot.Init();
		targetCardSlot.Init();
		
		SetSubState(SubState.None);

		unEquipBtn.gameObject.SetActive(false);
		equipBtn.gameObject.SetActive(false);

		lbSourceDesc.text = string.Empty;
	}

	/// <summary>
	/// Every selection and result effect is turned off first, so at most the active slot stays
	/// highlighted. None leaves nothing highlighted.
	/// </summary>
	void SetSubState(SubState state)
	{
		this.subState = state;

		DeactiveSlotEff();

		if(this.subState == SubState.Source)
		{
			sourceCardSlot.SetSelectEffect(true);
		}
		else if(this.subState == SubState.Target)
		{
			targetCardSlot.SetSelectEffect(true);
		}
	}

	void DeactiveSlotEff()
	{
		sourceCardSlot.SetSelectEffect(false);
		targetCardSlot.SetSelectEffect(false);

		socketEquipEff.SetActive(false);
		socketClearEff.SetActive(false);
	}
	
	public void AddCard(InventoryItem selectedItem)
	{
		if(subState == SubState.Source)
		{	
			InventoryItem oldSocketItem = sourceCardSlot.GetItem();
			if(oldSocketItem != null)
			{
				// A previous source with nSlotId 0 goes back into the list and one with 5 is
				// simply replaced. With any other value the old item stays and the new pick is
				// ignored.
				if(oldSocketItem.nSlotId == 0)
				{
					sourceCardSlot.SetSlot(selectedItem);
					cardListView.AddCardToList(oldSocketItem);
				}
				else if(oldSocketItem.nSlotId == 5)
				{
					sourceCardSlot.SetSlot(selectedItem);
				}
			}
			else
			{
				sourceCardSlot.SetSlot(selectedItem);
			}

			SetSubState(SubState.Source);
		}
		else
		{
			InventoryItem oldTargetItem = targetCardSlot.GetItem();
			if(oldTargetItem != null)
			{
				// The previous target goes back to the list before it is replaced.
				cardListView.AddCardToList(oldTargetItem);
			}

			// 카드에 이미 장착되어 있는 경우
			if(selectedItem.nSocketUid > 0)
			{
				InventoryItem item = AccountSystem.User.GetInventorySocketItem(selectedItem.nSocketUid);
				sourceCardSlot.SetSlot(item);
			}
			// 아직 장착되어있지 않을 경우
			else
			{
				sourceCardSlot.SetSlot(null);
			}

			targetCardSlot.SetSlot(selectedItem);

			SetSubState(SubState.Target);
		}


		CheckEquipButtonState();
	}

	public void OnEquipSuccess()
	{
		if(SceneSingleton<MetaGameAudioController>.Instance != null)
			SceneSingleton<MetaGameAudioController>.Instance.SocketEquip();

		// SetSubState runs before the equip effect is activated, since it turns socketEquipEff
		// off.
		SetSubState(SubState.Source);

		InventoryItem item = targetCardSlot.GetItem();
		if(item != null)
		{
			// The card is fetched again by uid so the slot holds the updated nSocketUid.
			InventoryItem newItem = AccountSystem.User.GetInventoryGenCardItem(item.nUid);
			targetCardSlot.SetSlot(newItem);

			if(newItem.nSocketUid > 0)
			{
				InventoryItem socketItem = AccountSystem.User.GetInventorySocketItem(newItem.nSocketUid);
				sourceCardSlot.SetSlot(socketItem);

				if (sourceCardSlot.socketBhv != null)
				{
					sourceCardSlot.socketBhv.SetSelectEff(false);
				}
			}

			socketEquipEff.SetActive(true);
		}

		CheckEquipButtonState();
	}

	public void OnUnEquipSuccess()
	{
		if(SceneSingleton<MetaGameAudioController>.Instance != null)
			SceneSingleton<MetaGameAudioController>.Instance.SocketUnEquip();

		SetSubState(SubState.Target);

		sourceCardSlot.SetSlot(null);

		InventoryItem item = targetCardSlot.GetItem();
		if(item != null)
		{
			InventoryItem newItem = AccountSystem.User.GetInventoryGenCardItem(item.nUid);
			targetCardSlot.SetSlot(newItem);
			socketClearEff.SetActive(true);
		}

		SetSubState(SubState.Source);
		this.cardListView.SetCardList(AccountSystem.User.GetInventorySocketCards(false));
		// The list is reloaded with sockets and the buttons are set for Source, so the next pick
		// fills the source slot.
		this.cardListView.SetButtonActive(this.subState);

		CheckEquipButtonState();
	}

	public void OnUnEquipSocketBtnPressed()
	{
		InventoryItem socketItem = sourceCardSlot.GetItem();

		if(socketItem == null)
			return;

		// Only a socket with nSlotId 5 can be unequipped from here.
		if(socketItem.nSlotId != 5)
			return;

		CardLevelup socketLevelup = SocketTable.GetSocketLevup(socketItem);

		LobbyStage.Instance.confirmPopup.gameObject.SetActive(true);
		// Old listeners are removed first so delegates from an earlier popup do not fire as well.
		LobbyStage.Instance.confirmPopup.applyBtn.onClick.Clear();
		LobbyStage.Instance.confirmPopup.cancelBtn.onClick.Clear();
		LobbyStage.Instance.confirmPopup.applyBtn.onClick.Add(confirmUnEquipApply);
		LobbyStage.Instance.confirmPopup.cancelBtn.onClick.Add(confirmUnEquipCancel);
		LobbyStage.Instance.confirmPopup.SetLabels("oui_confirm_popup_deck_unequip");
		// The title is filled with the socket's unequip value from its levelup entry.
		LobbyStage.Instance.confirmPopup.titleLabel.text = string.Format(Localization.Get("oui_confirm_popup_deck_unequip_title"), socketLevelup.unequip);
	}

	public void OnEquipSocketBtnPressed()
	{
		EquipSocket();
	}

	public void Save()
	{
		EquipSocket();
	}	

	void EquipSocket()
	{
		InventoryItem targetItem = targetCardSlot.GetItem();
		InventoryItem sourceItem = sourceCardSlot.GetItem();

		// 해당 장비카드가 장착된 설비카드가 있는 경우
		if(targetItem != null && sourceItem != null && targetItem.nSocketUid > 0 && targetItem.nSocketUid != sourceItem.nUid)
		{
			LobbyStage.Instance.ShowConfirmPopup(confirmReEquipApply, confirmReEquipCancel, "oui_confirm_popup_deck_reequip");
		}
		else if(targetItem != null && sourceItem != null && targetItem.nSocketUid != sourceItem.nUid)
		{
			CG_SocketEquipReq reqPacket = new CG_SocketEquipReq();
			reqPacket.nDestCardUid = targetItem.nUid;
			reqPacket.nSrcSocketUid = sourceItem.nUid;
			reqPacket.SendPacket();

			this.equipBtn.gameObject.SetActive(false);
		}
	}

	public void SelectTargetSlot()
	{
		InventoryItem item = targetCardSlot.GetItem();
		
		if( item != null)
		{
			// A filled target is cleared together with its shown socket; neither goes back into
			// the list.
			targetCardSlot.SetSlot(null);
			sourceCardSlot.SetSlot(null);		
		}
		
		SetSubState(SubState.Target);
		// Target candidates come from the inventory query with true and enCardGrade.B.
		this.cardListView.SetCardList(AccountSystem.User.GetInventoryCards(true, enCardGrade.B));
		this.cardListView.SetButtonActive(this.subState);
		
		CheckEquipButtonState();
	}

	public void SelectSourceSlot()
	{
		InventoryItem item = sourceCardSlot.GetItem();
		if( item != null)
		{
			// Follows the same nSlotId rule as AddCard: 0 goes back to the list, 5 is just
			// removed, and any other value stays in the slot.
			if(item.nSlotId == 0)
			{
				sourceCardSlot.SetSlot(null);
				cardListView.AddCardToList(item);
			}
			else if(item.nSlotId == 5)
			{
				sourceCardSlot.SetSlot(null);
			}
		}

		SetSubState(SubState.Source);
		this.cardListView.SetCardList(AccountSystem.User.GetInventorySocketCards(false));
		this.cardListView.SetButtonActive(this.subState);

		CheckEquipButtonState();
	}

	void CheckEquipButtonState()
	{
		InventoryItem sourceItem = sourceCardSlot.GetItem();
		InventoryItem targetItem = targetCardSlot.GetItem();
		if(targetItem != null && sourceItem != null)
		{
			// 서로 가진 키값이 일치하는 경우 장착되어 있는 상황.
			if(targetItem.nSocketUid == sourceItem.nUid)
			{
				unEquipBtn.gameObject.SetActive(true);
				equipBtn.gameObject.SetActive(false);
			}
			else
			{
				unEquipBtn.gameObject.SetActive(false);
				equipBtn.gameObject.SetActive(true);
			}
		}
		else
		{
			unEquipBtn.gameObject.SetActive(false);
			equipBtn.gameObject.SetActive(false);
		}		

		if(sourceItem != null)
		{
			SocketCard card = sourceCardSlot.socketBhv.GetSocketCard();
			// If the socket behaviour has no card, the label keeps its previous text.
			if(card != null)
			{
				lbSourceDesc.text = card.Desc;
			}
		}
		else
		{
			lbSourceDesc.text = string.Empty;
		}
	}

	void ConfirmReEquipApply()
	{
		InventoryItem targetItem = targetCardSlot.GetItem();
		InventoryItem sourceItem = sourceCardSlot.GetItem();

		// The pairing check from EquipSocket is repeated, so the request only goes out if the
		// slots still hold two unlinked items.
		if(targetItem != null && sourceItem != null && targetItem.nSocketUid != sourceItem.nUid)
		{
			CG_SocketEquipReq reqPacket = new CG_SocketEquipReq();
			reqPacket.nDestCardUid = targetItem.nUid;
			reqPacket.nSrcSocketUid = sourceItem.nUid;
			reqPacket.SendPacket();
		}

		LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
		CheckEquipButtonState();
	}

	void ConfirmReEquipCancel()
	{
		LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
		CheckEquipButtonState();
	}

	void ConfirmUnEquipApply()
	{
		InventoryItem targetItem = targetCardSlot.GetItem();
		InventoryItem sourceItem = sourceCardSlot.GetItem();

		if(targetItem != null && sourceItem != null && targetItem.nSocketUid == sourceItem.nUid)
		{
			// Only the target card's uid is sent; it identifies the socket to remove.
			CG_SocketUnEquipReq reqPacket = new CG_SocketUnEquipReq();
			reqPacket.nDestCardUid = targetItem.nUid;
			reqPacket.SendPacket();
		}

		LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
	}

	void ConfirmUnEquipCancel()
	{
		LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
	}
}
