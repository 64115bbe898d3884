/*
 * One scroll row of general cards. Awake creates a thumbnail under each dock. SetInfo fills the
 * row from the controller's group of up to seven cards, graying out unowned cards and marking new
 * ones. A tap opens the controller's general popup for that card.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenCollectionItem : cUIScrollListBase {
	public CardThumbnail[]			cardThumbnails;
	public GameObject[]				objCardDocks;
	public GameObject[]				objHasCards;
	public GameObject[]				objNewSockets;
	public GameObject				objEndLine;
	CollectionController			collectionController;

	EventDelegate					pressGen = new EventDelegate();

	void Awake() {
		pressGen.Set(this, "OnGeneralDetailView");

		for(int i = 0; i < objCardDocks.Length; i++) {
			// Stores each created thumbnail at the same index as its dock, so cardThumbnails needs
			// at least as many slots as objCardDocks.
			var cardThumbnail = Util.AddChildLocal(objCardDocks[i], Resources.Load("OutgameUI/cardthumbnail") as GameObject);
			cardThumbnails[i] = cardThumbnail.GetComponent<CardThumbnail>();
		}
	}

	// 장수 정보 세팅
	public void SetInfo(CollectionController controller, List<CardInfo> cards, bool bLastItem) {
		// Docks beyond the supplied card count are hidden. For owned cards, the owned marker
		// replaces the new marker. Unowned cards are grayed, and their new marker depends on
		// IsNewCard.
		collectionController = controller;
		for(int i = 0; i < cardThumbnails.Length; i++) {
			if(i < cards.Count) {
				objCardDocks[i].SetActive(true);
				if(AccountSystem.User.HasGenCardItem(cards[i].cardId)) {
					cardThumbnails[i].SetGray(false);
					objHasCards[i].SetActive(true);
					objNewSockets[i].SetActive(false);
				}
				else {
					cardThumbnails[i].SetGray(true);
					objHasCards[i].SetActive(false);
					if(cards[i].IsNewCard()) {
						objNewSockets[i].SetActive(true);
					}
					else {
						objNewSockets[i].SetActive(false);
					}
				}

				cardThumbnails[i].SetCardId(cards[i].cardId, 0, null, null);
				cardThumbnails[i].GetComponent<UIButton>().onClick.Add(pressGen);
				var uiDragScrollView = cardThumbnails[i].gameObject.AddComponent<UIDragScrollView>();
				// Points the drag handler at the controller's general panel, so dragging a
				// thumbnail scrolls the list.
				uiDragScrollView.scrollView = collectionController.genDragPanel;
			}
			else {
				objCardDocks[i].SetActive(false);
			}
		}

		if(bLastItem) {
			objEndLine.SetActive(true);
		}
		else {
			objEndLine.SetActive(false);
		}
	}

	// 장수의 모습을 보여주는 기능
	public void OnGeneralDetailView() {
		collectionController.genPopup.gameObject.SetActive(true);
		// Reads the card from the thumbnail on the clicked button, because one shared delegate
		// serves every thumbnail in the row.
		collectionController.genPopup.SetInfo(UIButton.current.GetComponent<CardThumbnail>().GetCardInfo());
	}

}
