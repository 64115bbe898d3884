/*
 * One slot in the lord grid. Awake places a lord card prefab in the dock. SetInfo either blanks
 * the slot for a padding null or shows the lord with owned and new markers. A tap opens the
 * controller's lord popup for the stored lord.
 */
using UnityEngine;

public class LordCollectionItem : cUIScrollListBase {
	public LordCardBhv				lordCard;
	public GameObject				objLordDock;
	public GameObject				objHasLord;
	public GameObject				objNewLord;

	LordCardInfo					lordInfo;
	CollectionController			collectionController;

	EventDelegate					pressLord = new EventDelegate();

	void Awake() {
		pressLord.Set(this, "OnLordDetailView");

		if(objLordDock != null) {
			var lordCardBhv = Util.AddChildLocal(objLordDock, Resources.Load("card/LordCard") as GameObject);
			lordCard = lordCardBhv.GetComponent<LordCardBhv>();
		}
	}

	public void SetInfo(CollectionController controller, int index, LordCardInfo info) {
		// A null info marks a padding slot from InitLordPanel: the button is disabled, both
		// markers and the card widget are hidden, and lordInfo is left as it was.
		collectionController = controller;

		var button = GetComponent<UIButton>();

		if(info == null) {
			if(button != null) button.enabled = false;
			objHasLord.SetActive(false);
			objNewLord.SetActive(false);
			lordCard.ActivateWidget(false);
			return;
		}

		lordInfo = info;

		lordCard.SetLordCard(lordInfo);

		if (AccountSystem.User.HasLordCardItem(info.LordCardId)) {
			lordCard.SetGray(false);
			objHasLord.SetActive(true);
			objNewLord.SetActive(false);
		} else {
			lordCard.SetGray(true);
			objHasLord.SetActive(false);

			if(info.OriginCard.IsNewCard()) {
				objNewLord.SetActive(true);
			}
			else {
				objNewLord.SetActive(false);
			}
		}

		if(button != null) {
			button.enabled = true;

			// Adds the click delegate only when the list is empty, so refilling the same slot does
			// not stack handlers.
			if(button.onClick.Count == 0) {
				button.onClick.Add(pressLord);
			}
		}
	}

	public LordCardInfo GetLord() {
		return lordInfo;
	}

	public void OnLordDetailView() {
		collectionController.lordPopup.gameObject.SetActive(true);
		collectionController.lordPopup.SetInfo(lordInfo);
	}
}
