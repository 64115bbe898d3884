using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;


public class LobbyStage : MonoBehaviour {
	private static LobbyStage _instance = null;
	public static LobbyStage Instance { get { return _instance; } }

	public string GameSceneName = "Loading_Scene";

	public LobbyState state = LobbyState.Lobby_Main;
	public LobbyState previousState = LobbyState.Lobby_Main;

	public MainController mainController	= null;
	public MailController mailController	= null;
	public MissionController missionController = null;
	public EventController eventController	= null;
	public ShopController shopController	= null;
	public DeckController deckController	= null;
	public GachaController gachaController	= null;
	public CouponController couponController = null;
	public OptionController optionController = null;
	public MatchController matchController = null;
	public UpgradeController upgradeController = null;
	public FriendController friendController = null;
	public LeaderboardController leaderboardController = null;
	public ChatLobbyController chatLobbyController = null;
	public RoyalSealController royalSealController = null;
	public GameObject objControllers		= null;

	public CollectionController collectionController = null;
	public TrainingController trainingController = null;
	public JeayaController jeayaController = null;
	public WeeklyDungeonController weeklyDungeonController = null;
	public ExchangeController exchangeController = null;
	public LevelUpController levelupController = null;
	public CurrLevelUpController currLevelupController = null;

	[Header("[ Sharing ]")]
	public GeneralSharing shareLobby;

	public LobbyView lobbyView;

	public GameObject quitPopup;
	public GameObject loadingPopup;
	public GameObject deactiveSpr;
	public ConfirmPopupBhv confirmPopup;
	public NotificationPopupBhv notiPopup;

	public ConfirmPopupBhv confirmRedPopup;
	public NotificationPopupBhv notiRedPopup;

	public ConfirmPopupBhv confirmNormalPopup;
	public FriendDeckPopupView friendDeckPopup;
	public CardPopupBhv cardPopup;
	public GachaResultView gachaPopup;
	public LastPlayPopup lastPlayPopup;
	public MatchInvitePopup matchInvitePopup;
	public NotiPopupBhv normalNotiPopup;
	public DailyMissionConfirmBhv missionConfirmPopup;
	public GameCenterPopupBhv gameCenterPopup;
	public PromotionEvent promoEvent;

	private List<ILobbyModal> mObjModals = new List<ILobbyModal> ();

	EventDelegate confirmInvitedRoomApply = new EventDelegate();
	EventDelegate confirmInvitedRoomCancel = new EventDelegate();

	string szLastInviteCharName = string.Empty;
	bool logoutPopup = false;

	public static void SetMainActive(bool bActive, ILobbyControl hideControl = null)
	{
		if(_instance != null)
		{
			if(bActive)
			{
				if(hideControl != null)
				{
					hideControl.SetDefaultState ();
				}
				else
				{
					if(_instance.mailController != null)
					{
						_instance.mailController.SetDefaultState ();
					}
					if (_instance.missionController != null) {
						_instance.missionController.SetDefaultState ();
					}
					if(_instance.eventController != null)
					{
						_instance.eventController.SetDefaultState ();
					}
					if(_instance.shopController != null)
					{
						_instance.shopController.SetDefaultState ();
					}
					if(_instance.deckController != null)
					{
						_instance.deckController.SetDefaultState ();
					}
					if(_instance.gachaController != null)
					{
						_instance.gachaController.SetDefaultState ();
					}
					if(_instance.couponController != null)
					{
						_instance.couponController.SetDefaultState ();
					}
					if(_instance.optionController != null)
					{
						_instance.optionController.SetDefaultState ();
					}
					if(_instance.matchController != null)
					{
						_instance.matchController.SetDefaultState ();	
					}
					if(_instance.upgradeController != null)
					{
						_instance.upgradeController.SetDefaultState ();	
					}
					if(_instance.friendController != null)
					{
						_instance.friendController.SetDefaultState ();
					}
					if(_instance.leaderboardController != null)
					{
						_instance.leaderboardController.SetDefaultState ();
					}
					if(_instance.royalSealController != null)
					{
						_instance.royalSealController.SetDefaultState ();
					}

					if (_instance.collectionController != null) 
					{
						_instance.collectionController.SetDefaultState ();
					}

					if (_instance.trainingController != null) 
					{
						_instance.trainingController.SetDefaultState ();
					}

					if (_instance.jeayaController != null) 
					{
						_instance.jeayaController.SetDefaultState ();
					}
						
					if (_instance.weeklyDungeonController != null) 
					{
						_instance.weeklyDungeonController.SetDefaultState ();
					}

					if (_instance.exchangeController != null) 
					{
						_instance.exchangeController.SetDefaultState ();
					}

					if (_instance.levelupController != null) 
					{
						_instance.levelupController.SetDefaultState ();
					}
					if (_instance.currLevelupController != null) 
					{
						_instance.currLevelupController.SetDefaultState ();
					}

					if (ChatSystem.Instance != null) 
					{
						ChatSystem.Instance.SetDefaultState ();	
					}
				}
				_instance.ActiveLoadingPopup (false);

				_instance.ClearModal ();
				SetState(LobbyState.Lobby_Main);
			}
			_instance.mainController.gameObject.SetActive(bActive);
		}
	}

	public static void SetState(LobbyState state)
	{
		if(_instance != null)
		{
			_instance.SetLobbyState(state);
		}
	}

	void Awake()
	{
		_instance = this;

		this.confirmInvitedRoomApply.Set(this, "OnConfirmInvitedRoomApply");
		this.confirmInvitedRoomCancel.Set(this, "OnConfirmInvitedRoomCancel");

		state = LobbyState.Lobby_Main;

		MatchController.MovingGame = false;
	}

	void Start ()
	{
		AppSingleton<BGMPlayer>.Instance.OpenMusic ("bgm_lobby");
		if (AppSingleton<AccountSystem>.Instance != null) {
			StartCoroutine (RunSound ());
			// join
			if (AppSingleton<AccountSystem>.Instance.InvitedRoom && !AppSingleton<AccountSystem>.Instance.InvitedRoomConfirm) 
			{
				ShowConfirmNormalPopup(confirmInvitedRoomApply, confirmInvitedRoomCancel, "oui_confirm_popup_match_invited");
			}
			StartCoroutine (CheckEventPage ());
			SetLobbyState (LobbyState.Lobby_Main);
			// track tutorial funnel
			AppSingleton<AccountSystem>.Instance.TrackNewUserFunnel ("99_enter_lobby", true);
			// check mission
			Invoke ("CheckMission", 1f);
		}
	}

	IEnumerator RunSound() 
	{
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("sound", "MetaGameAudioController", typeof(GameObject));
		if(request == null)
		{
			yield break;
		}
		yield return StartCoroutine(request);
		GameObject prefab		= request.GetAsset<GameObject>();
		Instantiate(prefab);
	}

