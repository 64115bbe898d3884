/*
 * Fills a popup's description label and passes an inventory item to the CardBehaviour among its
 * children.
 */
using UnityEngine;

public class PopupBhv : MonoBehaviour
{
    public UILabel descLabel;

    public void SetDesc(string desc)
    {
        descLabel.text = desc;
    }

    public void SetCard(InventoryItem item)
    {
        CardBehaviour behaviour = GetComponentInChildren<CardBehaviour>();
        behaviour.SetCard(item, true);
    }
}
