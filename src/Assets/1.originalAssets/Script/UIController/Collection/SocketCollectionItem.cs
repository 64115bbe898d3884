/*
 * One scroll row of socket thumbnails. Awake creates a thumbnail under each dock. SetInfo fills
 * the row from a group of up to seven sockets, or hides every dock for the controller's empty
 * filler rows. A tap opens the socket popup for the tapped thumbnail.
 */
using UnityEngine;
using System.Collections.Generic;

public class SocketCollectionItem : cUIScrollListBase {
	public SocketThumbnail[]		socketThumbnails;
	public GameObject[]				objSocketDocks;
	public GameObject[]				objHasSockets;
	public GameObject[]				objNewSockets;
	public GameObject				objEndLine;
	CollectionController			collectionController;

	EventDelegate					pressSocket = new EventDelegate();

	void Awake() {
		pressSocket.Set(this, "OnSocketDetailView");

		for(int i = 0; i < objSocketDocks.Length; i++) {
			var socketThumbnail = Util.AddChildLocal(objSocketDocks[i], Resources.Load("OutgameUI/socketthumbnail") as GameObject);
			// Each thumbnail is stored at its dock's index, so socketThumbnails must be at least
			// as long as objSocketDocks.
			socketThumbnails[i] = socketThumbnail.GetComponent<SocketThumbnail>();
		}
	}
		
	public void SetInfo(CollectionController controller, List<SocketInfo> cards, bool bLastItem) {
		collectionController = controller;
		for(int i = 0; i < socketThumbnails.Length; i++) {
			// An empty group hides every dock, which is how the controller's filler rows appear
			// blank.
			if(i < cards.Count) {
				objSocketDocks[i].SetActive(true);
				if(AccountSystem.User.HasSocketCardItem(cards[i].socketId)) {
					socketThumbnails[i].SetGray(false);
					objHasSockets[i].SetActive(true);
					objNewSockets[i].SetActive(false);
				}
				else {
					socketThumbnails[i].SetGray(true);
					objHasSockets[i].SetActive(false);
					if(cards[i].IsNewSocket()) {
						objNewSockets[i].SetActive(true);
					}
					else {
						objNewSockets[i].SetActive(false);
					}
				}

				// The thumbnail is driven by an inventory item built from the socket id, always at
				// level 0.
				InventoryItem item = new InventoryItem();
				item.nItemId = cards[i].socketId;
				item.nItemLev = 0;

				socketThumbnails[i].SetInventoryItem(item);
				socketThumbnails[i].GetComponent<UIButton>().onClick.Add(pressSocket);
			}
			else {
				objSocketDocks[i].SetActive(false);
			}
		}

		if(bLastItem) {
			objEndLine.SetActive(true);
		}
		else {
			objEndLine.SetActive(false);
		}
	}

	public void OnSocketDetailView() {
		collectionController.socketPopup.gameObject.SetActive(true);
		// The clicked button's SocketThumbnail decides which socket the popup shows.
		collectionController.socketPopup.SetInfo(UIButton.current.GetComponent<SocketThumbnail>().GetSocketInfo());
	}
}
