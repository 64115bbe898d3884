/*
 * Handles releasing a dragged card between equipment slots and an inventory list. Start caches
 * each card's resting parent and local position. When an inventory card is dropped on a slot card,
 * ValidateCorrectGrade checks that the slot accepts the card's grade; the two cards then swap, or
 * the card moves into an empty slot and its inventory object is destroyed. When a slot card is
 * dropped on an inventory card, its card is added to the list, the slot is cleared, and the slot
 * object snaps back to its cached place.
 */
using UnityEngine;

public class DragDropCard : UIDragDropItem
{
    public enum CardType
    {
        Slot = 0,
        Inventory = 1
    }
    /// <summary>
    /// Chooses which branch of OnDragDropRelease runs; SetCardType can change it after creation.
    /// </summary>
    public CardType cardType = CardType.Slot;
    public int cardSlotId = 0;
    /// <summary>
    /// Set to -1 when a slot is emptied, and moved along with the card id on every transfer.
    /// </summary>
    public long cardUid = -1;
    private Vector3 initialPosition;
    private Transform initialParent;
    /// <summary>
    /// The cached parent and position are restored by BackToInitialPosition after each slot-card
    /// drag.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        initialPosition = transform.localPosition;
        initialParent = transform.parent;
    }

    protected override void OnDragDropRelease(GameObject obj)
    {
        if (cardType == CardType.Inventory)
        {
            // Only a drop onto a Slot-type card changes anything; other targets fall through to
            // the base release.
            if (obj != null && obj.GetComponent<DragDropCard>() != null && obj.GetComponent<DragDropCard>().cardType == CardType.Slot)
            {
                CardBehaviour behaviour = GetComponentInChildren<CardBehaviour>();
                CardBehaviour oppBehaviour = obj.GetComponentInChildren<CardBehaviour>();
                CardInfo cardInfo = CardTable.Get(behaviour.cardId);

                if (ValidateCorrectGrade(obj.GetComponent<DragDropCard>().cardSlotId, cardInfo.grade) == true)
                {
                    // Occupied slot: ids, levels and uids are swapped, so both objects survive.
                    if (oppBehaviour.cardId != -1)
                    {
                        int oppcardId = oppBehaviour.cardId;
                        int oppcardLevel = oppBehaviour.cardLevel;
                        long oppcardUid = obj.GetComponent<DragDropCard>().cardUid;

                        oppBehaviour.SetCardId(behaviour.cardId, behaviour.cardLevel);
                        obj.GetComponent<DragDropCard>().cardUid = cardUid;

                        behaviour.SetCardId(oppcardId, oppcardLevel);
                        cardUid = oppcardUid;
                    }
                    else
                    {
                        // Empty slot (cardId -1): the card moves in and this inventory object is
                        // destroyed.
                        oppBehaviour.SetCardId(behaviour.cardId, behaviour.cardLevel);
                        obj.GetComponent<DragDropCard>().cardUid = cardUid;
                        NGUITools.Destroy(gameObject);
                    }
                }
            }
            base.OnDragDropRelease(obj);
        }
        else if (cardType == CardType.Slot)
        {
            if (obj != null && obj.GetComponent<DragDropCard>() != null && obj.GetComponent<DragDropCard>().cardType == CardType.Inventory)
            {                
                CardBehaviour behaviour = GetComponentInChildren<CardBehaviour>();

                CardListEntryView entryView = NGUITools.FindInParents<CardListEntryView>(obj);
                // The new list entry is placed 10 units left of the target card's x position.
                entryView.AddCardAtPosition(obj.transform.localPosition.x - 10, behaviour.cardId, behaviour.cardLevel, cardUid);

                GetComponentInChildren<CardBehaviour>().SetCardId(-1, 0);
                GetComponent<DragDropCard>().cardUid = -1;

                UIGrid grid = NGUITools.FindInParents<UIGrid>(obj);
                grid.repositionNow = true;
            }

            // Runs for every slot-card release, matched or not.
            BackToInitialPosition();
        }
    }

    private void BackToInitialPosition()
    {
        GetComponent<Collider>().enabled = true;
        GetComponent<UIDragScrollView>().enabled = true;
        transform.parent = initialParent;
        transform.localPosition = initialPosition;
        NGUITools.MarkParentAsChanged(gameObject);
    }

    public void SetCardType(CardType type)
    {
        cardType = type;
    }

    /// <summary>
    /// Any slot up to 4 accepts every grade. Above that, slotNum % 4 sets the limit: slot 7 gives
    /// 3, so the grade must be at or before B in enum order.
    /// </summary>
    private bool ValidateCorrectGrade(int slotNum, enCardGrade grade)
    {
        if (slotNum <= 4)
            return true;

        if (slotNum % 4 == 1)
            return true;

        if (slotNum % 4 == 2)
        {
            if (grade <= enCardGrade.A)
                return true;
            else
                return false;
        }

        if (slotNum % 4 == 3)
        {
            if (grade <= enCardGrade.B)
                return true;
            else
                return false;
        }

        if (slotNum % 4 == 0)
        {
            if (grade <= enCardGrade.C)
                return true;
            else
                return false;
        }

        return false;
    }
}
