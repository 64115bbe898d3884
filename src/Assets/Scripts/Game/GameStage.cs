/*
 * Runs the client side of one board-game match in Unity. Start registers scene objects in
 * GameContext, and after that each server message enters OnPacket, whose switch passes it to a
 * handler that updates zones, characters, cards and UI; most handlers return early when an id does
 * not resolve. Setup follows a fixed order: a zone-init or sync message builds mZones through
 * InitZones and starts LoadMap, buffered mCharAddInfos become characters in InitCharacters, and
 * the HUD is built once, guarded by initDeckAndHud. Timed effects run as coroutines, and several
 * of them wait for mapInfo or the bSyncMap flag before touching the map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssetBundles;

public class GameStage : MonoBehaviour
{
    Vector3[] m_vStartPoints;
	
	/// <summary>
	/// Client-side card objects keyed by object id (oid). OnAddCardObjNoti adds or overwrites
	/// entries, and GetCard returns null for an oid it has not seen.
	/// </summary>
	private SortedDictionary<int, Card> mCards = new SortedDictionary<int, Card>();
    /// <summary>
    /// Characters keyed by character id. OnInitZone, OnGameSync and OnSyncObserver each create a
    /// new dictionary, so it must exist before any handler looks a character up. Because the
    /// dictionary is sorted, its Values enumerate in ascending id order.
    /// </summary>
    private SortedDictionary<int, Character> mCharacters;
    /// <summary>
    /// Character ids in server order. Index i here is the index that GetCharacterByIndex,
    /// GetCharacterId and InitCharacters use, so it must stay in step with mCharacters;
    /// OnCharRemove removes from both.
    /// </summary>
    private List<int> mCharIds;
    /// <summary>
    /// Counter behind GetNewObjectID. Because of the pre-increment, the first id handed out is 101.
    /// </summary>
    private int OBJECT_ID_SUPPLY = 100;
    /// <summary>
    /// ZoneInfo objects in zone-id order. InitZones adds zone i at index i, so the list index is
    /// the zone id that every GetZoneInfo call relies on.
    /// </summary>
    private ArrayList mZones;
    /// <summary>
    /// Character descriptions buffered from OnCharAdd and the sync packets until InitCharacters
    /// turns them into Character objects.
    /// </summary>
    private List<CharAddInfo> mCharAddInfos = new List<CharAddInfo>();
    /// <summary>
    /// The last add-zone notice, whose placement may still be waiting on an animation.
    /// OnAddZoneNoti applies a leftover record before storing the next one, and ResetLastAddZone
    /// clears it.
    /// </summary>
    private LastAddZoneInfo mLastAddZoneInfo;
    private int mStartBonus;
    /// <summary>
    /// For each zone race, the list of resistance entries toward creature races. It is built from a
    /// packet's zoneBuffs and read by GetZoneResistance.
    /// </summary>
    private Dictionary<enRaceType, List<ZoneResistance>> mZoneResistances = new Dictionary<enRaceType, List<ZoneResistance>>();

    /// <summary>
    /// Match state. Start sets it to State_Start, removing the local character sets State_Bankrupt,
    /// and the reward notice sets State_End; OnCharMoneyChanged ignores money updates once it is
    /// State_End.
    /// </summary>
    private enGameState mState;
    /// <summary>
    /// Current round. OnInitZone sets it to 1, the sync packets copy it from the server, and each
    /// round-over notice adds one.
    /// </summary>
    private int mCurrentTurn;
    private int mMaxTurn;
    /// <summary>
    /// Player colours indexed by ColorSeq. GetPlayerColor returns entry 0 for any index outside the
    /// valid range.
    /// </summary>
    public Color32[] mPlayerColors = new Color32[7];

    /// <summary>
    /// End type passed to ResultController.Load. It keeps the value 3 unless OnGameOver stores the
    /// packet's nEndType.
    /// </summary>
    private int mGameResultType = 3;
    /// <summary>
    /// Set once a result screen has opened, so ShowReward runs its body at most once and
    /// ShowBankruptReward also blocks a later normal result screen.
    /// </summary>
    private bool mShowReward;
    /// <summary>
    /// Details of the latest battle start. OnStartBattleRes writes it and BattleResultShow reads
    /// it.
    /// </summary>
    private BattleResultInfo mLastBattleResult;

    public GameObject objBgDock;
	public GameObject objZones;
    public GameObject objCreaturesPos;
    public GameObject objLoadMapBg;
    public GameObject objSimulator;
    public MapInfo mapInfo;
    public bool isRedWall = false;
    public BGMGameState bgmGameState;
    public Texture2D[] EliteTexs;
    public Material BoardSharedMat;
    public Material BoardSharedFortressMat;
    public Material BoardSharedEventMat;
    public Material[] EliteMats;

    private bool mTeamBattleResult;
	/// <summary>
	/// Per-player results from the reward notice, handed to ResultController when the result screen
	/// opens.
	/// </summary>
	private List<GameResult> mGameResult;
    /// <summary>
    /// Bankruptcy result for the local player, shown by ShowBankruptReward.
    /// </summary>
    private GameResult mBankruptResult;
	/// <summary>
	/// Extra reward items. GetExtraReward returns the first entry, and on weekly dungeons that
	/// entry's value may be scaled when it arrives.
	/// </summary>
	private List<GameRewardItem> mExtraRewards;
    /// <summary>
    /// Per-character end-of-game info. OpenFriendsCard searches it, so OnEndCharInfoNoti must have
    /// filled it before the friend popup is opened.
    /// </summary>
    private List<ResultCharInfo> mResultCharInfos;
    /// <summary>
    /// Created on first use by OpenFriendsCard and then reused; OnAddGameFriend writes the request
    /// result into its notice box.
    /// </summary>
    private FriendDeckPopupView friendDeckPopup;

    public float timeScale = 1f;

    /// <summary>
    /// Map id set by InitZones. It drives the tutorial and weekly-dungeon checks, and its last
    /// digit selects the redwall dice start in InitHud.
    /// </summary>
    public int currentMapId;
    /// <summary>
    /// True once the card deck and HUD have been built, so the first-turn and sync paths build them
    /// only once. OnGameInitDecks resets it so that ReceiveHandCard can play the deck animation.
    /// </summary>
    private bool initDeckAndHud = false;
    /// <summary>
    /// True while SyncMap_Coroutine waits for the map and the local character. Sync_StartZone waits
    /// until it is false before it moves a character.
    /// </summary>
    private bool bSyncMap = false;
    /// <summary>
    /// Set after a team coin has been recognised. It makes the team-coin notice appear only once
    /// and suppresses the solo coin icon afterwards.
    /// </summary>
    private bool useTeamCoin;

    /// <summary>
    /// Always false. OnSetAltarWind plays its wind voice line only while this is false.
    /// </summary>
    public bool IsTutorialVoiceTurnOn
    {
        get
        {
            return false;
        }
    }

	public enGameState GameState {
		get { return mState;}
	} 

    /// <summary>
    /// Drops the pending add-zone record so the next OnAddZoneNoti does not apply it again.
    /// PlayAddZoneCard calls this after it has applied ownership directly.
    /// </summary>
    public void ResetLastAddZone()
    {
        mLastAddZoneInfo = null;
    }

    public bool IsTutorial {
        get { return GameDefine.IsTutorialMap (currentMapId); }
    }

    /// <summary>
    /// Publishes this stage, the 2D and main cameras, the board and a newly added local player
    /// object through GameContext. Other components can rely on those references only after this
    /// has run.
    /// </summary>
    void Start()
    {     
        GameContext.gameStage = this;
        GameObject objCamera = GameObject.Find("2DCamera");
        GameContext.cameraObj = objCamera;
        GameContext.mainCamera = Camera.main;
        GameObject objBoard = GameObject.Find("board");
        GameContext.boardObj = objBoard;
        // The local player prefab is added as a child of the AdjustedCenter UI anchor, so that
        // object must exist in the scene.
        GameObject localPlayerObj = NGUITools.AddChild(GameObject.Find("AdjustedCenter"), Resources.Load("game/localplayer") as GameObject);
        GameContext.localPlayer = localPlayerObj.GetComponent<LocalPlayer>();

        mState = enGameState.State_Start;

        // The voice and sound controllers are loaded only when effect volume is above zero.
        // Otherwise their singletons never appear, which is why callers check Instance for null
        // before playing sounds.
        if (GlobalVolumeControl.GetSoundEffectVolume() > 0f)
        {
            StartCoroutine(RunSound());
        }

		// Keeps the device screen from dimming or sleeping during the match.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        initDeckAndHud = false;

        // Shows the loading background; LoadMap hides it again once the map asset is in place.
        if ( objLoadMapBg != null )
        {
            objLoadMapBg.SetActive(true);
        }
    }

    /// <summary>
    /// Loads and instantiates the voice controller, then the sound controller, one after the other
    /// from asset bundles. If either request cannot be created the coroutine stops there, so a
    /// failed voice request also skips the sound controller.
    /// </summary>
    IEnumerator RunSound()
    {
        AssetBundleLoadAssetOperation request;
        request = AssetBundleManager.LoadAssetAsync("voice", "VoiceAudioController", typeof(GameObject));
        if (request == null)
        {
            yield break;
        }
        yield return StartCoroutine(request);
        Instantiate(request.GetAsset<GameObject>());

        request = AssetBundleManager.LoadAssetAsync("sound", "GameAudioController", typeof(GameObject));
        if (request == null)
        {
            yield break;
        }
        yield return StartCoroutine(request);
        Instantiate(request.GetAsset<GameObject>());
    }

    /// <summary>
    /// Binds the HUD anchor objects, then creates each in-game popup only when GameUIContext does
    /// not already hold one. A second call therefore reuses the existing popups.
    /// </summary>
    private void InitHud()
    {
        GameUIContext.center = GameObject.Find("AdjustedCenter");
        GameUIContext.leftbottom = GameObject.Find("LeftBottom");
        GameUIContext.rightbottom = GameObject.Find("RightBottom");
        GameUIContext.lefttop = GameObject.Find("LeftTop");
        GameUIContext.righttop = GameObject.Find("RightTop");
        GameUIContext.top = GameObject.Find("Top");
        GameUIContext.bottom = GameObject.Find("Bottom");

        // Maps whose id ends in 2 use the redwall dice start point. For example, 102 % 10 == 2
        // selects the redwall prefab, while 101 uses the normal one.
        if (currentMapId % 10 == 2)
        {
            GameUIContext.diceAniStart = Instantiate(Resources.Load("game/diceAniStartPoint_redwall") as GameObject) as GameObject;
        }
        else
        {
            GameUIContext.diceAniStart = Instantiate(Resources.Load("game/diceAniStartPoint") as GameObject) as GameObject;
        }

        // Each popup below follows the same pattern: instantiate the prefab from Resources once
        // and keep its behaviour in GameUIContext for the handlers that drive it.
        if (GameUIContext.cardOccupy == null)
        {
            GameObject objCardOccupy = Instantiate(Resources.Load("IngameUI/card/Card_occupy") as GameObject) as GameObject;
            GameUIContext.cardOccupy = objCardOccupy.GetComponent<CardOccupy>();
        }

        if (GameUIContext.cardRecruit == null)
        {
            GameObject objCardRecruit = Instantiate(Resources.Load("IngameUI/card/Card_recruit") as GameObject) as GameObject;
            GameUIContext.cardRecruit = objCardRecruit.GetComponent<CardRecruitBhv>();
        }

        if (GameUIContext.cardExchange == null)
        {
            GameObject objCardExchange = Instantiate(Resources.Load("IngameUI/card/Card_exchange") as GameObject) as GameObject;
            GameUIContext.cardExchange = objCardExchange.GetComponent<CardExchangeBhv>();
        }

        if (GameUIContext.cardAmbush == null)
        {
            GameObject objCardAmbush = Instantiate(Resources.Load("IngameUI/card/Card_ambush") as GameObject) as GameObject;
            GameUIContext.cardAmbush = objCardAmbush.GetComponent<CardAmbushBhv>();
        }

        if (GameUIContext.timer == null)
        {
            GameObject objTimer = NGUITools.AddChild(GameUIContext.center, Resources.Load("IngameUI/Timer") as GameObject);
            GameUIContext.timer = objTimer.GetComponent<TimerBhv>();
        }

        if (GameUIContext.battleChoiceBhv == null)
        {
            GameObject objBattleChoice = Instantiate(Resources.Load("IngameUI/BattleChoice_popup") as GameObject) as GameObject;
            GameUIContext.battleChoiceBhv = objBattleChoice.GetComponent<BattleChoiceBhv>();
        }

        if (GameUIContext.forgiveChoiceBhv == null)
        {
            GameObject objForgiveChioce = Instantiate(Resources.Load("IngameUI/Forgive_Popup") as GameObject) as GameObject;
            GameUIContext.forgiveChoiceBhv = objForgiveChioce.GetComponent<ForgiveChoiceBhv>();
        }

        if (GameUIContext.goStopBhv == null)
        {
            GameObject objGoStopChoice = Instantiate(Resources.Load("IngameUI/GoStop_Popup") as GameObject) as GameObject;
            GameUIContext.goStopBhv = objGoStopChoice.GetComponent<GoStopBhv>();
        }

        if (GameUIContext.altarChoiceBhv == null)
        {
            GameObject objAltarChoice = Instantiate(Resources.Load("IngameUI/AltarChoice_popup") as GameObject) as GameObject;
            GameUIContext.altarChoiceBhv = objAltarChoice.GetComponent<AltarChoiceBhv>();
        }

        if (GameUIContext.restChoiceBhv == null)
        {
            GameObject objRestChoice = Instantiate(Resources.Load("IngameUI/RestZoneChoice_popup") as GameObject) as GameObject;
            GameUIContext.restChoiceBhv = objRestChoice.GetComponent<RestZoneChoiceBhv>();
        }

        if (GameUIContext.indicator == null)
        {
            // The indicator is parented under this stage rather than a UI anchor, and it starts
            // with no target.
            GameObject objIndicator = Util.AddChildLocal(gameObject, Resources.Load("game/Indicator") as GameObject);
            GameUIContext.indicator = objIndicator.GetComponent<Indicator>();
            GameUIContext.indicator.SetTarget(null);
        }

        if (GameUIContext.bgWarnBhv == null)
        {
            GameObject objBgWarn = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/BG_warning") as GameObject);
            GameUIContext.bgWarnBhv = objBgWarn.GetComponent<BgWarnBhv>();
        }

        if (GameUIContext.tipController == null)
        {
            GameObject objTipController = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/tip") as GameObject);
            GameUIContext.tipController = objTipController.GetComponent<TipController>();
            // Tutorial maps never show tips. On other maps tips follow the account's ShowGameTip
            // value, and only the value 1 turns them on.
            if (GameDefine.IsTutorialMap(currentMapId))
            {
                GameUIContext.tipController.showTip = false;
            }
            else
            {
                if (AppSingleton<AccountSystem>.Instance.ShowGameTip == 1)
                {
                    GameUIContext.tipController.showTip = true;
                }
                else
                {
                    GameUIContext.tipController.showTip = false;
                }
            }
        }

        // Resets modal UI state, then frees inactive NGUI draw calls and assets that are no longer
        // referenced after loading.
        GameUIContext.InitModal();
        UIDrawCall.ReleaseInactive();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Builds the board from server data. It stores the map id and turn limit, picks the music,
    /// sends analytics, instantiates one zone prefab per entry of zoneInfos (layout posId, slot i,
    /// zone table row zoneInfos[i]), appends the zones to mZones in order, and starts LoadMap for
    /// the background. It always returns true.
    /// </summary>
    private bool InitZones(int mapId, string mapModel, int posId, int nMaxturn, List<int> zoneInfos, bool bPvp)
    {
        currentMapId = mapId;
        mMaxTurn = nMaxturn;

        //map changed by model
        if (mapModel == "redwall")
        {
            // The model name "redwall" sets the flag that OnRoundOver later reads to pick the
            // late-game redwall track.
            isRedWall = true;
            AppSingleton<BGMPlayer>.Instance.OpenMusic( "bgm_redwall" );
        }
        else
        {
            isRedWall = false;
            AppSingleton<BGMPlayer>.Instance.OpenMusic( "bgm_game" );
        }

        // Analytics events sent through the Tapjoy SDK. The second event is sent only for map ids
        // below 700.
        TapjoyUnity.Tapjoy.TrackEvent( "Play", "컨텐츠 이용", TapJoyInfo.GetContentsUse( mapId ), null, 0 );

        if (mapId < 700)
        {
            TapjoyUnity.Tapjoy.TrackEvent("Play", "유저 이용 패턴", TapJoyInfo.GetUsePattern(mapId), TapJoyInfo.GetUsePattern2(mapId), 0);
        }
        
        mZones = new ArrayList();
		// ZoneCount is set before the loop because the rotation helpers read it for every zone.
		GameContext.ZoneCount = zoneInfos.Count;
        GameContext.pvp = bPvp;

        for (int i = 0; i < zoneInfos.Count; i++)
        {           
            // Zone i takes its position and scale from layout posId, slot i, and its type, race
            // and values from the zone table row zoneInfos[i].
            ZonePosInfo posInfo = ZonePosTable.Get(posId, i);
            ZoneBasicInfo zoneBasicInfo = ZoneInfoTable.Get(zoneInfos[i]);
            string strPrefabModel = string.Empty;
            ZoneInfo zoneInfo = new ZoneInfo(i, (enZoneMainType)zoneBasicInfo.type, (enRaceType)zoneBasicInfo.racetype, zoneBasicInfo.canLevelup);
            zoneInfo.SetName(zoneBasicInfo.nameId);
            zoneInfo.SetZoneValues(zoneBasicInfo.valueInfos);

            strPrefabModel = zoneBasicInfo.model;
            
			// Every ZoneInfo keeps a reference to the same world-map piece, found by its scene
			// path.
			zoneInfo.mObjWorldMap = GameObject.Find( "/board/centermap/mappiece" );
            GameObject objZone = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(strPrefabModel) as GameObject, posInfo.mPos, Quaternion.identity) as GameObject;
            // Naming, parenting, rotation and tile setup happen only when objZones is assigned.
            // Without it, the prefab stays at posInfo.mPos in world space and no Tile is attached.
            if (objZones != null) 
			{
				// Names use two digits, so zone 7 becomes "zone07". When the root has no collider,
				// the child BoxCollider receives the same name, so a hit on either object carries
				// the zone name.
				objZone.name = string.Format("zone{0:D2}", zoneInfo.mZoneId);
                objZone.transform.parent = objZones.transform;
                objZone.transform.localPosition = posInfo.mPos;
                objZone.transform.localRotation = GameDefine.GetZonePrefabRotation(zoneInfo.mZoneId, GameContext.ZoneCount);
                objZone.transform.localScale = Vector3.one * posInfo.mScale;
                zoneInfo.reverseRotation = GameDefine.GetZoneReverseRotation(zoneInfo.mZoneId, GameContext.ZoneCount);
                zoneInfo.SetTile(objZone.GetComponent<Tile>());

                if (objZone.GetComponent<Collider>() == null)
                {
                    BoxCollider bCollider = objZone.GetComponentInChildren<BoxCollider>();
                    bCollider.gameObject.name = string.Format("zone{0:D2}", zoneInfo.mZoneId);
                }

                // Normal zones start at colour sequence 0, and fortress zones use the yose colour
                // variant. Arena zones set isArenaDefense by their type; if a board has both arena
                // types, the one later in the list decides the value.
                if (zoneInfo.MainType == enZoneMainType.Normal )
                {
                    if (zoneInfo.IsFortress())
                    {
                        zoneInfo.mTile.SetYoseColorSeq(0);
                    }
                    else
                    {
                        zoneInfo.mTile.SetColorSeq(0);
                    }
                }
                else if (zoneInfo.MainType == enZoneMainType.Arena)
                {
                    GameContext.isArenaDefense = false;
                }
                else if (zoneInfo.MainType == enZoneMainType.Arena2)
                {
                    GameContext.isArenaDefense = true;
                }

                if ( zoneInfo.mTile.nameObj != null &&
                     zoneBasicInfo != null )
                {
                    zoneInfo.SetNameTag();
                }
            }
			
			zoneInfo.mObjZone = objZone;
            // If a board has several portal zones, PortalZoneId ends up holding the last one.
            if (zoneInfo.MainType == enZoneMainType.Portal)
            {
                GameContext.PortalZoneId = zoneInfo.mZoneId;
            }
            zoneInfo.UpdatePrice();
            mZones.Add(zoneInfo);
        }

		// The background loads asynchronously, so mapInfo stays null until LoadMap finishes. Code
		// that uses it either checks for null or waits.
		StartCoroutine (LoadMap (mapModel));

        return true;
    }

    /// <summary>
    /// Creates Character objects from mCharAddInfos and gives each one a PosSeq that rotates seats
    /// so the local character gets 1. With four characters and the local one at index 2, i = 0..3
    /// yields 3, 4, 1, 2; at index 1 it yields 4, 1, 2, 3. posSeqList is built over mCharIds and
    /// indexed by mCharAddInfos, so both must have the same count.
    /// </summary>
    private void InitCharacters()
    {
        // Stays 0 when no buffered entry is marked local, which leaves seats numbered 1..n in list
        // order.
        int nLocalIndex = 0;

        for (int i = 0; i < mCharAddInfos.Count; i++)
        {
            if (mCharAddInfos[i].bLocalChar)
            {
                nLocalIndex = i;
                break;
            }
        }

        List<int> posSeqList = new List<int>();

        // Seat rotation is spelled out only for local indices 0 to 3, which covers up to four
        // characters.
        for (int i = 0; i < mCharIds.Count; i++)
        {
            if (nLocalIndex == 0)
            {
                posSeqList.Add(i + 1);
            }
            else if (nLocalIndex == 1)
            {
                if (i < nLocalIndex)
                {
                    posSeqList.Add(i + mCharIds.Count);
                }
                else if (i >= nLocalIndex)
                {
                    posSeqList.Add(i);
                }
            }
            else if (nLocalIndex == 2)
            {
                if (i < nLocalIndex)
                {
                    posSeqList.Add(i + mCharIds.Count - 1);
                }
                else if (i >= nLocalIndex)
                {
                    posSeqList.Add(i - 1);
                }
            }
            else if (nLocalIndex == 3)
            {
                if (i < nLocalIndex)
                {
                    posSeqList.Add(i + mCharIds.Count - 2);
                }
                else if (i >= nLocalIndex)
                {
                    posSeqList.Add(i - 2);
                }
            }
        }

        // Local and remote characters go through separate methods because only the local one is
        // registered in GameContext.
        for (int i = 0; i < mCharAddInfos.Count; i++)
        {
            CharAddInfo addInfo = mCharAddInfos[i];
            if (addInfo.bLocalChar)
            {
                AddLocalPlayer(addInfo.charName, addInfo.country, addInfo.charId, addInfo.charModel, addInfo.characterIdx, addInfo.teamId,
                    addInfo.startZone, addInfo.currentZoneId, addInfo.seq, posSeqList[i], addInfo.money, addInfo.arenaWinCount);
            }
            else
            {
                AddCharacter(addInfo.charName, addInfo.country, addInfo.charId, addInfo.charModel, addInfo.characterIdx, addInfo.teamId,
                                    addInfo.startZone, addInfo.currentZoneId, addInfo.seq, posSeqList[i], addInfo.money, addInfo.arenaWinCount);
            }
        }
    }

    /// <summary>
    /// Tears down characters, zones and cards, then resets the shared GameContext and GameUIContext
    /// holders and the tutorial message list, so the next match starts from empty static state.
    /// </summary>
    void OnDestroy()
    {
        RemoveCharacters();
		RemoveZones();
        RemoveCards();
        GameContext.InitContext();
        GameUIContext.InitUIContext();
        NewTutorialMsgBhv.tutorialMsgs.Clear();
    }

    /// <summary>
    /// Destroys each character's GameObject and then clears both character collections. It returns
    /// early when no init or sync packet ever created the dictionary.
    /// </summary>
    void RemoveCharacters()
    {
        if (mCharacters == null)
        {
            return;
        }

        foreach (Character chr in mCharacters.Values)
        {
            UnityEngine.Object.Destroy(chr.gameObject);
        }

        mCharacters.Clear();

        if (mCharIds != null)
        {
            mCharIds.Clear();
        }
    }

    /// <summary>
    /// Lets each zone release its own objects through OnRemove before the list is emptied.
    /// </summary>
    void RemoveZones()
    {
        if (mZones == null)
        {
            return;
        }

        for (int i = 0; i < mZones.Count; i++)
        {
            (mZones[i] as ZoneInfo).OnRemove();
        }

        mZones.Clear();
    }

    void RemoveCards()
    {
        mCards.Clear();
    }

    public int StartBonus { get { return mStartBonus; }}

    /// <summary>
    /// Hands out increasing ids from OBJECT_ID_SUPPLY: 101, 102 and so on.
    /// </summary>
    public int GetNewObjectID()
    {
        return ++OBJECT_ID_SUPPLY;
    }

    /// <summary>
    /// Indices outside 0..MAX_PLAYER_COLOR-1 return the first colour instead of throwing. For
    /// example, -1 yields mPlayerColors[0].
    /// </summary>
    public Color GetPlayerColor(int index)
    {
        if (index < 0 || index >= GameDefine.MAX_PLAYER_COLOR)
        {
            return mPlayerColors[0];
        }

        return mPlayerColors[index];
    }

    public int GetCurrentTurn()
    {
        return mCurrentTurn;
    }

    public int GetZoneCount()
    {
        return mZones.Count;
    }

    /// <summary>
    /// Returns null for an out-of-range id; otherwise returns the zone's instantiated prefab.
    /// </summary>
    public GameObject GetZoneObject(int index)
    {
        if (index < 0 || index >= mZones.Count)
        {
            return null;
        }

        ZoneInfo zoneInfo = (ZoneInfo)mZones[index];
        return zoneInfo.mObjZone;
    }

    /// <summary>
    /// Returns a multiplier for a creature race fighting on a zone of the given race. The stored
    /// buffvalue is a percentage, so 120 gives 1.2 and 80 gives 0.8. A zone race with no list, or
    /// no entry for that creature, gives 1, meaning no change.
    /// </summary>
    public float GetZoneResistance(enRaceType zone, enRaceType creature)
    {
        if (!mZoneResistances.ContainsKey(zone))
        {
            return 1f;
        }

        List<ZoneResistance> resistances = mZoneResistances[zone];

        foreach (ZoneResistance resistance in resistances)
        {
            if (resistance.creature == creature)
            {
                return resistance.buffvalue / 100f;
            }
        }

        return 1f;
    }

	/// <summary>
	/// Bounds check lets handlers give up quietly on a bad zone id from the server, since they test
	/// the result for null.
	/// </summary>
	public ZoneInfo GetZoneInfo(int index)
	{
		if (index < 0 || index >= mZones.Count)
		{
			return null;
		}

		ZoneInfo zoneInfo = (ZoneInfo)mZones[index];
		return zoneInfo;
	}

	/// <summary>
	/// Lists the ids of zones owned by charId that hold a card, leaving out Tribe zones, in zone
	/// order.
	/// </summary>
	public List<int> GetMyZoneInCreature(int charId)
	{
		List<int> zones = new List<int>();

		foreach (ZoneInfo zone in mZones)
		{
            if (zone.Card != null && zone.OwnerId == charId && zone.MainType != enZoneMainType.Tribe)
			{
				zones.Add(zone.mZoneId);
			}
		}

		return zones;
	}

	/// <summary>
	/// Scans every zone and returns the id of the last Rest zone found, or 0 when there is none.
	/// </summary>
	public int GetRestZoneID()
	{
		int nZoneID = 0;

		foreach (ZoneInfo zone in mZones)
		{
			if (zone.MainType == enZoneMainType.Rest)
			{
				nZoneID = zone.mZoneId;
			}
		}

		return nZoneID;
	}

    /// <summary>
    /// Unlike GetRestZoneID, returns the first Rest zone found, or null when there is none.
    /// </summary>
    public ZoneInfo GetRestZoneInfo()
    {
        foreach (ZoneInfo zone in mZones)
        {
            if (zone.MainType == enZoneMainType.Rest)
            {
                return zone;
            }
        }

        return null;
    }

    public int GetCharacterCount()
    {
        return mCharacters.Count;
    }

    /// <summary>
    /// The bounds check uses mCharacters.Count but the id comes from mCharIds, so the two
    /// collections must hold the same characters in step.
    /// </summary>
    public Character GetCharacterByIndex(int index)
    {
        if (index < 0 || index >= mCharacters.Count)
        {
            return null;
        }

        return mCharacters[mCharIds[index]];
    }

    public Card GetCard(int oid)
    {
        if (mCards.ContainsKey(oid))
        {
            return mCards[oid];
        }

        return null;
    }

	/// <summary>
	/// Id 200 is never stored in mCharacters; a lookup for it returns the system character that
	/// OnSystemCharAdd set. Any other unknown id returns null.
	/// </summary>
	public Character GetCharacter(int chrId)
	{
		if (mCharacters.ContainsKey(chrId))
		{
			return mCharacters[chrId];
		}
        else
        {
            if (chrId == 200)
            {
                return GameContext.systemCharacter;
            }
        }

		return null;
	}

    /// <summary>
    /// Returns the first character that is neither a tribe nor the local one. Because mCharacters
    /// is sorted, that is the lowest such id. GameContext.localCharacter must be set before this is
    /// called.
    /// </summary>
    public Character GetEnemyCharacter()
    {
        foreach (Character chr in mCharacters.Values)
        {
            if (chr.isTribe)
            {
                continue;
            }

            if (chr.Id == GameContext.localCharacter.Id)
            {
                continue;
            }

            return chr;
        }

        return null;
    }

    /// <summary>
    /// Returns the position of charId in mCharIds, or -1 when it is absent.
    /// </summary>
    public int GetCharacterIndex(int charId)
    {
        for (int i = 0; i < mCharIds.Count; i++)
        {
            if (mCharIds[i] == charId)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns every id in mCharIds except charId, in list order.
    /// </summary>
    public List<int> GetOtherCharacters(int charId)
    {
        List<int> others = new List<int>();

        for (int i = 0; i < mCharIds.Count; i++)
        {
            if (mCharIds[i] != charId)
            {
                others.Add(mCharIds[i]);
            }
        }

        return others;
    }

    /// <summary>
    /// Returns 0 for out-of-range indices rather than throwing.
    /// </summary>
    public int GetCharacterId(int index)
    {
        if (index < 0 || index >= mCharacters.Count)
        {
            return 0;
        }

        return mCharIds[index];
    }

    /// <summary>
    /// Spawns the local player's model at its current zone and registers it in GameContext as the
    /// local character, id and team. The start position uses the zone's moved-character transform
    /// when there is one, otherwise the zone's own position. ColorSeq depends on the team: team 20
    /// keeps seq 1 and maps any other seq to 5, team 30 keeps seq 2 and maps others to 6, and other
    /// teams use seq unchanged. For example, team 20 with seq 3 gets ColorSeq 5.
    /// </summary>
    void AddLocalPlayer(string name
                      , string country
                      , int charId
                      , int charModel
                      , long characterIdx
                      , int teamId
                      , int startZone
                      , int currentZoneId
                      , int seq
                      , int posSeq
                      , int money
                      , int arenaWinCount)
    {
        Vector3 vStartPos = Vector3.zero;
        ZoneInfo posZone = GetZoneInfo( currentZoneId );
        Transform changedTarget = posZone.GetChardMovedTF();

        if (changedTarget != null)
        {
            vStartPos = changedTarget.position;
        }
        else
        {
            vStartPos = posZone.mObjZone.transform.position;
        }

       
        GameObject objChr = Instantiate(Resources.Load<GameObject>(GameDefine.GetCharModelPrefab(charModel)),
                                                   vStartPos, Quaternion.identity) as GameObject;

        objChr.transform.parent = transform;
        // The Character component is added at runtime, so the model prefab itself needs no
        // Character, but GetComponent<CharacterDisplay> below expects the prefab to carry a
        // CharacterDisplay.
        Character newChr = objChr.AddComponent<Character>();
        newChr.Init(name, country, characterIdx, charId, money);
        newChr.LocalCharacter = true;
		GameContext.localCharacter = newChr;
        GameContext.localCharId = charId;
        GameContext.localTeamId = teamId;
        // The dictionary key is the Id that Init just set, so Init must run first. A repeated id
        // makes Add throw.
        mCharacters.Add(newChr.Id, newChr);
        newChr.StartZone = startZone;
        newChr.CurrentPos = currentZoneId;
        newChr.LastZoneInfo = posZone;
        newChr.TeamId = teamId;
        newChr.Seq = seq;

        if (teamId == 20)
        {
            newChr.ColorSeq = (seq == 1 ? seq : 5);
        }
        else if (teamId == 30)
        {
            newChr.ColorSeq = (seq == 2 ? seq : 6);
        }
        else
        {
            newChr.ColorSeq = seq;
        }

        newChr.PosSeq = posSeq;
        // ColorSeq must be final before it selects both the HUD colour and the model colour here.
        newChr.PlayerColor = GetPlayerColor(newChr.ColorSeq);
        newChr.GetComponent<CharacterDisplay>().SetColor(newChr.ColorSeq);
        newChr.ArenaWin = arenaWinCount;
        newChr.SetDirection();
    }

    /// <summary>
    /// Uses the same placement, team colour and registration as AddLocalPlayer, but for other
    /// players: it writes nothing to GameContext and returns the new character.
    /// </summary>
    Character AddCharacter (string name
                          , string country
                          , int nCharId
                          , int charModel
                          , long characterIdx
                          , int teamId
                          , int startZone
                          , int currentZoneId
                          , int seq
                          , int posSeq
                          , int money
                          , int arenaWinCount)
    {
        Vector3 vStartPos = Vector3.zero;

        ZoneInfo startPosZone = GetZoneInfo(currentZoneId);
        Transform changedTarget = startPosZone.GetChardMovedTF();

        if (changedTarget != null)
        {
            vStartPos = changedTarget.position;
        }
        else
        {
            vStartPos = startPosZone.mObjZone.transform.position;
        }

        GameObject objChr = Instantiate(Resources.Load<GameObject>(GameDefine.GetCharModelPrefab(charModel)),
                                           vStartPos, Quaternion.identity) as GameObject;

        objChr.transform.parent = transform;
        Character newChr = objChr.AddComponent<Character>();

        // A name containing "ai_name" is a localization key, so it is replaced by the localized
        // text before Init.
        if (name.Contains("ai_name"))
        {
            name = Localization.Get(name, true);
        }

        newChr.Init(name, country, characterIdx, nCharId, money);
        newChr.LocalCharacter = false;
        mCharacters.Add(newChr.Id, newChr);
        newChr.StartZone = startZone;
        newChr.CurrentPos = currentZoneId;
        newChr.LastZoneInfo = startPosZone;
        newChr.TeamId = teamId;
        newChr.Seq = seq;

        if (teamId == 20)
        {
            newChr.ColorSeq = (seq == 1 ? seq : 5);
        }
        else if (teamId == 30)
        {
            newChr.ColorSeq = (seq == 2 ? seq : 6);
        }
        else
        {
            newChr.ColorSeq = seq;
        }

        newChr.PosSeq = posSeq;
        newChr.PlayerColor = GetPlayerColor( newChr.ColorSeq );
        newChr.GetComponent<CharacterDisplay>().SetColor(newChr.ColorSeq);
        newChr.SetDirection();
        newChr.ArenaWin = arenaWinCount;

	    
        return newChr;
    }

    /// <summary>
    /// Shifts the UVs of a start-zone mesh by the offset for the character's colour sequence, so
    /// the start tile shows that colour's cell of the texture. Zone 0 uses the first start mesh and
    /// every other zone the second. For example, ColorSeq 5 takes offset (1, 1), so a UV of (0.2,
    /// 0.3) becomes (1.2, 1.3). Maps without start meshes are left unchanged.
    /// </summary>
    void AdjustStartZoneUvs(int zoneId, int nCharSeq)
    {
        // The offset is read before the mesh check, so nCharSeq must be in 0..6 even on maps that
        // have no start meshes.
        Vector3 uvOffset = startTexOffsets[nCharSeq];

        if (mapInfo.meshFilterStarts == null ||
            mapInfo.meshFilterStarts.Length == 0)
        {
            return;
        }

        MeshFilter filterZones = null;

        if (zoneId == 0)
        {
            filterZones = mapInfo.meshFilterStarts[0];
        }
        else
        {
            filterZones = mapInfo.meshFilterStarts[1];
        }

        // Reading MeshFilter.mesh in Unity gives this renderer its own mesh instance, so only this
        // tile changes. Each call adds the offset to whatever UVs the mesh holds at that moment.
        Vector3[] vertices = filterZones.mesh.vertices;
        Vector2[] baseUvs = new Vector2[vertices.Length];
        for (int i = 0; i < baseUvs.Length; i++)
        {
            baseUvs[i] = new Vector2(filterZones.mesh.uv[i].x, filterZones.mesh.uv[i].y);
        }

        Vector2[] modifiedUvs = new Vector2[baseUvs.Length];
        for (int i = 0; i < modifiedUvs.Length; i++)
        {
            modifiedUvs[i] = new Vector2(baseUvs[i].x + uvOffset.x, baseUvs[i].y + uvOffset.y);
        }

        filterZones.mesh.uv = modifiedUvs;
    }

    /// <summary>
    /// Handles a zone being taken with a card. It first applies any still-pending earlier add-zone
    /// record directly, setting owner and card, when the zone's owner does not match it yet. It
    /// then records this notice as pending and plays the placement through PlayAddZoneCard.
    /// </summary>
    void OnAddZoneNoti(SCPacket pkt)
    {
        var rPacket = (GC_AddZoneNoti)pkt;
        var zoneInfo = GetZoneInfo(rPacket.zId);
        var sender = GetCharacter( rPacket.sender );
        var card = GetCard( rPacket.cardOid );

        // bug fix...for dice input slow...
        if (mLastAddZoneInfo != null)
        {
            Debug.LogWarning( string.Format( "Last Add Zone{0} is not worked..", mLastAddZoneInfo.zId ) );
            var zoneInfoEx = GetZoneInfo( mLastAddZoneInfo.zId );

            // The earlier record is reapplied only when the zone still lacks the expected owner;
            // if the owner already matches, the record is simply dropped.
            if (zoneInfoEx.OwnerId != mLastAddZoneInfo.nCharId)
            {
                var senderEx = GetCharacter( mLastAddZoneInfo.nCharId );

                if (senderEx != null)
                {
                    var cardEx = GetCard( mLastAddZoneInfo.nCardOid );
                    zoneInfoEx.SetOwner( senderEx );
                    zoneInfoEx.AddCard(cardEx, true);
                }
            }

            mLastAddZoneInfo = null;
        }

        // The new record is stored before the sender and zone checks below, so even a notice that
        // returns early is retried by the next one.
        mLastAddZoneInfo = new LastAddZoneInfo();
        mLastAddZoneInfo.zId = rPacket.zId;
        mLastAddZoneInfo.nCardOid = rPacket.cardOid;
        mLastAddZoneInfo.nCharId = rPacket.sender;

        if (sender == null)
        {
            return;
        }

        if (zoneInfo == null)
        {
            return;
        }

        // Returns the local card deck to view-only mode now that the local player's card is
        // committed.
        if (sender.LocalCharacter)
        {
            GameContext.localPlayer.SetCardDeckActType(enCardDeckActType.Act_View, -1);
        }

        PlayAddZoneCard(rPacket.zId,
                        card,
                        rPacket.sender,
                        rPacket.zLevel,
                        rPacket.buy,
                        rPacket.bCreature);
    }

    /// <summary>
    /// Resets the zone at packet.zId and ignores ids outside the zone list.
    /// </summary>
    void OnRemoveZoneNoti(SCPacket pkt) 
    {
        GC_RemoveZoneNoti packet = (GC_RemoveZoneNoti)pkt;

        if (packet.zId < 0 || packet.zId >= mZones.Count)
        {
            return;
        }

        ZoneInfo zoneInfo = (ZoneInfo)mZones[packet.zId];

        zoneInfo.Reset();
    }


	/// <summary>
	/// Forwards text to the local player object through Unity SendMessage: notices go to
	/// OnNotiMessage, and every other type goes to OnAlertMessage.
	/// </summary>
	public void AddScreenMessage(string strMsg, enScrMessageType type)
    {
        if (type == enScrMessageType.ScrMessage_Notice)
        {
			GameContext.localPlayer.SendMessage("OnNotiMessage", strMsg);
        }
        else
        {
			GameContext.localPlayer.SendMessage("OnAlertMessage", strMsg);
        }
    }

    /// <summary>
    /// Clears the account's loading flag every frame. On non-mobile platforms the Escape key
    /// triggers a local disconnect and ends the frame's work.
    /// </summary>
    void Update()
    {
        if (AccountSystem.needToShowLoading)
        {
            AccountSystem.needToShowLoading = false;
        }

		if (!GameDefine.IsMobilePlatform()) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				AppSingleton<NetworkSystem>.Instance.OnLocalDisconnected ();
                return;
			}
		}
    }

    /// <summary>
    /// The single entry point for server messages. It casts the protocol number and calls one
    /// handler per message type; protocols not listed are ignored. Each handler casts the packet to
    /// its GC_ type, so a mismatched packet object fails there.
    /// </summary>
    public void OnPacket(SCPacket pkt)
    {
        switch ((GCProtocol)pkt.proto)
        {
            case GCProtocol.GC_ADD_CHAR_NOTI: OnCharAdd(pkt); break;
            case GCProtocol.GC_CHANGE_MONEY_NOTI: OnCharMoneyChanged(pkt); break;
            case GCProtocol.GC_GET_MONEY_ZONE_NOTI: OnGetMoneyZone(pkt); break;
            case GCProtocol.GC_GET_FIRST_TURN_RES: OnGetFirstTurnRes(pkt); break;
            case GCProtocol.GC_GET_FIRST_TURN_NOTI: OnGetFirstTurnNoti(pkt); break;
            case GCProtocol.GC_START_GAME_NOTI: OnGameStart(pkt); break;
            case GCProtocol.GC_SYNC_GAME_NOTI: OnGameSync(pkt); break;
            case GCProtocol.GC_SYNC_OBSERVER_NOTI: OnSyncObserver(pkt); break;
            case GCProtocol.GC_MOVE_CHAR_NOTI: OnCharMove(pkt); break;
			case GCProtocol.GC_PASS_CHAR_NOTI: OnPassCharNoti(pkt); break;
            case GCProtocol.GC_MOVED_CHAR_NOTI: OnCharMoved(pkt); break;
            case GCProtocol.GC_SEND_CHAT_GAME_NOTI: OnCharTalk(pkt); break;
            case GCProtocol.GC_SEND_CHAT_GENERAL_NOTI: OnSendChatGeneral(pkt); break;
            case GCProtocol.GC_SELECT_SUDDEN_ATTACK_NOTI: OnSelectSuddenAttack(pkt); break;
            case GCProtocol.GC_SET_CHAR_STARTZONE_NOTI: OnSetCharStartZone(pkt); break;
            case GCProtocol.GC_SEND_CHAT_OBSERVER_NOTI: OnSendChatObserver(pkt); break;
            case GCProtocol.GC_SEND_TUTORIAL_NOTI: OnSendTutorialNoti(pkt); break;
            case GCProtocol.GC_PASSBY_START_NOTI: OnPassByStartNoti(pkt); break;
            case GCProtocol.GC_LEVUP_START_NOTI: OnLevUpStartNoti(pkt); break;

            case GCProtocol.GC_TURN_OVER_NOTI: OnCharTurnOver(pkt); break;
            case GCProtocol.GC_ADD_CARD_OBJ_NOTI: OnAddCardObjNoti(pkt); break;
            case GCProtocol.GC_UPDATE_CARD_OBJ_NOTI: OnUpdateCardObjNoti(pkt); break;
            case GCProtocol.GC_ADD_CHAR_BUFF_NOTI: OnAddCharBuffNoti(pkt); break;
            case GCProtocol.GC_REMOVE_CHAR_BUFF_NOTI: OnRemoveCharBuffNoti(pkt); break;
            case GCProtocol.GC_ADD_ZONE_BUFF_NOTI: OnAddZoneBuffNoti(pkt); break;
            case GCProtocol.GC_REMOVE_ZONE_BUFF_NOTI: OnRemoveZoneBuffNoti(pkt); break;
            case GCProtocol.GC_ADD_CARD_BUFF_NOTI: OnAddCardBuffNoti(pkt); break;
            case GCProtocol.GC_REMOVE_CARD_BUFF_NOTI: OnRemoveCardBuffNoti(pkt); break;

            case GCProtocol.GC_START_PORTAL_NOTI: OnPortalUseReq(pkt); break;
            case GCProtocol.GC_USE_SPELL_BEAUTY_NOTI: OnSpellBeauty(pkt); break;
            case GCProtocol.GC_USE_SPELL_CHANGECARD_NOTI: OnUseSpellChangeCardNoti(pkt); break;
            case GCProtocol.GC_USE_SPELL_DONATION_NOTI: OnSpellDonation(pkt); break;
            case GCProtocol.GC_USE_SPELL_THUNDER_NOTI: OnSpellThunder(pkt); break;
            case GCProtocol.GC_USE_SPELL_MONEY_NOTI: OnUseSpellMoneyNoti(pkt); break;
            case GCProtocol.GC_USE_SPELL_MORALE_NOTI: OnUseSpellMoraleNoti(pkt); break;
            case GCProtocol.GC_USE_SPELL_ZONECHANGE_NOTI: OnUseSpellZoneChange(pkt); break;
            case GCProtocol.GC_LEVUP_PORT_SUPPORT_NOTI: OnLevUpPortSupport(pkt); break;
            case GCProtocol.GC_SEND_COINMAP_NOTI: OnSendCoinMap(pkt); break;
            case GCProtocol.GC_SELECT_RESTZONE_NOTI: OnSelectRestZone(pkt); break;
            case GCProtocol.GC_REMOVE_ZONE_NOTI: OnRemoveZoneNoti(pkt); break;
            case GCProtocol.GC_ADD_ZONE_NOTI: OnAddZoneNoti(pkt); break;
            
            case GCProtocol.GC_ROUND_OVER_NOTI: OnRoundOver(pkt); break;
            case GCProtocol.GC_CHAR_RANKS_NOTI: OnCharRanks(pkt); break;
            case GCProtocol.GC_CHANGE_OWNER_NOTI: OnChangeOwnerNoti(pkt); break;
            case GCProtocol.GC_OCCUPY_AMBUSH_NOTI: OnCharOccupyAmbush(pkt); break;
            case GCProtocol.GC_USE_SPELL_AMBUSH_NOTI: OnZoneAmbush(pkt); break;

            case GCProtocol.GC_START_TURN_NOTI: OnCharTurnStart(pkt); break;
            case GCProtocol.GC_START_DICE_NOTI: OnRollDiceReq(pkt); break;
            case GCProtocol.GC_SKIP_TURN_NOTI: OnCharTurnSkip(pkt); break;
            case GCProtocol.GC_INIT_HANDCARD_NOTI: OnInitHandCards(pkt); break;
            case GCProtocol.GC_RANDOM_BUFF_NOTI: OnRandomBuffNoti(pkt); break;
            case GCProtocol.GC_USE_EVENT_COIN_NOTI: OnUseEventCoin(pkt); break;
            case GCProtocol.GC_ADD_HANDCARD_NOTI: OnAddHandCardNoti(pkt); break;
            case GCProtocol.GC_REMOVE_HANDCARD_NOTI: OnRemoveHandCardNoti(pkt); break;
            case GCProtocol.GC_SET_REMAINCARD_NOTI: OnSetRemainCardNoti(pkt); break;
            case GCProtocol.GC_SELL_ZONE_NOTI: OnCharSellZone(pkt); break;

            case GCProtocol.GC_ROLL_DICE_RES: OnRollDice(pkt); break;
            case GCProtocol.GC_CHANGE_CARD_RES: OnChangeCardRes(pkt); break;
            
            
            case GCProtocol.GC_START_SPELL_NOTI: OnStartSpellNoti(pkt); break;
            case GCProtocol.GC_USE_SPELL_RES: OnSpellUse(pkt); break;

            case GCProtocol.GC_START_EQUIP_DEFENSE_NOTI: OnStartEquipDefenseNoti(pkt); break;
            case GCProtocol.GC_GET_EQUIP_SPELL_NOTI: OnGetEquipSpellNoti(pkt); break;
            case GCProtocol.GC_USE_EQUIP_DEFENSE_RES: OnUseEquipDefenseRes(pkt); break;
            case GCProtocol.GC_START_EQUIP_RESTZONE_NOTI: OnStartEquipRestZoneNoti(pkt); break;
            case GCProtocol.GC_USE_EQUIP_RESTZONE_RES: OnUseEquipRestZoneRes(pkt); break;
            case GCProtocol.GC_GET_REST_SPELL_NOTI: OnGetRestSpellNoti(pkt); break;
            case GCProtocol.GC_USE_PORTAL_RES: OnPortalUse(pkt); break;
            case GCProtocol.GC_OPEN_DECK_NOTI: OnOpenDeckNoti(pkt); break;
            case GCProtocol.GC_USE_EVENTGAMBLE_RES: OnEventGamble(pkt); break;
            
            case GCProtocol.GC_START_BATTLE_RES: OnStartBattleRes(pkt); break;
            case GCProtocol.GC_START_EVENTARENA_NOTI: OnStartEventArenaNoti(pkt); break;
            case GCProtocol.GC_USE_EVENTARENA_RES: OnEventArenaUse(pkt); break;
            case GCProtocol.GC_END_EVENTARENA_NOTI: OnEventArenaEnd(pkt); break;
            case GCProtocol.GC_REWARD_EVENTARENA_NOTI: OnEventArenaReward(pkt); break;
            
            case GCProtocol.GC_SEND_LORD_ABILITY_NOTI: OnSendLordAbility(pkt); break;
            
            case GCProtocol.GC_START_EVENTQUEST_NOTI: OnEventQuestOpen(pkt); break;
            case GCProtocol.GC_USE_EVENTQUEST_RES: OnEventQuest(pkt); break;
            case GCProtocol.GC_START_EQUIP_TOLLFREE_NOTI: OnStartEquipTollFreeNoti(pkt); break;
            case GCProtocol.GC_USE_EQUIP_TOLLFREE_RES: OnUseEquipTollFreeRes(pkt); break;
			case GCProtocol.GC_REMOVE_EQUIP_SPELL_NOTI: OnRemoveEquipSpellNoti(pkt); break;
            
            case GCProtocol.GC_GET_LAPBONUS_NOTI: OnGetLapBonusNoti(pkt); break;
            case GCProtocol.GC_CHANGE_HONOR_NOTI: OnChangeHonorNoti(pkt); break;
            case GCProtocol.GC_SYNC_HONOR_NOTI: OnSyncHonorNoti(pkt); break; 
            case GCProtocol.GC_ALERT_BATTLE_NOTI: OnAlertBattle(pkt); break;
            case GCProtocol.GC_WIN_BATTLE_NOTI: OnCharBattleWin(pkt); break;
            case GCProtocol.GC_LOSE_BATTLE_NOTI: OnCharBattleLose(pkt); break;
            case GCProtocol.GC_WIN_SUDDENATTACK_NOTI: OnWinSuddenAttack(pkt); break;
            case GCProtocol.GC_LOSE_SUDDENATTACK_NOTI: OnLoseSuddenAttack(pkt); break;
            case GCProtocol.GC_BUYZONE_BATTLE_NOTI: OnBuyZoneBattleNoti(pkt); break;
            case GCProtocol.GC_BUYZONE_BATTLE_RES: OnBuyZoneBattleRes(pkt); break;
            case GCProtocol.GC_FORGIVE_BANKRUPT_NOTI: OnForgiveBankruptNoti(pkt); break;
            case GCProtocol.GC_FORGIVE_BANKRUPT_RES: OnForgiveBankruptRes(pkt); break;
            case GCProtocol.GC_FORGIVE_DENY_RES: OnForgiveDenyRes(pkt); break;
            case GCProtocol.GC_BANKRUPT_NOTI: OnBankruptNoti(pkt); break;
            case GCProtocol.GC_END_BATTLE_NOTI: OnCharBattleEnd(pkt); break;
            
            
            case GCProtocol.GC_READY_GAME_NOTI: OnGameReady(pkt); break;
            case GCProtocol.GC_INIT_DECKS_NOTI: OnGameInitDecks(pkt); break;
            case GCProtocol.GC_ADD_EXTRA_DECKS_NOTI: OnAddExtraDecksNoti(pkt); break;
            case GCProtocol.GC_ADD_TIMER_NOTI: OnAddTimerNoti(pkt); break;
            case GCProtocol.GC_CANCEL_TIMER_NOTI: OnTimerCancel(pkt); break;
            case GCProtocol.GC_RECOMM_ZONE_NOTI: OnRecommZoneNoti(pkt); break;
            case GCProtocol.GC_END_GAME_NOTI: OnGameOver(pkt); break;
            case GCProtocol.GC_END_CHARINFO_NOTI: OnEndCharInfoNoti(pkt); break;
            case GCProtocol.GC_ALERT_GAMEOVER_NOTI: OnAlertGameOverNoti(pkt); break;
            case GCProtocol.GC_REWARD_BANKRUPT_NOTI: OnRewardBankruptNoti(pkt); break;
            case GCProtocol.GC_REWARD_GAME_NOTI: OnGameReward(pkt); break;
            case GCProtocol.GC_GOSTOP_GAME_NOTI: OnGoStopGameNoti(pkt); break;
            case GCProtocol.GC_GOSTOP_GAME_RES: OnGoStopGameRes(pkt); break;
            
            case GCProtocol.GC_START_MISSION_NOTI: OnStartMissionNoti(pkt); break;
            case GCProtocol.GC_END_MISSION_NOTI: OnEndMissionNoti(pkt); break;
            case GCProtocol.GC_SELECT_ALTAR_NOTI: OnSelectAltar(pkt); break;
            case GCProtocol.GC_SET_ALTAR_WIND_NOTI: OnSetAltarWind(pkt); break;
			case GCProtocol.GC_EXTRA_REWARD_NOTI: OnExtraRewardNoti(pkt); break;

            case GCProtocol.GC_INIT_ZONES_NOTI: OnInitZone(pkt); break;
            case GCProtocol.GC_REMOVE_CHAR_NOTI: OnCharRemove(pkt); break;
            case GCProtocol.GC_SET_LORDCARD_NOTI: OnSetLordCardNoti(pkt); break;
            case GCProtocol.GC_SET_RESTZONE_NOTI: OnSetRestZoneNoti(pkt); break;
            case GCProtocol.GC_CHANGE_LORD_NOTI: OnChangeLordNoti(pkt); break;
            case GCProtocol.GC_LEVUP_ZONE_NOTI: OnLevelUpZoneNoti(pkt); break;
            case GCProtocol.GC_LEVUP_ZONE_RES: OnLevelUpZoneRes(pkt); break;

            case GCProtocol.GC_LINK_ZONE_NOTI: OnLinkZoneNoti(pkt); break;
            case GCProtocol.GC_TRIBUTE_MONEY_NOTI: OnNotifyTribute(pkt); break;
            case GCProtocol.GC_UPRISE_TRIBE_NOTI: OnTribeUprising(pkt); break;
            case GCProtocol.GC_ADD_TRIBE_CHAR_NOTI: OnSystemCharAdd(pkt); break;
            case GCProtocol.GC_ADD_GAME_FRIEND_RES: OnAddGameFriend(pkt); break;
            
            case GCProtocol.GC_USE_SIMULATOR_RES: OnSimulatorOn(pkt); break;
            case GCProtocol.GC_ENABLE_SIMULATOR_NOTI: OnEnableSimulator(pkt); break;

            case GCProtocol.GC_SOCKET_ACTIVATED_NOTI: OnSocketActivated(pkt); break;

            case GCProtocol.GC_SET_AUTOPLAY_NOTI: OnSetAutoPlay(pkt); break;
        }
    }

    /// <summary>
    /// Buffers one character's description for InitCharacters. Both start zone and current zone
    /// take the packet's currentZone. The entry is local only when the packet marks a user
    /// character and its characterIdx matches the logged-in account.
    /// </summary>
    void OnCharAdd(SCPacket pkt)
    {
        GC_AddCharNoti rPacket = (GC_AddCharNoti)pkt;
        CharAddInfo addInfo = new CharAddInfo();

        addInfo.characterIdx = rPacket.characterIdx;
        addInfo.charId = rPacket.charId;
        addInfo.seq = rPacket.seq;
        addInfo.charModel = rPacket.charModel;
        addInfo.teamId = rPacket.teamId;
        addInfo.charName = rPacket.name;
        addInfo.country = rPacket.country;
        addInfo.money = rPacket.startMoney;
        addInfo.startZone = rPacket.currentZone;
        addInfo.currentZoneId = rPacket.currentZone;
        // Arena wins start at 0 for characters added this way; the sync packets supply real
        // counts.
        addInfo.arenaWinCount = 0;

        if ((rPacket.userChar) && (rPacket.characterIdx == AppSingleton<AccountSystem>.Instance.CharacterIdx))
        {
            addInfo.bLocalChar = true;
        }
        else
        {
            addInfo.bLocalChar = false;
        }

        mCharAddInfos.Add(addInfo);
    }

    /// <summary>
    /// Ignored once the match has ended so the result screens are not disturbed; unknown senders
    /// are skipped.
    /// </summary>
    void OnCharMoneyChanged(SCPacket pkt)
    {
        GC_ChangeMoneyNoti packet = (GC_ChangeMoneyNoti)pkt;

        if (mState == enGameState.State_End)
        {
            return;
        }

        Character sender = GetCharacter(packet.sender);

        if (sender != null)
        {
            sender.UpdateMoney(packet.money, packet.asset, packet.damaged);
        }
    }

    /// <summary>
    /// Spawns a money-trail effect between the zone and the character. Tribe characters, unknown
    /// senders and unknown zones get no trail.
    /// </summary>
    void OnGetMoneyZone(SCPacket pkt)
    {
        GC_GetMoneyZoneNoti packet = (GC_GetMoneyZoneNoti)pkt;
        Character sender = GetCharacter(packet.charId);

        if (sender == null)
        {
            return;
        }

        if (sender.isTribe)
        {
            return;
        }
        
        ZoneInfo zi = GetZoneInfo(packet.zoneId);

        if (zi == null)
        {
            return;
        }

        GameObject objMoneyTrail = NGUITools.AddChild(GameUIContext.center, Resources.Load("game/money_trail") as GameObject);
        MoneyTrailBhv trail = objMoneyTrail.GetComponent<MoneyTrailBhv>();
        trail.SetMoney(packet.money, packet.asset, 0);
        trail.SetTarget(sender, zi);
    }

    /// <summary>
    /// When the local player's first-turn response arrives, refreshes every character's UI. Only
    /// the first time, it also builds the HUD and removes the first-turn card from the deck.
    /// </summary>
    void OnGetFirstTurnRes(SCPacket pkt)
    {
        GC_GetFirstTurnRes packet = (GC_GetFirstTurnRes)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        if (sender.LocalCharacter)
        {
            foreach (Character chr in mCharacters.Values)
            {
                chr.SetCharUIInfo();
            }

            if (!initDeckAndHud)
            {
                InitHud();
                GameContext.localPlayer.RemoveFirstCard(packet.cardOid);
                initDeckAndHud = true;
            }
        }
    }

    /// <summary>
    /// Chooses the first-turn panel by player count: 2, 3 and 4 players use firstTurnObjs[0], [1]
    /// and [2], and any other count shows nothing. Card oids are resolved in packet order, so an
    /// unknown oid adds a null entry at that position.
    /// </summary>
    void OnGetFirstTurnNoti(SCPacket pkt)
    {
        GC_GetFirstTurnNoti packet = (GC_GetFirstTurnNoti)pkt;

        GameObject obj = null;

        if (packet.charIds.Count == 4)
        {
            obj = UIController.Instance.firstTurnObjs[2];
        }
        else if (packet.charIds.Count == 3)
        {
            obj = UIController.Instance.firstTurnObjs[1];
        }
        else if (packet.charIds.Count == 2)
        {
            obj = UIController.Instance.firstTurnObjs[0];
        }

        if (obj != null)
        {
            obj.SetActive(true);
            FirstTurnBhv bhv = obj.GetComponent<FirstTurnBhv>();
            bhv.initCharCount = packet.charIds.Count;

            List<int> charIds = new List<int>(packet.charIds);
            List<Card> firstCards = new List<Card>();

            foreach (int cardOid in packet.cardOids)
            {
                Card firstCard = GetCard(cardOid);
                firstCards.Add(firstCard);
            }

            bhv.SetCards(charIds, firstCards, packet.totalSts, packet.optActivateds, packet.firstCharId);
        }
    }

    /// <summary>
    /// Shows the round counter and, when an event coin rate above 1 is active, adds the coin icon.
    /// Rates 2 and 4 choose their own sprites; other rates keep the prefab's default sprite.
    /// </summary>
    void OnGameStart(SCPacket pkt)
    {
        if (mapInfo != null)
        {
            mapInfo.round.DisplayRound(mCurrentTurn);
        }

        if (GameContext.EventCoinRate > 1)
        {
            GameObject objCoin = Util.AddChildLocal(GameUIContext.rightbottom, Resources.Load("IngameUI/coin_event") as GameObject);
            EventCoin coinBhv = objCoin.GetComponent<EventCoin>();
            if (coinBhv != null)
            {
                if (GameContext.EventCoinRate == 2)
                {
                    coinBhv.sprCoin.spriteName = "event_coin2_100";
                }
                else if (GameContext.EventCoinRate == 4)
                {
                    coinBhv.sprCoin.spriteName = "event_coin4";
                }
            }

            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.EventCoinUse();
            }
        }
    }

    /// <summary>
    /// Rebuilds a match that is already in progress. The order is: zones, resistances, characters,
    /// deck and HUD, money, zone ownership, and finally SyncMap_Coroutine for the parts that need
    /// the map asset. The packet's lists are parallel arrays, indexed by character slot for ids,
    /// user ids, seqs, models, names, moneys and assets, and by zone index for cards, owners,
    /// levels and defence counts.
    /// </summary>
    void OnGameSync(SCPacket pkt)
    {
        GC_SyncGameNoti packet = (GC_SyncGameNoti)pkt;
        InitZones(packet.mapId, packet.model, packet.posId, packet.maxturn, packet.infos, packet.bPvp);
        GameContext.IsArenalBattle = packet.bArenaBattle;

        enRaceType eZoneType = enRaceType.None;
        List<ZoneResistance> zoneResistances = new List<ZoneResistance>();

        // Groups consecutive zoneBuffs entries by zone race into one list per race. For example,
        // entries Wei, Wei, Oh give Wei two entries and Oh one. All entries for a race must be
        // contiguous, because Dictionary.Add throws on a repeated key. An empty zoneBuffs stores
        // an empty list under enRaceType.None.
        foreach (ZoneResistance zoneResistance in packet.zoneBuffs)
        {
            if (eZoneType == enRaceType.None)
            {
                eZoneType = zoneResistance.zone;
            }
            else if (eZoneType != enRaceType.None && eZoneType != zoneResistance.zone)
            {
                mZoneResistances.Add(eZoneType, zoneResistances);
                zoneResistances = new List<ZoneResistance>();
                eZoneType = zoneResistance.zone;
            }

            zoneResistances.Add(zoneResistance);
        }

        mStartBonus = packet.startbonus;
        mZoneResistances.Add(eZoneType, zoneResistances);
        // A new dictionary is created here, so characters from any earlier setup are no longer
        // reachable through it.
        mCharacters = new SortedDictionary<int, Character>();
        mCurrentTurn = packet.currentTurn;
        mCharIds = new List<int>(packet.charIds);

        for (int i = 0; i < mCharIds.Count; i++)
        {
            CharAddInfo addInfo = new CharAddInfo();
            // The slot whose user id equals the receiving user's id becomes the local character.
            addInfo.bLocalChar = (packet.userIds[i] == packet.userId) ? true : false;
            addInfo.characterIdx = packet.userIds[i];
            addInfo.charId = packet.charIds[i];
            addInfo.seq = packet.seqs[i];
            addInfo.charModel = packet.charModels[i]; 
            addInfo.charName = packet.userNames[i];
            addInfo.country = packet.userCountries[i];
            addInfo.teamId = packet.teamIds[i];
            addInfo.startZone = packet.startzones[i];
            addInfo.currentZoneId = packet.curzones[i];
            addInfo.arenaWinCount = packet.arenaWins[i];
            mCharAddInfos.Add(addInfo);
        }

        InitCharacters();

        List<Card> cards = new List<Card>();

        foreach (int cardOid in packet.playcards)
        {
            Card card = GetCard(cardOid);
            cards.Add(card);
        }

        // Deck and HUD are built here only if the first-turn path has not already built them.
        if (!initDeckAndHud)
        {
            GameContext.localPlayer.InitCardDeck(cards, true);
            InitHud();
            initDeckAndHud = true;
        }

        for (int i = 0; i < mCharIds.Count; i++)
        {
            int charId = packet.charIds[i];
            Character chr = GetCharacter(charId);

            if (chr != null)
            {
                chr.Money = packet.moneys[i];
                chr.Asset = packet.assets[i];
            }
        }

        // Sets up each character's UI, money display and turn-over state in that order. Tutorial
        // maps hide the local autoplay button.
        foreach (Character chr in mCharacters.Values)
        {
            chr.SetCharUIInfo();
            chr.SyncMoney();
            chr.SetTurnOverState();

            if (chr.LocalCharacter && GameDefine.IsTutorialMap(currentMapId))
            {
                chr.PlayerInfo.goAutoPlayButton.SetActive(false);
            }
        }

        // Zones whose owner is INVALID_ID stay unowned. The others get owner, level, defence count
        // and card, with true passed to SetLevel and AddCard as in the other immediate,
        // non-animated paths of this class.
        for (int i = 0; i < packet.zonecards.Count; i++)
        {
            ZoneInfo zi = GetZoneInfo(i);

            if (packet.zonechars[i] != Character.INVALID_ID)
            {
                Character zchr = GetCharacter(packet.zonechars[i]);
                zi.SetOwner(zchr);
                zi.SetLevel(packet.zonelevels[i], true);
                zi.mDefenseCount = packet.zonedefenses[i];
                Card zcard = GetCard(packet.zonecards[i]);
                zi.AddCard(zcard, true);
            }
        }

        // Map-dependent steps run in a coroutine because LoadMap may still be loading the
        // background.
        StartCoroutine( SyncMap_Coroutine(mCurrentTurn, packet.bFirstTurnResult) );
    }

    /// <summary>
    /// Sets bSyncMap while it waits for mapInfo and the local character, then shows the round. If
    /// the first-turn order has already been decided, it recolours the local start zone.
    /// Sync_StartZone polls bSyncMap, so it cannot move characters before this finishes.
    /// </summary>
    IEnumerator SyncMap_Coroutine( int nCurrentTurn, bool bFirstTurnResult )
    {
        bSyncMap = true;
        while (mapInfo == null)
        {
            yield return null;
        }

        while ( GameContext.localCharacter == null )
        {
            yield return null;
        }

        int nStartZone = GameContext.localCharacter.StartZone;
        int nColorSeq = GameContext.localCharacter.ColorSeq;

        mapInfo.round.DisplayRound( nCurrentTurn );

        if ( bFirstTurnResult )
        {
            AdjustStartZoneUvs(nStartZone, nColorSeq);
        }

        bSyncMap = false;
    }

    /// <summary>
    /// Observer version of OnGameSync. It marks GameContext as an observer, builds the same board
    /// state without a card deck, shows the round when the map is already loaded, and adds the game
    /// chat controller.
    /// </summary>
    void OnSyncObserver(SCPacket pkt)
    {
		GameContext.IsObserver = true;

        GC_SyncObserverNoti packet = (GC_SyncObserverNoti)pkt;
        
        InitZones(packet.mapId, packet.model, packet.posId, packet.maxturn, packet.infos, packet.bPvp);
        GameContext.IsArenalBattle = packet.bArenaBattle;

        enRaceType eZoneType = enRaceType.None;
        List<ZoneResistance> zoneResistances = new List<ZoneResistance>();

        foreach (ZoneResistance zoneResistance in packet.zoneBuffs)
        {
            if (eZoneType == enRaceType.None)
            {
                eZoneType = zoneResistance.zone;
            }
            else if (eZoneType != enRaceType.None && eZoneType != zoneResistance.zone)
            {
                mZoneResistances.Add(eZoneType, zoneResistances);
                zoneResistances = new List<ZoneResistance>();
                eZoneType = zoneResistance.zone;
            }

            zoneResistances.Add(zoneResistance);
        }

        mStartBonus = packet.startbonus;
        mZoneResistances.Add(eZoneType, zoneResistances);
        mCharacters = new SortedDictionary<int, Character>();
        mCurrentTurn = packet.currentTurn;
        mCharIds = new List<int>(packet.charIds);

        for (int i = 0; i < mCharIds.Count; i++)
        {
            CharAddInfo addInfo = new CharAddInfo();
            // When no slot matches the user id, no character is marked local and InitCharacters
            // numbers seats 1..n.
            addInfo.bLocalChar = (packet.userIds[i] == packet.userId) ? true : false;
            addInfo.characterIdx = packet.userIds[i];
            addInfo.charId = packet.charIds[i];
            addInfo.seq = packet.seqs[i];
            addInfo.charModel = packet.charModels[i];
            addInfo.charName = packet.userNames[i];
            addInfo.country = packet.userCountries[i];
            addInfo.teamId = packet.teamIds[i];
            addInfo.startZone = packet.startzones[i];
            addInfo.currentZoneId = packet.curzones[i];
            addInfo.arenaWinCount = packet.arenaWins[i];
            mCharAddInfos.Add(addInfo);
        }

        InitCharacters();

        if (!initDeckAndHud)
        {
            InitHud();
            initDeckAndHud = true;
        }
        
        for (int i = 0; i < mCharIds.Count; i++)
        {
            int charId = packet.charIds[i];
            Character chr = GetCharacter(charId);

			if (chr != null) 
			{
				chr.Money = packet.moneys [i];
				chr.Asset = packet.assets [i];
			}
        }

        foreach (Character chr in mCharacters.Values)
        {
            chr.SetCharUIInfo();
            chr.SyncMoney();
            chr.SetTurnOverState();
        }

        for (int i = 0; i < packet.zonecards.Count; i++)
        {
            ZoneInfo zi = GetZoneInfo(i);

            if (packet.zonechars[i] != Character.INVALID_ID)
            {
                Character zchr = GetCharacter(packet.zonechars[i]);
                zi.SetOwner(zchr);
                zi.SetLevel(packet.zonelevels[i], true);
                zi.mDefenseCount = packet.zonedefenses[i];
                Card zcard = GetCard(packet.zonecards[i]);
                zi.AddCard(zcard, true);
            }
        }

        if (mapInfo != null)
        {
            mapInfo.round.DisplayRound(mCurrentTurn);
        }

        Util.AddChildLocal(GameUIContext.bottom, Resources.Load("IngameUI/chat/game_chat_controller") as GameObject);
    }

    /// <summary>
    /// Starts the movement animation; for the local character the camera follows its GameObject.
    /// </summary>
    void OnCharMove(SCPacket pkt)
    {
        GC_MoveCharNoti packet = (GC_MoveCharNoti)pkt;
        Character sender = GetCharacter(packet.sender);
        
        if (sender != null)
        {
            sender.Move(packet.move, packet.time, packet.forward);

            if (sender.LocalCharacter && GameContext.cameraController != null)
            {
                GameContext.cameraController.SetTarget(GameContext.localCharacter.gameObject, false);
            }
        }
    }

	/// <summary>
	/// Lets the character react to passing a zone and returns the local card deck to view-only
	/// mode.
	/// </summary>
	void OnPassCharNoti(SCPacket pkt)
    {
		GC_PassCharNoti packet = (GC_PassCharNoti)pkt;
		Character sender = GetCharacter (packet.sender);

		if (sender != null) 
		{
			sender.OnPass (packet);

			if (sender.LocalCharacter) 
			{
				GameContext.localPlayer.SetCardDeckActType (enCardDeckActType.Act_View, -1);
			}
    	}
	}

    /// <summary>
    /// Ends a move. It hides the indicator, releases the camera for the local player, plays arrival
    /// sounds and tips for special zones, and snaps the character to the zone only if its recorded
    /// position differs from it.
    /// </summary>
    void OnCharMoved(SCPacket pkt)
    {
        GC_MovedCharNoti packet = (GC_MovedCharNoti)pkt;
        Character sender = GetCharacter(packet.sender);
		if (sender == null)
		{
			return;
		}

        sender.HideIndicator();

        ZoneInfo zi = GetZoneInfo(packet.zId);

		if (sender.LocalCharacter && GameContext.cameraController != null) 
        {
            GameContext.cameraController.SetTarget( null, false);
		}

        if (zi != null)
        {
            if (zi.MainType == enZoneMainType.PortressSupport)
            {
                // Shows the first fortress-support tip if it has not been shown yet; otherwise it
                // tries the second one.
                bool bShow = GameUIContext.tipController.ShowOnceGameTip("fortress_support1", 2f);

                if (!bShow)
                {
                    bShow = GameUIContext.tipController.ShowOnceGameTip("fortress_support2", 2f);
                }

                if (SceneSingleton<AudioController>.Instance != null)
                {
                    SceneSingleton<AudioController>.Instance.FortSupportArrived();
                }
            }
            else if (zi.MainType == enZoneMainType.Arena2)
            {
                if (SceneSingleton<AudioController>.Instance != null)
                {
                    SceneSingleton<AudioController>.Instance.Arena2Arrived();
                }
            }
            else if (zi.MainType == enZoneMainType.Altar)
            {
                if (SceneSingleton<AudioController>.Instance != null)
                {
                    SceneSingleton<AudioController>.Instance.Altar2Arrived();
                }
            }
        }
       
		// Skipping the snap when positions already match avoids moving a character that the move
		// animation has already placed.
		if( sender.GetCurrentPos() != packet.zId ){
			sender.MoveToZone (zi);
		}
    }

    void OnCharTalk(SCPacket pkt)
    {
        GC_SendChatGameNoti packet = (GC_SendChatGameNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        sender.AddTalk(packet.chatId, packet.talkId);
    }

    /// <summary>
    /// Formats the general chat string and shows it in the observer chat, or as a talk bubble on
    /// the local character.
    /// </summary>
    void OnSendChatGeneral(SCPacket pkt)
    {
        GC_SendChatGeneralNoti packet = (GC_SendChatGeneralNoti)pkt;
        string msg = Util.GetFormattedLocalization(packet.msg);

        if (GameContext.IsObserver)
        {
            if (GameChatController.Instance != null)
            {
                GameChatController.Instance.AddObserverChat(msg);
            }
        }
        else
        {
            if (GameContext.localCharacter == null)
            {
                return;
            }
            GameContext.localCharacter.AddTalkString(msg);
        }
    }

    /// <summary>
    /// Moves the timer to its default place and opens zone selector 914 over the server's target
    /// zones.
    /// </summary>
    void OnSelectSuddenAttack(SCPacket pkt)
    {
        GC_SelectSuddenAttackNoti packet = (GC_SelectSuddenAttackNoti)pkt;

        if (GameUIContext.timer != null)
        {
            GameUIContext.timer.SetPosition(TimerPosition.Default);
        }

        GameContext.localPlayer.OpenZoneSelector(914, packet.targetzones);
    }

    /// <summary>
    /// Deferred to a coroutine because a sync may still be running.
    /// </summary>
    void OnSetCharStartZone(SCPacket pkt)
    {
        GC_SetCharStartZoneNoti packet = (GC_SetCharStartZoneNoti)pkt;
        StartCoroutine(Sync_StartZone(packet.charId, packet.startzone));
    }

    /// <summary>
    /// Waits until SyncMap_Coroutine clears bSyncMap, then moves the character onto its new start
    /// zone. It updates position, last zone and facing, and recolours the start tile when the
    /// character is local.
    /// </summary>
    IEnumerator Sync_StartZone(int nCharId, int nStartZone)
    {
        while ( bSyncMap )
        {
            yield return null;
        }

        Character chr = GetCharacter(nCharId);
        ZoneInfo newZoneInfo = GetZoneInfo(nStartZone);

        if (chr != null && newZoneInfo != null)
        {
            chr.StartZone = nStartZone;

            newZoneInfo.Arrived(chr, true);
            chr.CurrentPos = newZoneInfo.mZoneId;
            chr.LastZoneInfo = newZoneInfo;
            chr.SetDirection();

            if (chr.LocalCharacter)
            {
                AdjustStartZoneUvs(chr.StartZone, chr.ColorSeq);
            }
        }
    }

    void OnSendChatObserver(SCPacket pkt)
    {
        if (GameChatController.Instance != null)
        {
            GameChatController.Instance.OnSendObserverChat(pkt);
        }
    }

    void OnSendTutorialNoti(SCPacket pkt)
    {
        GC_SendTutorialNoti packet = (GC_SendTutorialNoti)pkt;
        StartCoroutine(LoadTutorialMsg(packet));
    }

    /// <summary>
    /// Waits the packet's delay, given in milliseconds (1500 becomes 1.5 s), then shows the
    /// tutorial message whose text key is "tut_" followed by the message id.
    /// </summary>
    IEnumerator LoadTutorialMsg(GC_SendTutorialNoti rPkt)
    {
        yield return new WaitForSeconds(rPkt.delay / 1000.0f);

        NewTutorialMsgBhv.Load(currentMapId, rPkt.duration, rPkt.msgId, Localization.Get("tut_" + rPkt.msgId, true), rPkt.resumegame);
    }

    /// <summary>
    /// Handles the start-zone pass bonus. Bonuses up to 200000 play honour sound 0 and larger ones
    /// sound 1. Zone 0 uses the bottom troops effect and other start zones the top one. Money is
    /// then taken from the packet and ranks are recomputed.
    /// </summary>
    void OnPassByStartNoti(SCPacket pkt)
    {
        GC_PassByStartNoti packet = (GC_PassByStartNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }
        
        ZoneInfo zi = GetZoneInfo(sender.StartZone);

        if (packet.bonus <= 200000)
        {
            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.InitHonor(0);
            }
        }
        else
        {
            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.InitHonor(1);
            }
        }

        if (zi.mZoneId == 0)
        {
            zi.Add2DLabelEffect("game/troops_bottom_up", Util.DisplayMoneyHonor(packet.bonus), enZoneHitSound.SoundNone);
        }
        else
        {
            zi.Add2DLabelEffect("game/troops_top_up", Util.DisplayMoneyHonor(packet.bonus), enZoneHitSound.SoundNone);
        }

        sender.Money = packet.money;
        sender.OnMoneyUpdated();
        UpdateCharRanks(packet.ranks);
    }

    /// <summary>
    /// Only the local player gets zone selector 910, over its own zones.
    /// </summary>
    void OnLevUpStartNoti(SCPacket pkt)
    {
        GC_LevUpStartNoti packet = (GC_LevUpStartNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        if (sender.LocalCharacter)
        {
            if (GameUIContext.timer != null)
            {
                GameUIContext.timer.SetPosition(TimerPosition.Default);
            }

            List<int> myzones = new List<int>(packet.myzones);
            GameContext.localPlayer.OpenZoneSelector(910, myzones);
        }
    }

    /// <summary>
    /// Clears turn visuals. It turns the character over, hides tips, resets modal state for the
    /// local player, and completes any open arena or card-battle views so none stays on screen into
    /// the next turn.
    /// </summary>
    void OnCharTurnOver(SCPacket pkt)
    {
        GC_TurnOverNoti packet = (GC_TurnOverNoti)pkt;
        Character chr = GetCharacter(packet.curChar);

        if (chr != null)
        {
            chr.TurnOver(false);
        }

        if (GameUIContext.tipController != null)
        {
            GameUIContext.tipController.HideGameTip();
        }

        if (chr != null && chr.LocalCharacter)
        {
            GameUIContext.InitModal();
        }

        if (GameUIContext.eventArena != null)
        {
            GameUIContext.eventArena.Complete();
        }

        if (GameUIContext.cardBattle != null)
        {
            GameUIContext.cardBattle.Complete();
        }

        if (GameUIContext.cardBattleFinal != null)
        {
            GameUIContext.cardBattleFinal.Complete();
        }
    }

    /// <summary>
    /// Creates the client-side card for an oid and replaces any earlier card with the same oid.
    /// </summary>
    void OnAddCardObjNoti(SCPacket pkt)
    {
        GC_AddCardObjNoti packet = (GC_AddCardObjNoti)pkt;
        Card card = new Card(packet.oid, packet.cardId, 
                                packet.charId, packet.friendcard, 
                                packet.level, packet.st, 
                                packet.hp, packet.socketId, 
                                packet.socketLv, packet.system);

        if (mCards.ContainsKey(packet.oid))
        {
            mCards[packet.oid] = card;
        }
        else
        {
            mCards.Add(packet.oid, card);
        }
    }

    /// <summary>
    /// Updates the owner and stats of an existing card; unknown oids are only logged.
    /// </summary>
    void OnUpdateCardObjNoti(SCPacket pkt)
    {
        GC_UpdateCardObjNoti packet = (GC_UpdateCardObjNoti)pkt;

        if (mCards.ContainsKey(packet.oid))
        {
            mCards[packet.oid].SetCardUpdate(packet.charId, packet.st, packet.hp);
        }
        else
        {
            Debug.LogError(string.Format("Update Card Instance {0} is not found", packet.oid));
        }
    }

    /// <summary>
    /// Builds the buff from the packet and attaches it to the target character, not the sender.
    /// </summary>
    void OnAddCharBuffNoti(SCPacket pkt)
    {
        GC_AddCharBuffNoti packet = (GC_AddCharBuffNoti)pkt;
        CharAddBuff buff = new CharAddBuff(packet.id, packet.bufftype, packet.sender, packet.targetvalue, 
                                                packet.remainturn, packet.targetchar, packet.spellId, packet.sync);
        Character chr = GetCharacter(packet.targetchar);

        if (chr == null)
        {
            return;
        }

        chr.AddBuff(buff);
    }

    void OnRemoveCharBuffNoti(SCPacket pkt)
    {
        GC_RemoveCharBuffNoti packet = (GC_RemoveCharBuffNoti)pkt;
        Character chr = GetCharacter(packet.sender);

        if (chr == null)
        {
            return;
        }

        chr.RemoveBuff(packet.buffId);
    }

    /// <summary>
    /// Buffs whose owner value is 300 are counted in GameContext.RandomBuffCount before being
    /// attached to the zone.
    /// </summary>
    void OnAddZoneBuffNoti(SCPacket pkt)
    {
        GC_AddZoneBuffNoti packet = (GC_AddZoneBuffNoti)pkt;
        ZoneAddBuff buff = new ZoneAddBuff(packet.id, packet.bufftype, packet.sender, packet.targetvalue,
                                                packet.remainturn, packet.targetzone, packet.creature, packet.spellId, packet.sync);
        ZoneInfo zoneInfo = GetZoneInfo(packet.targetzone);
        
        if (zoneInfo == null)
        {
            return;
        }

        if (buff.nOwner == 300)
        {
            GameContext.RandomBuffCount++;
        }

        zoneInfo.AddBuff(buff);
    }

    void OnRemoveZoneBuffNoti(SCPacket pkt)
    {
        GC_RemoveZoneBuffNoti packet = (GC_RemoveZoneBuffNoti)pkt;
        ZoneInfo zoneInfo = GetZoneInfo(packet.zId);

        if (zoneInfo == null)
        {
            return;
        }

        zoneInfo.RemoveBuff(packet.buffId);
    }

    void OnAddCardBuffNoti(SCPacket pkt)
    {
        GC_AddCardBuffNoti packet = (GC_AddCardBuffNoti)pkt;
        Card card = GetCard(packet.cardOid);

        if (card == null)
        {
            return;
        }

        CardAddBuff buff = new CardAddBuff(packet.buffId, packet.bufftype, packet.remainturn, packet.targetvalue,
                                        packet.targertchar, packet.targetzone, packet.spellid, packet.sync);
        card.AddBuff(buff);
    }

    void OnRemoveCardBuffNoti(SCPacket pkt)
    {
        GC_RemoveCardBuffNoti packet = (GC_RemoveCardBuffNoti)pkt;
        Card card = GetCard(packet.cardOid);

        if (card == null)
        {
            return;
        }

        card.RemoveBuff(packet.buffId);
    }

    /// <summary>
    /// For the local player, opens portal zone selector 912 and starts its turn.
    /// </summary>
    void OnPortalUseReq(SCPacket pkt)
    {
        GC_StartPortalNoti packet = (GC_StartPortalNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        if (sender.LocalCharacter)
        {
            if (GameUIContext.timer != null)
            {
                GameUIContext.timer.SetPosition(TimerPosition.Default);
            }

            List<int> zones = new List<int>(packet.zones);
            GameContext.localPlayer.OpenZoneSelector(912, zones );
            GameContext.localCharacter.TurnStart();
        }
    }

    /// <summary>
    /// Gives a zone to the sender, taking it from fromId. It sets the new owner at once and plays
    /// the spell's hit effect; after 1 s, PlayChangeOwner updates the world map, price, assets and
    /// ranks.
    /// </summary>
    void OnSpellBeauty(SCPacket pkt)
    {
        GC_UseSpellBeautyNoti packet = (GC_UseSpellBeautyNoti)pkt;
        ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(packet.zId);

        if (zoneInfo == null)
        {
            return;
        }

        Character newOwner = GetCharacter(packet.sender);

        if (newOwner == null)
        {
            return;
        }

        Character fromChr = GetCharacter(packet.fromId);

        if (fromChr == null)
        {
            return;
        }

        Spell spell = SpellTable.Get(packet.sId);

        if (spell == null)
        {
            return;
        }

        zoneInfo.SetOwner(newOwner);

        // Zones 1..6 and 15..20 play the effect rotated by -90 degrees, and all others use 0. For
        // example, zone 3 is rotated and zone 7 is not.
        if ((zoneInfo.mZoneId > 0 && zoneInfo.mZoneId < 7) ||
            (zoneInfo.mZoneId > 14 && zoneInfo.mZoneId < 21))
        {
            zoneInfo.PlayEffect(spell.mHitEffect, enZoneEffectPos.Creature, -90f);
        }
        else
        {
            zoneInfo.PlayEffect(spell.mHitEffect, enZoneEffectPos.Creature, 0f);
        }

        List<int> ranks = new List<int>(packet.ranks);

        StartCoroutine(PlayChangeOwner(zoneInfo, fromChr, newOwner, 1.0f, packet.asset2, packet.asset, ranks));
    }

    /// <summary>
    /// Swaps a zone's card by spell using the exchange animation. Observers also see the returned
    /// card added to the caster's hand.
    /// </summary>
    void OnUseSpellChangeCardNoti(SCPacket pkt)
    {
        GC_UseSpellChangeCardNoti packet = (GC_UseSpellChangeCardNoti)pkt;
        ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(packet.zId);

        if (zoneInfo == null)
        {
            return;
        }

        Character changer = GetCharacter(packet.sender);

        if (changer == null)
        {
            return;
        }

        Card changeCard = GetCard(packet.cardOid);

        if (changeCard == null)
        {
            return;
        }

        Card returnCard = GetCard(packet.returnCardOid);

        if (returnCard == null)
        {
            return;
        }

        if (SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.ChangeCard();
        }

        PlayChangeCardBySpell(zoneInfo, changer, changeCard, returnCard, packet.sId);

        if (GameContext.IsObserver)
        {
            changer.PlayerInfo.AddHandCard(returnCard);
        }
    }

    /// <summary>
    /// Gives the zone from the sender to toId, with the same delayed ownership update as
    /// OnSpellBeauty.
    /// </summary>
    void OnSpellDonation(SCPacket pkt)
    {
        GC_UseSpellDonationNoti packet = (GC_UseSpellDonationNoti)pkt;
        ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(packet.zId);

        if (zoneInfo == null)
        {
            return;
        }

        Character fromChr = GetCharacter(packet.sender);

        if (fromChr == null)
        {
            return;
        }

        Character newOwner = GetCharacter(packet.toId);

        if (newOwner == null)
        {
            return;
        }

        Spell spell = SpellTable.Get(packet.sId);

        if (spell == null)
        {
            return;
        }

        zoneInfo.SetOwner(newOwner);
        zoneInfo.PlayEffect(spell.mHitEffect, enZoneEffectPos.Creature, 0f);

        List<int> ranks = new List<int>(packet.ranks);

        StartCoroutine(PlayChangeOwner(zoneInfo, fromChr, newOwner, 1.0f, packet.asset, packet.tasset, ranks));
    }

    /// <summary>
    /// Plays the hit effect, clears the target zone, then updates the target character's asset and
    /// the ranks.
    /// </summary>
    void OnSpellThunder(SCPacket pkt)
    {
        GC_UseSpellThunderNoti packet = (GC_UseSpellThunderNoti)pkt;
        ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(packet.zId);

        if (zoneInfo == null)
        {
            return;
        }

        Character caster = GetCharacter(packet.sender);

        if (caster == null)
        {
            return;
        }

        Character chr = GetCharacter(packet.tChr);

        if (chr == null)
        {
            return;
        }

        Spell spell = SpellTable.Get(packet.sId);

        if (spell == null)
        {
            return;
        }

        zoneInfo.PlayEffect(spell.mHitEffect, enZoneEffectPos.Troops, 0f);

        zoneInfo.Reset();

        if (chr != null)
        {
            chr.Asset = packet.asset;
            chr.OnAssetUpdated();
        }

        List<int> ranks = new List<int>(packet.ranks);
        UpdateCharRanks(ranks);
    }

    /// <summary>
    /// Sets the caster's money from the packet and re-ranks in the packet's order.
    /// </summary>
    void OnUseSpellMoneyNoti(SCPacket pkt)
    {
        GC_UseSpellMoneyNoti packet = (GC_UseSpellMoneyNoti)pkt;
        Character caster = GetCharacter(packet.sender);

        if (caster == null)
        {
            return;
        }

        List<int> ranks = new List<int>(packet.ranks);

        for (int i = 0; i < ranks.Count; i++)
        {
            Character chr = GetCharacter(ranks[i]);

            if (chr == null || chr == caster)
            {
                continue;
            }

            ZoneInfo zoneinfo = GetZoneInfo(chr.GetCurrentPos());

            if (zoneinfo == null)
            {
                continue;
            }
        }

        caster.Money = packet.money;
        caster.OnAssetUpdated();

        UpdateCharRanks(ranks);
    }

    /// <summary>
    /// Plays the spell's label effect on each listed zone and skips unknown zone ids.
    /// </summary>
    void OnUseSpellMoraleNoti(SCPacket pkt)
    {
        GC_UseSpellMoraleNoti packet = (GC_UseSpellMoraleNoti)pkt;
        Character caster = GetCharacter(packet.sender);

        if (caster == null)
        {
            return;
        }

        Spell spell = SpellTable.Get(packet.spellId);

        if (spell == null)
        {
            return;
        }

        for (int i = 0; i < packet.zones.Count; i++)
        {
            ZoneInfo zoneinfo = GetZoneInfo(packet.zones[i]);

            if (zoneinfo == null)
            {
                continue;
            }

            zoneinfo.Add2DLabelEffect(spell.mHitEffect, string.Empty, enZoneHitSound.SoundTollInit, enZoneEffectPos.Troops);
        }
    }

    /// <summary>
    /// Swaps two zones: the caster takes myZone and the other player takes otherZone, each with a
    /// camp-change effect in its new owner's colour. Both assets and the ranks follow.
    /// </summary>
    void OnUseSpellZoneChange(SCPacket pkt)
    {
        GC_UseSpellZoneChangeNoti packet = (GC_UseSpellZoneChangeNoti)pkt;

        Character caster = GetCharacter(packet.charId);
        ZoneInfo myZone = GetZoneInfo(packet.myZone);
        myZone.SetOwner(caster);
        myZone.Add3DEffectInstantly(string.Format("effect/camp_change_{0}", caster.ColorSeq), enZoneEffectPos.Zone);
        myZone.Add3DEffectInstantly("effect/zone_change", enZoneEffectPos.Zone);

        Character other = GetCharacter(packet.otherId);
        ZoneInfo otherZone = GetZoneInfo(packet.otherZone);
        otherZone.SetOwner(other);
        otherZone.Add3DEffectInstantly(string.Format("effect/camp_change_{0}", other.ColorSeq), enZoneEffectPos.Zone);
        otherZone.Add3DEffectInstantly("effect/zone_change", enZoneEffectPos.Zone);

        caster.Asset = packet.asset;
        caster.OnAssetUpdated();

        other.Asset = packet.otherAsset;
        other.OnAssetUpdated();

        UpdateCharRanks(packet.ranks);
    }

    /// <summary>
    /// Updates the support zone. When money was paid out to fortresses, it shows a label on each
    /// one: exactly 200000 shows "text_20T", more shows "text_30T", and less shows "text_10T".
    /// </summary>
    void OnLevUpPortSupport(SCPacket pkt)
    {
        GC_LevupFortSupportNoti packet = (GC_LevupFortSupportNoti)pkt;
        ZoneInfo zoneinfo = GetZoneInfo(packet.zoneId);

        if (zoneinfo == null)
        {
            return;
        }

        zoneinfo.UpdateSupport(packet.zoneLv, packet.money);

        if (packet.fortress.Count > 0 && packet.money > 0)
        {
            zoneinfo.PlaySupport();

            for (int i = 0; i < packet.fortress.Count; i++)
            {
                ZoneInfo fortressZone = GetZoneInfo(packet.fortress[i]);
                string strEff = "text_10T";

                if (packet.money == 200000)
                {
                    strEff = "text_20T";
                }
                else if (packet.money > 200000)
                {
                    strEff = "text_30T";
                }

                fortressZone.Add2DLabelEffect("bundle/Zone_support", strEff, enZoneHitSound.SoundBattleThrough);
            }
        }
    }

    /// <summary>
    /// Switches background music to the coin-map track.
    /// </summary>
    void OnSendCoinMap(SCPacket pkt)
    {
        if (AppSingleton<BGMPlayer>.Instance != null)
        {
            AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_coinmap");
        }
    }

    /// <summary>
    /// Advances the round. Tutorial funnel steps are logged for rounds 1..3, using the value before
    /// the increment. Ten rounds before the limit the late-game music and hurry voice start (limit
    /// 30 triggers at round 20). The final round plays the last-turn voice. Otherwise, after round
    /// 10 on weekly dungeons, the give-up option is shown.
    /// </summary>
    void OnRoundOver(SCPacket pkt)
    {
        if (GameDefine.IsTutorialMap(currentMapId))
        {
            if (mCurrentTurn == 1)
            {
                AppSingleton<AccountSystem>.Instance.TrackUserFunnel("TutorialStep1");
            }
            else if (mCurrentTurn == 2)
            {
                AppSingleton<AccountSystem>.Instance.TrackUserFunnel("TutorialStep2");
            }
            else if (mCurrentTurn == 3)
            {
                AppSingleton<AccountSystem>.Instance.TrackUserFunnel("TutorialStep3");
            }
        }

        ++mCurrentTurn;

        if (mapInfo != null)
        {
            mapInfo.round.DisplayRound(mCurrentTurn);
        }

        if (mCurrentTurn == mMaxTurn - 10)
        {
            if (AppSingleton<BGMPlayer>.Instance != null)
            {
                if (GameContext.gameStage.isRedWall)
                {
                    AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_redwall_01");
                }
                else
                {
                    AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_game_01");
                }
            }

            if (SceneSingleton<VoiceAudioController>.Instance != null)
            {
                SceneSingleton<VoiceAudioController>.Instance.HurryAlert();
            }
        }
        else if (mCurrentTurn == mMaxTurn)
        {
            if (SceneSingleton<VoiceAudioController>.Instance != null)
            {
                SceneSingleton<VoiceAudioController>.Instance.LastTurn();
            }
        }
        else if (mCurrentTurn > 10 && GameDefine.IsWeeklyDungeon(currentMapId))
        {
            GameContext.localCharacter.PlayerInfo.DisplayGiveupWeeklyDungeon();
        }
    }

    /// <summary>
    /// Assigns ranks from a list of character ids that the server has already ordered. Equal
    /// money-plus-asset totals share a rank, and the next different total takes its list position
    /// plus one: totals 500, 500, 300 give ranks 1, 1, 3. Unknown ids are skipped without changing
    /// the running total.
    /// </summary>
    void UpdateCharRanks(List<int> ranks)
    {
        int rank = 1;
        int totalValue = 0;

        for (int i = 0; i < ranks.Count; i++)
        {
            Character chr = GetCharacter(ranks[i]);

            if (chr == null)
            {
                continue;
            }

            int chrTotalValue = chr.Asset + chr.Money;

            if (i > 0 && chrTotalValue != totalValue)
            {
                rank = i + 1;
            }

            chr.Rank = rank;
            chr.OnRankUpdated();
            totalValue = chrTotalValue;
        }
    }

    void OnCharRanks(SCPacket pkt)
    {
        GC_CharRanksNoti packet = (GC_CharRanksNoti)pkt;
        List<int> ranks = new List<int>(packet.ranks);
        UpdateCharRanks(ranks);

    }

    /// <summary>
    /// Handles a confiscation. It shows the new owner's camp effect and label at once, then
    /// PlayChangeOwner applies assets with no delay and no re-ranking.
    /// </summary>
    void OnChangeOwnerNoti(SCPacket pkt)
    {
        GC_ChangeOwnerNoti packet = (GC_ChangeOwnerNoti)pkt;
        Character newOwner = GetCharacter(packet.toId);
        Character fromChr = GetCharacter(packet.fromId);
        ZoneInfo zoneInfo = GetZoneInfo(packet.zId);

        zoneInfo.SetOwner(newOwner);
        zoneInfo.Add3DEffectInstantly(string.Format("effect/camp_change_{0}", newOwner.ColorSeq), enZoneEffectPos.Zone);
        zoneInfo.Add2DLabelEffect("bundle/Zone_confiscation", string.Empty, enZoneHitSound.SoundBattleThrough, enZoneEffectPos.Zone);

        StartCoroutine(PlayChangeOwner(zoneInfo, fromChr, newOwner, 0f, packet.asset2, packet.asset, null));
    }

    /// <summary>
    /// Resolves stepping onto an ambushed zone. With a card, the ambush card animation plays.
    /// Without one, spell 411's late effect runs, the sender loses, the zone's ambush owner wins,
    /// and the ambush is cleared.
    /// </summary>
    void OnCharOccupyAmbush(SCPacket pkt)
    {
        GC_OccupyAmbushNoti packet = (GC_OccupyAmbushNoti)pkt;
        Character sender = GetCharacter(packet.sender);
        if (sender == null)
        {
            return;
        }
        Character ambushOwner = GetCharacter(packet.ambushowner);
        if (ambushOwner == null)
        {
            return;
        }
        if (sender.LocalCharacter)
        {
            GameContext.localPlayer.SetCardDeckActType(enCardDeckActType.Act_View, -1);
        }
        ZoneInfo zoneInfo = GetZoneInfo(packet.zId);
        if (zoneInfo == null)
        {
            return;
        }

        Card card = GetCard(packet.cardOid);

        if (card != null)
        {
            PlayAmbushCard(zoneInfo, sender, card, ambushOwner);
        }
        else
        {
            Spell spell = SpellTable.Get(411);
            if (spell != null)
            {
                spell.OnLateUse(zoneInfo, null);
            }

            if (sender.LocalCharacter)
            {
                if (SceneSingleton<VoiceAudioController>.Instance != null)
                {
                    SceneSingleton<VoiceAudioController>.Instance.SpellAmbush();
                }
            }
            StartCoroutine(sender.OnBattleLose());

            if (zoneInfo != null)
            {
                Character caster = zoneInfo.AmbushOwner;

                if ( caster != null )
                {
                    StartCoroutine( caster.OnBattleWin());
                }
            }
            zoneInfo.AmbushOwner = null;
        }
    }

    /// <summary>
    /// Records the ambush owner only when the zone has none, so the first ambush stays in place.
    /// </summary>
    void OnZoneAmbush(SCPacket pkt)
    {
        GC_UseSpellAmbushNoti packet = (GC_UseSpellAmbushNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        ZoneInfo zi = GetZoneInfo(packet.zId);

        if (zi == null)
        {
            return;
        }

        if (zi.AmbushOwner == null)
        {
            zi.AmbushOwner = GetCharacter(packet.sender);
        }
    }

    /// <summary>
    /// Only remote characters start their turn here; the local character's TurnStart is called from
    /// the portal and rest-zone handlers.
    /// </summary>
    void OnCharTurnStart(SCPacket pkt)
    {
        GC_StartTurnNoti packet = (GC_StartTurnNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        if (!sender.LocalCharacter)
        {
            sender.TurnStart();
        }
    }

    /// <summary>
    /// Passes the dice request to the local player through SendMessage; requests for other players
    /// are ignored.
    /// </summary>
    void OnRollDiceReq(SCPacket pkt)
    {
        GC_StartDiceNoti packet = (GC_StartDiceNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        if (sender.LocalCharacter)
        {
            GameContext.localPlayer.SendMessage("OnRollDiceReq", packet);
        }
    }

    /// <summary>
    /// Only resolves the sender; a skipped turn has no visual effect here.
    /// </summary>
    void OnCharTurnSkip(SCPacket pkt)
    {
        GC_SkipTurnNoti packet = (GC_SkipTurnNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }
    }

    /// <summary>
    /// Only observers track hand cards for other players; unknown oids are left out of the list.
    /// </summary>
    void OnInitHandCards(SCPacket pkt)
    {
        GC_InitHandCardNoti packet = (GC_InitHandCardNoti)pkt;
        Character sender = GetCharacter(packet.charId);

        if (sender == null)
        {
            return;
        }

        if (GameContext.IsObserver)
        {
            List<Card> handcards = new List<Card>();

            for (int i = 0; i < packet.handcards.Count; i++)
            {
                Card cardex = GetCard(packet.handcards[i]);

                if (cardex != null)
                {
                    handcards.Add(cardex);
                }
            }

            sender.PlayerInfo.InitHandCard(handcards);
        }
    }

    /// <summary>
    /// Shows the random buff message for three zones, so packet.zones needs at least three entries.
    /// English and Indonesian show full zone names, and other languages a shortened form from
    /// TrimMiddle.
    /// </summary>
    void OnRandomBuffNoti(SCPacket pkt)
    {
        GC_RandomBuffNoti packet = (GC_RandomBuffNoti)pkt;
        GameObject obj = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/randombuff_message") as GameObject);
        RandomBuffMessage rndmBuffBhv = obj.GetComponent<RandomBuffMessage>();

        ZoneInfo zone0 = GetZoneInfo(packet.zones[0]);
        ZoneInfo zone1 = GetZoneInfo(packet.zones[1]);
        ZoneInfo zone2 = GetZoneInfo(packet.zones[2]);
        string strZones = string.Empty;

        if (Localization.language == "English" ||
            Localization.language == "Indonesian")
        {
            strZones = string.Format("[ {0} ], [ {1} ], [ {2} ]", zone0.Name, zone1.Name, zone2.Name);
        }
        else
        {
            strZones = string.Format("[ {0} ], [ {1} ], [ {2} ]", Util.TrimMiddle(zone0.Name), Util.TrimMiddle(zone1.Name), Util.TrimMiddle(zone2.Name));
        }

        // Formatting with an empty argument array keeps the localized text as it is, unless it
        // contains placeholders.
        string strMsg = string.Format(Localization.Get(packet.msg, true), new object[] { });

        rndmBuffBhv.zoneLabel.text = strZones;
        rndmBuffBhv.descLabel.text = strMsg;
    }

    /// <summary>
    /// Handles event coins. If the account's team coin belongs to this user, or to the teammate
    /// found by pairing room slots, a one-time team-coin notice names whose coin it is. The rate is
    /// shown divided by 10 with one decimal, so 20 reads "2.0". The solo coin icon appears only
    /// when the packet asks for it and no team coin was used. The rate and friend flag are stored
    /// last.
    /// </summary>
    void OnUseEventCoin(SCPacket pkt)
    {
        GC_UseEventCoinNoti packet = (GC_UseEventCoinNoti)pkt;

        List<RoomUserInfo> users = AccountSystem.User.GetRoomUsers();
        KeyValuePair<long, int> teamCoinInfo = AccountSystem.User.GetTeamCoinInfo();

        if (packet.rate > 0 && users.Count > 0)
        {
            if (teamCoinInfo.Key == AccountSystem.User.CharacterIdx && teamCoinInfo.Value != 0)
            {
                if (!useTeamCoin)
                {
                    NoticeObject.Write(1, false, string.Format(Localization.Get("oui_ingame_teamcoin", true), AccountSystem.User.NickName, (packet.rate / 10.0f).ToString("F1")), 6f);
                }

                useTeamCoin = true;
            }
            else
            {
                int myTeam = users.FindIndex(user => user.nCharacterIdx == AccountSystem.User.CharacterIdx);

                if (myTeam != -1)
                {
                    // Even slots pair with the next slot and odd slots with the previous one: 2
                    // pairs with 3, and 3 with 2.
                    int teamMatePos = myTeam + (myTeam % 2 == 0 ? 1 : -1);

                    if (teamMatePos < users.Count && teamCoinInfo.Key == users[teamMatePos].nCharacterIdx && teamCoinInfo.Value != 0)
                    {
                        if (!useTeamCoin)
                        {
                            NoticeObject.Write(1, false, string.Format(Localization.Get("oui_ingame_teamcoin", true), users[teamMatePos].szCharacterName, (packet.rate / 10.0f).ToString("F1")), 6f);
                        }

                        useTeamCoin = true;
                    }
                }
            }
        }

        if (packet.bInstanceShow && !useTeamCoin)
        {
            GameObject objCoin = Util.AddChildLocal(GameUIContext.rightbottom, Resources.Load("IngameUI/coin_event") as GameObject);
            EventCoin coinBhv = objCoin.GetComponent<EventCoin>();
            if (coinBhv != null)
            {
                if (packet.rate == 20)
                {
                    coinBhv.sprCoin.spriteName = "event_coin2_100";
                }
                else if (packet.rate == 40)
                {
                    coinBhv.sprCoin.spriteName = "event_coin4";
                }
            }

            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.EventCoinUse();
            }
        }

        GameContext.EventCoinRate = packet.rate;
        GameContext.EventCoinPlayFriend = packet.bPlayFriend;
    }

    /// <summary>
    /// Updates the remaining-card count, then adds the card to the local hand or, for observers, to
    /// that player's panel.
    /// </summary>
    void OnAddHandCardNoti(SCPacket pkt)
    {
        GC_AddHandCardNoti packet = (GC_AddHandCardNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        Card card = GetCard(packet.cardOid);

        if (card == null)
        {
            return;
        }

        sender.SetRemainCardCount(packet.remain);

        if (sender.LocalCharacter)
        {
            GameContext.localPlayer.AddHandCard(card, packet.show);
        }

        if (GameContext.IsObserver)
        {
            sender.PlayerInfo.AddHandCard(card);
        }
    }

    /// <summary>
    /// Removes the card from the local hand by oid, or from the observed player's panel.
    /// </summary>
    void OnRemoveHandCardNoti(SCPacket pkt)
    {
        GC_RemoveCardNoti packet = (GC_RemoveCardNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        Card card = GetCard(packet.cardOid);

        if (card == null)
        {
            return;
        }

        if (sender.LocalCharacter)
        {
            GameContext.localPlayer.RemoveHandCard(packet.cardOid);
        }

        if (GameContext.IsObserver)
        {
            sender.PlayerInfo.RemoveHandCard(card);
        }
    }

    /// <summary>
    /// For the local player, hands the returned card to the remain-deck view; the count update
    /// applies to every player.
    /// </summary>
    void OnSetRemainCardNoti(SCPacket pkt)
    {
        GC_SetRemainCardNoti packet = (GC_SetRemainCardNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        if (sender.LocalCharacter)
        {
            Card card = GetCard(packet.cardOid);
            RemainDecksBhv.Instance.SetReturnCard(packet.bInstant, card);
        }

        sender.SetRemainCardCount(packet.remain);
    }

    /// <summary>
    /// Creates the character's UI first when it has none, since the lord card is shown there.
    /// </summary>
    void OnSetLordCardNoti(SCPacket pkt)
    {
        GC_SetLordCardNoti packet = (GC_SetLordCardNoti)pkt;
        Character sender = GetCharacter(packet.charId);

        if (sender == null)
        {
            return;
        }

        if (sender.PlayerInfo == null)
        {
            sender.SetCharUIInfo();

            if (sender.LocalCharacter && GameDefine.IsTutorialMap(currentMapId))
            {
                sender.PlayerInfo.goAutoPlayButton.SetActive(false);
            }
        }

        sender.SetLordCard(packet.lordId, packet.lordLv);
    }

    /// <summary>
    /// Creates the rest-zone effect once, parented to the rest zone with zero local offset and
    /// rotation, then shows the effect for the spell id.
    /// </summary>
    void OnSetRestZoneNoti(SCPacket pkt)
    {
        GC_SetRestZoneNoti packet = (GC_SetRestZoneNoti)pkt;

        if (GameContext.restEff == null)
        {
            ZoneInfo restZone = GetZoneInfo(GetRestZoneID());
            GameObject objRestEff = Instantiate(Resources.Load("game/RestZoneEffects") as GameObject) as GameObject;
            objRestEff.transform.parent = restZone.mObjZone.transform;
            objRestEff.transform.localPosition = Vector3.zero;
            objRestEff.transform.localRotation = Quaternion.identity;
            GameContext.restEff = objRestEff.GetComponent<RestZoneEffBhv>();
        }

        GameContext.restEff.SetEffect(packet.nSpellId); 
    }

    /// <summary>
    /// Forwards the sell notice to the local player through SendMessage.
    /// </summary>
    void OnCharSellZone(SCPacket pkt)
    {
        GC_SellZoneNoti packet = (GC_SellZoneNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        if (sender.LocalCharacter)
        {
            GameContext.localPlayer.SendMessage("OnCharSellZone", packet);
        }
    }

    /// <summary>
    /// Plays the controlled-dice sound when flagged, then runs the dice animation with the red and
    /// black values.
    /// </summary>
    void OnRollDice(SCPacket pkt)
    {
        GC_RollDiceRes packet = (GC_RollDiceRes)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        if (packet.controlled && SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.DiceControl();
        }

        StartCoroutine(PlayDiceAnimation(sender, packet.rVal, packet.bVal));
    }

    /// <summary>
    /// Handles a card exchange made without a spell. It returns the deck to view mode for the local
    /// player and plays the exchange animation; observers also get the returned card in the hand.
    /// </summary>
    void OnChangeCardRes(SCPacket pkt)
    {
        GC_ChangeCardRes packet = (GC_ChangeCardRes)pkt;
        Character changer = GetCharacter(packet.sender);

        if (changer == null)
        {
            return;
        }

        ZoneInfo zoneInfo = GetZoneInfo(packet.zId);

        if (zoneInfo == null)
        {
            return;
        }

        Card changeCard = GetCard(packet.cardOid);

        if (changeCard == null)
        {
            return;
        }

        Card returnCard = GetCard(packet.returnCardOid);

        if (returnCard == null)
        {
            return;
        }

        if (changer.LocalCharacter)
        {
            GameContext.localPlayer.SetCardDeckActType(enCardDeckActType.Act_View, -1);
        }

        PlayChangeCard(zoneInfo, changer, changeCard, returnCard);

        if (GameContext.IsObserver)
        {
            changer.PlayerInfo.AddHandCard(returnCard);
        }
    }

	/// <summary>
	/// Checks the sender and the spell, then runs PlayOpenSpell with the selection data.
	/// </summary>
	void OnStartSpellNoti(SCPacket pkt)
	{
		GC_StartSpellNoti packet = (GC_StartSpellNoti)pkt;

		Character chr = GetCharacter (packet.sender);

        if (chr == null)
        {
            return;
        }

		Spell spell = SpellTable.Get (packet.spellId);

        if (spell == null)
        {
            return;
        }

        StartCoroutine(PlayOpenSpell(chr, packet.spellId, packet.available, packet.noselectuse, packet.replace, packet.zones, packet.zones2));
	}

	/// <summary>
	/// Passes the result packet to the spell's own handling.
	/// </summary>
	void OnSpellUse(SCPacket pkt)
	{
		GC_UseSpellRes packet = (GC_UseSpellRes)pkt;

		Character chr = GetCharacter (packet.sender);

        if (chr == null)
        {
            return;
        }

		Spell spell = SpellTable.Get (packet.spellid);
		spell.OnUse (packet);
	}

	/// <summary>
	/// Only the local defender is offered the defence equipment.
	/// </summary>
	void OnStartEquipDefenseNoti(SCPacket pkt)
	{
        GC_StartEquipDefenseNoti packet = (GC_StartEquipDefenseNoti)pkt;

		Character defender = GetCharacter (packet.defender);

        if (defender == null)
        {
            return;
        }
        
        if (defender.LocalCharacter)
        {
            GameContext.localPlayer.OnEquipDefenseUse(packet);
        }
	}

    /// <summary>
    /// If the defence equipment was not used, the blocked spell is replayed by building a
    /// GC_UseSpellRes from this packet. If it was used, spell 406's late effect runs on the target
    /// zone, or on the target character when targetzone is -1.
    /// </summary>
    void OnUseEquipDefenseRes(SCPacket pkt)
    {
        GC_UseEquipDefenseRes packet = (GC_UseEquipDefenseRes)pkt;
        Character ownner = GetCharacter(packet.sender);

        if (ownner == null)
        {
            return;
        }
        
        if (!packet.use)
        {
            GC_UseSpellRes res = new GC_UseSpellRes();
            
            res.sender = packet.sender;
            res.spellid = packet.spellid;
            res.targetchar = packet.targetchar;
            res.targetzone = packet.targetzone;
            res.targetzone2 = packet.targetzone2;

            Spell spellUse = SpellTable.Get(packet.spellid);

            if (spellUse != null)
            {
                spellUse.OnUse(res);
            }
        }
        else
        {
            Spell spell = SpellTable.Get(406);

            if (packet.targetzone != -1)
            {
                spell.OnLateUse(GetZoneInfo(packet.targetzone), null);
            }
            else
            {
                spell.OnLateUse(null, GetCharacter(packet.targetchar));
            }
        }
    }

    /// <summary>
    /// For the local player, opens the rest-zone equipment choice and starts its turn.
    /// </summary>
    void OnStartEquipRestZoneNoti(SCPacket pkt)
    {
        GC_StartEquipRestZoneNoti packet = (GC_StartEquipRestZoneNoti)pkt;
        Character ownner = GetCharacter(packet.sender);

        if (ownner == null)
        {
            return;
        }
        
        if (ownner.LocalCharacter)
        {
            GameContext.localPlayer.OnEquipRestUse(packet);
            GameContext.localCharacter.TurnStart();
        }
    }

    /// <summary>
    /// Runs the equipment spell's late effect on the sender.
    /// </summary>
    void OnUseEquipRestZoneRes(SCPacket pkt)
    {
        GC_UseEquipRestZoneRes packet = (GC_UseEquipRestZoneRes)pkt;
        Character chr = GetCharacter(packet.sender);

        if (chr == null)
        {
            return;
        }
        
        Spell spell = SpellTable.Get(packet.spellid);

        if (spell == null)
        {
            return;
        }

        spell.OnLateUse(null, chr);
    }

    /// <summary>
    /// Applies only to the local player with an available altar spell. It plays the spell's voice
    /// line and, unless the spell needs no selection, opens the zone selector, or the two-list
    /// selector when the scope is own plus other.
    /// </summary>
    void OnGetRestSpellNoti(SCPacket pkt)
    {
        GC_GetRestSpellNoti packet = (GC_GetRestSpellNoti)pkt;
        Character chr = GetCharacter(packet.sender);

        if (chr == null)
        {
            return;
        }

        if (packet.available && chr.LocalCharacter)
        {
            Spell spell = SpellTable.Get(packet.spellId);

            if (SceneSingleton<VoiceAudioController>.Instance != null)
            {
                SceneSingleton<VoiceAudioController>.Instance.UseAltarSpell(packet.spellId);
            }

            if (!packet.noselectuse)
            {
                if (spell.mTargetType == enSpellTarget.Zone)
                {
                    if (spell.mUserScope == enSpellScope.OwnPlusOther)
                    {
                        GameContext.localPlayer.OpenZoneChangeSelector(packet.spellId, packet.zones, packet.zones2);
                    }
                    else
                    {
                        GameContext.localPlayer.OpenZoneSelector(packet.spellId, packet.zones);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays spell 403's late effect on the sender.
    /// </summary>
    void OnPortalUse(SCPacket pkt)
    {
        GC_UsePortalRes packet = (GC_UsePortalRes)pkt;
        Spell spell = SpellTable.Get(403);
        Character chr = GetCharacter(packet.sender);

        spell.OnLateUse(null, chr);
    }

	/// <summary>
	/// Opens the deck view at once when delayTime is 0; otherwise PlayOpenDeck waits delayTime
	/// milliseconds first (2000 becomes 2 s).
	/// </summary>
	void OnOpenDeckNoti(SCPacket pkt)
	{        
		GC_OpenDeckNoti packet = (GC_OpenDeckNoti)pkt;

        if (packet.delayTime == 0)
        {
            GameObject objOpenDeck = Instantiate(Resources.Load("IngameUI/OpenDeck") as GameObject) as GameObject;
            OpenDeckBhv openDeckBhv = objOpenDeck.GetComponent<OpenDeckBhv>();
            openDeckBhv.SetOpenDeck(packet.acttype, packet.zId, packet.passbtn);
        }
        else
        {
            StartCoroutine(PlayOpenDeck(packet.acttype, packet.zId, packet.passbtn, packet.delayTime / 1000.0f));
        }
	}

    IEnumerator PlayOpenDeck(enCardDeckActType type, int zoneId, bool btnPass, float fDelayTime)
    {
        yield return new WaitForSeconds( fDelayTime );

        GameObject objOpenDeck = Instantiate(Resources.Load("IngameUI/OpenDeck") as GameObject) as GameObject;
        OpenDeckBhv deckBhv = objOpenDeck.GetComponent<OpenDeckBhv>();
        deckBhv.SetOpenDeck(type, zoneId, btnPass);
    }

    /// <summary>
    /// Handles a recruit gamble. It checks the zone, the character and both cards, then plays the
    /// recruit animation; observers also see the gained card in the hand.
    /// </summary>
    void OnEventGamble(SCPacket pkt)
    {
        GC_UseEventGambleRes packet = (GC_UseEventGambleRes)pkt;

        ZoneInfo zoneInfo = GetZoneInfo(packet.zoneId);

        if (zoneInfo == null)
        {
            return;
        }

        Character chr = GetCharacter(packet.sender);

        if (chr == null)
        {
            return;
        }

        Card useCard = GetCard(packet.useCardOid);

        if (useCard == null)
        {
            return;
        }

        Card getCard = GetCard(packet.getCardOid);

        if (getCard == null)
        {
            return;
        }

        if (chr.LocalCharacter)
        {
            GameContext.localPlayer.SetCardDeckActType(enCardDeckActType.Act_View, -1);
        }

        StartCoroutine(PlayRecruitCard(zoneInfo, chr, useCard, getCard));

        if (GameContext.IsObserver)
        {
            chr.PlayerInfo.AddHandCard(getCard);
        }
    }

    /// <summary>
    /// Stores the battle data in mLastBattleResult, turning talk ids into "talk_{id}" keys, and
    /// sends analytics for the local side. It then shows the battle unless it is a Tribe zone
    /// defended by the local player.
    /// </summary>
    void OnStartBattleRes(SCPacket pkt)
    {
        GC_StartBattleRes packet = (GC_StartBattleRes)pkt;

        if (packet.suddenattack && SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.SuddenAttack();
        }

        ZoneInfo zoneInfo = GetZoneInfo(packet.zId);
        Character attacker = GetCharacter(packet.attChr);

        if (attacker.LocalCharacter)
        {
            GameContext.localPlayer.SetCardDeckActType(enCardDeckActType.Act_View, -1);
        }

        Character defender = GetCharacter(packet.dfChr);

        if (defender.LocalCharacter)
        {
            GameContext.localPlayer.SetCardDeckActType(enCardDeckActType.Act_View, -1);
        }

        Card attackCard = GetCard(packet.attackCardOid);
        Card defenseCard = GetCard(packet.defCardOid);

        mLastBattleResult = new BattleResultInfo();
        mLastBattleResult.attackerId = packet.attChr;
        mLastBattleResult.attackCard = attackCard;
        mLastBattleResult.zoneId = packet.zId;
        mLastBattleResult.defenderId = packet.dfChr;
        mLastBattleResult.attackPlayer = attacker.Name;
        mLastBattleResult.defensePlayer = defender.Name;
        mLastBattleResult.defenderCard = defenseCard;
        mLastBattleResult.totalAttackPoint = packet.tSt;
        mLastBattleResult.totalDefensePoint = packet.tHp;
        mLastBattleResult.attOptActivated = packet.attOptActivated;
        mLastBattleResult.defOptActivated = packet.defOptActivated;
        mLastBattleResult.attCriticalActivated = packet.attCriticalActivated;
        mLastBattleResult.defCriticalActivated = packet.defCriticalActivated;
        mLastBattleResult.bSuddenAttack = packet.suddenattack;
        mLastBattleResult.bAttackerWin = packet.atWin;
        // Talk text is localized once here, so every battle view reads finished strings.
        mLastBattleResult.attTalk = Localization.Get(string.Format("talk_{0}", packet.atttalk), true);
        mLastBattleResult.defTalk = Localization.Get(string.Format("talk_{0}", packet.deftalk), true);
        mLastBattleResult.resultAtt = Localization.Get(string.Format("talk_{0}", packet.resultatt), true);
        mLastBattleResult.resultDef = Localization.Get(string.Format("talk_{0}", packet.resultdef), true);
        
        string strCategory = "Normal";
        if ( zoneInfo.IsFortress() )
        {
            strCategory = "Fortress";
        }
        else if ( zoneInfo.IsTribe() )
        {
            strCategory = "Tribe";
        }

        if (attacker.LocalCharacter)
        {
            TapjoyUnity.Tapjoy.TrackEvent("Play", "카드배틀 공격", TapJoyInfo.GetCardBattleAttack(zoneInfo), TapJoyInfo.GetCardBattleAttack2(packet.atWin), 0);
        }

        if (defender.LocalCharacter)
        {
            TapjoyUnity.Tapjoy.TrackEvent("Play", "카드배틀 방어", TapJoyInfo.GetCardBattleDefense(zoneInfo), TapJoyInfo.GetCardBattleDefense2(packet.atWin), 0);
        }

        if (zoneInfo.MainType == enZoneMainType.Tribe &&
            defender.LocalCharacter)
        {
            return;
        }

        BattleResultShow(attacker, defender);
    }

    /// <summary>
    /// Creates the arena view and keeps it in GameUIContext so later arena packets and the
    /// turn-over handler can reach it.
    /// </summary>
    void OnStartEventArenaNoti(SCPacket pkt)
    {
        GC_StartEventArenaNoti packet = (GC_StartEventArenaNoti)pkt;

        GameObject objEventArena = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/event/EventArena") as GameObject);
        GameUIContext.eventArena = objEventArena.GetComponent<EventArenaBhv>();
        GameUIContext.eventArena.BattleRaceType = (enRaceType)packet.raceType;
        GameUIContext.eventArena.arenaType = packet.arenaType;
    }

    /// <summary>
    /// Shows a player's arena card when the arena view exists, and returns the local deck to view
    /// mode.
    /// </summary>
    void OnEventArenaUse(SCPacket pkt)
    {
        GC_UseEventArenaRes packet = (GC_UseEventArenaRes)pkt;

        Character sender = GetCharacter(pkt.sender);
        if (sender == null)
        {
            return;
        }

        if (GameUIContext.eventArena != null)
        {
            Card card = GetCard(packet.cardOid);
            GameUIContext.eventArena.SetBattleInfo(packet.sender, card, packet.totalSt, packet.attOptActivated);
        }

        if (sender.LocalCharacter)
        {
            GameContext.localPlayer.SetCardDeckActType(enCardDeckActType.Act_View, -1);
        }
    }

    /// <summary>
    /// Passes winner, losers, win count and score to the arena view when it exists.
    /// </summary>
    void OnEventArenaEnd(SCPacket pkt)
    {
        GC_EndEventArenaNoti packet = (GC_EndEventArenaNoti)pkt;

        if (GameUIContext.eventArena != null)
        {
            List<int> losers = new List<int>(packet.losers);
            GameUIContext.eventArena.SetBattleEnd(packet.winner, losers, packet.wincount, packet.score);
        }
    }

    /// <summary>
    /// Ends the arena. The winner plays its win animation and, if local and the reward is
    /// available, opens zone selector 911 for arena type 0 or 913 otherwise. Losers play the lose
    /// animation and reset their arena buff.
    /// </summary>
    void OnEventArenaReward(SCPacket pkt)
    {
        
        GC_RewardEventArenaNoti packet = (GC_RewardEventArenaNoti)pkt;
        List<int> myzones = new List<int>(packet.myzones);
        List<int> losers = new List<int>(packet.losers);
        Character winner = GetCharacter(packet.winner);

        if (winner != null)
        {
            StartCoroutine(winner.OnBattleWin());

            if (packet.available && winner.LocalCharacter)
            {
                if (packet.arenaType == 0)
                {
                    GameContext.localPlayer.OpenZoneSelector(911, myzones);
                }
                else
                {
                    GameContext.localPlayer.OpenZoneSelector(913, myzones);
                }
            }
            winner.PlayerInfo.UpdateArenaBuff();
        }

        foreach (int id in losers)
        {
            Character loser = GetCharacter(id);

            if (loser != null)
            {
                StartCoroutine(loser.OnBattleLose());
                loser.PlayerInfo.InitArenaBuff();
            }
        }
    }

	/// <summary>
	/// Maps the lord option to an ability message resource and shows it at the character's seat.
	/// Several options share one resource, and unknown options leave the name empty.
	/// </summary>
	void OnSendLordAbility(SCPacket pkt)
	{
		GC_SendLordAbilityNoti packet = (GC_SendLordAbilityNoti)pkt;

		Character chr = GetCharacter (packet.sender);

		if (chr == null)
		{
			return;
		}

        enLordOptionType optionType = (enLordOptionType)packet.lordoption;
        string strResName = string.Empty;

        switch (optionType)
        {
            case enLordOptionType.DICE_CONTROL: strResName = "Ability_DiceControl"; break;
            case enLordOptionType.DICE_PERFECT: strResName = "Ability_DicePerfect"; break;
            case enLordOptionType.GOOD_SPELL: strResName = "Ability_GoldChance"; break;
            case enLordOptionType.GOOD_CARD_GAMBLE: strResName = "Ability_RecruitUp"; break;
            case enLordOptionType.DOUBLE_RESTZONE: strResName = "Ability_AltarDouble"; break;
            case enLordOptionType.START_MONEY: strResName = "Ability_StartArmy"; break;
            case enLordOptionType.START_BONUS: strResName = "Ability_AddArmy"; break;
            case enLordOptionType.DEC_LOSS_OCCUPY: strResName = "Ability_OccupyDown"; break;
            case enLordOptionType.DEC_LOSS_TRIBE: strResName = "Ability_2minjokDemage"; break;
            case enLordOptionType.DEC_LOSS_FORTRESS: strResName = "Ability_YoseDemage"; break;
            case enLordOptionType.DEC_LOSS_THROUGH: strResName = "Ability_battledamage"; break;
            case enLordOptionType.DEC_LOSS_ALL: strResName = "Ability_battledamage"; break;
            case enLordOptionType.TRIBE_BONUS: strResName = "Ability_AddArmy"; break;
            default: break;
        }
        
        LordAbilityMessage.Load(strResName, chr.PosSeqStr);
	}

	/// <summary>
	/// Answers the quest offer at once with a use request for the same sender.
	/// </summary>
	void OnEventQuestOpen(SCPacket pkt)
	{
		CG_UseEventQuestReq res = new CG_UseEventQuestReq ();

		res.sender = pkt.sender;
		res.use = true;

		res.SendPacket ();
	}

	void OnEventQuest(SCPacket pkt)
	{
	}

	void OnStartEquipTollFreeNoti(SCPacket pkt)
	{
		GC_StartEquipTollFreeNoti packet = (GC_StartEquipTollFreeNoti)pkt;

		Character chr = GetCharacter (packet.sender);

        if (chr == null)
        {
            return;
        }
        
        if (chr.LocalCharacter)
        {
            GameContext.localPlayer.OnEquipTollFreeUse(packet);
        }
	}

	void OnUseEquipTollFreeRes(SCPacket pkt)
	{
		GC_UseEquipTollFreeRes packet = (GC_UseEquipTollFreeRes)pkt;

		Character chr = GetCharacter (packet.sender);

        if (chr == null)
        {
            return;
        }

        Spell spell = SpellTable.Get(packet.spellid);

        if (spell == null)
        {
            return;
        }

        spell.OnLateUse(null, chr);
	}

	void OnRemoveEquipSpellNoti(SCPacket pkt)
	{
		GC_RemoveEquipSpellNoti packet = (GC_RemoveEquipSpellNoti)pkt;

		Character chr = GetCharacter (packet.sender);

        if (chr == null)
        {
            return;
        }

		if (chr.LocalCharacter)
		{
			GameContext.localPlayer.OnRemoveEquipSpellNoti (packet);
		}
	}

	void OnGetLapBonusNoti(SCPacket pkt)
	{
	}

    /// <summary>
    /// Sends an honour trail from the zone to the character. When the character stands on a
    /// fortress-support zone, the extra-level value is passed as 0.
    /// </summary>
    void OnChangeHonorNoti(SCPacket pkt)
    {
        GC_ChangeHonorNoti packet = (GC_ChangeHonorNoti)pkt;
        Character chr = GetCharacter(packet.sender);

        if (chr == null)
        {
            return;
        }

        ZoneInfo zoneInfo = GetZoneInfo(packet.zoneId);

        if (zoneInfo == null)
        {
            return;
        }

        ZoneInfo currentZoneInfo = GetZoneInfo(chr.GetCurrentPos());

        if (currentZoneInfo.MainType == enZoneMainType.PortressSupport)
        {
            GameObject objHonorTrail = NGUITools.AddChild(GameUIContext.center, Resources.Load("game/honor_trail") as GameObject);
            HonorTrailBhv trail = objHonorTrail.GetComponent<HonorTrailBhv>();
            trail.SetHonor(packet.honor, packet.rate, packet.lv, 0);
            trail.SetTarget(chr, zoneInfo);
        }
        else
        {
            GameObject objHonorTrail = NGUITools.AddChild(GameUIContext.center, Resources.Load("game/honor_trail") as GameObject);
            HonorTrailBhv trail = objHonorTrail.GetComponent<HonorTrailBhv>();
            trail.SetHonor(packet.honor, packet.rate, packet.lv, packet.addlv);
            trail.SetTarget(chr, zoneInfo);
        }
    }

    /// <summary>
    /// Sets the character's honour display directly from the packet, without an animation.
    /// </summary>
    void OnSyncHonorNoti(SCPacket pkt)
    {
        GC_SyncHonorNoti packet = (GC_SyncHonorNoti)pkt;
        Character chr = GetCharacter(packet.sender);

        if (chr == null)
        {
            return;
        }

        chr.PlayerInfo.honorBhv.SyncHonor(packet.honor, packet.rate, packet.lv);
    }

    /// <summary>
    /// Warns the local defender of an attack; Tribe zones are skipped. A non-zero alertType moves
    /// the camera and highlights the zone for 2 s. Type 2 uses the sudden-attack text and other
    /// types the normal battle text. The attacker is stored in GameContext.lastAttacker.
    /// </summary>
    void OnAlertBattle(SCPacket pkt)
    {
        GC_AlertBattleNoti packet = (GC_AlertBattleNoti)pkt;
        Character attacker = GetCharacter(packet.attId);
        Character defender = GetCharacter(packet.defId);
        ZoneInfo zoneInfo = GetZoneInfo(packet.zoneId);

        if (zoneInfo.MainType == enZoneMainType.Tribe)
        {
            return;
        }

        if (defender.LocalCharacter)
        {
            GameObject objReportWindow = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/Report_window") as GameObject);
            ReportWindowBhv reportWindow = objReportWindow.GetComponent<ReportWindowBhv>();

            if (packet.alertType != 0)
            {
                if (GameContext.cameraController != null)
                {
                    GameContext.cameraController.SetTarget(zoneInfo.mTile.gameObject, true);
                }
                zoneInfo.HighLightAwhile(2f);
            }

            if (packet.alertType == 2)
            {
                if (Localization.language == "English" ||
                    Localization.language == "Indonesian")
                {
                    reportWindow.descLabel.text = string.Format(Localization.Get("ui_suddenattack_notice", true), Util.GetColoredLabelString(attacker.Name, attacker.PlayerColor), zoneInfo.Name);
                }
                else
                {
                    reportWindow.descLabel.text = string.Format(Localization.Get("ui_suddenattack_notice", true), Util.GetColoredLabelString(attacker.Name, attacker.PlayerColor), Util.TrimMiddle(zoneInfo.Name));
                }
            }
            else
            {
                if (Localization.language == "English" ||
                    Localization.language == "Indonesian")
                {
                    reportWindow.descLabel.text = string.Format(Localization.Get("ui_battlenotice", true), Util.GetColoredLabelString(attacker.Name, attacker.PlayerColor), zoneInfo.Name);
                }
                else
                {
                    reportWindow.descLabel.text = string.Format(Localization.Get("ui_battlenotice", true), Util.GetColoredLabelString(attacker.Name, attacker.PlayerColor), Util.TrimMiddle(zoneInfo.Name));
                }
            }

            GameContext.lastAttacker = attacker;
        }
    }

    /// <summary>
    /// Handles a battle won by the sender against dfChr. Both characters play their animations,
    /// non-tribe players see the result on their panels, and the zone shows the damage sum, plus a
    /// suppress label when the loser is a tribe.
    /// </summary>
    void OnCharBattleWin(SCPacket pkt)
    {
        GC_WinBattleNoti packet = (GC_WinBattleNoti)pkt;
        Character def = GetCharacter(packet.dfChr);
        Character winner = GetCharacter(packet.sender);

        if (winner == null)
        {
            return;
        }

        StartCoroutine(winner.OnBattleWin());
        Character loser = GetCharacter(packet.dfChr);

        if (loser != null)
        {
            StartCoroutine(loser.OnBattleLose());
        }

        ZoneInfo zoneInfo = GetZoneInfo(packet.zId);

        if (!winner.isTribe)
        {
            winner.GetUIObject().GetComponent<PlayerInfo>().DisplayBattleResult(true, winner.PosIndex);
        }

        if (!loser.isTribe)
        {
            loser.GetUIObject().GetComponent<PlayerInfo>().DisplayBattleResult(false, loser.PosIndex);
        }

        zoneInfo.Add2DLabelEffect("bundle/Zone_demage", Util.DisplayMoneyZoneDeck(packet.sum), enZoneHitSound.SoundBattleThrough, enZoneEffectPos.Zone);
        if (loser.isTribe == true)
        {
            zoneInfo.Add2DLabelEffect("bundle/Zone_suppress", string.Empty, enZoneHitSound.SoundBattleThrough, enZoneEffectPos.Zone);
        }
    }

    /// <summary>
    /// Handles a battle lost by the sender. The zone's defence count goes up first. When a spell
    /// was used with val 100, the rest is skipped. Otherwise the loser shows its result, and so
    /// does the attacker unless dfChr is the system id 200; the zone then shows the damage, plus a
    /// failure label when the attacker is a tribe.
    /// </summary>
    void OnCharBattleLose(SCPacket pkt)
    {
        GC_LoseBattleNoti packet = (GC_LoseBattleNoti)pkt;
        Character attacker = GetCharacter(packet.dfChr);
        Character loser = GetCharacter(packet.sender);

        if (loser == null)
        {
            return;
        }

        ZoneInfo zoneInfo = GetZoneInfo(packet.zId);

        if (zoneInfo != null)
        {
            zoneInfo.AddDefense();
        }

        if (packet.useSpell && packet.val == 100 )
        {
            return;
        }

        loser.GetUIObject().GetComponent<PlayerInfo>().DisplayBattleResult(false, loser.PosIndex);
        StartCoroutine(loser.OnBattleLose());

        if (packet.dfChr != 200 && attacker != null)
        {
            attacker.GetUIObject().GetComponent<PlayerInfo>().DisplayBattleResult(true, attacker.PosIndex);
            StartCoroutine(attacker.OnBattleWin());
        }

        zoneInfo.Add2DLabelEffect("bundle/Zone_demage", Util.DisplayMoneyZoneDeck(packet.sum), enZoneHitSound.SoundBattleThrough, enZoneEffectPos.Zone);
        if (attacker.isTribe == true)
        {
            zoneInfo.Add2DLabelEffect("bundle/Zone_suppressFail", string.Empty, enZoneHitSound.SoundBattleThrough, enZoneEffectPos.Zone);
        }
    }

    /// <summary>
    /// Handles a won sudden attack: the zone shows withdraw if the defender retreated, otherwise
    /// weaken.
    /// </summary>
    void OnWinSuddenAttack(SCPacket pkt)
    {
        GC_WinSuddenAttackNoti packet = (GC_WinSuddenAttackNoti)pkt;
        Character loser = GetCharacter(packet.defenseChr);

        Character winner = GetCharacter(packet.attackChr);

        if (winner == null)
        {
            return;
        }

        Character l = GetCharacter(packet.defenseChr);

        if (l == null)
        {
            return;
        }

        ZoneInfo zoneInfo = GetZoneInfo(packet.zoneId);

        if (packet.retreat)
        {
            zoneInfo.Add2DLabelEffect("bundle/Zone_withdraw", string.Empty, enZoneHitSound.SoundWithdraw, enZoneEffectPos.Zone);
        }
        else
        {
            zoneInfo.Add2DLabelEffect("bundle/Zone_weaken", string.Empty, enZoneHitSound.SoundWithdraw, enZoneEffectPos.Zone);
        }
    }

    /// <summary>
    /// Handles a lost sudden attack: damage shows on the attacker's zone and a defence-success
    /// label on the target zone.
    /// </summary>
    void OnLoseSuddenAttack(SCPacket pkt)
    {
        GC_LoseSuddenAttackNoti packet = (GC_LoseSuddenAttackNoti)pkt;
        Character winner = GetCharacter(packet.defenseChr);

        Character loser = GetCharacter(packet.attackChr);

        if (loser == null)
        {
            return;
        }

        Character w = GetCharacter(packet.defenseChr);

        if (w == null)
        {
            return;
        }

        ZoneInfo zoneInfo = GetZoneInfo(packet.zoneId);
        ZoneInfo loserZoneInfo = GetZoneInfo(packet.attackerZone);

        if (loserZoneInfo != null)
        {
            loserZoneInfo.Add2DLabelEffect("bundle/Zone_demage", Util.DisplayMoneyZoneDeck(packet.sumPay), enZoneHitSound.SoundBattleThrough, enZoneEffectPos.Zone);
        }

        if (zoneInfo != null)
        {
            zoneInfo.Add2DLabelEffect("bundle/Zone_DEFSuccess", string.Empty, enZoneHitSound.SoundBattleThrough, enZoneEffectPos.Zone);
        }
    }

    /// <summary>
    /// Opens the buy-or-battle choice for the local player only.
    /// </summary>
    void OnBuyZoneBattleNoti(SCPacket pkt)
    {
        GC_BuyZoneBattleNoti packet = (GC_BuyZoneBattleNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        if (sender.LocalCharacter)
        {
            ZoneInfo zoneInfo = GetZoneInfo(packet.zId);

            if (GameUIContext.battleChoiceBhv != null)
            {
                GameUIContext.battleChoiceBhv.SetInfo(zoneInfo, packet.type);
            }
        }
    }

    /// <summary>
    /// Shows the outcome. No purchase shows overcome. A purchase shows occupy, except that a local
    /// defender sees withdraw.
    /// </summary>
    void OnBuyZoneBattleRes(SCPacket pkt)
    {
        GC_BuyZoneBattleRes packet = (GC_BuyZoneBattleRes)pkt;
        Character attacker = GetCharacter(packet.attacker);

        if (attacker == null)
        {
            return;
        }

        Character defender = GetCharacter(packet.defender);

        if (defender == null)
        {
            return;
        }

        ZoneInfo zoneInfo = GetZoneInfo(packet.zoneId);

        if (zoneInfo == null)
        {
            return;
        }

       if (!packet.buy)
       {
            zoneInfo.Add2DLabelEffect("bundle/Zone_overcome", string.Empty, enZoneHitSound.SoundBattleThrough, enZoneEffectPos.Zone);
       }
       else
       {
           if (attacker.LocalCharacter)
           {
                zoneInfo.Add2DLabelEffect("bundle/Zone_occupy", string.Empty, enZoneHitSound.SoundBattleOccupy, enZoneEffectPos.Zone);
           }
           else if (defender.LocalCharacter)
           {
                zoneInfo.Add2DLabelEffect("bundle/Zone_withdraw", string.Empty, enZoneHitSound.SoundWithdraw, enZoneEffectPos.Zone);
           }
           else
           {
                zoneInfo.Add2DLabelEffect("bundle/Zone_occupy", string.Empty, enZoneHitSound.SoundBattleOccupy, enZoneEffectPos.Zone);
           }
       }
    }

    /// <summary>
    /// Handles the capture choice. The losing local player gets the forgive popup. Everyone else
    /// sees the notice and hears the wait voice, and gets a tip that depends on whether they are
    /// the attacker.
    /// </summary>
    void OnForgiveBankruptNoti(SCPacket pkt)
    {
        GC_ForgiveBankruptNoti packet = (GC_ForgiveBankruptNoti)pkt;
        Character sender = GetCharacter(packet.sender);     // loser
        Character attacker = GetCharacter(packet.attacker);

        if (sender == null)
        {
            return;
        }

        if (attacker == null)
        {
            return;
        }

        if (sender.LocalCharacter)
        {
            if (GameUIContext.forgiveChoiceBhv != null)
            {
                GameUIContext.forgiveChoiceBhv.SetInfo(attacker, packet.sumPay, packet.type);

                if (SceneSingleton<VoiceAudioController>.Instance != null)
                {
                    SceneSingleton<VoiceAudioController>.Instance.CaptureChoice();
                }
            }
        }
        else
        {
            IllustMessage.Load(0, string.Format(Localization.Get("msg_forgive_noti", true), Util.GetColoredLabelString(sender.Name, sender.PlayerColor), Util.GetColoredLabelString(attacker.Name, attacker.PlayerColor)), 0f);

            if (SceneSingleton<VoiceAudioController>.Instance != null)
            {
                SceneSingleton<VoiceAudioController>.Instance.CaptureWait();
            }

            if (attacker.LocalCharacter)
            {
                GameUIContext.tipController.ShowGameTip("capture_choiced");
            }
            else
            {
                GameUIContext.tipController.ShowGameTip("capture_other");
            }
        }
    }

    /// <summary>
    /// Hides the tip and the illustration message, then plays the forgive result after a short
    /// delay.
    /// </summary>
    void OnForgiveBankruptRes(SCPacket pkt)
    {
        GC_ForgiveBankruptRes packet = (GC_ForgiveBankruptRes)pkt;

        GameUIContext.tipController.HideGameTip();

        Character chr = GetCharacter(packet.sender);

        if (chr == null)
        {
            return;
        }

        Character attacker = GetCharacter(packet.attacker);

        if (attacker == null)
        {
            return;
        }

        IllustMessage.UnLoad();

        StartCoroutine(PlayForgiveResult(chr, attacker, packet.forgive));
    }

    void OnForgiveDenyRes(SCPacket pkt)
    {
        GC_ForgiveDenyRes packet = (GC_ForgiveDenyRes)pkt;

        GameUIContext.tipController.HideGameTip();

        Character chr = GetCharacter(packet.sender);

        if (chr == null)
        {
            return;
        }

        Character forgiver = GetCharacter(packet.forgiver);

        if (forgiver == null)
        {
            return;
        }

        IllustMessage.UnLoad();

        StartCoroutine(PlayForgiveDenyResult(chr, forgiver, packet.deny));
    }

    /// <summary>
    /// After 0.5 s, shows the forgive or punish message, sound and tip that match each viewer's
    /// role. The loss analytics event is sent at most once per match, guarded by
    /// GameContext.bRecordlastLose. Players not involved get one of two tips chosen at random.
    /// </summary>
    IEnumerator PlayForgiveResult(Character chr, Character attacker, bool forgive)
    {
        yield return new WaitForSeconds(0.5f);
        
        if (forgive)
        {
            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.LordFree();
            }

            IllustMessage.Load(1, string.Format(Localization.Get("msg_forgive_ok", true), Util.GetColoredLabelString(chr.Name, chr.PlayerColor), Util.GetColoredLabelString(attacker.Name, attacker.PlayerColor)));

            if (chr.LocalCharacter)
            {
                GameUIContext.tipController.ShowGameTip("forgive_local_give");
            }
            else if (attacker.LocalCharacter)
            {
                GameUIContext.tipController.ShowGameTip("forgive_local_take");
                BasePopup<ForgiveDenyPopup>.Open();
            }
            else
            {
                if (Util.RandInt(2) == 0)
                {
                    GameUIContext.tipController.ShowGameTip("forgive_other1");
                }
                else
                {
                    GameUIContext.tipController.ShowGameTip("forgive_other2");
                }
            }
        }
        else
        {
            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.LordPunish();
            }
            
            if (attacker.LocalCharacter)
            {
                if (SceneSingleton<VoiceAudioController>.Instance != null)
                {
                    SceneSingleton<VoiceAudioController>.Instance.ResultLosePunish();
                }

                GameUIContext.tipController.ShowGameTip("killed_local_take");

                if (!GameContext.bRecordlastLose)
                {
                    if (chr.isTribe)
                    {
                        TapjoyUnity.Tapjoy.TrackEvent("Play", "대전결과-패", TapJoyInfo.GetResultLose(2), null, 0);
                    }
                    else
                    {
                        TapjoyUnity.Tapjoy.TrackEvent("Play", "대전결과-패", TapJoyInfo.GetResultLose(3), null, 0);
                    }

                    GameContext.bRecordlastLose = true;
                }
            }
            else if (chr.LocalCharacter)
            {
                GameUIContext.tipController.ShowGameTip("killed_local_give");
            }
            else
            {
                GameUIContext.tipController.ShowGameTip("killed_other");
            }

            IllustMessage.Load(2, string.Format(Localization.Get("msg_forgive_punish", true), Util.GetColoredLabelString(chr.Name, chr.PlayerColor), Util.GetColoredLabelString(attacker.Name, attacker.PlayerColor)));
        }
    }

    /// <summary>
    /// Mirrors PlayForgiveResult for the deny response: forgiver is the side that gives, and chr
    /// the side that receives or punishes itself.
    /// </summary>
    IEnumerator PlayForgiveDenyResult(Character chr, Character forgiver, bool deny)
    {
        yield return new WaitForSeconds(0.5f);

        if (!deny)
        {
            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.LordFree();
            }

            IllustMessage.Load(1, string.Format(Localization.Get("msg_forgive_ok", true), Util.GetColoredLabelString(forgiver.Name, forgiver.PlayerColor), Util.GetColoredLabelString(chr.Name, chr.PlayerColor)));

            if (forgiver.LocalCharacter)
            {
                GameUIContext.tipController.ShowGameTip("forgive_local_give");
            }
            else if (chr.LocalCharacter)
            {
                GameUIContext.tipController.ShowGameTip("forgive_local_take");
            }
            else
            {
                if (Util.RandInt(2) == 0)
                {
                    GameUIContext.tipController.ShowGameTip("forgive_other1");
                }
                else
                {
                    GameUIContext.tipController.ShowGameTip("forgive_other2");
                }
            }
        }
        else
        {
            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.LordPunish();
            }

            if (chr.LocalCharacter && !GameContext.bRecordlastLose)
            {
                if (forgiver.isTribe)
                {
                    TapjoyUnity.Tapjoy.TrackEvent("Play", "대전결과-패", TapJoyInfo.GetResultLose(2), null, 0);
                }
                else
                {
                    TapjoyUnity.Tapjoy.TrackEvent("Play", "대전결과-패", TapJoyInfo.GetResultLose(3), null, 0);
                }

                GameContext.bRecordlastLose = true;
            }

            IllustMessage.Load(2, string.Format(Localization.Get("msg_forgive_killmyself", true), Util.GetColoredLabelString(chr.Name, chr.PlayerColor)));
        }
    }

    /// <summary>
    /// Sends a loss analytics event once per match, guarded by bRecordlastLose, then plays the
    /// bankruptcy messages after 1 s.
    /// </summary>
    void OnBankruptNoti(SCPacket pkt)
    {
        GC_BankruptNoti packet = (GC_BankruptNoti)pkt;
        Character defender = GetCharacter(packet.defender);

        if (defender == null)
        {
            return;
        }

        Character attacker = GetCharacter(packet.attacker);

        if (attacker == null)
        {
            return;
        }

        if (!GameContext.bRecordlastLose)
        {
            if (defender.isTribe)
            {
                TapjoyUnity.Tapjoy.TrackEvent("Play", "대전결과-패", TapJoyInfo.GetResultLose(0), null, 0);
            }
            else
            {
                TapjoyUnity.Tapjoy.TrackEvent("Play", "대전결과-패", TapJoyInfo.GetResultLose(1), null, 0);
            }

            GameContext.bRecordlastLose = true;
        }

        IllustMessage.UnLoad();

        StartCoroutine(PlayBankrupt(attacker, defender, packet.tribe));
    }

    /// <summary>
    /// A tribe capture shows one message. Otherwise the sound, voice and tip depend on whether the
    /// local player is the attacker, the defender or neither.
    /// </summary>
    IEnumerator PlayBankrupt(Character attacker, Character defender, bool isTribe)
    {
        yield return new WaitForSeconds(1f);

        if (isTribe)
        {
            IllustMessage.Load(2, string.Format(Localization.Get("msg_punish_tribe", true), Util.GetColoredLabelString(attacker.Name, attacker.PlayerColor)));
        }
        else
        {
            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.LordTake();
            }

            if (attacker.LocalCharacter)
            {
                if (SceneSingleton<VoiceAudioController>.Instance != null)
                {
                    SceneSingleton<VoiceAudioController>.Instance.ResultLoseForfeit();
                }

                GameUIContext.tipController.ShowGameTip("confiscation_local_take");
            }
            else if (defender.LocalCharacter)
            {
                if (SceneSingleton<VoiceAudioController>.Instance != null)
                {
                    SceneSingleton<VoiceAudioController>.Instance.CaptureForfeit();
                }

                GameUIContext.tipController.ShowGameTip("killed_local_give");
            }
            else
            {
                GameUIContext.tipController.ShowGameTip("confiscation_other");
            }

            IllustMessage.Load(3, string.Format(Localization.Get("msg_punish", true), Util.GetColoredLabelString(defender.Name, defender.PlayerColor), Util.GetColoredLabelString(attacker.Name, attacker.PlayerColor)));
        }
    }

    void OnCharBattleEnd(SCPacket pkt)
    {
    }

	/// <summary>
	/// Passes the equipment spell notice to the local player only.
	/// </summary>
	void OnGetEquipSpellNoti(SCPacket pkt)
	{
		GC_GetEquipSpellNoti packet = (GC_GetEquipSpellNoti)pkt;

		Character chr = GetCharacter (packet.sender);

        if (chr == null)
        {
            return;
        }

        if (chr.LocalCharacter)
        {
			GameContext.localPlayer.OnGetEquipSpellNoti(packet);
        }
	}

	/// <summary>
	/// Starts a new match. It builds the zones, logs a tutorial or normal game start, fills the
	/// resistances as OnGameSync does, creates an empty character dictionary and sets the round to
	/// 1.
	/// </summary>
	void OnInitZone(SCPacket pkt)
    {
        GC_InitZonesNoti packet = (GC_InitZonesNoti)pkt;
        List<int> infos = new List<int>(packet.infos);
        InitZones(packet.mapId, packet.model, packet.posId, packet.maxturn,  infos, packet.bPvp);
        GameContext.IsArenalBattle = packet.bArenaBattle;

        if ( GameDefine.IsTutorialMap( currentMapId ) )
        {
            AppSingleton<AccountSystem>.Instance.TrackUserFunnel("StartTutorial");
        }
        else
        {
            AppSingleton<AccountSystem>.Instance.TrackUserFunnel("StartGame");
        }
        
        enRaceType eZoneType = enRaceType.None;
        List<ZoneResistance> zoneResistances = new List<ZoneResistance>();

        foreach (ZoneResistance zoneResistance in packet.zoneBuffs)
        {
            if (eZoneType == enRaceType.None)
            {
                eZoneType = zoneResistance.zone;
            }
            else if (eZoneType != enRaceType.None && eZoneType != zoneResistance.zone)
            {
                mZoneResistances.Add(eZoneType, zoneResistances);
                zoneResistances = new List<ZoneResistance>();
                eZoneType = zoneResistance.zone;
            }

            zoneResistances.Add(zoneResistance);
        }

        mStartBonus = packet.startbonus;
        mZoneResistances.Add(eZoneType, zoneResistances);
        mCharacters = new SortedDictionary<int, Character>();
        mCurrentTurn = 1;
    }

    /// <summary>
    /// Removes a character; if it is the local one, the stage enters State_Bankrupt. Both
    /// mCharacters and mCharIds are updated, so index lookups stay consistent.
    /// </summary>
    void OnCharRemove(SCPacket pkt)
    {
        GC_RemoveCharNoti packet = (GC_RemoveCharNoti)pkt;
        Character chr = GetCharacter( packet.sender );

        if (chr == null)
		{
			return;
		}

        if (chr.LocalCharacter)
        {
            mState = enGameState.State_Bankrupt;
        }


        UnityEngine.Object.DestroyObject(chr.gameObject);
        mCharacters.Remove(packet.sender);
        mCharIds.Remove(chr.Id);
    }

    /// <summary>
    /// Creates the tribe (system) character from its prefab under this stage. It is stored in
    /// GameContext.systemCharacter, not in mCharacters, so index-based lookups never return it.
    /// </summary>
    void OnSystemCharAdd(SCPacket pkt)
    {
        GC_AddTribeCharNoti packet = (GC_AddTribeCharNoti)pkt;
        GameObject objChr = Util.AddChildLocal(gameObject, Resources.Load("character/Tribe") as GameObject);
        Character newChr = objChr.GetComponent<Character>();
        newChr.Init(Localization.Get("ui_tribe_char_name", true), string.Empty, User.INVALID_IDX, packet.charId, 100000);
        newChr.LocalCharacter = false;
        newChr.isTribe = true;
        newChr.PlayerColor = GetPlayerColor( 0 );
        GameContext.systemCharacter = newChr;
    }

    /// <summary>
    /// Writes a message for the friend-request result into the popup. Return code 1 also asks the
    /// server for the updated friend list. Codes other than those listed change nothing.
    /// </summary>
    void OnAddGameFriend(SCPacket pkt)
    {
        GC_AddGameFriendsRes res = (GC_AddGameFriendsRes)pkt;

        if (res.nGReturnCode == 1)
        {
            if (friendDeckPopup.popupNoti != null)
                friendDeckPopup.popupNoti.SetDesc( Localization.Get("oui_noti_popup_friend_req", true), Localization.Get("oui_noti_popup_default_ok", true), 2);

            CG_GetGameFriendsAddedReq req = new CG_GetGameFriendsAddedReq();
            req.SendPacket();
        }
        else if (res.nGReturnCode == 17002)
        {
            if (friendDeckPopup.popupNoti != null)
                friendDeckPopup.popupNoti.SetDesc(Localization.Get("oui_noti_popup_friend_limit", true), Localization.Get("oui_noti_popup_default_ok", true), 2);
        }
        else if (res.nGReturnCode == 17003)
        {
            if (friendDeckPopup.popupNoti != null)
                friendDeckPopup.popupNoti.SetDesc(Localization.Get("oui_noti_popup_friend_other_limit", true), Localization.Get("oui_noti_popup_default_ok", true), 2);
        }
        else if (res.nGReturnCode == 17005)
        {
            if (friendDeckPopup.popupNoti != null)
                friendDeckPopup.popupNoti.SetDesc(Localization.Get("oui_noti_popup_friend_already", true), Localization.Get("oui_noti_popup_default_ok", true), 2);
        }
    }

    /// <summary>
    /// Creates the popup hidden on first use, then shows it only when a result entry for nCharId
    /// exists.
    /// </summary>
    public void OpenFriendsCard(int nCharId)
    {
        if (nCharId == Character.INVALID_ID)
            return;

        if (friendDeckPopup == null)
        {
            GameObject obj = Util.AddChildLocal(GameUIContext.center, Resources.Load("OutgameUI/popup/frienddeck_popup") as GameObject);
            friendDeckPopup = obj.GetComponent<FriendDeckPopupView>();
            friendDeckPopup.gameObject.SetActive(false);
        }

        ResultCharInfo ci = null;

        for (int i = 0; i < mResultCharInfos.Count; ++i)
        {
            if (mResultCharInfos[i].charId == nCharId)
            {
                ci = mResultCharInfos[i];
                break;
            }
        }

        if (friendDeckPopup != null && ci != null)
        {
            friendDeckPopup.SetFriendInfo(ci);
            friendDeckPopup.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows a warning message and, when the simulator view exists, sets its round count.
    /// </summary>
    void OnSimulatorOn(SCPacket pkt)
    {
        GC_UseSimulatorRes packet = (GC_UseSimulatorRes)pkt;

        AddScreenMessage(string.Format("WARNING : {0} Simulator On!!", packet.name), enScrMessageType.ScrMessage_Warn);

        if (SimulatorBhv.Instance != null)
        {
            SimulatorBhv.Instance.roundNum.text = packet.maxround.ToString();
            SimulatorBhv.Instance.totalround = (ushort)packet.maxround;
        }
    }

    /// <summary>
    /// Shows the simulator object when it is assigned.
    /// </summary>
    void OnEnableSimulator(SCPacket pkt)
    {
        if (objSimulator != null)
        {
            objSimulator.SetActive(true);
        }
    }

    /// <summary>
    /// Reacts to socket activation. The ambush-immunity option shows an effect on the character's
    /// zone when that zone has an ambush owner, and plays a sound. The fortress option only plays
    /// the sound.
    /// </summary>
    void OnSocketActivated(SCPacket pkt)
    {
        GC_SocketActivatedNoti packet = (GC_SocketActivatedNoti)pkt;
        SocketInfo si = SocketTable.Get(packet.socketId);

        if (si.socketOption == enSocketOptionType.IMMUNE_AMBUSH_ADD_ST)
        {
            Character chr = GetCharacter(packet.charId);

            if (chr == null)
            {
                return;
            }

            ZoneInfo zoneInfo = GetZoneInfo(chr.GetCurrentPos());

            if (zoneInfo == null)
            {
                return;
            }

            if (zoneInfo.AmbushOwner != null)
            {
                zoneInfo.Add3DEffect("effect/item_active_zone", enZoneHitSound.SoundNone, enZoneEffectPos.Zone, 5f);
            }

            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.SocketActivated();
            }
        }
        else if (si.socketOption == enSocketOptionType.FORTRESS_OCCUPY_ADD_HP)
        {
            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.SocketActivated();
            }
        }
    }

    /// <summary>
    /// Forwards the autoplay change to the local player, then updates the character's panel.
    /// </summary>
    void OnSetAutoPlay(SCPacket pkt)
    {
        GC_SetAutoPlayNoti packet = (GC_SetAutoPlayNoti)pkt;

        Character chr = GetCharacter(packet.charId);

        if (chr == null)
        {
            return;
        }
        
        if (chr.LocalCharacter)
        {
            if (LocalPlayer.Instance != null)
            {
                LocalPlayer.Instance.OnSetAutoPlay(packet);
            }
        }

        chr.PlayerInfo.SetAutoPlay(packet.bAuto);
    }

	/// <summary>
	/// On return code 1, replaces mCharIds with the packet's ids and builds the characters buffered
	/// so far.
	/// </summary>
	void OnGameReady(SCPacket pkt)
	{
		GC_ReadyGameNoti packet = (GC_ReadyGameNoti)pkt;
        
        if (packet.nGReturnCode == 1)
        {
            mCharIds = new List<int>(packet.charIds);
            InitCharacters();
        }
	}

	/// <summary>
	/// Loads the local deck and clears initDeckAndHud. ReceiveHandCard, started here, then shows
	/// the deck animation one second later unless the first-turn path builds the HUD in between.
	/// </summary>
	void OnGameInitDecks(SCPacket pkt)
	{
        GC_InitDecksNoti packet = (GC_InitDecksNoti)pkt;
        List<Card> cards = new List<Card>();

        foreach (int cardOid in packet.playcards)
        {
            Card card = GetCard(cardOid);
            cards.Add(card);
        }

        initDeckAndHud = false;

        GameContext.localPlayer.InitCardDeck( cards, false );
        StartCoroutine( ReceiveHandCard() );
    }

    /// <summary>
    /// Announces the extra cards and passes them to the local player in packet order.
    /// </summary>
    void OnAddExtraDecksNoti(SCPacket pkt)
    {
        GC_AddExtraDecksNoti packet = (GC_AddExtraDecksNoti)pkt;

        string strMsg = Localization.Get("msg_get_extracard", true);
		AddScreenMessage(strMsg, enScrMessageType.ScrMessage_Notice);

        List<Card> cards = new List<Card>();

        foreach (int cardOid in packet.handcards)
        {
            Card card = GetCard(cardOid);
            cards.Add(card);
        }

        GameContext.localPlayer.AddExtraDecks(cards);
    }

    void OnAddTimerNoti(SCPacket pkt)
    {
        GC_AddTimerNoti packet = (GC_AddTimerNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender != null)
        {
            sender.AddTimer(packet.type, packet.strId, packet.duration);
        }
    }

    /// <summary>
    /// Cancels the character's timer and, for the local player, also the matching local timer type.
    /// </summary>
    void OnTimerCancel(SCPacket pkt)
    {
        GC_CancelTimerNoti packet = (GC_CancelTimerNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender != null)
        {
            sender.CancelTimer();
        }

        if (sender != null && sender.LocalCharacter)
        {
            GameContext.localPlayer.OnCancelTimer( packet.type );
        }
    }

    /// <summary>
    /// Marks a recommended zone. Normal, Rest, Arena and Portal zones play the tile's recommend
    /// animation, and other types show a camp effect in the recommender's colour. The recommender
    /// also says a line naming the zone.
    /// </summary>
    void OnRecommZoneNoti(SCPacket pkt)
    {
        GC_RecommZoneNoti packet = (GC_RecommZoneNoti)pkt;
        Character recommender = GetCharacter(packet.sender);

        if (recommender == null)
        {
            return;
        }

        ZoneInfo zoneInfo = GetZoneInfo(packet.zoneId);

        if (zoneInfo != null)
        {
            if (zoneInfo.MainType == enZoneMainType.Normal ||
                zoneInfo.MainType == enZoneMainType.Rest ||
                zoneInfo.MainType == enZoneMainType.Arena ||
                zoneInfo.MainType == enZoneMainType.Portal)
            {
                StartCoroutine( zoneInfo.mTile.SetRecommend() );
            }
            else
            {
                zoneInfo.Add3DEffectInstantly(string.Format("effect/camp_change_{0}", recommender.ColorSeq), enZoneEffectPos.Zone);
            }

            recommender.AddTalkString(string.Format(Localization.Get("talk_100", true), zoneInfo.Name));
        }
    }

    /// <summary>
    /// A zId of -1 means no zone is highlighted; otherwise the zone and its race's monopoly warning
    /// are highlighted for 4 s.
    /// </summary>
    void OnAlertGameOverNoti(SCPacket pkt)
    {
        GC_AlertGameOverNoti packet = (GC_AlertGameOverNoti)pkt;
        string strMsg = GetFormattedLocalization(packet.desc);

        if (packet.zId != -1)
        {
            ZoneInfo zoneInfo = GetZoneInfo(packet.zId);
            StartCoroutine(PlayHighlightMonoPolyZone(zoneInfo, 4f));
        }

        AddScreenMessage(strMsg, enScrMessageType.ScrMessage_Notice);
    }

    /// <summary>
    /// Stores the bankruptcy results for ShowBankruptReward, hides tips and releases the camera.
    /// </summary>
    void OnRewardBankruptNoti(SCPacket pkt)
    {
        GC_RewardBankruptNoti packet = (GC_RewardBankruptNoti)pkt;

        mTeamBattleResult = packet.teambattle;
        mBankruptResult = packet.result;

        if (GameUIContext.tipController != null)
        {
            GameUIContext.tipController.HideGameTip();
        }

        if (GameContext.cameraController != null)
        {
            GameContext.cameraController.SetTarget(null, false);
        }
    }

	/// <summary>
	/// Enters State_End and stores the results for PlayShowResult. It also hides the local
	/// bankruptcy marker and releases the camera.
	/// </summary>
	void OnGameReward(SCPacket pkt)
	{
		GC_RewardGameNoti packet = (GC_RewardGameNoti)pkt;

        mState = enGameState.State_End;
        mTeamBattleResult = packet.teambattle;
		mGameResult = packet.results;

		if (GameContext.tfLocalBankrupt != null)
		{
			GameContext.tfLocalBankrupt.gameObject.SetActive (false);
			GameContext.tfLocalBankrupt = null;
		}

        if (GameContext.cameraController != null)
        {
            GameContext.cameraController.SetTarget(null, false);
        }
	}

	/// <summary>
	/// On weekly dungeons, scales the first extra reward by WeeklyBonusRate percent on weekdays in
	/// UTC. For example, value 50 with rate 150 becomes 75.
	/// </summary>
	void OnExtraRewardNoti(SCPacket pkt)
	{
		GC_ExtraRewardNoti packet = (GC_ExtraRewardNoti)pkt;
		mExtraRewards = packet.rewardItems;

        if (GameDefine.IsWeeklyDungeon(currentMapId))
        {
            if (AppSingleton<AccountSystem>.Instance.WeeklyBonusRate > 100)
            {
                if (DateTime.UtcNow.DayOfWeek != DayOfWeek.Saturday &&
                    DateTime.UtcNow.DayOfWeek != DayOfWeek.Sunday)
                {
                    if (mExtraRewards.Count > 0)
                    {
                        mExtraRewards[0].nValue = (ushort)((mExtraRewards[0].nValue * AppSingleton<AccountSystem>.Instance.WeeklyBonusRate) / 100);
                    }
                }
            }
        }
	}

    /// <summary>
    /// The losing local player gets the go/stop choice; other players only hear the enemy voice
    /// line.
    /// </summary>
    void OnGoStopGameNoti(SCPacket pkt)
    {
        GC_GoStopGameNoti packet = (GC_GoStopGameNoti)pkt;
        Character loser = GetCharacter(packet.sender);

        if (loser == null)
        {
            return;
        }

        if (loser.LocalCharacter)
        {
            if (GameUIContext.goStopBhv != null)
            {
                GameUIContext.goStopBhv.SetInfo(packet.type, packet.gocount, packet.choiceType);
            }
        }
        else
        {
            if (SceneSingleton<VoiceAudioController>.Instance != null)
            {
                SceneSingleton<VoiceAudioController>.Instance.GoStopEnemy();
            }
        }
    }

    /// <summary>
    /// Announces the sender's go or stop decision as a notice.
    /// </summary>
    void OnGoStopGameRes(SCPacket pkt)
    {
        GC_GoStopGameRes packet = (GC_GoStopGameRes)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        if (packet.gostop)
        {
            AddScreenMessage(string.Format(Localization.Get("ui_gostop_res_go", true), Util.GetColoredLabelString(sender.Name, sender.PlayerColor)), enScrMessageType.ScrMessage_Notice);
        }
        else
        {
            AddScreenMessage(string.Format(Localization.Get("ui_gostop_res_stop", true), Util.GetColoredLabelString(sender.Name, sender.PlayerColor)), enScrMessageType.ScrMessage_Notice);
        }
    }

    /// <summary>
    /// Mission types 0 and 2 mark their zones; every type posts its text as a notice for 3 s.
    /// </summary>
    void OnStartMissionNoti(SCPacket pkt)
    {
        GC_StartMissionNoti packet = (GC_StartMissionNoti)pkt;

        if (packet.type == 0 || packet.type == 2)
        {
            StartCoroutine(PlayMissionZone(packet.values, packet.openeff, false));
        }

        string msg = Util.GetFormattedLocalization(packet.desc);
        NoticeObject.Write(2, false, msg, 3f);
    }

    /// <summary>
    /// Only type 0 plays the clear effect on zones; the clear message is always posted.
    /// </summary>
    void OnEndMissionNoti(SCPacket pkt)
    {
        GC_EndMissionNoti packet = (GC_EndMissionNoti)pkt;

        if (packet.type == 0)
        {
            StartCoroutine( PlayMissionZone( packet.values, packet.cleareff, true ) );
        }

        string msg = Util.GetFormattedLocalization(packet.clearmsg);
        NoticeObject.Write(2, false, msg, 3f);
    }

    void OnSelectAltar(SCPacket pkt)
    {
        GC_SelectAltarNoti packet = (GC_SelectAltarNoti)pkt;

        if (GameUIContext.altarChoiceBhv != null)
        {
            GameUIContext.altarChoiceBhv.SetInfo(packet.currentType, packet.actionType);
        }
    }

    void OnSelectRestZone(SCPacket pkt)
    {
        GC_SelectRestZoneNoti packet = (GC_SelectRestZoneNoti)pkt;

        if (GameUIContext.restChoiceBhv != null)
        {
            GameUIContext.restChoiceBhv.Open(packet.hasEquipSpell);
        }
    }

    /// <summary>
    /// Wind type 2 shows wind effect 0 and hides effect 1, type 1 does the reverse, and type 3
    /// hides both; flags, voice and sound follow. If the map is not loaded yet, PlayAtlarWind waits
    /// for it and handles types 1 and 2.
    /// </summary>
    void OnSetAltarWind(SCPacket pkt)
    {
        GC_SetAltarWindNoti packet = (GC_SetAltarWindNoti)pkt;

        if (mapInfo != null && mapInfo.windEffs.Length > 0)
        {
            if (packet.windType == 2)
            {
                if (mapInfo.windEffs[0].activeInHierarchy == false)
                    mapInfo.windEffs[0].SetActive(true);

                mapInfo.windEffs[1].SetActive(false);
            }
            else if (packet.windType == 1)
            {
                if (mapInfo.windEffs[1].activeInHierarchy == false)
                    mapInfo.windEffs[1].SetActive(true);

                mapInfo.windEffs[0].SetActive(false);
            }
            else if (packet.windType == 3)
            {
                mapInfo.windEffs[0].SetActive(false);
                mapInfo.windEffs[1].SetActive(false);
            }

            if (mapInfo.flagController != null)
            {
                mapInfo.flagController.SetFlagsWithWind(packet.windType);
            }

            if (SceneSingleton<VoiceAudioController>.Instance != null && GameContext.gameStage.IsTutorialVoiceTurnOn==false)
            {
                SceneSingleton<VoiceAudioController>.Instance.AltarWind(packet.windType);
            }

            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.Altar2WindChange();
            }
        }
        else
        {
            StartCoroutine(PlayAtlarWind(packet.windType));
        }
    }

    /// <summary>
    /// Waits for LoadMap to set mapInfo, then applies the wind effects and flags.
    /// </summary>
    IEnumerator PlayAtlarWind(ushort windType)
    {
        while( mapInfo == null )
        {
            yield return null;
        }

        if (windType == 2)
        {
            if (mapInfo.windEffs[0].activeInHierarchy == false)
                mapInfo.windEffs[0].SetActive(true);

            mapInfo.windEffs[1].SetActive(false);
        }
        else if (windType == 1)
        {
            if (mapInfo.windEffs[1].activeInHierarchy == false)
                mapInfo.windEffs[1].SetActive(true);

            mapInfo.windEffs[0].SetActive(false);
        }

        if (mapInfo.flagController != null)
        {
            mapInfo.flagController.SetFlagsWithWind(windType);
        }
    }

    /// <summary>
    /// Removes each zone's previous mission effect, then either highlights the zone (effect
    /// "select") or attaches the named effect. With a single zone the camera focuses on it and, for
    /// a mission start, is released after 2 s.
    /// </summary>
    IEnumerator PlayMissionZone(List<ushort> missionZones, string strEff, bool bEnd)
    {
        for (int i = 0; i < missionZones.Count; i++)
        {
            ZoneInfo zoneInfo = GetZoneInfo(missionZones[i]);

            if (zoneInfo.mObjMissionBuff != null)
            {
                Destroy(zoneInfo.mObjMissionBuff);
            }

            if (!string.IsNullOrEmpty(strEff))
            {
                if (strEff == "select")
                {
                    zoneInfo.HighLightAwhile(2f);
                }
                else
                {
                    zoneInfo.mObjMissionBuff = zoneInfo.Add3DBuffEffect(string.Format("effect/{0}", strEff), enZoneEffectPos.Zone);
                }
            }

            if (missionZones.Count == 1)
            {
                if (GameContext.cameraController != null)
                {
                    GameContext.cameraController.SetTarget(zoneInfo.mTile.gameObject);
                }
            }
        }

        yield return new WaitForSeconds(2f);

        if (!bEnd && missionZones.Count == 1)
        {
            if (GameContext.cameraController != null)
            {
                GameContext.cameraController.SetTarget(null, false);
            }
        }
    }

    /// <summary>
    /// Stores the end type before ShowReward so the result screen receives it.
    /// </summary>
    void OnGameOver(SCPacket pkt)
    {
        GC_EndGameNoti packet = (GC_EndGameNoti)pkt;

        GameUIContext.tipController.HideGameTip();
        mGameResultType = packet.nEndType;
        ShowReward();

        if ( GameDefine.IsTutorialMap( currentMapId ) )
        {
            AppSingleton<AccountSystem>.Instance.TrackUserFunnel("EndTutorial");
        }
        else
        {
            AppSingleton<AccountSystem>.Instance.TrackUserFunnel("EndGame");
        }
    }
    
    void OnEndCharInfoNoti(SCPacket pkt)
    {
        GC_EndCharInfoNoti packet = (GC_EndCharInfoNoti)pkt;
        mResultCharInfos = packet.resultCharInfos;
    }

    /// <summary>
    /// Shows the latest battle from mLastBattleResult, after removing any open battle report
    /// window. When the local player takes part, the full battle view is filled and opened;
    /// otherwise a small widget appears over the zone.
    /// </summary>
    private void BattleResultShow(Character attacker, Character defender)
    {
        if (Util.FindChildTransform(GameUIContext.center.transform, "Report_window(Clone)"))
        {
            Destroy(Util.FindChildTransform(GameUIContext.center.transform, "Report_window(Clone)").gameObject);
        }

        attacker.CloseStatusWindow();

        if (attacker.LocalCharacter || defender.LocalCharacter)
        {
            // An attack total of 0 uses the final-battle view; any other total uses the shared
            // CardBattleResult instance.
            if (mLastBattleResult.totalAttackPoint == 0)
            {
                GameObject objCardBattleFinal = NGUITools.AddChild(GameUIContext.center, Resources.Load("IngameUI/card/Card_battle_final") as GameObject);
                CardBattleFinalBhv finalBhv = objCardBattleFinal.GetComponent<CardBattleFinalBhv>();
                GameUIContext.cardBattleFinal = finalBhv;
                finalBhv.attackWin = mLastBattleResult.bAttackerWin;
                finalBhv.attackCard = mLastBattleResult.attackCard;
                finalBhv.attacker = attacker;
                finalBhv.attackSt = mLastBattleResult.totalAttackPoint;
                finalBhv.defenseHP = mLastBattleResult.totalDefensePoint;
                finalBhv.bDefOptActivated = mLastBattleResult.defOptActivated;
                finalBhv.defenseCard = mLastBattleResult.defenderCard;
                finalBhv.defender = defender;
                finalBhv.zoneInfo = GetZoneInfo(mLastBattleResult.zoneId);

                finalBhv.atttalk = mLastBattleResult.attTalk;
                finalBhv.deftalk = mLastBattleResult.defTalk;
                finalBhv.resultatt = mLastBattleResult.resultAtt;
                finalBhv.resultdef = mLastBattleResult.resultDef;

                if (attacker.LocalCharacter)
                {
                    finalBhv.attackIsLocal = true;
                    finalBhv.defenseIsLocal = false;
                }
                else if (defender.LocalCharacter)
                {
                    finalBhv.attackIsLocal = false;
                    finalBhv.defenseIsLocal = true;
                }
            }
            else
            {
                CardBattleResult resultBhv = CardBattleResult.Instance;
                GameUIContext.cardBattle = resultBhv;
                resultBhv.attackWin = mLastBattleResult.bAttackerWin;
                resultBhv.attackCard = mLastBattleResult.attackCard;
                resultBhv.attacker = attacker;
                resultBhv.attackSt = mLastBattleResult.totalAttackPoint;
                resultBhv.defenseHP = mLastBattleResult.totalDefensePoint;
                resultBhv.bAttOptActivated = mLastBattleResult.attOptActivated;
                resultBhv.bDefOptActivated = mLastBattleResult.defOptActivated;
                resultBhv.bAttCriticalActivated = mLastBattleResult.attCriticalActivated;
                resultBhv.bDefCriticalActivated = mLastBattleResult.defCriticalActivated;
                resultBhv.defenseCard = mLastBattleResult.defenderCard;
                resultBhv.defender = defender;
                resultBhv.zoneInfo = GetZoneInfo(mLastBattleResult.zoneId);

                resultBhv.atttalk = mLastBattleResult.attTalk;
                resultBhv.deftalk = mLastBattleResult.defTalk;
                resultBhv.resultatt = mLastBattleResult.resultAtt;
                resultBhv.resultdef = mLastBattleResult.resultDef;
                resultBhv.bSuddenAttack = mLastBattleResult.bSuddenAttack;

                if (attacker.LocalCharacter)
                {
                    resultBhv.attackIsLocal = true;
                    resultBhv.defenseIsLocal = false;
                }
                else if (defender.LocalCharacter)
                {
                    resultBhv.attackIsLocal = false;
                    resultBhv.defenseIsLocal = true;
                }

                resultBhv.OpenBattle();
            }
        }
        else
        {
            // A battle between two other players shows a widget at the zone's battle transform
            // projected to GUI space, falling back to the zone's own transform.
            ZoneInfo zone = GetZoneInfo(mLastBattleResult.zoneId);
            Transform tfOtherBattle = zone.GetOtherBattleTF();

            if (tfOtherBattle == null)
            {
				tfOtherBattle = zone.mObjZone.transform;
            }

            GameObject objCardBattle = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/card/Card_battle_other") as GameObject);
            objCardBattle.transform.position = Util.GuiPosFromWorldPos(tfOtherBattle.position);
            CardBattleOtherBhv cardOtherBattle = objCardBattle.GetComponent<CardBattleOtherBhv>();
            cardOtherBattle.zoneInfo = zone;
            cardOtherBattle.attackCard = mLastBattleResult.attackCard;
            cardOtherBattle.defenseCard = mLastBattleResult.defenderCard;
            cardOtherBattle.attackSeq = attacker.ColorSeq;
            cardOtherBattle.defenseSeq = defender.ColorSeq;
            cardOtherBattle.attackWin = mLastBattleResult.bAttackerWin;
            cardOtherBattle.attackSt = mLastBattleResult.totalAttackPoint;
            cardOtherBattle.defenseHP = mLastBattleResult.totalDefensePoint;
            cardOtherBattle.bAttOptActivated = mLastBattleResult.attOptActivated;
            cardOtherBattle.bDefOptActivated = mLastBattleResult.defOptActivated;
            cardOtherBattle.bAttCriticalActivated = mLastBattleResult.attCriticalActivated;
            cardOtherBattle.bDefCriticalActivated = mLastBattleResult.defCriticalActivated;
            cardOtherBattle.atttalk = mLastBattleResult.attTalk;
            cardOtherBattle.deftalk = mLastBattleResult.defTalk;
            cardOtherBattle.resultatt = mLastBattleResult.resultAtt;
            cardOtherBattle.resultdef = mLastBattleResult.resultDef;
        }
    }

    void OnChangeLordNoti(SCPacket pkt)
    {
    }

	/// <summary>
	/// Opens the upgrade popup with the level options for the local player only.
	/// </summary>
	void OnLevelUpZoneNoti( SCPacket pkt )
	{
		GC_LevUpZoneNoti packet = (GC_LevUpZoneNoti)pkt;
        Character sender = GetCharacter(packet.sender);

        if (sender == null)
        {
            return;
        }

        ZoneInfo zoneInfo = GetZoneInfo(packet.zId);

		if (sender.LocalCharacter) 
		{
			GameObject upgradeBhvObj = Util.AddChildLocal (GameUIContext.center, Resources.Load ("IngameUI/Upgrade_popup") as GameObject);
            GameUIContext.upgradeBhv = upgradeBhvObj.GetComponent<UpgradeBhv>();
			GameUIContext.upgradeBhv.SetLevelValues (zoneInfo, packet.canStep, packet.currentLv, packet.passbtn);
		}
	}

    /// <summary>
    /// When showplay is set and the zone is not a fortress, a level-up animation object takes over;
    /// otherwise the level is set directly.
    /// </summary>
    private void OnLevelUpZoneRes(SCPacket pkt)
    {
        GC_LevUpZoneRes rPacket = (GC_LevUpZoneRes)pkt;
        ZoneInfo zoneInfo = GetZoneInfo(rPacket.zId);
        
        if (zoneInfo == null)
        {
            return;
        }

        if (rPacket.showplay && !zoneInfo.IsFortress())
        {
            GameObject LevUpObject = UnityEngine.Object.Instantiate<GameObject>(Resources.Load("IngameUI/LevUpZone") as GameObject);
            LevUpZoneBhv LevUpZone = LevUpObject.GetComponent<LevUpZoneBhv>();
            LevUpZone.SetInfo(zoneInfo, rPacket.currentLv);           
        }
        else
        {
            zoneInfo.SetLevel(rPacket.currentLv, false);
        }
    }

    /// <summary>
    /// Links each listed zone to the whole list when add is set, and unlinks it otherwise.
    /// </summary>
    private void OnLinkZoneNoti(SCPacket pkt)
    {
        GC_LinkZoneNoti rPacket = (GC_LinkZoneNoti)pkt;

        List<int> linkers = new List<int>(rPacket.links);

        for (int i = 0; i < linkers.Count; ++i)
        {
            ZoneInfo zoneInfo = GetZoneInfo( linkers[i] );

            if (rPacket.add)
            {
                zoneInfo.AddLinkdedZone(rPacket.notify, linkers);
            }
            else
            {
                zoneInfo.RemoveLinkedZone(linkers);
            }
        }
    }

	/// <summary>
	/// Plays a coin-out effect on the zone and a coin-in effect at the receiving character.
	/// </summary>
	void OnNotifyTribute( SCPacket pkt )
	{
        GC_TributeMoneyNoti packet = (GC_TributeMoneyNoti)pkt;
        Character dstChr = GetCharacter(packet.cId);

        ZoneInfo targetZoneInfo = GetZoneInfo(packet.zId);
        targetZoneInfo.PlayEffect("effect/skill/skill_CoinOut02", enZoneEffectPos.Zone);
        Util.PlayEffectOnce("effect/skill/skill_CoinIn02", dstChr.transform.position); 
        
    }

    private void OnTribeUprising(SCPacket pkt)
    {

    }

    /// <summary>
    /// Turns "key,arg1,arg2" into the localized template for key, formatted with the remaining
    /// parts; for example "msg_x,A,B" becomes Format(Localize("msg_x"), "A", "B"). A single part is
    /// only localized. Character tokens are replaced afterwards.
    /// </summary>
    private string GetFormattedLocalization(string str)
    {
        string templateLiteral = string.Empty;
        List<string> split = new List<string>(str.Split(','));

        if ( split.Count == 1 )
        {
            templateLiteral = Localization.Get(split[0], true);
        }
        else if ( split.Count >= 2 )
        {
            string template = split[0];
            split.RemoveAt(0);
            string[] args = split.ToArray();
            templateLiteral = string.Format(Localization.Get(template, true), args);
        }

        return ReplaceCharToken( templateLiteral );
    }

    /// <summary>
    /// Replaces each "&lt;char:id&gt;" token with that character's name in its colour, so
    /// "&lt;char:3&gt;" becomes character 3's coloured name. Unknown ids become empty text, and
    /// int.Parse throws on an id that is not numeric.
    /// </summary>
    private string ReplaceCharToken(string template)
    {
        System.Text.RegularExpressions.Regex rx =
            new System.Text.RegularExpressions.Regex(@"\<char:([^>]+)>");

        string result = rx.Replace(template, new System.Text.RegularExpressions.MatchEvaluator(m =>
        {
            if (m.Success)
            {
                int charId = int.Parse(m.Groups[1].Value);
                Character chr = GetCharacter( charId );
                if (chr == null)
                {
                    return string.Empty;
                }
                string strColored = Util.GetColoredLabelString(chr.Name, chr.PlayerColor);
                
                return strColored;
            }

            return string.Empty;
        }));

        return result;
    }

    /// <summary>
    /// Highlights the zone and the monopoly warning for its race (Choc, Wei or Oh) for the given
    /// time, then restores the zone and hides the warning.
    /// </summary>
    private IEnumerator PlayHighlightMonoPolyZone(ZoneInfo zoneInfo, float duration)
    {
        if (zoneInfo == null)
        {
            yield return null;
        }

        zoneInfo.HighLight(false);
        GameObject objMonopoloy = null;

        if (mapInfo != null)
        {
            switch (zoneInfo.Race)
            {
                case enRaceType.Choc: objMonopoloy = mapInfo.monoployWarnEffs[0]; break;
                case enRaceType.Wei: objMonopoloy = mapInfo.monoployWarnEffs[1]; break;
                case enRaceType.Oh: objMonopoloy = mapInfo.monoployWarnEffs[2]; break;
            }
        }

        if (objMonopoloy != null)
        {
            objMonopoloy.SetActive(true);
        }

        yield return new WaitForSeconds(duration);
        zoneInfo.Enabled();

        if (objMonopoloy != null)
        {
            objMonopoloy.SetActive(false);
        }
    }

    /// <summary>
    /// Turns on the monopoly warning for Choc, Wei or Oh; other races and a missing map do nothing.
    /// </summary>
    public void HighlightMonoPoly(enRaceType race)
    {
        if (mapInfo != null)
        {
            if (race == enRaceType.Choc)
            {
                mapInfo.monoployWarnEffs[0].SetActive(true);
            }
            else if (race == enRaceType.Wei)
            {
                mapInfo.monoployWarnEffs[1].SetActive(true);
            }
            else if (race == enRaceType.Oh)
            {
                mapInfo.monoployWarnEffs[2].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Turns off the monopoly warning for the same three races.
    /// </summary>
    public void UnHighLightMonoPoly(enRaceType race)
    {
        if (mapInfo != null)
        {
            if (race == enRaceType.Choc)
            {
                mapInfo.monoployWarnEffs[0].SetActive(false);
            }
            else if (race == enRaceType.Wei)
            {
                mapInfo.monoployWarnEffs[1].SetActive(false);
            }
            else if (race == enRaceType.Oh)
            {
                mapInfo.monoployWarnEffs[2].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Waits playTime seconds, then sets the owner and adds the zone to the world map in the new
    /// owner's colour, using the local-player variant for the local player. It refreshes the price,
    /// sets both assets and re-ranks when ranks are given.
    /// </summary>
    private IEnumerator PlayChangeOwner(ZoneInfo zoneInfo, Character fromChr, Character toChr, float playTime, int fromAsst, int toAsst, List<int> ranks = null)
    {
        if (fromChr == null || toChr == null)
        {
            yield return null;
        }

        if (zoneInfo == null)
        {
            yield return null;
        }

        yield return new WaitForSeconds(playTime);

        zoneInfo.SetOwner(toChr);


        if (toChr.LocalCharacter)
        {
            zoneInfo.AddWorldMapOfLocalPlayer(toChr.ColorSeq);
        }
        else
        {
            zoneInfo.AddWorldMap(toChr.ColorSeq);
        }


        zoneInfo.UpdatePrice();
        toChr.Asset = toAsst;
        toChr.OnAssetUpdated();
        fromChr.Asset = fromAsst;
        fromChr.OnAssetUpdated();

        if (ranks != null)
        {
            UpdateCharRanks(ranks);
        }
    }
	
	/// <summary>
	/// After 1 s, and only if the HUD has not been built meanwhile, plays the card-back tween of
	/// group 0 and fills the create-deck slots with the local deck. The recommended first card is
	/// marked, and the deck sound plays 0.2 s later.
	/// </summary>
	IEnumerator ReceiveHandCard()
	{
		yield return new WaitForSeconds(1f);

        if (!initDeckAndHud)
        {
            GameObject objCardDeck = GameObject.Find("board/Mainbottom/cardback");

            if (objCardDeck != null)
            {
                TweenPosition[] tweenPositions = objCardDeck.GetComponents<TweenPosition>();
                foreach (TweenPosition tPosition in tweenPositions)
                {
                    if (tPosition.tweenGroup == 0)
                    {
                        tPosition.ResetToBeginning();
                        tPosition.Play(true);
                        break;
                    }
                }
            }

            GameObject objCreateCard = UIController.Instance.createCardDeckObj;
            objCreateCard.SetActive(true);
            CreateCardDeckBhv bhvCreateCardDeck = objCreateCard.GetComponent<CreateCardDeckBhv>();

            List<Card> cardDecks = GameContext.localPlayer.GetPlayCardDecks();
            Card recommCard = LocalPlayer.Instance.RecommendHandCard(null, RecommendType.Recommend_ArenaFirstTurn);

            if (cardDecks != null)
            {
                for (int i = 0; i < cardDecks.Count; ++i)
                {
                    Card card = cardDecks[i];
                    // Slot i of the create-deck object receives deck card i, so the prefab needs
                    // at least as many slots as the deck has cards.
                    CardBehaviour cardBhv = UIController.Instance.AddCard(bhvCreateCardDeck.cardObjs[i]);
                    cardBhv.SetCard(card);

                    cardBhv.SetFocusType(CardFocusType.Attack);
                    cardBhv.SetStatVisible(CardFocusType.Attack, 0.5f);

                    if (card == recommCard)
                    {
                        cardBhv.SetDDabong(true);
                    }
                    else
                    {
                        cardBhv.SetDDabong(false);
                    }

                    bhvCreateCardDeck.AddCard( cardBhv );
                }
            }

            yield return new WaitForSeconds(0.2f);

            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.CreateCardDecks();
            }
        }
	}
	
	/// <summary>
	/// Replaces any earlier dice objects, then spawns two dice. Lord cards of grade SSS or higher
	/// get lava dice at fixed offsets with a random turn; others get normal dice with distinct
	/// random animations. A drop sound plays after 0.5 s and the number display after another 0.5
	/// s.
	/// </summary>
	IEnumerator PlayDiceAnimation(Character chr, int redValue, int blackValue)
	{
        if (GameUIContext.diceAniRed != null)
        {
            Destroy(GameUIContext.diceAniRed);
            GameUIContext.diceAniRed = null;
        }

        if (GameUIContext.diceAniBlack != null)
        {
            Destroy(GameUIContext.diceAniBlack);
            GameUIContext.diceAniBlack = null;
        }

        if ( chr.LordCard.Grade >= enCardGrade.SSS )
		{
			GameUIContext.diceAniRed = Instantiate(Resources.Load("dice/LavaDiceAnimation") as GameObject) as GameObject;
			GameUIContext.diceAniRed.transform.localPosition = new Vector3 ( -30f , 0f , -30f );
			// Unity's integer Random.Range excludes its upper bound, so the turn is between -179
			// and 180 degrees.
			GameUIContext.diceAniRed.transform.Rotate ( new Vector3( 0f , UnityEngine.Random.Range(-179 , 181) , 0f ) );
			LavaDiceAnimation redDice = GameUIContext.diceAniRed.GetComponent<LavaDiceAnimation> () ;
			redDice.DiceValue = redValue;

			GameUIContext.diceAniBlack = Instantiate(Resources.Load("dice/LavaDiceAnimation") as GameObject) as GameObject;
			GameUIContext.diceAniBlack.transform.localPosition = new Vector3 ( 30f , 0f , 30f );
			GameUIContext.diceAniBlack.transform.Rotate ( new Vector3( 0f , UnityEngine.Random.Range(-179 , 181) , 0f ) );
			LavaDiceAnimation blackDice = GameUIContext.diceAniBlack.GetComponent<LavaDiceAnimation> () ;
			blackDice.DiceValue = blackValue;			
		}
		else
		{
			GameUIContext.diceAniRed = Instantiate(Resources.Load("dice/DiceAnimation") as GameObject) as GameObject;
			DiceAnimation redDice = GameUIContext.diceAniRed.GetComponent<DiceAnimation> ();
			redDice.DiceValue = redValue;
			redDice.DiceBlack = false;
			int redAniNo = Util.RandInt (1, 7); 
			redDice.DiceAniNo = redAniNo;
	        redDice.DicePointSeq = chr.PosIndex;
			redDice.Play ();
	
			GameUIContext.diceAniBlack = Instantiate (Resources.Load ("dice/DiceAnimation") as GameObject) as GameObject;
			DiceAnimation blackDice = GameUIContext.diceAniBlack.GetComponent<DiceAnimation> ();
			blackDice.DiceValue = blackValue;
			blackDice.DiceBlack = true;
			int blackAniNo = Util.RandInt (1, 7); 
			
			// Redraws the black dice animation until it differs from the red one, so the two dice
			// never play the same animation.
			while(redAniNo == blackAniNo)
			{
				blackAniNo = Util.RandInt (1, 7); 
			}
			
			blackDice.DiceAniNo = blackAniNo;
	        blackDice.DicePointSeq = chr.PosIndex;
			blackDice.Play ();
		}

		yield return new WaitForSeconds (0.5f);

		if (SceneSingleton<AudioController>.Instance != null) 
		{
			SceneSingleton<AudioController>.Instance.DiceDrop();
		}

		yield return new WaitForSeconds (0.5f);
                                                   
        if (GameUIContext.diceNumer == null)
        {
            GameObject objDiceNum = Util.AddChildLocal(GameUIContext.center, Resources.Load("dice/dice_num") as GameObject);
            GameUIContext.diceNumer = objDiceNum.GetComponent<DiceNumBhv>();
        }

        GameUIContext.diceNumer.SetDiceNum(redValue, blackValue, 1f);

        int zoneId = chr.GetCurrentPos();
        ZoneInfo zoneInfo = GetZoneInfo(zoneId);
        
        // On a Rest zone with the rest-zone buff, a double shows status text 2017 and any other
        // roll status text 2018.
        if (zoneInfo != null && zoneInfo.MainType == enZoneMainType.Rest && chr.HasBuff(enBuffType.CharRestZone) )
        {
            if (redValue == blackValue)
            {
                chr.OpenStatusWindow(Localization.Get("status_2017", true), 1500);
            }
            else
            {
                chr.OpenStatusWindow(Localization.Get("status_2018", true), 1500);
            }
        }
    }

    /// <summary>
    /// Applies an occupied zone. A purchase with a card plays the occupy animation from the lord,
    /// or from the local hand slot when the card is in the local hand. If the animation reloads,
    /// ownership is left to it and the pending record stays set; otherwise owner, level and card
    /// are applied here and the record is cleared.
    /// </summary>
    void PlayAddZoneCard(int nZoneId, Card card, int nOwnerCharId, int nLevel, bool buy, bool bCreature)
    {
        if (nZoneId < 0 || nZoneId >= mZones.Count)
        {
            return;
        }
        
        ZoneInfo zoneInfo = GetZoneInfo(nZoneId);
        Character owner = GetCharacter(nOwnerCharId);
        bool bBattle = false;

        if ( buy && card != null )
        {
            int cardTurn = GameContext.localPlayer.GetHandCardIndex(card.OID);
            Transform tfLord = owner.GetLordTF();

            if (owner.LocalCharacter && cardTurn != -1)
            {
                tfLord = GameContext.localPlayer.GetCurrentCardTF(cardTurn);
            }

            if (GameUIContext.cardOccupy != null)
            {
                GameUIContext.cardOccupy.SetInfo(card, zoneInfo, owner, nLevel, tfLord, zoneInfo.GetOccupyTF());

                if (GameUIContext.cardOccupy.Reload())
                {
                    bBattle = true;
                }
            }
        }
   
        if (!bBattle)
        {
            zoneInfo.SetOwner(owner);
            zoneInfo.SetLevel(nLevel, false);
            ResetLastAddZone();


            if (bCreature)
            {
                zoneInfo.AddCard(card, false);
                zoneInfo.Add2DLabelEffect("bundle/Zone_occupy", string.Empty, enZoneHitSound.SoundBattleOccupy, enZoneEffectPos.Zone);
            }
            else
            {
                zoneInfo.AddCard(card, true);
            }

            if (owner.LocalCharacter)
            {
                zoneInfo.AddWorldMapOfLocalPlayer(owner.ColorSeq);
            }
            else
            {
                zoneInfo.AddWorldMap(owner.ColorSeq);
            }
        }
    }

    /// <summary>
    /// Plays the spell-open sequence at the character's zone and waits for its play time. An
    /// unavailable spell shows status text 2025. For the local player, unless the spell needs no
    /// selection or is a replacement, it then opens the matching zone, character or card-and-zone
    /// selector.
    /// </summary>
    private IEnumerator PlayOpenSpell(Character chr, int spellId, bool available, bool bNoSelectUse, bool bReplace, List<int> zones, List<int> zones2 )
    {
        ZoneInfo zoneInfo = GetZoneInfo(chr.GetCurrentPos());

        if (zoneInfo == null)
        {
            yield return null;
        }

        zoneInfo.PlaySpellOpen();

        if (SceneSingleton<VoiceAudioController>.Instance != null)
        {
            SceneSingleton<VoiceAudioController>.Instance.OpenSpell();
        }

        if (GameUIContext.openSpell != null)
        {
            Destroy(GameUIContext.openSpell.gameObject);
        }

        GameObject spellObj = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/spell/Spell_Open") as GameObject);
        GameUIContext.openSpell = spellObj.GetComponent<SpellOpenBhv>();
        GameUIContext.openSpell.spellId = spellId;
        GameUIContext.openSpell.SetTarget(chr.GetLordTF());
        GameUIContext.openSpell.tfZone.position = Util.GuiPosFromWorldPos(zoneInfo.mObjZone.transform.position);
        GameUIContext.openSpell.tfCenter.position = GameUIContext.center.transform.position;

        if (chr.LocalCharacter && bReplace)
        {
            GameUIContext.openSpell.replace = true;
        }
        else
        {
            GameUIContext.openSpell.replace = false;
        }

        yield return new WaitForSeconds(1f);

        if (SceneSingleton<VoiceAudioController>.Instance != null && chr.LocalCharacter)
        {
            SceneSingleton<VoiceAudioController>.Instance.UseSpell(spellId);
        }

        yield return new WaitForSeconds(GameUIContext.openSpell.PlayTime);

        if (!available)
        {
            chr.OpenStatusWindow(Localization.Get("status_2025", true), 1500);
        }
        else if (chr.LocalCharacter)
        {
            Spell spell = SpellTable.Get( spellId );

            if (!bNoSelectUse && !bReplace)
            {
                if (spell.mTargetType == enSpellTarget.Zone)
                {
                    if (spell.mUserScope == enSpellScope.OwnPlusOther)
                    {
                        GameContext.localPlayer.OpenZoneChangeSelector(spellId, zones, zones2);
                    }
                    else
                    {
                        GameContext.localPlayer.OpenZoneSelector(spellId, zones);
                    }
                }
                else if (spell.mTargetType == enSpellTarget.Char)
                {
                    GameContext.localPlayer.OpenCharSelector(spell);
                }
                else if (spell.mTargetType == enSpellTarget.CardNZone)
                {
                    GameContext.localPlayer.OpenCardNZoneSelector(spellId, zones);
                }
            }
        }
    }

    /// <summary>
    /// Fills the recruit view and replays it, then waits for its send time.
    /// </summary>
    private IEnumerator PlayRecruitCard(ZoneInfo zoneInfo, Character owner, Card useCard, Card getCard)
    {
        GameUIContext.cardRecruit.useCard = useCard;
        GameUIContext.cardRecruit.getCard = getCard;
        GameUIContext.cardRecruit.zoneId = zoneInfo.mZoneId;
        GameUIContext.cardRecruit.color = owner.PlayerColor;
        GameUIContext.cardRecruit.SetTarget(owner, zoneInfo.GetOccupyTF());
        GameUIContext.cardRecruit.Reload();

        yield return new WaitForSeconds(GameUIContext.cardRecruit.SendTime);
        yield return null;
    }

    /// <summary>
    /// Fills the ambush view and replays it.
    /// </summary>
    private void PlayAmbushCard(ZoneInfo zoneInfo, Character owner, Card card, Character ambush)
    {
        GameUIContext.cardAmbush.SetInfo(owner, card, zoneInfo, ambush);
        GameUIContext.cardAmbush.Reload();
    }

    private void PlayChangeCard(ZoneInfo zoneInfo, Character owner, Card card, Card cardReturn)
    {
        GameUIContext.cardExchange.SetInfo(owner, card, cardReturn, zoneInfo, Spell.INVALID_ID);
        GameUIContext.cardExchange.Reload();
    }

    /// <summary>
    /// Same as PlayChangeCard but passes the spell id instead of Spell.INVALID_ID.
    /// </summary>
    private void PlayChangeCardBySpell(ZoneInfo zoneInfo, Character owner, Card card, Card cardReturn, int spellId)
    {
        GameUIContext.cardExchange.SetInfo(owner, card, cardReturn, zoneInfo, spellId);
        GameUIContext.cardExchange.Reload();
    }

    /// <summary>
    /// Hides the local basic UI and every character's panel; ShowBasicUI reverses this.
    /// </summary>
    public void HideBasicUI()
    {
        GameContext.localPlayer.HideBasicUI();

        foreach (Character chr in mCharacters.Values)
        {
            GameObject obj = chr.GetUIObject();
            obj.SetActive(false);
        }
    }

    public void ShowBasicUI()
    {
        GameContext.localPlayer.ShowBasicUI();

        foreach (Character chr in mCharacters.Values)
        {
            GameObject obj = chr.GetUIObject();
            obj.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the bankruptcy result screen, clears the team coin and sets mShowReward, so a later
    /// ShowReward does nothing.
    /// </summary>
    public void ShowBankruptReward()
    {
        HideBasicUI();
        ResultBankruptController.Load(mBankruptResult);
        AccountSystem.User.ClearTeamCoin();
        mShowReward = true;
    }

    /// <summary>
    /// Runs at most once, guarded by mShowReward. Observers lose their chat controller first. The
    /// result screen opens after 3 s when an illustration message is showing, so the message can
    /// finish, and at once otherwise.
    /// </summary>
    public void ShowReward()
    {
        if (mShowReward)
        {
            return;
        }

        if (GameContext.IsObserver)
        {
            Destroy(GameChatController.Instance.gameObject);
        }

        mShowReward = true;

        if (IllustMessage.instance != null)
        {
            StartCoroutine(PlayShowResult(3f));
        }
        else
        {
            StartCoroutine(PlayShowResult(0f));
        }
    }

    /// <summary>
    /// Hides the basic UI, makes the UI modal, opens the result screen with the stored results and
    /// clears the team coin.
    /// </summary>
    private IEnumerator PlayShowResult(float duration)
    {
        if (duration > 0f)
        {
            yield return new WaitForSeconds(duration);
        }

        HideBasicUI();
        GameUIContext.DoModal = true;

        ResultController.Load(GameDefine.IsTutorialMap( currentMapId ), mGameResultType, mTeamBattleResult, mGameResult);
        AccountSystem.User.ClearTeamCoin();
    }

    /// <summary>
    /// Returns the first extra reward, or null when none was received or the list is empty.
    /// </summary>
    public GameRewardItem GetExtraReward()
    {
        if (mExtraRewards == null)
        {
            return null;
        }

        if (mExtraRewards.Count == 0)
        {
            return null;
        }

        return mExtraRewards[0];
    }

    public void ShowExtraReward()
    {
        ResultBonusController.Load(mExtraRewards);
    }

	/// <summary>
	/// Loads the map model from the "map" bundle and parents it under objBgDock, which sets
	/// mapInfo. It then hides the loading background, raises the flags with wind 0, waits for the
	/// local character, shows the give-up option when needed, and lengthens the roll button's
	/// duration by the lord's dice-control value / 100 (50 adds 0.5).
	/// </summary>
	IEnumerator LoadMap(string strModel)
	{
		Debug.LogFormat ("[Start]Load Map {0}", strModel);

		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync ("map", string.Format ("{0}", strModel), typeof(GameObject));

		if (request == null)
			yield break;

		yield return StartCoroutine (request);
		GameObject obj = Util.AddChildLocal (objBgDock, request.GetAsset<GameObject> ());
		mapInfo = obj.GetComponent<MapInfo> ();

        if ( objLoadMapBg != null )
        {
            objLoadMapBg.SetActive(false);
        }

		if (mapInfo != null && mapInfo.flagController != null) 
		{
            mapInfo.flagController.ActiveFlagObjs(true);
            mapInfo.flagController.SetFlagsWithWind(0);
		}

        // The round display first shows the turn limit; the sync and game-start handlers later
        // show the current round.
        mapInfo.round.DisplayRound(mMaxTurn);

        while ( GameContext.localCharacter == null )
        {
            yield return null;
        }

        if (mCurrentTurn > 10 && GameDefine.IsWeeklyDungeon(currentMapId))
        {
            GameContext.localCharacter.PlayerInfo.DisplayGiveupWeeklyDungeon();
        }

        int diceControllValue = GameContext.localCharacter.LordCard.GetLordOption(enLordOptionType.DICE_CONTROL);
        GameContext.localPlayer.rollDiceButton.duration += (diceControllValue / 100f);
		yield return null;
    }

	/// <summary>
	/// UV offsets by colour sequence for AdjustStartZoneUvs: sequences 0–3 step along x in the
	/// first row, and 4–6 in the second row.
	/// </summary>
	public static Vector2[] startTexOffsets = {new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(2f, 0f), new Vector2(3f, 0f),
                                                new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(2f, 1f)};
}