	IEnumerator CheckEventPage()
	{
		if (AccountSystem.User.GetEventValue (3) > 3) {
			if (AccountSystem.User.ShowEventPage) {
				// check next page by date
				DateTime openedDate = DateTime.Parse (PlayerPrefs.GetString ("AttendPageOpenedDate", "2017-01-01"));
				DateTime currentServerTime = AppSingleton<AccountSystem>.Instance.CurrentServerTime;
				// check attend page by reward status
				bool moveToAttendPage = true;
				if (openedDate.Date.Equals (currentServerTime.Date)) {
					// when same, don't move
					moveToAttendPage = false;
				} else {
					// when not same, move now and store time
					PlayerPrefs.SetString ("AttendPageOpenedDate", currentServerTime.ToString ("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
				}
				// existing user not participating
				if (AccountSystem.User.Win < 100 && AccountSystem.User.EventAttendReward < 7) {
					MoveToEventPage ();
					if (moveToAttendPage) {
						MoveToAttendPage (1f);
					}
				} else {
					if (moveToAttendPage) {
						MoveToAttendPage (0f);
					}
				}
				yield return new WaitForSeconds (0.5f);
			} else {
				MoveToMonthlySalePage (MonthlySaleType.Type1, 20f, 1f);
			}
		}
		// 이벤트 출석부터 띄우고 카드팩 체크
		while (HasOpenedModal ()) {
			yield return new WaitForEndOfFrame ();
		}
		CheckExistCardPack (0.5f);
		AppSingleton<AccountSystem>.Instance.RequestPlacement("EnterLobby");
	}

	void CheckMission()
	{
		AccountSystem.User.CheckMission();
		mainController.CheckMissionBadge ();
	}

	public bool CheckTicket(int needTicket = 1)
	{
		if (AccountSystem.User.Peach < needTicket)
		{
			AppSingleton<AccountSystem>.Instance.RequestPlacement ("NotEnoughPeach");
			ShowConfirmNormalPopup (
				new EventDelegate(HideConfirmNormalPopup),
				new EventDelegate(() => { HideConfirmNormalPopup(); MoveToShop(2);  }),
				Localization.Get("oui_noti_popup_match_noticket"),
				Localization.Get("oui_noti_popup_default_ok"),
				Localization.Get("oui_shop_popup_title")
			);
			return false;
		}
		return true;
	}

	void OnDestroy()
	{
		_instance = null;

		// Shop asset released
		if(AppSingleton<AccountSystem>.Instance != null)
		{
			AppSingleton<AccountSystem>.Instance.UnLoadShopAsset ();
		}
	}

	public void AddModal(ILobbyModal objModal)
	{
		if(mObjModals.Contains(objModal) == false)
			mObjModals.Add(objModal);

		mainController.SetMainEff (false);
	}

	public void RemoveModal(ILobbyModal objModal)
	{
		mObjModals.Remove(objModal);
		if (mObjModals.Count == 0) {
			mainController.SetMainEff (true);
		}
	}

	public bool HasOpenedModal()
	{
		foreach (ILobbyModal objModal in mObjModals)
		{
			if (objModal != null && objModal.IsOpend ()) {
				return true;
			}
		}
		return false;
	}

	public void ClearModal()
	{
		if (mObjModals.Count > 0) {
			foreach (ILobbyModal objModal in mObjModals.ToArray()) {
				if (objModal != null) {
					objModal.OnHide ();
				}
			}
		}
		mObjModals.Clear ();
	}

	public void Share(string msg)
	{
		if(shareLobby != null) 
		{
			shareLobby.OnShareTextWithImage(msg);
		}
	}

	public void ShareTextOnly(string msg)
	{
		if(shareLobby != null) 
		{
			shareLobby.OnShareSimpleText(msg);
		}
	}

	void Update()
	{
		// check message
		if (AccountSystem.needToShowLoading) {
			AccountSystem.needToShowLoading = false;
		}

		if(Input.GetKeyDown(KeyCode.Escape)) 
		{
			if (BasePopup.ESC_CLOSE_POPUP) {
				BasePopup.ESC_CLOSE_POPUP = false;
			} else if (state == LobbyState.Lobby_Main && !gachaPopup.gameObject.activeInHierarchy && !HasOpenedModal() && !ChatSystem.Instance.IsActiveWindow) {
				SetMainActive (true);
				quitPopup.SetActive (true);
			} else {
				if (MatchController.MovingGame) {
					// do nothing. 
				} else {
					BackButtonProcess ();
				}
			}
		}
	}

	bool CheckExistCardPack(float delay)
	{
		List<InventoryItem> items = AccountSystem.User.GetItemToOpen ();

		if (items.Count > 0)
		{
			gachaPopup.CheckUnOpened (delay);
			return true;
		}

		return false;
	}



	public void MoveToPrevController()
	{
		StartCoroutine(MoveToPrevController_Coroutine());
	}

	IEnumerator MoveToPrevController_Coroutine()
	{
		state = LobbyState.Lobby_Main;
		yield return new WaitForSeconds (1f);

		GameObject objPrev = GetController(previousState);
		if (objPrev != null) {
			objPrev.SetActive (true);
		}
	}

	GameObject GetController(LobbyState state)
	{
		switch (state) {
		case LobbyState.Lobby_Main:
			return mainController.gameObject;

		case LobbyState.Lobby_Shop:
			return shopController.gameObject;

		case LobbyState.Lobby_Friend:
			return friendController.gameObject;

		case LobbyState.Lobby_Match:
			return matchController.gameObject;
		
		case LobbyState.Lobby_Reinforce:
			return upgradeController.gameObject;

		case LobbyState.Lobby_Leaderboard:
			return leaderboardController.gameObject;

		case LobbyState.Lobby_Collection:
			return collectionController.gameObject;

		case LobbyState.Lobby_Jeaya:
			return jeayaController.gameObject;

		case LobbyState.Lobby_Training:
			return trainingController.gameObject;

		case LobbyState.Lobby_WeeklyDungeon:
			return weeklyDungeonController.gameObject;

		default:
			return null;
		}
	}

	public void MoveToTraining()
	{
		NGUITools.SetActive (trainingController.gameObject, true);
	}

	public void MoveToCollection()
	{
		if (state != LobbyState.Lobby_Main) {
			GameObject objCurrent = GetController (state);
			if (objCurrent != null) {
				objCurrent.GetComponent<ILobbyControl> ().SetDefaultState ();
			}
		}

		NGUITools.SetActive (collectionController.gameObject, true);
	}

	public void MoveToUpgrade()
	{
		NGUITools.SetActive (upgradeController.gameObject, true);
	}

	public void MoveToDeck()
	{
		NGUITools.SetActive (deckController.gameObject, true);
	}

	public void MoveToLeaderBoard()
	{
		NGUITools.SetActive (leaderboardController.gameObject, true);
	}

	public void MoveToShop(int idx)
	{
		if (state == LobbyState.Lobby_Shop) 
		{
			shopController.SetShopTab (idx);
		} 
		else 
		{
			if (state != LobbyState.Lobby_Main) 
			{
				GameObject objCurrent = GetController (state);
				if (objCurrent != null) 
				{
					objCurrent.SetActive (false);
				}
			}
			shopController.SetShopTab (idx);
			NGUITools.SetActive (shopController.gameObject, true);
		}
	}

	public void MoveToFriend()
	{
		if (state != LobbyState.Lobby_Main) {
			GameObject objCurrent = GetController (state);
			if (objCurrent != null) {
				objCurrent.SetActive (false);
			}
		}

		NGUITools.SetActive(friendController.gameObject, true);
	}

	public void MoveToMission()
	{
		CG_GetAllMissionReq req = new CG_GetAllMissionReq ();
		req.SendPacket ();
	}

	public void MoveToMail()
	{
		NGUITools.SetActive(mailController.gameObject, true);
	}

	public void MoveToOption()
	{
		NGUITools.SetActive(optionController.gameObject, true);
	}

	public void MoveToPromotion()
	{
		NGUITools.SetActive(promoEvent.gameObject, true);
	}

	public void MoveToJeaya()
	{
		NGUITools.SetActive(jeayaController.gameObject, true);
	}

	public void MoveToWeeklyDungeon()
	{
		NGUITools.SetActive(weeklyDungeonController.gameObject, true);
	}

	public void MoveToRoyalSeal()
	{
		NGUITools.SetActive(royalSealController.gameObject, true);
	}

	public void MoveToExchange()
	{
		NGUITools.SetActive(exchangeController.gameObject, true);
	}

	public void MoveToCurrLevelUp()
	{
		NGUITools.SetActive(currLevelupController.gameObject, true);
	}

	public void MoveToNextLevelUp()
	{
		NGUITools.SetActive(levelupController.gameObject, true);
	}

	public void BackButtonProcess()
	{
		if (gachaPopup.gameObject.activeInHierarchy || logoutPopup)
		{
			return;
		}
		bool isModal = false;
		foreach (ILobbyModal objModal in mObjModals) 
		{
			isModal = objModal.OnBackButtonPressed ();
			if (isModal) return;
		}
		switch (state) {
		case LobbyState.Lobby_Coupon:
			BasePopup<CouponPopup>.Close (); // Check Modal
			break; // close pos

		case LobbyState.Lobby_Deck:
			deckController.OnBackButtonPressed();
			break;

		case LobbyState.Lobby_Event:
			eventController.gameObject.SetActive(false);
			break;

		case LobbyState.Lobby_Mail:
			mailController.gameObject.SetActive(false);
			break;

		case LobbyState.Lobby_Option:
			optionController.OnBackButtonPressed(); // Check Modal
			break; // close pos

		case LobbyState.Lobby_Shop:
			shopController.OnBackButtonPressed();
			break;

		case LobbyState.Lobby_Friend:
			friendController.OnBackButtonPressed();
			break;

		case LobbyState.Lobby_Leaderboard:
			leaderboardController.OnBackButtonPressed();
			break;

		case LobbyState.Lobby_Match:
			matchController.OnBackButtonPressed();
			break;

		case LobbyState.Lobby_Reinforce:
			upgradeController.OnBackButtonPressed();
			break;

		case LobbyState.Lobby_Collection:
			collectionController.OnBackButtonPressed();
			break;

		case LobbyState.Lobby_Training:
			trainingController.OnBackButtonPressed();
			break;	

		case LobbyState.Lobby_Jeaya:
			jeayaController.OnBackButtonPressed();
			break;

		case LobbyState.Lobby_WeeklyDungeon:
			weeklyDungeonController.OnBackButtonPressed();
			break;

		case LobbyState.Lobby_ExchangeCard:
			exchangeController.OnBackButtonPressed();
			break;

		case LobbyState.Lobby_LevelUp:
			levelupController.OnBackButtonPressed();
			break;

		case LobbyState.Lobby_CurrLevelUp:
			currLevelupController.OnBackButtonPressed();
			break;
		case LobbyState.Lobby_Mission:
			missionController.OnBackButtonPressed();
			break;

		case LobbyState.Lobby_RoyalSeal:
			royalSealController.OnBackButtonPressed();
			break;
		}
			

		if (ChatSystem.Instance.OnBackButtonPressed ()) {
			return;
		}
	}


	public void InitLobbyUserInfo() {
		// CharacterInfo
		mainController.UpdateCurrency();
		mainController.UpdatePeach ();
		mainController.UpdateMail();
		mainController.UpdateRoyalSeal();
		mainController.UpdateMyInfo(enUpdateMyInfo.UpdateMyInfo_LordCard);

		if (AccountSystem.User.LevelUpInLobby) {
			Util.AddChildLocal (objControllers, Resources.Load ("OutgameUI/Lord_levelUp") as GameObject);
			AccountSystem.User.LevelUpInLobby = false;
		}
	}

	#region Recieve ServerPacket
	public void OnPacket(SCPacket pkt)
	{
		switch ((GCProtocol)pkt.proto)
		{
			case GCProtocol.GC_GET_USER_INFO_RES:
				OnUserInfo(pkt);
				break;
			case GCProtocol.GC_UPDATE_INVENTORY_NOTI:
				OnUserInventory(pkt);
				break;
			case GCProtocol.GC_ADD_INVENTORY_ITEM_NOTI:
				OnAddInventoryItem(pkt);
				break;
			case GCProtocol.GC_UPDATE_CARDSLOT_RES:
				OnUpdateCardSlot(pkt);
				break;
			case GCProtocol.GC_UPDATE_DECK_NUMBER_RES:
				OnUpdateDeckNumber(pkt);
				break;
			case GCProtocol.GC_USE_GACHAPON_RES:
				OnCardGachaphon(pkt);
				break;
			case GCProtocol.GC_GET_MAILS_RES:
				OnGetMails(pkt);
				break;
			case GCProtocol.GC_GET_MAIL_ITEM_RES:
				OnGetMailItem(pkt);
				break;
			case GCProtocol.GC_OPEN_CARD_PACK_RES:
				OnOpenCardPack(pkt);
				break;
			case GCProtocol.GC_USE_COUPON_RES:
				OnUseCouponRes(pkt);
				break;

			case GCProtocol.GC_INVITED_ROOM_RES:
				OnInvitedRoom(pkt);
				break;

			case GCProtocol.GC_JOIN_GAME_RES:
				OnJoinGameRes(pkt);
				break;
			case GCProtocol.GC_MATCH_GAMEROOM_RES:
				OnMatchGameRoom(pkt);
				break;
			case GCProtocol.GC_CHANGE_MATCHINFO_RES:
				OnChangeMatchInfo(pkt);
				break;
			case GCProtocol.GC_LEAVE_GAMEROOM_NOTI:
				OnLeaveGameRoom(pkt);
				break;
			case GCProtocol.GC_OBSERVE_ROOM_RES:
				OnObserveGame(pkt);
				break;
			case GCProtocol.GC_LIST_USERS_NOTI:
				OnListRoomUsers(pkt);
				break;
			case GCProtocol.GC_READY_GAME_NOTI:
				OnReadyGame(pkt);
				break;
			case GCProtocol.GC_PURCHASE_SHOPITEM_RES:
				OnPurchase(pkt);
				break;
			case GCProtocol.GC_GEN_CARD_LEVUP_RES:
				OnGenCardLevelUp(pkt);
				break;
			case GCProtocol.GC_LORD_CARD_LEVUP_RES:
				OnLordCardLevelUp(pkt);
				break;
			case GCProtocol.GC_GEN_CARD_COMPOSITE_RES:
				OnGenComposite(pkt);
				break;
			case GCProtocol.GC_GEN_CARD_GRADEUP_RES:
				OnGenGradeUp(pkt);
				break;
			case GCProtocol.GC_LORD_CARD_GRADEUP_RES:
				OnLordCardGradeUp(pkt);
				break;
			case GCProtocol.GC_SOCKET_EXTRACT_RES:
				OnSocketExtract(pkt);
				break;
			case GCProtocol.GC_SOCKET_LEVUP_RES:
				OnSocketLevelUp(pkt);
				break;
			case GCProtocol.GC_SOCKET_REFUND_RES:
				OnSocketRefund(pkt);
				break;
			case GCProtocol.GC_SOCKET_EQUIP_RES:
				OnSocketEquip(pkt);
				break;
			case GCProtocol.GC_SOCKET_UNEQUIP_RES:
				OnSocketUnEquip(pkt);
				break;

			case GCProtocol.GC_SEND_TRAINING_CARDS_NOTI:
				OnTrainingCard(pkt);
				break;
			case GCProtocol.GC_GEN_CARD_TRAINING_RES:
				OnGenCardTraining(pkt);
				break;
			case GCProtocol.GC_GEN_CARD_UNTRAINING_RES:
				OnGenCardUnTraining(pkt);
				break;

			case GCProtocol.GC_GET_RECOMMMEND_FRIEND_RES:
				OnGetRecommands(pkt);
				break;
			case GCProtocol.GC_GET_GAME_FRIEND_ADDED_RES:
				OnGetGameFriendsAdded(pkt);
				break;
			case GCProtocol.GC_GET_GAME_FRIEND_REQUESTS_RES:
				OnGetGameFriendsRequested(pkt);
				break;
			case GCProtocol.GC_ACCEPT_GAME_FRIEND_RES:
				OnAcceptFriends(pkt);
				break;
			case GCProtocol.GC_ADD_GAME_FRIEND_RES:
				OnAddGameFriend(pkt);
				break;
			case GCProtocol.GC_GET_FRIEND_CARD_RES:
				OnGetFriendsCard(pkt);
				break;
			case GCProtocol.GC_FIND_GAME_FRIEND_RES:
				OnFindGameFriend(pkt);
				break;
			case GCProtocol.GC_DELETE_GAME_FRIEND_RES:
				OnDeleteFriends(pkt);
				break;
			case GCProtocol.GC_SEND_FRIEND_GIFT_RES:
				OnSendGiftToFriends(pkt);
				break;
			case GCProtocol.GC_SEND_FRIEND_GIFT_ALL_RES:
				OnSendGiftToFriendAll(pkt);
				break;
			case GCProtocol.GC_GET_KAKAO_FRIEND_LEADERBOARD_RES:
				OnGetKakaoGameFriendsLeaderboard(pkt);
				break;
			case GCProtocol.GC_KAKAO_INVITE_RES:
				OnKakaoInvite(pkt);
				break;
			case GCProtocol.GC_GET_RANKING_RES:
				OnGetRanking(pkt);
				break;
			case GCProtocol.GC_RANK_REWARD_RES:
				OnGetRankReward(pkt);
				break;
			case GCProtocol.GC_GET_SAVING_FP_GIFT_RES:
				OnGetSavingFP(pkt);
				break;
			case GCProtocol.GC_PURCHASE_SPELLITEM_RES:
				OnPurchaseSpellItem(pkt);
				break;
			case GCProtocol.GC_INVITE_NOTI:
				OnInviteNoti(pkt);
				break;
			case GCProtocol.GC_INVITE_RES:
				OnInviteRes(pkt);
				break;
			case GCProtocol.GC_PURCHASE_BOX_GACHA_RES:
				OnPurchaseBoxGacha(pkt);
				break;
			case GCProtocol.GC_CARD_REFUND_RES:
				OnCardRefund(pkt);
				break;
			case GCProtocol.GC_ACCOUNT_DROP_RES:
				OnAccountDrop(pkt);
				break;
			case GCProtocol.GC_TRANSFER_ACCOUNT_RES:
				OnTransferAccount(pkt);
				break;
			case GCProtocol.GC_SKIP_TUTORIAL_RES:
				OnSkipTutorial(pkt);
				break;
			case GCProtocol.GC_CROSS_PROMOTION_COUPON_LIST_RES:
				OnPromoCoupon(pkt);
				break;
			case GCProtocol.GC_REG_CROSS_PROMOTION_STATE_RES:
				OnRegPromo(pkt);
				break;
			case GCProtocol.GC_CROSS_PROMOTION_STATE_RES:
				OnPromoState(pkt);
				break;
			case GCProtocol.GC_REG_CROSS_PROMOTION_STATE_CHARNAME_NOTI:
				OnInputName(pkt);
				break;
			case GCProtocol.GC_GET_ALL_MISSION_RES:
				OnGetAllMission (pkt);
				break;
			case GCProtocol.GC_GET_MISSION_REWARD_RES:
				OnGetMissionReward (pkt);
				break;
			case GCProtocol.GC_EXCHANGE_SPECIALCARD_RES:
				OnExchangeSpecialCard (pkt);
				break;
			case GCProtocol.GC_BIND_SOCIALACCOUNT_RES:
				OnLoginSocialAccount (pkt);
				break;
			case GCProtocol.GC_RELEASE_SOCIALACCOUNT_RES:
				OnReleaseSocialAccount (pkt);
				break;
			case GCProtocol.GC_UPDATE_SOCIAL_RES:
				OnUpdateSocialRes (pkt); 
				break;
		}
	}

	void OnUserInfo(SCPacket pkt)
	{
		GC_GetUserInfoRes res = pkt as GC_GetUserInfoRes;
		if (res.type == 12 || res.type == 13) {
			// UpdatePeach
			if (state == LobbyState.Lobby_Friend) {
				friendController.RefreshRoyalSealCount ();
			}
		} else if (res.type == 2 || res.type == 1) {
			mainController.UpdateMyInfo (enUpdateMyInfo.UpdateMyInfo_Level);

			if (AccountSystem.User.LevelUpInLobby) {
				Util.AddChildLocal (objControllers, Resources.Load ("OutgameUI/Lord_levelUp") as GameObject);
				AccountSystem.User.LevelUpInLobby = false;
			}
		}
		mainController.UpdateCurrency();
		mainController.UpdatePeach ();
		if (mainController.gameObject.activeInHierarchy) {
			mainController.UpdateRoyalSeal ();
		} else if (state == LobbyState.Lobby_Deck) {
			deckController.Refresh();
		} else if (state == LobbyState.Lobby_Shop) {
			shopController.UpdateCurrency ();
			shopController.UpdatePeach ();
		} else if (state == LobbyState.Lobby_Match) {
			matchController.UpdateCurrency ();
		}
	}

	void OnUserInventory(SCPacket pkt)
	{
		GC_UpdateInventoryNoti res = pkt as GC_UpdateInventoryNoti;
		if (res.nCurPage != res.nMaxPage) {
			return;
		}
		mainController.UpdateMyInfo (enUpdateMyInfo.UpdateMyInfo_LordCard);

		mainController.UpdateCurrency();

		if (state == LobbyState.Lobby_Deck) {
			deckController.Refresh();
		} else if (state == LobbyState.Lobby_Shop) {
			shopController.UpdateCurrency ();
			shopController.UpdatePeach ();
		} else if (state == LobbyState.Lobby_Match) {
			matchController.UpdateCurrency ();
		}

		if(MatchController.Instance != null)
			MatchController.Instance.OnReloadSpellItem();
	}

	void OnAddInventoryItem(SCPacket pkt)
	{
		GC_AddInventoryItemNoti res = pkt as GC_AddInventoryItemNoti;

		CheckExistCardPack (0f);

		if(MatchController.Instance != null)
			MatchController.Instance.OnReloadSpellItem();
	}

	void OnUpdateCardSlot(SCPacket pkt)
	{
		GC_UpdateCardSlotRes res = pkt as GC_UpdateCardSlotRes;

		if (state == LobbyState.Lobby_Deck) {
			deckController.Refresh();
		}
	}

	void OnUpdateDeckNumber(SCPacket pkt)
	{
		GC_UpdateDeckNumberRes res = pkt as GC_UpdateDeckNumberRes;

		if (state == LobbyState.Lobby_Deck) {
			deckController.Refresh();
		}
	}

	void OnCardGachaphon(SCPacket pkt)
	{
		GC_UseGachaponRes res = pkt as GC_UseGachaponRes;
		if (res.nGReturnCode != 1) {
			ShowMsgPopup (String.Format(Localization.Get("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		} else {
			AccountSystem.User.AddInventoryItem(res.item);

			gachaController.SetCardItem(res.item, res.LoseCards);
		}
	}

	void OnUseCouponRes(SCPacket pkt)
	{
		GC_UseCouponRes res = pkt as GC_UseCouponRes;

		ConfirmPopup.OpenNoti (Localization.Get (res.szMsg), true);
	}

	void OnInvitedRoom(SCPacket pkt)
	{
		GC_InvitedRoomRes res = pkt as GC_InvitedRoomRes;

		if (res.join == false) {
			ShowMsgPopup (Localization.Get ("oui_noti_popup_invited_limit"), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnJoinGameRes(SCPacket pkt) {
		GC_JoinGameRes res = pkt as GC_JoinGameRes;

		if (res.roomType == 2 && MatchController.Instance == null) {
			StartCoroutine(JoinMatchWindow_Coroutine(res.maxuser, res.bTeamPlay, res.mapId));
		} else if (res.roomType == 2 && MatchController.Instance != null) {
			MatchController.Instance.OnPlayWithFriends(res.maxuser, res.bTeamPlay);
		} 

		if (MatchController.Instance != null)
			MatchController.Instance.OnJoinGameRes(res);
	}

	void OnMatchGameRoom(SCPacket pkt)
	{
		GC_MatchGameRoomRes res = pkt as GC_MatchGameRoomRes;

		if (MatchController.Instance != null) {
			MatchController.Instance.OnMatchGameRoom(res);
		} else {
			matchController.Open (1, res.mapId, 0);
			MatchController.Instance.OnPlayWithFriends(4, true);
			MatchController.Instance.OnMatchGameRoom(res);
		}
	}
		
	void OnChangeMatchInfo(SCPacket pkt)
	{
		GC_ChangeMatchInfoRes res = pkt as GC_ChangeMatchInfoRes;

		if (MatchController.Instance != null)
			MatchController.Instance.OnChangeMatchInfo(res);
	}

	void OnLeaveGameRoom(SCPacket pkt)
	{
		if (MatchController.Instance != null)
			MatchController.Instance.OnLeaveGameRoom();
	}

	void OnObserveGame(SCPacket pkt)
	{
		GC_ObserveGameRes res = pkt as GC_ObserveGameRes;

		if (res.join == false) {
			ShowMsgPopup (Localization.Get ("oui_noti_popup_observer_noroom"), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnListRoomUsers(SCPacket pkt)
	{
		GC_ListUsersNoti res = pkt as GC_ListUsersNoti;

		if (MatchController.Instance != null)
			MatchController.Instance.ReloadUserList(res.maxuser);
	}

	void OnReadyGame(SCPacket pkt)
	{
		GC_ReadyGameNoti res = pkt as GC_ReadyGameNoti;
		if (res.nGReturnCode == 19002) {
			AppSingleton<AccountSystem>.Instance.RequestPlacement ("NotEnoughPeach");
			ShowMsgPopup (Localization.Get ("oui_noti_popup_match_noticket"), "oui_noti_popup_default_ok", 2f);
		} else if (res.nGReturnCode == 19003) {
			ShowMsgPopup (Localization.Get ("oui_noti_popup_match_noplayer"), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnGetMails(SCPacket pkt)
	{
		mainController.UpdateMail();

		if(state == LobbyState.Lobby_Mail) {
			mailController.GetMail();
		}
	}

	void OnGetMailItem(SCPacket pkt)
	{
		ActiveLoadingPopup(false);
		GC_GetMailItemRes res = pkt as GC_GetMailItemRes;

		if (res.nResult == 1) {
			mailController.OnSuccess();

			AccountSystem.Instance.RemoveMailList(res.nMailUid);
			mainController.UpdateMail();
		} else if (res.nResult == 17006) {
			ShowMsgPopup (Localization.Get ("oui_noti_popup_maxfriendship"), "oui_noti_popup_default_ok", 2f);
		} else {
			ShowMsgPopup (String.Format(Localization.Get("oui_error"), res.nResult), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnOpenCardPack(SCPacket pkt)
	{
		GC_OpenCardPackRes res = pkt as GC_OpenCardPackRes;
		gachaPopup.ShowCards (res.NewCards, res.NewCardLvs);
	}

	void OnPurchase(SCPacket pkt)
	{
		GC_PurchaseShopItemRes res = pkt as GC_PurchaseShopItemRes;

		if (res.nGReturnCode == 1 && ItemInfo.IsCardPack(res.nItemID) == false)
		{
			ShowMsgPopup (Localization.Get ("oui_noti_popup_purchase_success"), "oui_noti_popup_default_ok", 2f);
		}
		else if (res.nGReturnCode == 11003 || res.nGReturnCode == 11007 || res.nGReturnCode == 11008 || res.nGReturnCode == 11010)
		{
			ShowMsgPopup (Localization.Get ("oui_noti_popup_purchase_nomoney"), "oui_noti_popup_default_ok", 2f);
		}
		else if (res.nGReturnCode == 11002)
		{
			ShowMsgPopup (Localization.Get ("oui_noti_popup_purchase_notsale"), "oui_noti_popup_default_ok", 2f);
		}
		else if (res.nGReturnCode == 11012)
		{
			ShowMsgPopup (Localization.Get ("oui_noti_popup_purchase_limitsale"), "oui_noti_popup_default_ok", 2f);
		}
		else if (state == LobbyState.Lobby_Shop)
		{
			shopController.Refresh ();
		}
	}

	void OnGenCardLevelUp(SCPacket pkt)
	{
		GC_GenCardLevupRes res = pkt as GC_GenCardLevupRes;

		if (res.nGReturnCode == 1) {

			upgradeController.topView.Refresh ();
			upgradeController.upgradeView.OnSuccessLevelup (res.nChangeLev, res.item.nItemExp, res.item);

		} else {
			ShowMsgPopup (String.Format(Localization.Get("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnLordCardLevelUp(SCPacket pkt)
	{
		GC_LordCardLevupRes res = pkt as GC_LordCardLevupRes;

		if (res.nGReturnCode == 1) {
			upgradeController.topView.Refresh ();
			upgradeController.upgradeView.OnSuccessLevelup (res.nChangeLev, res.item.nItemExp, res.item);
		} else {
			ShowMsgPopup (String.Format (Localization.Get ("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnGenComposite(SCPacket pkt)
	{
		GC_GenCardCompositeRes res = pkt as GC_GenCardCompositeRes;

		if (res.nGReturnCode == 1) {
			upgradeController.OnSuccess (res.item);
		} else {
			ShowMsgPopup (String.Format(Localization.Get("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnGenGradeUp(SCPacket pkt)
	{
		GC_GenCardGradeUpRes res = pkt as GC_GenCardGradeUpRes;

		if (res.nGReturnCode == 1) {
			upgradeController.OnSuccess (res.item);
		} else {
			ShowMsgPopup (String.Format(Localization.Get("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnLordCardGradeUp(SCPacket pkt)
	{
		GC_LordCardGradeupRes res = pkt as GC_LordCardGradeupRes;
		if (res.nGReturnCode == 1) {
			upgradeController.OnSuccess (res.item);
		} else if (res.nGReturnCode == 14006) {
			ShowMsgPopup (Localization.Get ("oui_noti_popup_upgrade_nocard"), "oui_noti_popup_default_ok", 2f);
		} else {
			ShowMsgPopup (String.Format (Localization.Get ("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnSocketExtract(SCPacket pkt) {
		GC_SocketExtractRes res = pkt as GC_SocketExtractRes;

		if (res.nGReturnCode == 1) {
			upgradeController.OnSuccess (res.item);
		} else {
			ShowMsgPopup (String.Format(Localization.Get("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnSocketLevelUp(SCPacket pkt) {
		GC_SocketLevupRes res = pkt as GC_SocketLevupRes;

		if (res.nGReturnCode == 1) {
			upgradeController.topView.Refresh ();
			upgradeController.upgradeView.OnSuccessLevelup (res.nChangeLev, res.item.nItemExp, res.item);
		} else {
			ShowMsgPopup (String.Format(Localization.Get("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnSocketRefund(SCPacket pkt) {
		GC_SocketRefundRes res = pkt as GC_SocketRefundRes;

		if (res.nGReturnCode == 1) {
			deckController.sellCardView.OnSuccess ();
		} else {
			ShowMsgPopup (String.Format(Localization.Get("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnSocketEquip(SCPacket pkt) {
		GC_SocketEquipRes res = pkt as GC_SocketEquipRes;

		if (res.nGReturnCode == 1) {
			deckController.socketEquipView.OnEquipSuccess ();
		} else {
			ShowMsgPopup (String.Format(Localization.Get("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnSocketUnEquip(SCPacket pkt) {
		GC_SocketUnEquipRes res = pkt as GC_SocketUnEquipRes;
		if (res.nGReturnCode == 1) {
			deckController.socketEquipView.OnUnEquipSuccess ();
		} else if (res.nGReturnCode == 11007) {
			AppSingleton<AccountSystem>.Instance.RequestPlacement ("NotEnoughCoin");
			ShowMsgPopup (Localization.Get ("oui_noti_popup_socket_unequip_nomoney"), "oui_noti_popup_default_ok", 2f);
		} else {
			ShowMsgPopup (String.Format (Localization.Get ("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnTrainingCard(SCPacket pkt) {
		if (trainingController.gameObject.activeInHierarchy) {
			trainingController.Reload ();
		}
	}

	void OnGenCardTraining(SCPacket pkt) {
		GC_GenCardTrainingRes res = pkt as GC_GenCardTrainingRes;

		if (res.nGReturnCode == 11007) {
			AppSingleton<AccountSystem>.Instance.RequestPlacement ("NotEnoughCoin");
			// Cannot start
			ShowMsgPopup (Localization.Get ("oui_confirm_popup_upgrade_nomoney_title"), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnGenCardUnTraining(SCPacket pkt) {
		GC_GenCardUnTrainingRes res = pkt as GC_GenCardUnTrainingRes;

		if (res.nGReturnCode == 1) {
			// Show Reward
			if (trainingController.gameObject.activeInHierarchy) {
				trainingController.SetReward (res.nRewardType, res.nRewardValue);
			}

		} else if (res.nGReturnCode == 14005) {
			ShowMsgPopup (Localization.Get ("oui_training_notenough_time"), "oui_noti_popup_default_ok", 2f);
		} else {
			ShowMsgPopup (String.Format(Localization.Get("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnDeleteFriends(SCPacket pkt)
	{
		GC_DeleteGameFriendsRes res = pkt as GC_DeleteGameFriendsRes;

		if (res.nGReturnCode == 1)
		{
			if (friendController != null)
			{
				friendController.RemoveGameFriend(res.nResultUserId);
			}

		}
		else if (res.nGReturnCode == 17007) {
			ShowMsgPopup (Localization.Get("oui_noti_popup_friend_dellimit"), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnSendGiftToFriends(SCPacket pkt)
	{
	}

	void OnSendGiftToFriendAll(SCPacket pkt)
	{
		friendController.gameFriendView.RefreshList(false);
	}

	void OnGetRecommands(SCPacket pkt)
	{
		GC_GetRecommendFriendsRes res = pkt as GC_GetRecommendFriendsRes;

		friendController.requestFriendView.SetRecommandList(res.CharList);
	}

	void OnGetGameFriendsAdded(SCPacket pkt)
	{
	}

	void OnGetGameFriendsRequested(SCPacket pkt) {
		GC_GetGameFriendsRequestsRes res = pkt as GC_GetGameFriendsRequestsRes;

		// 받은 요청 갱신
		friendController.SetAcceptFriendList ();
		mainController.UpdateFriendNoti ();
	}

	void OnAcceptFriends(SCPacket pkt)
	{
		GC_AcceptGameFriendsRes res = pkt as GC_AcceptGameFriendsRes;

		if (res.nGReturnCode == 1)
		{
			friendController.requestFriendView.OnResultForLeft();
		}
		else if (res.nGReturnCode == 17002) {
			ShowMsgPopup (Localization.Get("oui_noti_popup_friend_limit"), "oui_noti_popup_default_ok", 2f);
		} else if (res.nGReturnCode == 17005 /*error*/) {
			ShowMsgPopup (Localization.Get ("oui_noti_popup_friend_already"), "oui_noti_popup_default_ok", 2f);
		} else if (res.nGReturnCode == 17003 /*error*/) {
			ShowMsgPopup (Localization.Get ("oui_noti_popup_friend_other_limit"), "oui_noti_popup_default_ok", 2f);
		} else {
			ShowMsgPopup (String.Format(Localization.Get("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnAddGameFriend(SCPacket pkt)
	{
		GC_AddGameFriendsRes res = pkt as GC_AddGameFriendsRes;

		if (res.nGReturnCode == 1)
		{
			ShowMsgPopup (Localization.Get ("oui_noti_popup_friend_req"), "oui_noti_popup_default_ok", 2f);

			if (state == LobbyState.Lobby_Friend)
			{
				friendController.requestFriendView.OnResultForRight();
			}

			// 보낸 요청 갱신
			CG_GetGameFriendsAddedReq addedReq = new CG_GetGameFriendsAddedReq();
			addedReq.SendPacket();
		}
		else if (res.nGReturnCode == 17002) {
			ShowMsgPopup (Localization.Get("oui_noti_popup_friend_limit"), "oui_noti_popup_default_ok", 2f);
		} else if (res.nGReturnCode == 17003) {
			ShowMsgPopup (Localization.Get("oui_noti_popup_friend_other_limit"), "oui_noti_popup_default_ok", 2f);
		} else if (res.nGReturnCode == 17005) {
			ShowMsgPopup (Localization.Get("oui_noti_popup_friend_already"), "oui_noti_popup_default_ok", 2f);
		} else {
			ShowMsgPopup (String.Format(Localization.Get("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnGetFriendsCard(SCPacket pkt)
	{
		GC_GetFriendsCardRes res = pkt as GC_GetFriendsCardRes;

		ShowFriendDeckPopup(res);
	}

	void OnFindGameFriend(SCPacket pkt)
	{
		GC_FindGameFriendsRes res = pkt as GC_FindGameFriendsRes;

		if (state == LobbyState.Lobby_Friend)
			friendController.requestFriendView.SetSearchResult(res.character, res.nGReturnCode);
	}

	void OnKakaoInvite(SCPacket pkt)
	{
		GC_KakaoInviteRes res = pkt as GC_KakaoInviteRes;

		if (res.nResult == 1)
		{
			if(state == LobbyState.Lobby_Friend)
				friendController.inviteFriendView.OnSuccessToInvite();
		}
		else if (res.nResult == 18004)
		{
			ShowMsgPopup (Localization.Get("oui_noti_max_invite_kakao"), "oui_noti_popup_default_ok", 2f);
		}

		ActiveLoadingPopup(false);
	}

	void OnGetSavingFP(SCPacket pkt)
	{
		TapjoyUnity.Tapjoy.TrackEvent ("Economy-Get", "GetRoyalSeal", "Friend", "Exchange", 0);

		if(state == LobbyState.Lobby_Friend) {
			ShowMsgPopup (Localization.Get ("oui_noti_popup_fp_to_rs"), "oui_noti_popup_default_ok", 2f);
			friendController.RefreshGameFriendList();
		}
	}

	void OnPurchaseSpellItem(SCPacket pkt) {
		GC_PurchaseSpellItemRes res = pkt as GC_PurchaseSpellItemRes;
		if (res.nGReturnCode == 11007) {
			AppSingleton<AccountSystem>.Instance.RequestPlacement ("NotEnoughCoin");
			if (MatchController.Instance != null) {
				MatchController.Instance.OnOpenSpellItemRequired ();
			}
		}
	}

	void OnInviteNoti(SCPacket pkt) {
		GC_InviteNoti res = pkt as GC_InviteNoti;

		matchInvitePopup.SetDesc (res.inviterName);
	}

	void OnInviteRes(SCPacket pkt) {
		GC_InviteRes res = pkt as GC_InviteRes;
		this.szLastInviteCharName = res.targetName;
		if (res.nGReturnCode == 1) {
			ShowMsgPopup (Localization.Get ("oui_match_invite_res_ok"));
			AccountSystem.User.AddMatchInviteTime (res.targetName);
		} else if (res.nGReturnCode == 18002 && res.bKakaoFriend) {
			shareLobby.OnShareTextWithImage (String.Format (Localization.Get ("oui_share_invite_msg"),
				AccountSystem.User.NickName, String.Format ("app://{0}?url=invited&cp=&token=", Application.identifier)));
		} else if (res.nGReturnCode == 18002 && res.bKakaoFriend==false) {
			ShowMsgPopup (Localization.Get ("oui_match_invite_res_offline2"));
		} else if (res.nGReturnCode == 18003) {
			if (res.bKakaoFriend == true && res.bKakaoNotify == false) {
				ShowMsgPopup (Localization.Get ("oui_noti_popup_kakao_match_deny"));
			} else {
				ShowMsgPopup (Localization.Get ("oui_match_invite_res_playing"));
			}
		}
	}

	void OnSendMessageComplete() {
		AccountSystem.User.AddMatchInviteTime (szLastInviteCharName);
		ShowMsgPopup (Localization.Get ("oui_match_invite_res_ok"));
	}

	void OnSendMessageError(string status, string message) {
		ShowMsgPopup (Localization.Get ("oui_noti_popup_kakao_match_deny"));
	}


	void OnGetRanking(SCPacket pkt) {
		GC_GetRankingRes res = pkt as GC_GetRankingRes;

		if (state == LobbyState.Lobby_Main) {
			mainController.UpdateMyInfo (enUpdateMyInfo.UpdateMyInfo_Ranking);
		}

		leaderboardController.SetMyInfo (res);
	}

	void OnGetRankReward(SCPacket pkt) {
		GC_RankRewardRes res = pkt as GC_RankRewardRes;

		if (res.nGReturnCode == 1) {
			ShowMsgPopup (Localization.Get ("oui_noti_popup_leaderboard_reward"), "oui_noti_popup_default_ok", 2f);

			leaderboardController.OnSuccessToGetReward ();
		} else {
			ShowMsgPopup (String.Format(Localization.Get("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnGetKakaoGameFriendsLeaderboard(SCPacket pkt) {
		GC_GetKakaoGameFriendsLeaderboardRes res = pkt as GC_GetKakaoGameFriendsLeaderboardRes;

		leaderboardController.SetKakaoLeaderboard (res);
	}

	void OnPurchaseBoxGacha(SCPacket pkt) {
		GC_PurchaseBoxGachaponRes res = pkt as GC_PurchaseBoxGachaponRes;

		royalSealController.OnSuccess (res);
	}

	void OnCardRefund(SCPacket pkt) {
		GC_CardRefundRes res = pkt as GC_CardRefundRes;

		if (res.nGReturnCode == 1) {
			deckController.sellCardView.OnSuccess ();
		} else {
			ShowMsgPopup (String.Format(Localization.Get("oui_error"), res.nGReturnCode), "oui_noti_popup_default_ok", 2f);
		}
	}

	void OnAccountDrop(SCPacket pkt) {
		if (GameDefine.IsMobilePlatform ()) {
			AppSingleton<ClientAuthSystem>.Instance.UnRegister ();
		}
		if (OptionController.Instance != null) {
			OptionController.Instance.gameObject.SetActive (false);
		}
	}

	void OnTransferAccount(SCPacket pkt) {
		GC_TransferAccountRes res = pkt as GC_TransferAccountRes;

		if (OptionController.Instance != null) {
			OptionController.Instance.SetTransferResult (res.genCode, res.password);
		}		
	}

	void OnSkipTutorial(SCPacket pkt) {
		UxManager.CancelAll ();
	}

	void OnPromoCoupon(SCPacket pkt) {
		GC_CrossPromotionCouponListRes res = pkt as GC_CrossPromotionCouponListRes;

		if (promoEvent.gameObject.activeInHierarchy) {
			promoEvent.SetPromoProcess (res.couponList);
		} else {
			// if received first packet
			if (res.couponList.Count != 0) {
				promoEvent.ShowCompleteNoti (res.couponList.Count);
			}
		}
	}

	void OnRegPromo(SCPacket pkt) {
		GC_RegCrossPromotionStateRes res = pkt as GC_RegCrossPromotionStateRes;
		promoEvent.SetAffect(res.nAffectCount);

		if (res.nAffectCount == 1) {
			// success
			promoEvent.ShowCompleteNoti (0);
			promoEvent.isNew = false;
			CG_CrossPromotionStateReq req = new CG_CrossPromotionStateReq ();
			req.SendPacket ();
		} else if (res.nAffectCount == -1) {
			// fail - nickname
			promoEvent.ShowCompleteNoti (3);
		} else if (res.nAffectCount == 0) {
			// fail - already wrote
			promoEvent.ShowCompleteNoti (4);
		} else if (res.nAffectCount == -3) {
			// fail - black user
			promoEvent.ShowCompleteNoti (5);
		} else if (res.nAffectCount == -4) {
			// fail - bad words
			promoEvent.ShowCompleteNoti (6);
		} else if (res.nAffectCount == -10) {
			// fail - bad datetime
			promoEvent.ShowCompleteNoti (7);
		}
	}

	void OnPromoState(SCPacket pkt) {
		GC_CrossPromotionStateRes res = pkt as GC_CrossPromotionStateRes;
		if (res.stateList.Count != 0) {
			promoEvent.isNew = false;
		}

		if (res.stateList.Count != 0 && res.stateList [res.stateList.Count - 1].m_nWin == 1 && AccountSystem.Instance.IsShowPromo) {
			// Success
			promoEvent.isNew = false;
			promoEvent.ShowCompleteNoti (1);
		} else if (res.stateList.Count != 0 && res.stateList [res.stateList.Count - 1].m_nWin == 5 && AccountSystem.Instance.IsShowPromo) {
			// Fail
			promoEvent.isNew = false;
			promoEvent.ShowCompleteNoti (2);
		}
	}

	void OnInputName(SCPacket pkt) {
		GC_RegCrossPromotionStateCharNameNoti res = pkt as GC_RegCrossPromotionStateCharNameNoti;

		promoEvent.ShowInputName (res.gamecode);
	}

	// 미션 받음
	void OnGetAllMission(SCPacket pkt) {
		NGUITools.SetActive (missionController.gameObject, true);

		AccountSystem.User.ConfirmMission ();
	}

	void OnGetMissionReward(SCPacket pkt) {
		// 미션 리로드
		if (missionController.gameObject.activeInHierarchy) {
			missionController.Reload ();
		}
	}


	void OnExchangeSpecialCard(SCPacket pkt) {
		GC_ExchangeSpecialCardRes res = pkt as GC_ExchangeSpecialCardRes;
		if(res.nGReturnCode == 1 ){
			if (exchangeController.gameObject.activeInHierarchy) {
				exchangeController.OnSuccess(res);
			}
		}
	}

	void OnLoginSocialAccount(SCPacket pkt) {
		GC_BindSocialaccountRes res = pkt as GC_BindSocialaccountRes;
	}

	void OnReleaseSocialAccount(SCPacket pkt) {
		GC_ReleaseSocialaccountRes res = pkt as GC_ReleaseSocialaccountRes;
		if (res.returnCode == 1) {
			// 성공
		} else {
			Debug.Log ("release error " + res.returnCode);
			// 실패
		}
	}

	void OnUpdateSocialRes(SCPacket pkt) {
		GC_UpdateSocialRes res = pkt as GC_UpdateSocialRes;
		if(res.resultCode == 1)
		{
			ShowMsgPopup2 (Localization.Get ("oui_noti_popup_success_conn_account"), delegate () {
				
			});

			AccountSystem.User.AccountType = AppSingleton<ClientAuthSystem>.Instance.AccountType;
			AccountSystem.User.AccountName = AppSingleton<ClientAuthSystem>.Instance.AccountName;
			OptionController.Instance.ReloadAccountButtons ();
		} else {
			logoutPopup = true;
			ShowMsgPopup2 (Localization.Get ("oui_noti_popup_fail_conn_account"), delegate () {
				logoutPopup = false;
				optionController.OnLogoutAccount ();
			}, Localization.Get("oui_option_btn_logout"));
		}
	}
	#endregion Recieve ServerPacket

	void _QuitApplication()
	{
		Application.Quit ();
	}

	#region ButtonCallback
	public void OnChatButtonPressed() {
		if (state != LobbyState.Lobby_Main)
			return;
		
		ChatSystem.Instance.OpenChatWindow (objControllers);
	}

	public void OnMatchButtonPressed() {
		if(CheckTicket())
		{
			AppSingleton<AccountSystem>.Instance.TrackUserFunnel ("OpenMatch");
			StartCoroutine(OpenMatchWindow_Coroutine());
		}
	}

	IEnumerator OpenMatchWindow_Coroutine()
	{
		if(SceneSingleton<MetaGameAudioController>.Instance != null)
		{
			SceneSingleton<MetaGameAudioController>.Instance.EnterMatch();
		}

		mainController.matchEff.SetActive(true);

		deactiveSpr.SetActive(true);
		mainController.SetMainButtonState(false);

		yield return new WaitForSeconds(1.5f);

		matchController.Open (0, 101, 0);

		yield return new WaitForSeconds(1.5f);

		mainController.matchEff.SetActive(false);

		mainController.SetMainButtonState(true);

		if(state == LobbyState.Lobby_Match)
			SetMainActive(false);
	}

	IEnumerator JoinMatchWindow_Coroutine(int nMaxUser, bool bTeamPlay, int nMapId) {
		mainController.matchEff.SetActive(true);

		deactiveSpr.SetActive(true);
		mainController.SetMainButtonState(false);

		yield return new WaitForSeconds(1.5f);

		if (MatchController.Instance == null) {
			matchController.Open (1, nMapId, 0);
			MatchController.Instance.OnPlayWithFriends(nMaxUser, bTeamPlay);
		}

		yield return new WaitForSeconds(1.5f);

		mainController.matchEff.SetActive(false);

		mainController.SetMainButtonState(true);

		if (state == LobbyState.Lobby_Match)
			SetMainActive(false);
	}

	public void OnOneMatchPressed(int nMatchType, int nMapId, long nCharacterIndex)
	{
		SetMainActive(true);

		StartCoroutine(OneMatchWindow_Coroutine(nMatchType, nMapId, nCharacterIndex));
	}

	IEnumerator OneMatchWindow_Coroutine(int nMatchType, int nMapId, long nCharacterIndex) {
		if(SceneSingleton<MetaGameAudioController>.Instance != null)
		{
			SceneSingleton<MetaGameAudioController>.Instance.EnterMatch();
		}

		mainController.matchEff.SetActive(true);

		deactiveSpr.SetActive(true);
		mainController.SetMainButtonState(false);

		yield return new WaitForSeconds(1.5f);

		matchController.Open (nMatchType, nMapId, nCharacterIndex);

		yield return new WaitForSeconds(1.5f);

		mainController.matchEff.SetActive(false);

		mainController.SetMainButtonState(true);

		if(state == LobbyState.Lobby_Match)
			SetMainActive(false);
	}

	public void OnGameStartButtonClicked()
	{
	}

	public void OnGameSingleStartButtonClicked() 
	{
		if (AccountSystem.Instance.Authenticated) 
		{
			matchController.maxuser = 1;
			matchController.selectedMapId = 100;
			matchController.teamPlay = false;

			CG_JoinGameReq req = new CG_JoinGameReq ();
			req.bPrivate = false;
			req.bTeam = false;
			req.maxuser = 1;
			req.mapId = 100;

			req.SendPacket ();
		}
	}

	public void OnReceiveMailButtonPressed(long uid)
	{
		ActiveLoadingPopup(true);
		mainController.UpdateMail ();

		CG_GetMailItemReq req = new CG_GetMailItemReq ();
		req.nMailUid = uid;
		req.SendPacket ();
	}

	public void MoveToEventPage() {
		StartCoroutine (OpenEventPage ());
		AppSingleton<AccountSystem>.Instance.TrackUserFunnel ("OpenEvent");
	}

	IEnumerator OpenEventPage () {
		while (HasOpenedModal ()) {
			yield return new WaitForEndOfFrame ();
		}

		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync ("event", "open_event_mission", typeof(GameObject));
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine (request);
		GameObject objEvent = Util.AddChildLocal(objControllers, request.GetAsset<GameObject>());
		objEvent.GetComponent<OpenEventMissionBhv> ().SetResult (AccountSystem.User.Win, AccountSystem.User.EventAttendReward);
	}

	public void MoveToAttendPage(float delay = 0f, bool after7 = true) {
		StartCoroutine (OpenEventAttendPage (delay, after7));
		AppSingleton<AccountSystem>.Instance.TrackUserFunnel ("OpenAttend");
	}

	IEnumerator OpenEventAttendPage(float delay, bool after7 = true) {
		yield return new WaitForSeconds (delay);
		// wait for end of modal
		while (HasOpenedModal ()) {
			yield return new WaitForEndOfFrame ();
		}
		// open window
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync ("event", "event_attend", typeof(GameObject));
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine (request);
		GameObject objEvent = Util.AddChildLocal(objControllers, request.GetAsset<GameObject>());
		objEvent.GetComponent<EventAttendBhv> ().SetResult (
			AccountSystem.User.DailyAttendUpdated, AccountSystem.User.AttendReward, after7);
	}

	public void MoveToAttend7Page(float delay = 0f, bool afterAttend = false) {
		StartCoroutine (OpenEventAttend7Page (delay, afterAttend));
	}

	IEnumerator OpenEventAttend7Page(float delay, bool afterAttend = false) {
		yield return new WaitForSeconds (delay);
		// wait for end of modal
		while (HasOpenedModal ()) {
			yield return new WaitForEndOfFrame ();
		}
		// open window
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync ("event", "event_attend7", typeof(GameObject));
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine (request);
		GameObject objEvent = Util.AddChildLocal(objControllers, request.GetAsset<GameObject>());
		objEvent.GetComponent<EventAttend7Bhv> ().SetResult (
			AccountSystem.User.DailyAttendUpdated, AccountSystem.User.Attend7);
		// when afterAttend, complete
		if (afterAttend) {
			yield return new WaitUntil (() => objEvent.gameObject.activeSelf);
			MoveToAttendPage (0f, false);
		}
	}

	public void MoveToMonthlySalePage(MonthlySaleType type, float rate, float delay = 0f) {
		if (Localization.GetNotice ("notice_event_monthly_sale_yn") == "y") {
			if (Util.RandInt (100) < rate) {
				StartCoroutine (OpenMonthlySalePage (delay, type));
			}
		}
	}

	IEnumerator OpenMonthlySalePage(float delay, MonthlySaleType type) {
		yield return new WaitForSeconds (delay);
		// wait for end of modal
		while (HasOpenedModal ()) {
			yield return new WaitForEndOfFrame ();
		}
		// open window
		if (SceneSingleton<MonthlySaleWindow>.Instance == null) {
			GameObject objMS = Util.AddChildLocal(objControllers,
				Resources.Load ("OutgameUI/monthly_sale_window", typeof(GameObject)) as GameObject);
			if (type == MonthlySaleType.Type2) {
				objMS.GetComponent<MonthlySaleWindow> ().SetShopInfo (delegate {
				});
			} else if (type == MonthlySaleType.Type1) {
				objMS.GetComponent<MonthlySaleWindow> ().SetLobbyInfo (delegate {
				});
			}
		} else {
			if (type == MonthlySaleType.Type2) {
				SceneSingleton<MonthlySaleWindow>.Instance.SetShopInfo (delegate {
				});
			} else if (type == MonthlySaleType.Type1) {
				SceneSingleton<MonthlySaleWindow>.Instance.SetLobbyInfo (delegate {
				});
			}
		}
	}

	public void OnQuitButtonPressed()
	{
		#if UNITY_EDITOR
		UnityEditor.EditorApplication.isPlaying = false;
		#else
		Application.Quit ();
		#endif
	}

	public void SetLobbyState(LobbyState lobbyState)
	{
		previousState = state;
		state = lobbyState;
		mainController.ambientEff.SetActive (false);
		if (state == LobbyState.Lobby_Main) {
			mainController.SetMainEff (true);
			StartCoroutine (MainEff_Coroutine ());
		} else {
			mainController.SetMainEff (false);
		}
	}

	IEnumerator MainEff_Coroutine () {
		yield return new WaitForSeconds (1.2f);
		if (state == LobbyState.Lobby_Main) {
			bool ambientEnabled = true;
			if (UxManager.Instance != null) {
				UserExperience userExperience = UxManager.GetUserExperience (107);
				if (userExperience != null && userExperience.currentButtons != null 
					&& userExperience.currentButtons.Length > 0 && userExperience.currentButtons [0].isEnabled == false) {
					// ambient is disable for firstparty
					ambientEnabled = false;
				}
			}
			if (ambientEnabled) {
				mainController.ambientEff.SetActive (true);
				if (AppSingleton<AccountSystem>.Instance.IsHotTimeEvent) {
					mainController.hotTimeEff.SetActive (true);
					mainController.normalEff.SetActive (false);
				} else {
					mainController.hotTimeEff.SetActive (false);
					mainController.normalEff.SetActive (true);
				}
			}
		}
	}

	public void ShowMsgPopup(string msg, string btnanme = "oui_noti_popup_default_ok", float duration = 2f)
	{
		normalNotiPopup.SetDesc (msg, Localization.Get (btnanme), duration);
	}

	public void ShowMsgPopup2(string msg, OnNotiPopupClosed callback, string btnanme = "oui_noti_popup_default_ok")
	{
		normalNotiPopup.SetDesc2 (msg, Localization.Get (btnanme), callback);

	}

	public void ShowGameCenter()
	{
		gameCenterPopup.gameObject.SetActive (true);
	}

	#endregion ButtonCallback

	#region ShowPopup

	public void ShowConfirmPopup(EventDelegate apply, EventDelegate cancel, string stringKey)
	{
		confirmPopup.gameObject.SetActive(true);
		confirmPopup.applyBtn.onClick.Clear();
		confirmPopup.cancelBtn.onClick.Clear();
		confirmPopup.applyBtn.onClick.Add(apply);
		confirmPopup.cancelBtn.onClick.Add(cancel);
		confirmPopup.SetLabels(stringKey);
	}

	public void ShowNotiPopup(string stringKey)
	{
		notiPopup.gameObject.SetActive(true);
		notiPopup.SetLabels(stringKey);
	}

	public void ShowConfirmRedPopup(EventDelegate apply, EventDelegate cancel, string stringKey)
	{
		confirmRedPopup.gameObject.SetActive(true);
		confirmRedPopup.applyBtn.onClick.Clear();
		confirmRedPopup.cancelBtn.onClick.Clear();
		confirmRedPopup.applyBtn.onClick.Add(apply);
		confirmRedPopup.cancelBtn.onClick.Add(cancel);
		confirmRedPopup.SetLabels(stringKey);
	}

	public void ShowNotiRedPopupBhv(string stringKey)
	{
		notiRedPopup.gameObject.SetActive(true);
		notiRedPopup.SetLabels(stringKey);
	}

	public void ShowConfirmNormalPopup(EventDelegate apply, EventDelegate cancel, string stringKey)
	{
		confirmNormalPopup.gameObject.SetActive(true);
		confirmNormalPopup.applyBtn.onClick.Clear();
		confirmNormalPopup.cancelBtn.onClick.Clear();
		confirmNormalPopup.applyBtn.onClick.Add(apply);
		confirmNormalPopup.cancelBtn.onClick.Add(cancel);
		confirmNormalPopup.SetLabels(stringKey);
	}

	public void ShowConfirmNormalPopup(EventDelegate apply, EventDelegate cancel, string str1, string str2, string str3)
	{
		confirmNormalPopup.gameObject.SetActive(true);
		confirmNormalPopup.applyBtn.onClick.Clear();
		confirmNormalPopup.cancelBtn.onClick.Clear();
		confirmNormalPopup.applyBtn.onClick.Add(apply);
		confirmNormalPopup.cancelBtn.onClick.Add(cancel);
		confirmNormalPopup.SetLabels(str1, str2, str3);
	}

	public void HideConfirmNormalPopup()
	{
		confirmNormalPopup.gameObject.SetActive(false);
	}

	public void ShowFriendDeckPopup(GC_GetFriendsCardRes pkt)
	{
		friendDeckPopup.gameObject.SetActive(true);
		friendDeckPopup.SetFriendInfo(pkt);
	}

	public void ActiveLoadingPopup(bool flag)
	{
		NGUITools.SetActive(loadingPopup, flag);
	}
	#endregion ShowPopup

	void OnConfirmInvitedRoomApply()
	{
		AppSingleton<AccountSystem>.Instance.SendInvitedRoom();
		HideConfirmNormalPopup();
	}

	void OnConfirmInvitedRoomCancel()
	{
		HideConfirmNormalPopup();
	}


    
}
