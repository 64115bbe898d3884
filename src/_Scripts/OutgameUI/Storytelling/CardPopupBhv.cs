/*
 * Shows one card, general or lord, with a description, as a lobby modal. It registers with
 * LobbyStage on each enable. Disabling clears the text and hides both card views, so the next
 * SetCard starts blank. Hiding deactivates the object rather than destroying it, so the popup is
 * reused.
 */
using UnityEngine;

public class CardPopupBhv : MonoBehaviour, ILobbyModal
{
	public enum CardType
	{
		General,
		Lord
	}

	public UILabel			descLabel;
	public CardBehaviour	genCard;
	public LordCardBhv		lordCard;

	void OnEnable()
	{
		if (LobbyStage.Instance != null)
		{
			LobbyStage.Instance.AddModal(this);
		}
	}

	void OnDisable()
	{
		descLabel.text = string.Empty;
		genCard.gameObject.SetActive(false);
		lordCard.gameObject.SetActive(false);
	}

	public void SetDesc(string desc)
	{
		descLabel.text = desc;
	}
	
	/// <summary>
	/// Only the matching card view is activated. The other stays hidden from OnDisable.
	/// </summary>
	public void SetCard(InventoryItem item, CardType type)
	{
		if (type == CardType.General)
		{
			genCard.gameObject.SetActive(true);
			genCard.SetCardId(item.nItemId, item.nItemLev);
		}
		else if (type == CardType.Lord)
		{
			lordCard.gameObject.SetActive(true);
			lordCard.SetLordCard(LordCardTable.Get(item.nItemId, item.nItemLev));
		}
	}

	#region ILobbyModal
	
	public bool IsOpend()
	{
		return gameObject.activeInHierarchy;
	}
	
	public void OnHide()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Returns true when this press closed the popup, and false when it was already closed.
	/// </summary>
	public bool OnBackButtonPressed()
	{
		if (gameObject.activeInHierarchy)
		{
			gameObject.SetActive(false);
			return true;
		}
		
		return false;
	}

	#endregion	
}
