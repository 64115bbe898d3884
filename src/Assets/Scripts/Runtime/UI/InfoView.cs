/*
 * Shows a card's story or its socket details in one panel and lets the user toggle the card's
 * starting status. Awake places the card visual, and SetInfo fills the view and chooses the tab.
 * OnStartingPressed sends a deck update that swaps the slot id between 1 and 2.
 */
using UnityEngine;

public class InfoView : MonoBehaviour
{
    public enum SubState
    {
        None,
        Socket
    }

    public CardBehaviour card;
    public GameObject objCardDock;
    public GameObject objSocketDock;
    public UILabel title;
    public UILabel desc;
    public UILabel lbSocketDesc;
    public UILabel lbStarting;
    public UIButton btnStarting;

    public GameObject objTabButton;

    SubState mState;
    SocketThumbnail mSocketBhv;
    InventoryItem mInvItem;

    void Awake()
    {
        if (objCardDock != null)
        {
            // Creates the card prefab from Resources under the dock and replaces any
            // inspector-assigned card reference.
            GameObject obj = Util.AddChildLocal(objCardDock, Resources.Load("card/Card") as GameObject);
            card = obj.GetComponent<CardBehaviour>();
        }
    }

    /// <summary>
    /// The socket state shows the socket dock and hides the story text; every other state does the
    /// reverse, and each sets its own title.
    /// </summary>
    void SetState(SubState state)
    {
        mState = state;

        if (mState == SubState.Socket)
        {
            if (title != null)
                title.text = Localization.Get("oui_deck_title_socket");

            if (objSocketDock != null)
                objSocketDock.SetActive(true);

            desc.gameObject.SetActive(false);
        }
        else
        {
            if (title != null)
                title.text = Localization.Get("oui_deck_title_story");

            if (objSocketDock != null)
                objSocketDock.SetActive(false);

            desc.gameObject.SetActive(true);
        }
    }

    public void SetInfo(InventoryItem item)
    {
        this.mInvItem = item;

        CardInfo card = CardTable.Get(item.nItemId);
        this.card.SetCard(item, true);

        // The tab button appears only for socketed cards. The socket thumbnail is created once and
        // then reused by later calls.
        if (item.socketCard != null)
        {
            objTabButton.SetActive(true);

            //Set socket
            if (mSocketBhv == null)
            {
                GameObject obj = Util.AddChildLocal(objSocketDock, Resources.Load("OutgameUI/socketthumbnail") as GameObject);
                mSocketBhv = obj.GetComponent<SocketThumbnail>();
            }
            mSocketBhv.SetInventoryItem(AccountSystem.User.GetInventorySocketItem(item.nSocketUid));

            lbSocketDesc.text = item.socketCard.Desc;

            SetState(SubState.Socket);
        }
        else
        {
            objTabButton.SetActive(false);
            SetState(SubState.None);
        }

        desc.text = card.story;

        btnStarting.isEnabled = true;

        // Slot id 2 is treated as already starting, so the button offers to undo that and stays
        // enabled. Otherwise it is disabled once the deck's starting count reaches 5.
        if(mInvItem.nSlotId == 2)
        {
            lbStarting.text = Localization.Get("oui_deck_general_unstarting_btn");
        }
        else
        {
            int cnt = AccountSystem.User.DeckStartingCount;
            if(cnt >= 5)
            {
                btnStarting.isEnabled = false;
            }

            lbStarting.text = Localization.Get("oui_deck_general_starting_btn");
        }
    }

    /// <summary>
    /// Sets only the card visual and the story text, leaving mInvItem, the tab and the state
    /// unchanged.
    /// </summary>
    public void SetInfo(CardInfo info)
    {
        this.card.SetCardId(info.cardId, 4);
        desc.text = info.story;
    }

    public void OnTabPressed()
    {
        if(mState == SubState.Socket)
        {
            SetState(SubState.None);
        }
        else
        {
            SetState(SubState.Socket);
        }
    }

    public void OnStartingPressed()
    {
        var req = new CG_UpdateDeckStartingReq();
        // Toggles the slot id: 2 becomes 1, and any other value becomes 2.
        if(mInvItem.nSlotId == 2)
        {
            req.nSlotId = 1;
        }
        else
        {
            req.nSlotId = 2;
        }
        req.nCardUid = mInvItem.nUid;
        req.SendPacket();
    }
}
