/*
 * Drives the lobby's collection screen, which has three tabs (lords, generals, sockets) and six
 * grade filters. Opening the screen plays the TweenPosition forward, and closing it plays the
 * tween in reverse; OnTweenFinished reads toActive to decide whether the screen just arrived or
 * should now deactivate. Picking a tab with SetCollectionsType restyles the header and arrows,
 * then presses a default grade button. Each grade handler loads the matching table rows, regroups
 * them, and feeds them to a UIDraggablePanel2. The panel then calls SetInfo on LordCollectionItem,
 * GenCollectionItem or SocketCollectionItem for each visible row, and those items open the popups
 * held here.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CollectionController : MonoBehaviour, ILobbyControl {
	/// <summary>
	/// The declared order, Lord then General then Socket, is the order the left and right arrow
	/// buttons step through.
	/// </summary>
	public enum CollectionType {
		Lord,
		General,
		Socket,
	}

	/// <summary>
	/// The numeric values double as indexes into grades and sprGrades (SSS is 0, C is 5), so both
	/// arrays need at least six entries in this order.
	/// </summary>
	public enum GradeType {
		SSS,
		SS,
		S,
		A,
		B,
		C,
	}

	public GameObject	lordList;
	public GameObject	genList;
	public GameObject socketList;
	public GameObject	objRoof;

	public UIDraggablePanel2	lordDragPanel;
	public UIDraggablePanel2	genDragPanel;
	public UIDraggablePanel2 socketDragPanel;

	public InfoView				genPopup;
	public InfoViewLord			lordPopup;
	public InfoViewSocket		socketPopup;

	/// <summary>
	/// Indexed 0 for Lord, 1 for General and 2 for Socket; SetCollectionsType enables exactly one
	/// of them.
	/// </summary>
	public UILabel[]			lbTitles;
	public UISprite				sprTitle;
	public UISprite				sprDecoLeft;
	public UISprite				sprDecoRight;
	public UIButton				btnLeft;
	public UIButton				btnRight;

	public UISprite[]			sprGrades;
	public UIButton[]			grades;

	public Color				activeColor;
	public Color				deactiveColor;

	private List<LordCardInfo>	lords = new List<LordCardInfo>();
	private List<CardInfo>		generals = new List<CardInfo>();
	private List<SocketInfo>	sockets = new List<SocketInfo>();

	private CollectionType		currentType = CollectionType.Lord;
	private GradeType			currentGrade = GradeType.SSS;
	
	private TweenPosition		tp;
	/// <summary>
	/// Set to true before the tween plays forward and to false before it plays in reverse, so
	/// OnTweenFinished knows which way it just ran.
	/// </summary>
	private bool				toActive = true;

	void Awake() {
		tp = GetComponent<TweenPosition>();
	}

	/// <summary>
	/// Every time the screen is enabled it resets to the Lord tab, which also loads the C grade,
	/// and shows the lobby's blocking sprite until the opening tween ends.
	/// </summary>
	void OnEnable() {
		SetCollectionsType(CollectionType.Lord);

		LobbyStage.SetState(LobbyState.Lobby_Collection);
		NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, true);

		toActive = true;
		tp.PlayForward();

		if (SceneSingleton<MetaGameAudioController>.Instance != null) {
			SceneSingleton<MetaGameAudioController>.Instance.PageDown();
		}
	}

	/// <summary>
	/// Each press closes only one layer: the first open popup, checked in the order general, lord,
	/// socket. If no popup is open, it either slides the screen out and returns to the previous
	/// controller, or reactivates the main lobby when the previous state was this screen itself.
	/// </summary>
	public void OnBackButtonPressed() {
		objRoof.SetActive(true);

		if(genPopup.gameObject.activeInHierarchy) {
			genPopup.gameObject.SetActive(false);
		}
		else if(lordPopup.gameObject.activeInHierarchy) {
			lordPopup.gameObject.SetActive(false);
		}
		else if(socketPopup.gameObject.activeInHierarchy) {
			socketPopup.gameObject.SetActive(false);
		}
		else if(LobbyStage.Instance.previousState != LobbyState.Lobby_Collection) {
			SetDefaultState();
			LobbyStage.Instance.MoveToPrevController();
		}
		else {
			LobbyStage.SetMainActive(true, this);
		}
	}

	/// <summary>
	/// Start also plays the tween forward, so the first activation triggers both OnEnable and this
	/// call.
	/// </summary>
	void Start() {
		toActive = true;
		tp.PlayForward();
	}

	/// <summary>
	/// On arrival it hides the main lobby and shows the roof only at non-default resolutions. After
	/// the reverse tween it disables this object. In both cases it clears the blocking sprite that
	/// OnEnable turned on.
	/// </summary>
	public void OnTweenFinished() {
		if(toActive) {
			LobbyStage.SetMainActive(false);
			AppSingleton<AccountSystem>.Instance.TrackUserFunnel("EnterCollection");
			if(CameraResolution.Instance.isDefaultResolution) {
				objRoof.SetActive(false);
			} else {
				objRoof.SetActive(true);
			}
		}
		else {
			gameObject.SetActive(false);
		}
		
		NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, false);
	}

	public void SetDefaultState() {
		toActive = false;
		// When the tween is missing, the object is never deactivated, because OnTweenFinished will
		// not fire.
		if (tp != null) tp.PlayReverse();

		if (SceneSingleton<MetaGameAudioController>.Instance != null) {
			SceneSingleton<MetaGameAudioController>.Instance.PageUp();
		}
	}

	/// <summary>
	/// Sets up the header, the list visibility and the arrow state for the tab, then loads a
	/// default grade, then decides whether the SSS button is usable. Lord disables the left arrow
	/// and Socket disables the right arrow, which matches the ends of the tab order.
	/// </summary>
	private void SetCollectionsType(CollectionType type) {
		// 화면 상의 위치를 조정하는 부분
		currentType = type;

		switch(currentType) {
			case CollectionType.General:
				lordList.SetActive(false);
				genList.SetActive(true);
				socketList.SetActive(false);

				sprTitle.spriteName = "title_general";
				lbTitles[0].enabled = false;
				lbTitles[1].enabled = true;
				lbTitles[2].enabled = false;

				sprDecoLeft.spriteName = "img_lace_b";
				sprDecoRight.spriteName = "img_lace_b";

				btnLeft.isEnabled = true;
				btnRight.isEnabled = true;

				break;

			case CollectionType.Lord:
				genList.SetActive(false);
				lordList.SetActive(true);
				socketList.SetActive(false);

				sprTitle.spriteName = "title_lord";
				lbTitles[0].enabled = true;
				lbTitles[1].enabled = false;
				lbTitles[2].enabled = false;

				sprDecoLeft.spriteName = "img_lace_r";
				sprDecoRight.spriteName = "img_lace_r";

				btnLeft.isEnabled = false;
				btnRight.isEnabled = true;

				break;

			case CollectionType.Socket:
				genList.SetActive(false);
				lordList.SetActive(false);
				socketList.SetActive(true);

				sprTitle.spriteName = "title_equip";
				lbTitles[0].enabled = false;
				lbTitles[1].enabled = false;
				lbTitles[2].enabled = true;

				sprDecoLeft.spriteName = "img_lace_v";
				sprDecoRight.spriteName = "img_lace_v";

				btnLeft.isEnabled = true;
				btnRight.isEnabled = false;

				break;
		}

		// Sockets have no C grade: button index 5 is disabled, shows "-", and B becomes the
		// default grade. The other tabs restore the localized C label and default to C.
		if (currentType == CollectionType.Socket) {
			grades[5].isEnabled = false;
			grades[5].GetComponentInChildren<UILabel>().text = "-";
			OnBBtnPressed();
		} else {
			grades[5].isEnabled = true;
			grades[5].GetComponentInChildren<UILabel>().text = Localization.Get("oui_book_tab_c");
			OnCBtnPressed();
		}

		// The SSS button is enabled only when the current table has at least one SSS entry; an
		// empty result disables it.
		if (currentType == CollectionType.Lord) {
			List<LordCardInfo> lords = LordCardTable.GetLordsWithGrade(enCardGrade.SSS);
			if (lords.Count == 0) {
				grades[(int)GradeType.SSS].isEnabled = false;
			}
			else {
				grades[(int)GradeType.SSS].isEnabled = true;
			}
		} else if (currentType == CollectionType.General) {
			int cardCount = CardTable.GetCardCountWithGrade(enCardGrade.SSS);
			if(cardCount == 0) {
				grades[(int)GradeType.SSS].isEnabled = false;
			}
			else {
				grades[(int)GradeType.SSS].isEnabled = true;
			}
		} else if (currentType == CollectionType.Socket) {
			List<SocketInfo> socketCards = SocketTable.GetSocketsWithGrade(enCardGrade.SSS);
			if(socketCards.Count == 0) {
				grades[(int)GradeType.SSS].isEnabled = false;
			}
			else{
				grades[(int)GradeType.SSS].isEnabled = true;
			}
		}
	}

	/// <summary>
	/// First resets every button to the neutral sprite and the inactive label colour, then
	/// highlights only the chosen grade with the current tab's sprite. This leaves exactly one
	/// highlighted button at a time.
	/// </summary>
	private void SetGradeType(GradeType grade) {
		currentGrade = grade;

		for (int i = 0; i < grades.Length; i++) {
			sprGrades[i].spriteName = "btn_book_lv";
			grades[i].normalSprite = "btn_book_lv";
			grades[i].GetComponentInChildren<UILabel>().color = deactiveColor;
		}

		string spriteName = string.Empty;
		if (currentType == CollectionType.Lord) {
			spriteName = "btn_lord_current";
		} else if (currentType == CollectionType.General) {
			spriteName = "btn_general_current";
		} else if (currentType == CollectionType.Socket) {
			spriteName = "btn_equip_current";
		}

		switch(currentGrade) {
		case GradeType.SSS:
			sprGrades[(int)GradeType.SSS].spriteName = spriteName;
			grades[(int)GradeType.SSS].normalSprite = spriteName;
			grades[(int)GradeType.SSS].GetComponentInChildren<UILabel>().color = activeColor;
			break;
		case GradeType.SS:
			sprGrades[(int)GradeType.SS].spriteName = spriteName;
			grades[(int)GradeType.SS].normalSprite = spriteName;
			grades[(int)GradeType.SS].GetComponentInChildren<UILabel>().color = activeColor;
			break;
		case GradeType.S:
			sprGrades[(int)GradeType.S].spriteName = spriteName;
			grades[(int)GradeType.S].normalSprite = spriteName;
			grades[(int)GradeType.S].GetComponentInChildren<UILabel>().color = activeColor;
			break;
		case GradeType.A:
			sprGrades[(int)GradeType.A].spriteName = spriteName;
			grades[(int)GradeType.A].normalSprite = spriteName;
			grades[(int)GradeType.A].GetComponentInChildren<UILabel>().color = activeColor;
			break;
		case GradeType.B:
			sprGrades[(int)GradeType.B].spriteName = spriteName;
			grades[(int)GradeType.B].normalSprite = spriteName;
			grades[(int)GradeType.B].GetComponentInChildren<UILabel>().color = activeColor;
			break;
		case GradeType.C:
			sprGrades[(int)GradeType.C].spriteName = spriteName;
			grades[(int)GradeType.C].normalSprite = spriteName;
			grades[(int)GradeType.C].GetComponentInChildren<UILabel>().color = activeColor;
			break;
		}
	}

	// 카드리스트 보여주는 기능
	private void GetLord(List<LordCardInfo> list) {
		StartCoroutine(InitLordPanel(list));
	}

	/// <summary>
	/// Runs as a coroutine and waits one frame per check until the lord panel is active in the
	/// hierarchy, so Init runs against a live panel.
	/// </summary>
	private IEnumerator InitLordPanel(List<LordCardInfo> list) {
		while(!lordDragPanel.gameObject.activeInHierarchy) {
			yield return null;
		}

		// Pads the list in place with nulls up to a multiple of four, so the lords field also
		// holds the padding. For example, 10 lords get 2 nulls, giving 12 slots.
		// LordCollectionItem shows a null slot as an empty card. An empty list stays empty.
		while(list.Count % 4 != 0) {
			list.Add(null);
		}

		lordDragPanel.Init(list.Count, (item, index) => {
			var lordCollectionItem = item.Target.GetComponent<LordCollectionItem>();
			lordCollectionItem.SetInfo(this, index, list[index]);
		});

		lordDragPanel.ResetPosition();
	}
	
	private void GetGeneral(List<CardInfo> list) {
		// Splits the cards into rows of seven. For example, 15 cards become rows of 7, 7 and 1,
		// and the row at index 2 is passed true as the last item so it draws the end line. An
		// empty list yields no rows.
		List<List<CardInfo>> cardLists = new List<List<CardInfo>>();

		List<CardInfo> cardList = null;
		for(int i = 0; i < list.Count; i++) {
			if(i % 7 == 0) {
				if(cardList != null) {
					cardLists.Add(cardList);
				}
				cardList = new List<CardInfo>();
			}
			cardList.Add(list[i]);
		}

		if(cardList != null) {
			cardLists.Add(cardList);
		}

		genDragPanel.Init(cardLists.Count, (item, index) => {
			var genCollectionItem = item.Target.GetComponent<GenCollectionItem>();
			genCollectionItem.SetInfo(this, cardLists[index], cardLists.Count - 1 == index ? true : false);
		});

		genDragPanel.ResetPosition();
	}

	private void GetSocket(List<SocketInfo> list) {
		// Uses the same seven-per-row split as the generals.
		List<List<SocketInfo>> socketLists = new List<List<SocketInfo>>();
		List<SocketInfo> socketList = null;
		for(int i = 0; i < list.Count; i++) {
			if(i % 7 == 0) {
				if(socketList != null) {
					socketLists.Add(socketList);
				}
				socketList = new List<SocketInfo>();
			}
			socketList.Add(list[i]);
		}
		
		if(socketList != null) {
			socketLists.Add(socketList);
		}

		// Guarantees at least four rows by adding empty ones. With 8 sockets the result is rows of
		// 7 and 1 plus two empty rows, and the last empty row carries the end line. An empty grade
		// produces four empty rows.
		while(socketLists.Count < 4) {
			socketLists.Add(new List<SocketInfo>());
		}

		socketDragPanel.Init(socketLists.Count, (item, index) => {
			var socketCollectionItem = item.Target.GetComponent<SocketCollectionItem>();
			socketCollectionItem.SetInfo(this, socketLists[index], socketLists.Count - 1 == index ? true : false);
		});

		socketDragPanel.ResetPosition();
	}

	public void OnLordDetailView() {
		lordPopup.gameObject.SetActive(true);
		// UIButton.current is the button being clicked, so the lord shown is the one found in that
		// button's children.
		lordPopup.SetInfo(UIButton.current.GetComponentInChildren<LordCardBhv>().GetLordInfo());
	}

	/// <summary>
	/// Moves one tab to the right; it does nothing on the Socket tab because the order does not
	/// wrap.
	/// </summary>
	public void OnRightBtnPressed() {
		if (currentType == CollectionType.Lord) {
			OnGeneralTabPressed();
		} else if (currentType == CollectionType.General) {
			OnSocketTabPressed();
		}
	}

	/// <summary>
	/// Moves one tab to the left; it does nothing on the Lord tab.
	/// </summary>
	public void OnLeftBtnPressed() {
		if (currentType == CollectionType.Socket) {
			OnGeneralTabPressed();
		} else if (currentType == CollectionType.General) {
			OnLordTabPressed();
		}
	}

	public void OnGeneralTabPressed() {
		SetCollectionsType(CollectionType.General);
	}

	public void OnLordTabPressed() {
		SetCollectionsType(CollectionType.Lord);
	}

	public void OnSocketTabPressed() {
		SetCollectionsType(CollectionType.Socket);
	}

	// 차례대로 SSS, SS, S, A, B, C 장수리스트 보여줍니다.
	public void OnSSSBtnPressed() {
		// Each grade handler follows the same pattern: it stores the rows for the current tab in
		// the matching field, rebuilds that panel, then highlights the grade button.
		if (currentType == CollectionType.Lord) {
			lords = LordCardTable.GetLordsWithGrade(enCardGrade.SSS);
			GetLord(lords);
		} else if (currentType == CollectionType.General) {
			generals = CardTable.GetCardsWithGrade(enCardGrade.SSS);
			GetGeneral(generals);
		} else if (currentType == CollectionType.Socket) {
			sockets = SocketTable.GetSocketsWithGrade(enCardGrade.SSS);
			GetSocket(sockets);
		}

		SetGradeType(GradeType.SSS);
	}

	public void OnSSBtnPressed() {
		// Only the SS handler requests this placement, and it does so before loading the rows.
		AppSingleton<AccountSystem>.Instance.RequestPlacement("PushSSCard");

		if (currentType == CollectionType.Lord) {
			lords = LordCardTable.GetLordsWithGrade(enCardGrade.SS);
			GetLord(lords);
		} else if (currentType == CollectionType.General) {
			generals = CardTable.GetCardsWithGrade(enCardGrade.SS);
			GetGeneral(generals);
		} else if (currentType == CollectionType.Socket) {
			sockets = SocketTable.GetSocketsWithGrade(enCardGrade.SS);
			GetSocket(sockets);
		}

		SetGradeType(GradeType.SS);
	}

	public void OnSBtnPressed() {
		if (currentType == CollectionType.Lord) {
			lords = LordCardTable.GetLordsWithGrade(enCardGrade.S);
			GetLord(lords);
		} else if (currentType == CollectionType.General) {
			generals = CardTable.GetCardsWithGrade(enCardGrade.S);
			GetGeneral(generals);
		} else if (currentType == CollectionType.Socket) {
			sockets = SocketTable.GetSocketsWithGrade(enCardGrade.S);
			GetSocket(sockets);
		}

		SetGradeType(GradeType.S);
	}

	public void OnABtnPressed() {
		if (currentType == CollectionType.Lord) {
			lords = LordCardTable.GetLordsWithGrade(enCardGrade.A);
			GetLord(lords);
		} else if (currentType == CollectionType.General) {
			generals = CardTable.GetCardsWithGrade(enCardGrade.A);
			GetGeneral(generals);
		} else if (currentType == CollectionType.Socket) {
			sockets = SocketTable.GetSocketsWithGrade(enCardGrade.A);
			GetSocket(sockets);
		}

		SetGradeType(GradeType.A);
	}

	public void OnBBtnPressed() {
		if (currentType == CollectionType.Lord) {
			lords = LordCardTable.GetLordsWithGrade(enCardGrade.B);
			GetLord(lords);
		} else if (currentType == CollectionType.General) {
			generals = CardTable.GetCardsWithGrade(enCardGrade.B);
			GetGeneral(generals);
		} else if (currentType == CollectionType.Socket) {
			sockets = SocketTable.GetSocketsWithGrade(enCardGrade.B);
			GetSocket(sockets);
		}

		SetGradeType(GradeType.B);
	}

	public void OnCBtnPressed() {
		if (currentType == CollectionType.Lord) {
			lords = LordCardTable.GetLordsWithGrade(enCardGrade.C);
			GetLord(lords);
		} else if (currentType == CollectionType.General) {
			generals = CardTable.GetCardsWithGrade(enCardGrade.C);
			GetGeneral(generals);
		} else if (currentType == CollectionType.Socket) {
			sockets = SocketTable.GetSocketsWithGrade(enCardGrade.C);
			GetSocket(sockets);
		}

		SetGradeType(GradeType.C);
	}
}
