/*
 * Manages one hand-card slot: it takes a card view from UIController into objCardDock, fills it
 * with a card, and tweens the dock. When the move completes, it snaps back and shows the local
 * player's hand card at index. Drags are passed on to CardDecksBhv.Instance.
 */
using UnityEngine;

public class CardDeckUnitBhv : MonoBehaviour {

    public CardBehaviour cardbhv;
    /// <summary>
    /// OnMoveComplete reads the hand card at this index, so it must be set before a move finishes.
    /// </summary>
    public int index = -1;

    public GameObject objCardDock;

    UIButton mButton;

    public void InitCard()
    {
        cardbhv = SceneSingleton<UIController>.Instance.AddCard(objCardDock);
    }

    void OnDestroy()
    {
        // Gives the card view back to UIController when the slot is destroyed.
        SceneSingleton<UIController>.Instance.ReleaseCard(cardbhv);
    }

    public void SetEmpty()
    {
        if (cardbhv != null)
        {
            // Id -1 is how this slot shows as empty.
            cardbhv.SetCardId(-1, 0);
        }
    }

    public void ReloadCardStat(Card card)
    {
        if (mButton == null)
        {
            mButton = gameObject.GetComponent<UIButton>();
        }

        if (cardbhv == null)
        {
            InitCard();
        }

		if (cardbhv != null)
		{
			cardbhv.SetCard(card);
		}
    }

    public void ReloadCardStat()
    {
        // Needs cardbhv to exist already, from InitCard or the overload that takes a card.
        cardbhv.ReloadStat();
    }

    public void Move(Vector3 posMoveTo)
    {
        TweenPosition tweenBhv = objCardDock.GetComponent<TweenPosition>();
        // Resetting first makes the tween restart from its start position with the new
        // destination.
        tweenBhv.ResetToBeginning();

        tweenBhv.to = posMoveTo;
        tweenBhv.PlayForward();
    }

    public void OnMoveComplete()
    {
        // Undoes the tween's offset so the dock sits at the slot's origin again.
        objCardDock.transform.localPosition = Vector3.zero;
		Card card = GameContext.localPlayer.GetHandCard(index);

		cardbhv.SetCard(card);
    }

	void OnDrag(Vector2 delta) {
		CardDecksBhv.Instance.OnDrag(delta);
	}
}
