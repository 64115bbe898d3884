/*
 * Runs the lobby match screen, where the player picks a map, a mode (2, 3 or 4 players, or team)
 * and whether to queue alone or in a private room with friends. Button handlers send CG_ request
 * packets and change nothing else; server replies arrive through OnJoinGameRes, OnPlayWithFriends,
 * OnMatchGameRoom, OnChangeMatchInfo and OnLeaveGameRoom, which update the shared fields maxuser,
 * teamPlay, playWithFriend and selectedMapCode/selectedMapId and then hand the room to the
 * singleMatch or teamMatch popup. The static Instance is valid only while the object is enabled.
 * The static MovingGame flag decides whether disabling the screen leaves the room and cancels
 * matching.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MatchController : MonoBehaviour, ILobbyControl {
	/// <summary>
	/// Open types passed to Open and on to mapSelect.Open; here only MATCH_INVITED is tested, and
	/// it skips map selection.
	/// </summary>
	public const int MATCH_GENERAL = 0;
	public const int MATCH_INVITED = 1; // Create Invite + 캐릭터선택 후 Start. 2,3,4 대기 후 Start. Positon Select 없이 Result
	public const int MATCH_DIEDIE = 2;
	public const int MATCH_REVENGE = 3;
	public const int MATCH_DEFAULT_MAPID = 101;

	/// <summary>
	/// Compared with GC_JoinGameRes.roomType; only public rooms open a matching popup in
	/// OnJoinGameRes.
	/// </summary>
	public const ushort RoomPublic = 1;
	public const ushort RoomPrivate = 2;

	/// <summary>
	/// Same white tint; alpha 0 hides a tab's highlight sprite and alpha 255 shows it.
	/// </summary>
	public static Color32 TAB_UNSELECT_COLOR = new Color32 (255, 255, 255, 0);
	public static Color32 TAB_SELECT_COLOR = new Color32 (255, 255, 255, 255);

	/// <summary>
	/// Set in OnEnable and cleared in OnDisable and OnDestroy, so Instance is null whenever the
	/// screen is hidden.
	/// </summary>
	static MatchController _instance = null;

	public MapSelectPopUp mapSelect;
	public SingleMatchPopupBhv singleMatch;
	public TeamMatchPopupBhv teamMatch;
	/// <summary>
	/// Player count for public matching; 0 (its value before OnEnable runs Reset) makes GameStart
	/// and Update return at once.
	/// </summary>
	public int maxuser;
	public int selectedMapId;
	public int selectedMapCode;
	public bool teamPlay;
	public TopView topView;
	public GameObject itemView;
	public GameObject modeView;
	public GameObject friendView;
	public GameObject friendCardView;
	public GameObject roomView;
	public GameObject selectSprite;
	public GameObject friendCardDock;
	public GameObject itemCardDock;
	public FriendCardConfirmBhv friendCardUseBhv;
	public ItemCardPopUp itemCardPopup;
	public GameObject objItemCardUse;
	public SpellBhv spellItemCard;
	public UILabel lbItemCardPrice;
	public GameObject itemEff;
	public GameObject friendEff;
	public UIToggle[] playModes;
	public UIButton[] playWiths;
	public UISprite[] playWithSelects;
	public UIButton[] friendModes;
	public UISprite[] friendModeSelects;
	public MatchFriendListView roomFriendList;
	public bool playWithFriend;
	public GameObject objStartDock;
	public UIButton btnGameStart;
	public GameObject objStartGlow;
	public GameObject[] objMapSelect;
	public UILabel lbMapTitle;
	public GameObject[] teamCoin;

	/// <summary>
	/// Local offset captured in Awake so SetToggleBG can put the highlight sprite at the same spot
	/// under whichever toggle it is moved to.
	/// </summary>
	Vector3 initialSelectPos;
	CardBehaviour mFriendCardBhv;
	/// <summary>
	/// Set by Reset when the user has a rented friend card, and cleared by Update once the card is
	/// resolved, so the lookup runs once per Reset.
	/// </summary>
	bool mShouldLoadFriendCard;

	public static MatchController Instance { get { return _instance; } }
	/// <summary>
	/// Update waits for AccountSystem.Instance.FriendRequest to reach Responsed after the friend
	/// request sent here before it resolves the rented friend card.
	/// </summary>
	void Awake()
	{
		initialSelectPos = selectSprite.transform.localPosition;
		AccountSystem.User.RequestGetFriends();
	}

	void OnEnable()
	{
		// The instance is published before Init so that code reached from Reset already finds it.
		_instance = this;
		LobbyStage.SetState(LobbyState.Lobby_Match);
		Init ();
	}

	void OnDisable()
	{
        _instance = null;

        // ForceStart is static, so it is cleared here to keep it from carrying over to the next
        // time the screen opens.
        ForceStart = false;

		// Leaves the private room only when the screen closes for a reason other than moving into
		// a game.
		if(playWithFriend == true && MovingGame == false)
		{
			CG_LeaveGameRoomReq rPkt = new CG_LeaveGameRoomReq();
			rPkt.SendPacket();
		}

		if(MovingGame == false)
		{
	        if(teamPlay == true  && teamMatch.gameObject.activeInHierarchy == true)
			{
				teamMatch.Cancel();
			}
	        else if(singleMatch.gameObject.activeInHierarchy == true)
			{
				singleMatch.Cancel();
			}
		}

		// Toggles stay disabled while the screen is hidden; Reset turns them back on.
		for(int i=0; i<playModes.Length; ++i)
		{
			playModes[i].enabled = false;
		}

		OnClickedCloseFriendCard();
		OnClickedCloseMatchFriend();
	}

	void OnDestroy()
	{
		// Releases the loaded map and the "title" asset bundle when the screen object is
		// destroyed.
		mapSelect.UnLoadMap();

        AssetBundles.AssetBundleManager.UnloadAssetBundle("title");
		_instance = null;
	}

	/// <summary>
	/// Backed by static fields, so the values are shared by every instance and survive when the
	/// screen is disabled.
	/// </summary>
	public static bool ForceStart {
		get { return _bForceStart; }
		set { _bForceStart = value; }
	}

	public static bool MovingGame {
		get { return _bMovingGame; }
		set { _bMovingGame = value; }
	}

	void Init()
	{
		// A fresh open always starts on map code 1; OnLeaveGameRoom uses the overload below to
		// keep the current map.
		Reset (1);

		OnReloadSpellItem ();
	}

	void Init(int nSelectedMapCode)
	{
		Reset (nSelectedMapCode);

		OnReloadSpellItem ();
	}

	/// <summary>
	/// Restores the default team setup. Because maxuser is set to 4 and teamPlay to true just
	/// above, the toggle chain below always reaches its last branch and highlights toggle 3. Mode
	/// index 3 in GetMapId matches that toggle, as Play2P/3P/4P/Team use indices 0 to 3.
	/// </summary>
	void Reset(int nSelectedMapCode)
	{
		maxuser = 4;
		selectedMapCode = nSelectedMapCode;
		selectedMapId = GameDefine.GetMapId (AccountSystem.User.League, 3, selectedMapCode);
		teamPlay = true;
		playWithFriend = false;
		itemView.SetActive(true);
		modeView.SetActive(true);
		friendView.SetActive(false);
		roomView.SetActive(false);
		playWiths[0].enabled = true;
		playWiths[1].enabled = true;
		friendModes[0].enabled = true;
		friendModes[1].enabled = true;
		// Only marks the friend card for loading; the actual lookup waits in Update for the friend
		// list response.
		if(AccountSystem.User.RentCardFriend != User.INVALID_IDX )
		{
			mShouldLoadFriendCard = true;
		}

		for(int i=0; i<playModes.Length; ++i)
		{
			playModes[i].enabled = true;
		}

		if(maxuser == 2)
		{
			SetToggleBG(0);
			playModes[0].value = true;
		} 
		else if(maxuser == 3)
		{
			SetToggleBG(1);
			playModes[1].value = true;
		} 
		else if(maxuser == 4 && teamPlay == false)
		{
			SetToggleBG(2);
			playModes[2].value = true;
		} 
		else 
		{
			SetToggleBG(3);
			playModes[3].value = true;
		}

		ChangePlayWithTab ();
	}
	void Start () {
	}

    /// <summary>
    /// Result of checkAlreadyTeamCoin, which decides what OnClickTeamCoin12/15 send.
    /// </summary>
    private enum TEAMCOIN_STATE
    {
        NONE,       // 입장에 아무도 없음
        MY_TEAMCOIN,
        MY_GOLD_TEAMCOIN,
        FRIEND,     // 말할 필요없이 친구가 팀코인 발라버림..
    }

    /// <summary>
    /// With canUse true, shows every coin button, enables a button only if the user owns at least
    /// one of that coin (slot 0 reads the team coin count, other slots the gold coin count), and
    /// then repaints owners via SetUseTeamCoin. With false, it hides them all.
    /// </summary>
    void SetTeamCoinUI(Boolean canUse = true)
    {
        if (canUse)
        {
            #region firstEnterTeamMap
            // 팀코인을 사용할수 있는맵에서 첫 진입시 Alert 띄우기
            if (firstEnterTeamMap && teamMatch.gameObject.activeInHierarchy == false)
            {
                // firstEnterTeamMap is static and never set back to true, so this notice appears
                // at most once across all instances.
                firstEnterTeamMap = false;
                if (LobbyStage.Instance != null)
                {
                    LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_notice_teamcoin"), "oui_noti_popup_default_ok", 2.0f);
                }
            }
            #endregion

            for (int i = 0; i < teamCoin.Length; i++)
            {
                teamCoin[i].SetActive(true);
                //소유하고 있는 팀코인에 따라 ON/OFF 표시.
                teamCoin[i].GetComponent<UIButton>().isEnabled = (i == 0 ? AccountSystem.User.GetTeamEventCoinItemCount() : AccountSystem.User.GetTeamEventGoldCoinItemCount()) > 0;
            }

            SetUseTeamCoin();
        }
        else
        {
            for (int i = 0; i < teamCoin.Length; i++)
            {
                teamCoin[i].SetActive(false);
            }
        }
    }

	public void Open(int nOpenType, int nMapId, long targetCharIdx)
	{
		objStartDock.SetActive (false);
		this.gameObject.SetActive (true);

		// Map ids carry the map code in the last digit, for example 123 % 10 gives code 3.
		// selectedMapId is assigned after SetMapCode so the full id passed in is kept.
		SetMapCode (nMapId % 10);
		selectedMapId = nMapId;

		if(nOpenType != MATCH_INVITED)
		{
			OpenMapSelect (nOpenType, targetCharIdx);			
		}
		else
		{			
			// An invited player goes straight to the start dock with no map selection.
			mapSelect.gameObject.SetActive(false);
			objStartDock.SetActive(true);
		}

        NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, false);
	}

	public void OpenMapSelect(int nOpenType, long targetCharIdx)
	{
		mapSelect.Open (this, nOpenType, targetCharIdx);
	}

	public void CloseMapSelect(int mapCode)
	{
		// The dock must be active before EnableStartButton, which does nothing while objStartDock
		// is inactive.
		objStartDock.SetActive(true);
		EnableStartButton ();
		SetMapCode (mapCode);
		// The id is recomputed with mode index 3 (team) whatever mode toggle was chosen before.
		selectedMapId = GameDefine.GetMapId (AccountSystem.User.League, 3, selectedMapCode);
	}

	public void UpdateCurrency()
	{
		topView.UpdateCurrency ();
	}

	void SetMapCode(int nMapCode)
	{
		selectedMapCode = nMapCode;

		if (lbMapTitle != null) {
			// Builds the title key from the code, for example code 2 gives
			// "oui_match_map_title_2".
			lbMapTitle.text = Localization.Get (string.Format ("oui_match_map_title_{0}", selectedMapCode));
		}

		if (objMapSelect != null) {
			for (int i = 0; i < objMapSelect.Length; ++i) {
				objMapSelect [i].SetActive (false);
			}

			// Map codes start at 1, so code 2 shows objMapSelect[1]; a code past the array length
			// leaves every marker hidden.
			int nSelect = selectedMapCode - 1;
			if (nSelect < objMapSelect.Length) {
				objMapSelect [nSelect].SetActive (true);
			}
		}	
	}

	public void SetFriendCard(long nCharacterIdx, InventoryItem item)
	{
		// With no friend or no card, the dock's placeholder sprite shows and any card already
		// created is hidden.
		if (nCharacterIdx == User.INVALID_IDX || item == null) {
			friendCardDock.GetComponent<UISprite> ().enabled = true;
			if (mFriendCardBhv != null) {
				mFriendCardBhv.gameObject.SetActive (false);
			}
		} else {
			friendCardDock.GetComponent<UISprite> ().enabled = false;
			// The card prefab is created once under the dock and reused on later calls.
			if (mFriendCardBhv == null) {
				GameObject obj = Util.AddChildLocal (friendCardDock, Resources.Load ("card/Card") as GameObject);
				mFriendCardBhv = obj.GetComponent<CardBehaviour> ();
			}
			mFriendCardBhv.gameObject.SetActive (true);
			mFriendCardBhv.SetCard (item, true);

			friendEff.SetActive (true);

			if (SceneSingleton<MetaGameAudioController>.Instance != null) {
				SceneSingleton<MetaGameAudioController>.Instance.SelectFriendCard ();
			}
		}
	}

	/// <summary>
	/// The second GetMapId argument is the mode index, which matches the playModes toggle index
	/// passed to SetToggleBG.
	/// </summary>
	public void Play2P()
	{
		maxuser = 2;
		selectedMapId = GameDefine.GetMapId (AccountSystem.User.League, 0, selectedMapCode);
		teamPlay = false;
		SetToggleBG (0);
	}
	public void Play3P()
	{
		maxuser = 3;
		selectedMapId = GameDefine.GetMapId (AccountSystem.User.League, 1, selectedMapCode);
		teamPlay = false;
		SetToggleBG (1);
	}
	public void Play4P()
	{
		maxuser = 4;
		selectedMapId = GameDefine.GetMapId (AccountSystem.User.League, 2, selectedMapCode);
		teamPlay = false;
		SetToggleBG (2);
	}
	public void PlayTeam()
	{
		maxuser = 4;
		selectedMapId = GameDefine.GetMapId (AccountSystem.User.League, 3, selectedMapCode);
		teamPlay = true;
		SetToggleBG (3);
	}

	private void SetToggleBG(int playMode)
	{
		selectSprite.transform.parent = playModes[playMode].transform;
		selectSprite.transform.localPosition = initialSelectPos;

		// Any mode change hides the team coins; they return only when a server reply calls
		// SetTeamCoinUI with teamPlay.
		SetTeamCoinUI (false);
	}

	/// <summary>
	/// Ignored while the friend card view is open. Only the leave request is sent; no local state
	/// changes here.
	/// </summary>
	public void OnPlayWithSoloPressed()
	{
		if(friendCardView.activeInHierarchy == true)
			return;

		if (playWithFriend == true)
		{
			CG_LeaveGameRoomReq rPkt = new CG_LeaveGameRoomReq();
			rPkt.SendPacket();
		}
	}

	public void OnPlayWithFriendPressed()
	{
		// playWithFriend turns true only when the server reply reaches OnPlayWithFriends, so
		// repeated presses before that each send a request.
		if(playWithFriend == true)
			return;

		if(friendCardView.activeInHierarchy == true)
			return;

		AccountSystem.User.InitMatchInviteFriends();

		// The friend room is always created private and in team mode with maxuser 2, using the
		// team variant of the friend map id.
		CG_JoinGameReq rPkt = new CG_JoinGameReq ();
		rPkt.bPrivate = true;
		rPkt.bTeam = true;
		rPkt.maxuser = 2;
		rPkt.mapId = (ushort)GameDefine.GetWithFriendMapId (true, selectedMapCode);
		rPkt.SendPacket ();
	}

	public void OnFriendModeFreeForAllPressed()
	{
		// Sends a change only when it differs from the current mode; teamPlay itself is updated
		// later in OnChangeMatchInfo.
		if (teamPlay == false)
			return;

		CG_ChangeMatchInfoReq rPkt = new CG_ChangeMatchInfoReq ();
		rPkt.teamPlay = false;
		rPkt.mapId = (ushort)GameDefine.GetWithFriendMapId (false, selectedMapCode);
		rPkt.SendPacket ();
	}

	public void OnFriendModeTeamPressed()
	{
		if (teamPlay == true)
			return;

		CG_ChangeMatchInfoReq rPkt = new CG_ChangeMatchInfoReq ();
		rPkt.teamPlay = true;
		rPkt.mapId = (ushort)GameDefine.GetWithFriendMapId (true, selectedMapCode);
		rPkt.SendPacket ();
	}
		
	/// <summary>
	/// Closes the topmost open layer in a fixed priority order, so one press undoes one level:
	/// popups, then side views, then match popups, then map selection.
	/// </summary>
	public void OnBackButtonPressed()
	{		
		if(friendCardUseBhv.gameObject.activeInHierarchy == true)
		{
			friendCardUseBhv.gameObject.SetActive(false);
		}
		else if(itemCardPopup.gameObject.activeInHierarchy == true)
		{
			itemCardPopup.gameObject.SetActive(false);
		}
		else if(friendCardView.activeInHierarchy == true)
		{
			itemView.SetActive (true);
			friendCardView.gameObject.SetActive (false);
		}
		else if(friendView.activeInHierarchy == true) 
		{
			itemView.SetActive (true);
			friendView.SetActive (false);
		}
		else if(singleMatch.gameObject.activeInHierarchy == true)
		{
			singleMatch.OnBackButtonPressed();
		}
		else if(teamMatch.gameObject.activeInHierarchy == true)
		{
			teamMatch.OnBackButtonPressed();
		}
		else if(mapSelect.gameObject.activeInHierarchy == true)
		{
			mapSelect.OnBackButtonPressed();
		}
		else if(mapSelect.OpenType == 0)
		{
			mapSelect.OpenMapSelect();
			objStartDock.SetActive(false);

			if(playWithFriend == true)
			{
				CG_LeaveGameRoomReq rPkt = new CG_LeaveGameRoomReq();
				rPkt.SendPacket();
			}
		}		
		else 
		{
			LobbyStage.SetMainActive(true, this);
		}		
	}

	public void SetDefaultState()
	{
		mapSelect.gameObject.SetActive(false);
		this.gameObject.SetActive(false);
	}

	public void OnClickedCloseMatchFriend()
	{
		itemView.SetActive (true);
		friendView.SetActive (false);
	}

	public void OnClickedOpenMatchFriend()
	{
		// Only the room host can open the friend invite list.
		if (AccountSystem.Instance.IsMatchRoomHost) {
			itemView.SetActive (false);
			friendView.SetActive (true);

			if (friendCardView.activeInHierarchy == true) {
				friendCardView.SetActive (false);
			}
		}
	}

	public void OnClickedCloseFriendCard()
	{
		itemView.SetActive (true);
		friendCardView.SetActive (false);
	}
	public void OnClickedOpenFriendCard()
	{
		itemView.SetActive (false);
		friendCardView.SetActive (true);

		if (friendView.activeInHierarchy == true) {
			friendView.SetActive (false);
		}
	}

	public void OnClickedBuyItemCard()
	{
		itemCardPopup.gameObject.SetActive(true);
	}
	public void OnSelectedFriendCard(FriendCardInfo friendCardInfo )
	{
		if(friendCardUseBhv != null )
		{
			if(friendCardInfo.bKakaoFriend)		
				friendCardUseBhv.lbTitle.text = string.Format(Localization.Get("oui_friend_card_use_title2"), friendCardInfo.szCharacterName, friendCardInfo.szKakaoNickName);
			else
				friendCardUseBhv.lbTitle.text = string.Format(Localization.Get("oui_friend_card_use_title1"), friendCardInfo.szCharacterName);

			friendCardUseBhv.friendIdx = friendCardInfo.nCharacterIdx;

			friendCardUseBhv.gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// Infers from the coin labels, which SetUseTeamCoin fills, which coin is in use and by whom.
    /// Slot 0 maps to 70000004 and other slots to 70000005, and a later non-empty label overrides
    /// an earlier one. For example, if slot 1 shows another player's name and slot 0 (70000004) is
    /// clicked, currentItemId is 70000005, so a popup shows and FRIEND is returned. If slot 0 shows
    /// another name and slot 1 is clicked, NONE is returned.
    /// </summary>
    private TEAMCOIN_STATE checkAlreadyTeamCoin(int itemID)
    {
        int currentItemId = 0;
        string myTeamCoinUserName = string.Empty;

        for (int i = 0; i < teamCoin.Length; i++)
        {
            int temp = i == 0 ? 70000004 : 70000005;
            UILabel nameLb = teamCoin[i].GetComponentInChildren<UILabel>();

            if (!string.IsNullOrEmpty(nameLb.text))
            {
                currentItemId = temp;
                myTeamCoinUserName = nameLb.text;
            }
        }

        if (currentItemId == 0)
        {
            return TEAMCOIN_STATE.NONE;
        }
        else
        {
            if (myTeamCoinUserName == AccountSystem.User.NickName) // 이름이 같으면 내껄로..
            {
                return currentItemId == 70000004 ?
                    TEAMCOIN_STATE.MY_TEAMCOIN : TEAMCOIN_STATE.MY_GOLD_TEAMCOIN;
            }
            else if (currentItemId == itemID || currentItemId == 70000005) // 이름이 다른경우 -> 친구거
            {
                if (LobbyStage.Instance != null)
                {
                    string localizedMessage = Localization.Get("oui_already_used_teamcoin");
                    LobbyStage.Instance.ShowMsgPopup(string.Format(localizedMessage, myTeamCoinUserName), "oui_noti_popup_default_ok", 2.0f);
                }
                return TEAMCOIN_STATE.FRIEND;
            }
            else // 이름이 다르지만 다른코인..
            {
                return TEAMCOIN_STATE.NONE;
            }
        }
    }

    public void OnClickTeamCoin12()
    {
        TEAMCOIN_STATE state = checkAlreadyTeamCoin(70000004);

        // 사용중이면 안보냄..
        if (state != TEAMCOIN_STATE.FRIEND)
        {
            CG_UseTeamCoin rPkt = new CG_UseTeamCoin();
            // Clicking the coin already shown as this user's sends id 0 instead of the coin's id.
            rPkt.nItemID = state == TEAMCOIN_STATE.MY_TEAMCOIN ? 0 : 70000004;
            rPkt.SendPacket();
        }
    }

	public void OnClickTeamCoin15()
	{
        TEAMCOIN_STATE state = checkAlreadyTeamCoin(70000005);

        // 사용중이면 안보냄..
        if (state != TEAMCOIN_STATE.FRIEND)
        {
            CG_UseTeamCoin rPkt = new CG_UseTeamCoin();
            rPkt.nItemID = state == TEAMCOIN_STATE.MY_GOLD_TEAMCOIN ? 0 : 70000005;
            rPkt.SendPacket();
        }
	}

	public void OnOpenSpellItemRequired()
	{
		objItemCardUse.SetActive (true);
	}
	public void OnReloadSpellItem()
	{
		// The price label refreshes on every call, whether or not a spell card is present.
		int nSpellItemCardPrice = ShopItemTable.GetSpellItemPrice ();
		lbItemCardPrice.text = string.Format(Localization.Get("oui_match_item_card_buy"), nSpellItemCardPrice);

		if(AccountSystem.User.LastSpellItemCard > 0 )
		{
			Spell spell = SpellTable.GetSpellByItemId(AccountSystem.User.LastSpellItemCard);
			if (spell != null) {
				// The card prefab is created under itemCardDock only when no card exists;
				// otherwise the existing card is retargeted and reloaded.
				if (spellItemCard == null) {
					GameObject obj = Util.AddChildLocal (itemCardDock, Resources.Load ("OutgameUI/spellitem_card") as GameObject);
					spellItemCard = obj.GetComponent<SpellBhv> ();					
					spellItemCard.spellId = spell.mSpellId;
					spellItemCard.Reload ();
				}
				else
				{		
					spellItemCard.spellId = spell.mSpellId;
					spellItemCard.Reload ();
				}

				TooltipTest tt = spellItemCard.GetComponent<TooltipTest> () as TooltipTest;
				if (tt != null) {
					tt.localizationKey = string.Format("spelldesc_{0}", spell.mSpellId);
				}

				itemEff.SetActive (true);

				if (SceneSingleton<MetaGameAudioController>.Instance != null) {
					SceneSingleton<MetaGameAudioController>.Instance.SelectItemCard ();
				}
			}
		}
		else
		{
			if (spellItemCard != null) {
				// The field is not cleared, but Unity's overloaded null check treats the destroyed
				// object as null afterwards, so a later reload creates a new card.
				Destroy (spellItemCard.gameObject);
			}
		}
	}

	public void GameStart()
	{
		// In a friend room, team mode asks the server to match the whole room, while free-for-all
		// forces the room ready without AI fill. Solo play joins a public queue with the current
		// maxuser and selectedMapId.
		if (playWithFriend == true) {
			if (teamPlay == true) {
				CG_MatchGameRoomReq rPkt = new CG_MatchGameRoomReq ();
				rPkt.mapId = (ushort)GameDefine.GetWithFriendMapId (true, selectedMapCode);
				rPkt.teamPlay = true;
				rPkt.SendPacket ();
			} else {
				CG_ForceReadyGameNoti rPkt = new CG_ForceReadyGameNoti ();
				rPkt.useAI = false;
				rPkt.SendPacket ();
			}

			AppSingleton<AccountSystem>.Instance.TrackUserFunnel ("FriendMatch");
		} else {
			if (maxuser == 0)
				return;

			CG_JoinGameReq rPkt = new CG_JoinGameReq ();
			rPkt.bPrivate = false;
			rPkt.bTeam = teamPlay;
			rPkt.maxuser = (ushort)maxuser;
			rPkt.mapId = (ushort)selectedMapId;
			rPkt.SendPacket ();

			AppSingleton<AccountSystem>.Instance.TrackUserFunnel ("SingleMatch");
		}
	}

	public void StartWithAI()
	{
		// Same force-ready request as a free-for-all friend start, but with AI allowed to fill
		// empty seats.
		CG_ForceReadyGameNoti rPkt = new CG_ForceReadyGameNoti ();
		rPkt.useAI = true;
		rPkt.SendPacket ();		
	}

	/// <summary>
	/// In a friend room, recomputes whether the host may start and which controls are usable.
	/// Otherwise it opens or refreshes the matching popup for the current mode.
	/// </summary>
	public void ReloadUserList(int nMaxUser)
	{
		if (playWithFriend == true) 
		{			
			bool bStart = false;
			List<RoomUserInfo> users = AccountSystem.User.GetRoomUsers ();
			if (teamPlay == true) {
				// Team rooms can start only with an even head count (2 or 4 here), and
				// free-for-all rooms with more than one player. For example, 3 users in team mode
				// keep the button disabled. Only the host ever gets bStart true.
				if (users.Count == 1 || users.Count == 3) {
					bStart = false;
				}else if (AccountSystem.Instance.IsMatchRoomHost) {
					bStart = true;					
				}				
			} else {
				if (users.Count == 1) {
					bStart = false;
				} else if (AccountSystem.Instance.IsMatchRoomHost) {
					bStart = true;
				}				
			}

			// Guests cannot change solo/friend or mode tabs; only the host can.
			if (AccountSystem.Instance.IsMatchRoomHost) {
				playWiths[0].enabled = true;
				playWiths[1].enabled = true;
				friendModes[0].enabled = true;
				friendModes[1].enabled = true;
			} else {
				playWiths[0].enabled = false;
				playWiths[1].enabled = false;
				friendModes[0].enabled = false;
				friendModes[1].enabled = false;
			}


			if (bStart == true) {
				// Enabling is delayed by the coroutine below, while disabling happens at once.
				StartCoroutine (PlayStartButton ());
			}
			else {
				DisableStartButton ();
			}

			roomFriendList.Reload (teamPlay, nMaxUser);
		}
		else 
		{
			if (teamPlay == true) {
				if (teamMatch.gameObject.activeInHierarchy == false) {
					teamMatch.Open (teamPlay, 4);
				} else {
					teamMatch.ReloadUserInfo ();
				}
			} else {
				if (singleMatch.gameObject.activeInHierarchy == false) {
					List<RoomUserInfo> users = AccountSystem.User.GetRoomUsers();
					singleMatch.Open (teamPlay, users.Count);
				} else {
					singleMatch.ReloadUserInfo ();
				}
			}
		}
	}

	IEnumerator PlayStartButton()
	{
		// After the 3 s wait the button is enabled only if neither match popup has opened in the
		// meantime.
		yield return new WaitForSeconds (3.0f);

		if (teamMatch.gameObject.activeInHierarchy == false && singleMatch.gameObject.activeInHierarchy == false) 
		{
			EnableStartButton ();
		}
	}


	public void EnableStartButton()
	{
		// Both enable and disable are no-ops while the start dock is hidden.
		if (objStartDock.activeInHierarchy) {
			btnGameStart.isEnabled = true;
			btnGameStart.GetComponentInChildren<UILabel> ().alpha = 1f;

			if (objStartGlow != null) {
				objStartGlow.SetActive (true);
			}
		}
	}

	public void DisableStartButton()
	{
		if (objStartDock.activeInHierarchy) {
			btnGameStart.isEnabled = false;
			btnGameStart.GetComponentInChildren<UILabel> ().alpha = 0.5f;

			if (objStartGlow != null) {
				objStartGlow.SetActive (false);
			}
		}
	}

	public void OnJoinGameRes(GC_JoinGameRes rPkt)
	{
		// Private rooms open no popup here.
		if (rPkt.roomType == RoomPublic) {
			if (rPkt.bTeamPlay == true) {
				teamMatch.Open (rPkt.bTeamPlay, 4);
			} else {
				singleMatch.Open (rPkt.bTeamPlay, rPkt.maxuser);
			}
		}



		// Uses the local teamPlay field, not rPkt.bTeamPlay, to decide whether coins show.
		SetTeamCoinUI (teamPlay);
	}

    public void OnPlayWithFriends(int nMaxUser, bool bTeamPlay )
    {
        // The flags are set first because the tab, user list and coin calls below all read them.
        playWithFriend = true;
        teamPlay = bTeamPlay;

        modeView.SetActive(false);
        roomView.SetActive(true);

        ChangePlayWithTab();
        ChangeFriendModeTab();

		ReloadUserList (nMaxUser);

        SetTeamCoinUI(bTeamPlay);
    }

	public void OnMatchGameRoom( GC_MatchGameRoomRes rPkt )
	{
		// The friend room UI is torn down and the matched room continues in the team popup with 4
		// slots.
		playWithFriend = false;
		modeView.SetActive(true);
		roomView.SetActive(false);
		OnClickedCloseMatchFriend ();

		teamMatch.Open (true, 4);
	}

	public void OnChangeMatchInfo( GC_ChangeMatchInfoRes rPkt )
	{
		// On a refused change, the tabs are just repainted to the unchanged teamPlay, undoing any
		// highlight the press left.
		if (rPkt.bChanged == false) {
			ChangeFriendModeTab ();
			return;
		}

		teamPlay = rPkt.bTeamPlay;
		ChangeFriendModeTab ();

		ReloadUserList (rPkt.maxuser);

		SetTeamCoinUI(teamPlay);
	}

    // 팀매칭코인을 쓴사람이 누군지 검사하여.. UI쪽에다가 뿌려줌.
    public void SetUseTeamCoin()
    {

        // Works out which coin to paint and the owner's name: this user's own coin first, then the
        // coin of the teammate at the paired room slot.
        string nickName = string.Empty;
        int itemId = 0;

        KeyValuePair<long, int> myCoinInfo = AccountSystem.User.GetTeamCoinInfo();

        if (myCoinInfo.Key == AccountSystem.User.CharacterIdx)
        {
            nickName = AccountSystem.User.NickName;
            itemId = myCoinInfo.Value;
        }

        List<RoomUserInfo> users = AccountSystem.User.GetRoomUsers();
        int playerNumber = users.FindIndex(user => (user.nCharacterIdx == AccountSystem.User.CharacterIdx)); 
        if (playerNumber != -1) // -1이면.. 내 계정이 없네
        {
            // Slots pair as 0 with 1 and 2 with 3: an even index adds 1 and an odd index subtracts
            // 1. For example, index 2 gives teammate 3; with only 3 users that is out of range and
            // skipped.
            int operand = playerNumber % 2 == 0 ? 1 : -1;
            int teamId = playerNumber + operand; // 같은팀 위치값
            if (teamId < users.Count) // 솔로는 +1이니 카운트 처리.
            {
                long teamCharIdx = users[teamId].nCharacterIdx;
                if (myCoinInfo.Key == teamCharIdx)
                {
                    // && binds tighter than ||, so the teammate's coin is taken when no own coin
                    // was found, or when the own id is 70000004 and the info value is 70000005.
                    if (itemId == 0 || itemId == 70000004 && myCoinInfo.Value == 70000005) // 기존아이템을 덮어씀.
                    {
                        nickName = users[teamId].szCharacterName;
                        itemId = myCoinInfo.Value;
                    }
                }
            }
        }

        // Only the slot whose id equals itemId (slot 0 for 70000004, other slots for 70000005)
        // shows a name in white; every other slot is grayed and its label emptied.
        // checkAlreadyTeamCoin reads these labels back.
        for (int i = 0; i < teamCoin.Length; i++)
        {
            UILabel charName = teamCoin[i].GetComponentInChildren<UILabel>();
            UITexture coin = teamCoin[i].GetComponentInChildren<UITexture>();
            if (itemId == 0)
            {
                charName.text = string.Empty;
                coin.color = Color.gray;
            }
            else if (itemId == (i == 0 ? 70000004 : 70000005))
            {
                charName.text = nickName;
                coin.color = Color.white;
            }
            else
            {
                charName.text = string.Empty;
                coin.color = Color.gray;
            }
        }
       
    }


	/// <summary>
	/// Tab 0 is solo and tab 1 is with-friends; only the highlight tint changes.
	/// </summary>
	void ChangePlayWithTab()
	{
		if (playWithFriend == true) {
			playWithSelects [0].color = TAB_UNSELECT_COLOR;
			playWithSelects [1].color = TAB_SELECT_COLOR;
		} else {		
			playWithSelects [0].color = TAB_SELECT_COLOR;
			playWithSelects [1].color = TAB_UNSELECT_COLOR;
		}
	}

	/// <summary>
	/// Tab 0 is free-for-all and tab 1 is team.
	/// </summary>
	void ChangeFriendModeTab()
	{
		if (teamPlay == true) {
			friendModeSelects [0].color = TAB_UNSELECT_COLOR;
			friendModeSelects [1].color = TAB_SELECT_COLOR;
		} else {		
			friendModeSelects [0].color = TAB_SELECT_COLOR;
			friendModeSelects [1].color = TAB_UNSELECT_COLOR;
		}
	}

	public void OnLeaveGameRoom()
	{
		// Resets to defaults while keeping the chosen map code.
		Init (selectedMapCode);
		EnableStartButton ();
	}

	/// <summary>
	/// Countdown length passed to the popup's StartGame.
	/// </summary>
	public float dur = 3f;
	public void StartGame()
	{
		// Opens the popup for the current mode if it is not showing yet, so StartGame always runs
		// on a visible popup.
		if (teamPlay == true) {
			if (teamMatch.gameObject.activeInHierarchy == false) {
				teamMatch.Open (teamPlay, 4);
			}

			teamMatch.StartGame (dur);
		} else {
			if (singleMatch.gameObject.activeInHierarchy == false) {
				List<RoomUserInfo> users = AccountSystem.User.GetRoomUsers();
				singleMatch.Open (teamPlay, users.Count);
			}

			singleMatch.StartGame (dur);
		}
	}

	void Update () {
		if(maxuser == 0)
			return;

		// Runs once after Reset flags a rented card and the friend list has answered; a friend
		// missing from the list clears the card slot.
		if( mShouldLoadFriendCard && AccountSystem.Instance.FriendRequest == enFriendRequest.Responsed )
		{
			FriendInfo info = AccountSystem.User.GetFriendInfoByIdx( AccountSystem.User.RentCardFriend );
			if( info != null )
			{
				SetFriendCard( info.nCharacterIdx, info.rentCard );
			}
			else
			{
				SetFriendCard( User.INVALID_IDX, (InventoryItem)null);
			}
			mShouldLoadFriendCard = false;
		}
	}

	/// <summary>
	/// Static backing fields shared by all instances; see ForceStart and MovingGame.
	/// </summary>
	static bool _bForceStart = false;
	static bool _bMovingGame = false;

	static bool firstEnterTeamMap = true;
}
