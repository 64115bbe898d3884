/*
 * Runs the royal seal screen. On enable it shows the seal count and the box list. Selecting a box
 * through SetCurrentBox switches to the result view, and OnSuccess fills that view from a purchase
 * response and refreshes the count. items is loaded in Awake from RoyalSealItem, so box positions
 * follow that dictionary's key enumeration order.
 */
using System.Collections.Generic;
using UnityEngine;
using TapjoyUnity;

public class RoyalSealController : MonoBehaviour, ILobbyControl {	

	public UILabel currentRSLabel;
	public RoyalSealItemView rsItemView;
	public RoyalSealResultView rsResultView;

	public List<RSItemInfo> items = new List<RSItemInfo>();

    public GameObject popupHelp;

    private RSItemInfo currentBox;
    private TweenAlpha ta;

    void Awake()
    {
        items = RoyalSealItem.GetRSItems();
        ta = GetComponentInChildren<TweenAlpha>();
    }

	void OnEnable(){
        ta.ResetToBeginning();
        currentRSLabel.text = string.Format("X{0}", AccountSystem.User.RoyalSeal);
		LobbyStage.SetState(LobbyState.Lobby_RoyalSeal);
		NGUITools.SetActive(rsItemView.gameObject, true);
		NGUITools.SetActive(rsResultView.gameObject, false);

        ta.PlayForward();
	}

	void OnDisable(){
		LobbyStage.SetState(LobbyState.Lobby_Main);
		// Refreshes the main lobby's seal count so it reflects purchases made on this screen.
		LobbyStage.Instance.mainController.UpdateRoyalSeal ();
	}

    /// <summary>
    /// 초기화.
    /// </summary>	
    public void SetDefaultState()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 백버튼 이벤트.
    /// </summary>    
    public void OnBackButtonPressed()
    {
        // Closes the help popup or the result view first, returning to the box list; only from the
        // list does back leave to the main lobby.
        if (popupHelp.activeInHierarchy)
        {
            popupHelp.SetActive(false);
            rsItemView.gameObject.SetActive(true);
        }
        else if (rsResultView.gameObject.activeInHierarchy)
        {
            rsResultView.gameObject.SetActive(false);
            rsItemView.gameObject.SetActive(true);
        }
        else
        {
            LobbyStage.SetMainActive(true, this);
        }
    }

    public void OnSuccess(GC_PurchaseBoxGachaponRes pkt)
    {
        // Tracked with the label text from before the update, e.g. "X5" when the user held 5 seals
        // before buying.
        Tapjoy.TrackEvent("Economy-Use", "UseRoyalSeal", currentRSLabel.text, pkt.szName, 0);
        rsResultView.SetRoyalSealInfo(pkt);
        currentRSLabel.text = string.Format("X{0}", AccountSystem.User.RoyalSeal);
    }

    public void OnResultCloseBtnPressed()
    {
        rsResultView.gameObject.SetActive(false);
        rsItemView.gameObject.SetActive(true);
    }

    public void SetCurrentBox(int box)
    {
        // box is a position in items, not an RSItemInfo index; a value outside the list throws.
        currentBox = items[box];
        NGUITools.SetActive(rsItemView.gameObject, false);
        NGUITools.SetActive(rsResultView.gameObject, true);
        rsResultView.SetReady(currentBox);
    }

    public RSItemInfo GetCurrentBox()
    {
        return currentBox;
    }
}
