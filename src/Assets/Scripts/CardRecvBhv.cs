/*
 * Shows a received card on the "card01" child for PlayTime seconds. It borrows a CardBehaviour
 * from UIController and gives it back when hidden. SetCard has to run before Reload, because only
 * SetCard runs _Init, which finds the dock that every borrowed card is parented to.
 */
using UnityEngine;

public class CardRecvBhv : MonoBehaviour
{
	public int cardId;

	public float PlayTime = 1.6f;

	public Vector3 vLastPos = Vector3.zero;
	
	private CardBehaviour mCard;
	
	private bool mInit;
	
	private GameObject _objCardDock;
	
	private void _Init()
	{	
		this.mInit = true;
		
		// The lookup runs once, guarded by mInit, and the dock is reused for every card added
		// later.
		Transform cardDock = Util.FindChildTransform(base.transform, "card01");
		this._objCardDock = cardDock.gameObject;
	}
	
	public void SetCard(Card card)
	{
		if (!this.mInit)
		{
			this._Init();
		}

		this.mCard = SceneSingleton<UIController>.Instance.AddCard(this._objCardDock);
		this.mCard.SetCard(card);
		
		base.gameObject.SetActive(true);

		// After PlayTime seconds (1.6 by default), _Hide returns the card to UIController and
		// deactivates this object.
		base.Invoke("_Hide", this.PlayTime);
	}

	public void Reload()
	{
		base.gameObject.SetActive(false);
		//card 재활용
		if (this.mCard)
		{
			this.mCard = SceneSingleton<UIController>.Instance.AddCard(this._objCardDock);
		}

		this.mCard.SetCardId(this.cardId, 0);
		base.gameObject.SetActive(true);
		
		base.Invoke("_Hide", this.PlayTime);
	}
	
	private void _Hide()
	{
		SceneSingleton<UIController>.Instance.ReleaseCard(this.mCard);
		base.gameObject.SetActive(false);
	}
	
}
