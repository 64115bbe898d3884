/*
 * Drives one player's piece on the board. It holds the player's identity, money, rank and buffs,
 * builds the on-screen info panel and status window, and animates the piece around a ring of
 * zones. Move turns a step count into waypoints, one at each line change plus the final step.
 * MoveToWayPoint then chains iTween moves through them until Stand reports arrival to the last
 * zone. SetCharUIInfo has to run after PosSeq is set and before any call that uses mPlayerInfo
 * without a null check, such as SetLordCard, AddTalk, AddTimer or TurnStart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Character : MonoBehaviour
{
	public static int	INVALID_ID = -1;
	/// <summary>
	/// Starting value of the public rate field, which the inspector can override per instance.
	/// </summary>
	public static float	MOVE_RATE = 300f;

	/// <summary>
	/// Seconds for one zone step, set in Move as its integer argument divided by 100 (150 gives 1.5
	/// s).
	/// </summary>
	private	float		mTravalTime;
	/// <summary>
	/// Index of the zone the piece stands on; Move keeps it within 0..ZoneCount-1 by wrapping.
	/// </summary>
	private int			mCurrentPos;
	private int			mStartZone;
	/// <summary>
	/// Stops for the current move; each entry carries the time accumulated since the previous stop,
	/// not per zone.
	/// </summary>
	private List<ZoneWayPoint> mWayPoints;
	/// <summary>
	/// Next waypoint to tween toward; once it passes the last index, MoveToWayPoint treats the move
	/// as finished.
	/// </summary>
	private int			mCurrentWayPoint;
	public	float		rate = MOVE_RATE;
	
	private GameObject	charAniObj;
	private CharacterDisplay charDisplay;

	// 마지막에 도착한 존 일단 멈춤
	private GameObject	mLastZoneObj;
	/// <summary>
	/// Zone most recently targeted; set when each tween starts rather than when it ends, and told
	/// of Departure in OnDestroy and Arrived in StandAction.
	/// </summary>
	private ZoneInfo	mLastZoneInfo;

	private string		mName;
	private string		mCountry;
	private long		mCharacterIdx;
	private int			mCharId;					// ownerid
	private int			mTeamId;					// teamid

	private int			mSeq;
	private int			mPosSeq;
	/// <summary>
	/// mPosIndex and mPosSeqStr are derived from mPosSeq in CreateCharInfo, so PosSeq must be
	/// assigned before SetCharUIInfo.
	/// </summary>
	private int			mPosIndex;
	private string		mPosSeqStr;
	private int			mColorSeq;					// 진영별 플레이어 구분 값
	private Color		mPlayerColor;				// 플레이어 색상 정보

	private float		mHP;
	private float		mST;
    
	private int			mMoney;
    private int			mAsset;
    private int			mArenaWinCount;

    private LordCardInfo mLordCardInfo;

    /// <summary>
    /// Starts at 1 and is pushed to the panel when it is created and again in OnRankUpdated.
    /// </summary>
    private int			mRank = 1;

	private int			mHonor;
	/// <summary>
	/// Set to false by Init; while true, the one-argument OpenStatusWindow and AddTimer's status
	/// text are suppressed for this piece.
	/// </summary>
	private bool		mLocalCharacter;
	/// <summary>
	/// When true, Start skips the CharacterDisplay lookup, so charDisplay and charAniObj stay null
	/// and every animation step is skipped.
	/// </summary>
	public	bool		isTribe = false;
	private List<CharAddBuff> mBuffs = new List<CharAddBuff>();

	public	int			mTollRate = 100;

	private CharStatusBhv mCharStatusWin;
	private GameObject	mUIObject;

	/// <summary>
	/// Marker that Move attaches to the destination tile; HideIndicator destroys it.
	/// </summary>
	private GameObject	indicator;

	private PlayerInfo mPlayerInfo;
	public PlayerInfo PlayerInfo { get { return mPlayerInfo; } }

	void Start()
	{
		if (!isTribe)
		{
			charDisplay = GetComponent<CharacterDisplay>();
			charAniObj = charDisplay.charObj;
		}
	}

	/// <summary>
	/// Safe to call repeatedly: each UI piece is created only while its reference is still null.
	/// </summary>
	public void SetCharUIInfo()
	{
		if (mUIObject == null)
		{
			CreateCharInfo();
		}

		if (mCharStatusWin == null)
		{
			CreateStatusWindow();
		}
	}

	public GameObject GetUIObject() { return mUIObject; }
	public Transform GetLordTF() { return mPlayerInfo.GetLordTF(); }
	public Transform GetGoldTF() { return mPlayerInfo.GetGoldTF(); }
	public Transform GetCenterTF() { return mPlayerInfo.GetCenterTF(); }
	public LordCardInfo LordCard { get { return mLordCardInfo; } }

	public int ArenaWin { set { mArenaWinCount = value; } }
	public string Country { get { return mCountry; } }

	/// <summary>
	/// The parent object is found by the name from GetPlayerInfoPos, and the same string is
	/// appended to the prefab path, so each seat position needs a matching scene object and prefab.
	/// </summary>
	void CreateCharInfo()
	{
		mPosIndex = GameDefine.GetPlayerInfoPosIndex(mPosSeq);
		mPosSeqStr = GameDefine.GetPlayerInfoPos(mPosSeq);
		GameObject root = GameObject.Find(mPosSeqStr);

		// 캐릭터 정보가 화면상에 표시되는 백 오브젝트 생성
		GameObject itemObject = Resources.Load(string.Format("IngameUI/Character/PlayerInfo{0}", mPosSeqStr)) as GameObject;
		mUIObject = Util.AddChildLocal(root, itemObject);

		if (mUIObject != null)
		{
			UIPanel panel = mUIObject.GetComponent<UIPanel>();
			if (panel != null)
			{
				panel.alpha = 1f;
			}

			// 화면에 그려질 초기 캐릭터 소지금 설정.
			mPlayerInfo = mUIObject.GetComponent<PlayerInfo>();
			// Init runs first so the panel is bound to this character before rank and arena wins
			// are pushed.
			mPlayerInfo.Init(this);
			mPlayerInfo.UpdateRank(mRank);
			mPlayerInfo.UpdateSyncArenaBuff(mArenaWinCount);
		}
	}

	/// <summary>
	/// The window is parented under the object named "Center", aimed at this piece, and closed
	/// right away so it starts hidden.
	/// </summary>
	void CreateStatusWindow()
	{
		GameObject root = GameObject.Find("Center");

		// 캐릭터 정보가 화면상에 표시되는 백 오브젝트 생성
		GameObject statusWinObject =  Resources.Load("IngameUI/Character/CharStatus_Window") as GameObject;
		GameObject parentObj = Util.AddChildLocal(root, statusWinObject);

		if (parentObj != null)
		{
			mCharStatusWin = parentObj.GetComponent<CharStatusBhv>();
			mCharStatusWin.target = gameObject;
			mCharStatusWin.CloseStatus();
		}
	}

	public void OpenStatusWindow(string str)
	{
		// Only this overload skips the local character; the timed overload below shows text for
		// everyone.
		if (mLocalCharacter)
			return;

		if (mCharStatusWin != null)
			mCharStatusWin.OpenStatus(str);
	}

	public void OpenStatusWindow(string str, int duration)
	{
		if (mCharStatusWin != null)
			mCharStatusWin.OpenStatus(str, duration);
	}

	public void CloseStatusWindow()
	{
		if (mCharStatusWin != null)
			mCharStatusWin.CloseStatus();
	}
	
	/// <summary>
	/// Also zeroes the asset and clears LocalCharacter, so LocalCharacter has to be set after Init,
	/// not before.
	/// </summary>
	public void Init(string name, string country, long characterIdx, int charId, int money)
	{
		mName = name;
		mCountry = country;
		mCharacterIdx = characterIdx;
		mCharId = charId;
		mMoney = money;
		mAsset = 0;

		mLocalCharacter = false;
	}

	public string GetLordOptionDesc()
	{
		return string.Empty;
	}

    public void SetLordCard(int nCardId, int nCardLv)
    {
        // mPlayerInfo must already exist, so the panel has to be built before a lord card is set.
        mLordCardInfo = LordCardTable.Get(nCardId, nCardLv);
        mPlayerInfo.InitLordCard(mLordCardInfo);
    }

    public void SetRemainCardCount(int nCount)
    {
        mPlayerInfo.RemainCardCount = nCount;
    }

	/// <summary>
	/// Leaves the current zone, removes the status window at once, marks the panel bankrupt, then
	/// unapplies every buff.
	/// </summary>
	void OnDestroy()
	{
		if (mLastZoneInfo != null)
			mLastZoneInfo.Departure(this);

		if (mCharStatusWin != null)
			NGUITools.DestroyImmediate(mCharStatusWin.gameObject);
		
		if (mPlayerInfo != null)
			mPlayerInfo.DisplayBankruptPlayer();

		RemoveAllBuff();
	}

	public int Id { get { return mCharId; } set { mCharId = value; } }
	public int TeamId { get { return mTeamId; } set { mTeamId = value; } }
	public long OwnUserId { get { return mCharacterIdx; } set { mCharacterIdx = value; } }
	public int CurrentPos { set { mCurrentPos = value; } }
	public int StartZone { get { return mStartZone; } set { mStartZone = value; } }
	public ZoneInfo LastZoneInfo { get { return mLastZoneInfo; } set {mLastZoneInfo = value; } }
	
	public int Seq { get { return mSeq; } set { mSeq = value; } }
	public int ColorSeq { get { return mColorSeq; } set { mColorSeq = value; } }
	public int PosSeq { set { mPosSeq = value; } }
	public int PosIndex { get { return mPosIndex; } }
	public string PosSeqStr { get { return mPosSeqStr; } }
	public Color PlayerColor { get { return mPlayerColor; } set { mPlayerColor = value; } }

	public string Name { get { return mName; } }
	public int Asset { get { return mAsset; } set { mAsset = value; } }
	
	/// <summary>
	/// Writes the same field as the Id property.
	/// </summary>
	public void SetOwnerId(int ownerId) { mCharId = ownerId; }
	public bool LocalCharacter { get { return mLocalCharacter; } set { mLocalCharacter = value; } }
    
	public int Money { get { return mMoney; } set { mMoney = value; } }
	public int Honor { get { return mHonor; } set { mHonor = value; } }

	public int Rank { get { return mRank; } set { mRank = value; } }

	public int GetLordOption(enLordOptionType nType)
	{
        // A character without a lord card reports 0 for every option.
        if (mLordCardInfo == null)
            return 0;

        return mLordCardInfo.GetLordOption(nType);
	}

	public bool HasBuff(enBuffType type)
	{
		foreach (CharAddBuff buff in mBuffs)
		{
			if (buff.type == type)
				return true;
		}

		return false;
	}

	/// <summary>
	/// The buff is bound and applied before it is stored; duplicates are not checked, so adding the
	/// same type twice applies it twice.
	/// </summary>
	public void AddBuff(CharAddBuff buff)
	{
		buff.SetCharacter(this);

		// 버프 반영
		buff.Apply();

		mBuffs.Add(buff);
	}

	/// <summary>
	/// Removes only the first buff with a matching id; the break is needed because changing the
	/// list inside foreach would invalidate the enumerator. An unknown id does nothing.
	/// </summary>
	public void RemoveBuff(int nBuffId)
	{
		foreach (CharAddBuff buff in mBuffs)
		{
			if (buff.nId == nBuffId)
			{
				buff.UnApply();
				mBuffs.Remove(buff);
				break;
			}
		}
	}

    /// <summary>
    /// Every buff is unapplied before the list is emptied, so their effects are reversed rather
    /// than just dropped.
    /// </summary>
    public void RemoveAllBuff()
    {
        foreach (CharAddBuff buff in mBuffs)
        {
            buff.UnApply();
        }

        mBuffs.Clear();
    }

    public int GetCurrentPos()
    {
        return mCurrentPos;
    }

    public void AddTalk(int chatId, int talkId)
    {
        mPlayerInfo.AddTalk(chatId, talkId);
    }

	public void AddTalkString(string strChat)
	{
		mPlayerInfo.AddTalk(strChat);
	}
    
	/// <summary>
	/// The status key is built from the id, so strId 12 looks up "status_12"; the text shows only
	/// for remote pieces, while the panel timer opens for all.
	/// </summary>
	public void AddTimer(enGameTimer type, int strId, int duration)
	{
		if (!mLocalCharacter)
			OpenStatusWindow(Localization.Get(string.Format("status_{0}", strId), true));

		mPlayerInfo.OpenTimer(type, duration);
	}

	/// <summary>
	/// Tolerates a missing panel, unlike AddTimer.
	/// </summary>
	public void CancelTimer()
	{
		if (!mLocalCharacter)
			CloseStatusWindow();

		if (mPlayerInfo != null)
			mPlayerInfo.CloseTimer(true);
	}

	/// <summary>
	/// iTween's oncomplete calls this method by name on the same object, so each finished tween
	/// starts the next one. Facing comes from the line of the segment being travelled, and once the
	/// list is used up the piece stands and the marker is removed.
	/// </summary>
	void MoveToWayPoint()
	{
		if (mCurrentWayPoint > mWayPoints.Count - 1)
		{
			Stand();
			HideIndicator();
			return;
		}

		mLastZoneInfo = mWayPoints[mCurrentWayPoint].zoneInfo;
		Vector3 pos = mLastZoneInfo.GetCharMoveTF().position;
		SetDirection(mWayPoints[mCurrentWayPoint].currentLine);

		iTween.MoveTo(gameObject, iTween.Hash("position", pos, "time", mWayPoints[mCurrentWayPoint].travelTime, "easetype", "linear", "oncomplete", "MoveToWayPoint"));

		mCurrentWayPoint++;
	}

	/// <summary>
	/// A short 0.1 s slide with no completion callback, so no arrival, facing or idle handling
	/// runs.
	/// </summary>
	public void MoveToZone(ZoneInfo zoneInfo)
	{
		Vector3 vPos = zoneInfo.GetCharMoveTF().position;

		iTween.MoveTo(gameObject, iTween.Hash("position", vPos, "time", 0.1f, "easetype", "linear"));
	}

	/// <summary>
	/// Facing is shown by mirroring the x scale; which line table is used depends on the direction
	/// of the current move.
	/// </summary>
	public void SetDirection(int currentLine)
	{
		bool bForwardDirection = false;
		if (mForward)
		{
			bForwardDirection = GameDefine.GetForwardByLine(currentLine);
		}
		else
		{
			bForwardDirection = GameDefine.GetForwardByReverseLine(currentLine);
		}

		if (bForwardDirection)
		{
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else
		{
			transform.localScale = new Vector3(-1f, 1f, 1f);
		}
	}
	
	/// <summary>
	/// Facing is derived from the board position of the last zone, then flipped for a backward
	/// move; StandAction sets mForward true before calling this, so arrival never flips.
	/// </summary>
	public void SetDirection()
	{
		bool bForwardDirection = GameDefine.GetForwardByPosition(mLastZoneInfo.mZoneId, GameContext.gameStage.GetZoneCount());

		if (!mForward)
			bForwardDirection = !bForwardDirection;

		if (bForwardDirection)
		{
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else
		{
			transform.localScale = new Vector3(-1f, 1f, 1f);
		}
	}

	void Stand()
	{
		if (SceneSingleton<AudioController>.Instance != null)
		{
    		SceneSingleton<AudioController>.Instance.CharMoved(this);
		}
		
		StandAction();
	}
	/// <summary>
	/// Direction of the current move; Move sets it and StandAction puts it back to true.
	/// </summary>
	public		bool		mForward = true;


	/// <summary>
	/// Leaves the current zone, then builds waypoints step by step and starts the first tween.
	/// Example: with ZoneCount 28, mCurrentPos 26, nValue 4 and nTravalTime 50, the destinations
	/// are 27, 0, 1 and 2. If the line changes on reaching 0, one waypoint is made for zone 0 with
	/// 1.0 s and another for zone 2 with 1.0 s.
	/// </summary>
	public void Move(int nValue, int nTravalTime, bool bForward)
	{
		if (GameUIContext.indicator != null)
		{
			GameUIContext.indicator.SetTarget(null);
		}

		ZoneInfo departureZoneInfo = GameContext.gameStage.GetZoneInfo(mCurrentPos);
		departureZoneInfo.Departure(this);
		// The dust effect is hidden when leaving a portal zone; StandAction turns it back on.
		if (departureZoneInfo.MainType == enZoneMainType.Portal && charDisplay != null)
		{
			charDisplay.charDustObj.SetActive(false);
		}
		mForward = bForward;

		mTravalTime = nTravalTime / 100f;

		if (SceneSingleton<AudioController>.Instance != null)
		{
			SceneSingleton<AudioController>.Instance.CharMove(this);
		}

		if (bForward)
		{
			mCurrentWayPoint = 0;
			mWayPoints = new List<ZoneWayPoint>();

			// Line of the departure zone; each waypoint records the line it travels along, not the
			// line of its target.
			int line = GameDefine.GetZoneLineIndex(departureZoneInfo.mZoneId, GameContext.ZoneCount);
			int nDestIndex = mCurrentPos;

			float sumTravelTime = 0f;
			for (int idx = 0; idx < nValue; idx++)
			{
				nDestIndex = idx + 1 + mCurrentPos;

				// Wraps past the last zone back to the start of the ring.
				if (nDestIndex >= GameContext.ZoneCount)
					nDestIndex = nDestIndex % GameContext.ZoneCount;

				int targetLine = GameDefine.GetZoneLineIndex(nDestIndex, GameContext.ZoneCount);
				sumTravelTime += mTravalTime;

				// A stop is emitted only when the line changes or on the final step, so straight
				// runs become a single tween.
				if (line != targetLine || idx == nValue - 1)
				{
					ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(nDestIndex);
					ZoneWayPoint wayPoint = new ZoneWayPoint();
					wayPoint.zoneInfo = zoneInfo;
					wayPoint.currentLine = line;
					wayPoint.zoneType = zoneInfo.MainType;
					wayPoint.travelTime = sumTravelTime;
					sumTravelTime = 0f;

					mWayPoints.Add(wayPoint);
					line = targetLine;
				}
			}
			
			// The logical position is updated at once, before the animation reaches it.
			mCurrentPos = nDestIndex;

			MoveToWayPoint();
			ForwardAction();

			if (GameContext.gameStage != null)
			{
				// 도착 가능한 최대 위치를 강조한다.
				ZoneInfo indicatorInfo = mWayPoints[mWayPoints.Count - 1].zoneInfo;
				indicatorInfo.SetActivate(true);
				
				if (indicator != null)
					HideIndicator();

				indicator = Util.AddChildLocal(indicatorInfo.mTile.touchObj, Resources.Load("game/Indicator_position") as GameObject);
				indicator.transform.localRotation = indicatorInfo.reverseRotation;
			}
		}
		else
		{
			mCurrentWayPoint = 0;
			mWayPoints = new List<ZoneWayPoint>();

			int line = GameDefine.GetZoneLineIndexReverse(departureZoneInfo.mZoneId, GameContext.ZoneCount);
			int nDestIndex = mCurrentPos;
			
			float sumTravelTime = 0f;

			for (int idx = 0; idx < nValue; idx++)
			{
				// Walking backward wraps below zero: from position 1, the third step gives -2,
				// which becomes ZoneCount - 2.
				nDestIndex = mCurrentPos - (idx + 1);

				if (nDestIndex < 0)
					nDestIndex = GameContext.ZoneCount + nDestIndex;

				int targetLine = GameDefine.GetZoneLineIndexReverse(nDestIndex, GameContext.ZoneCount);
				sumTravelTime += mTravalTime;
				
				if (line != targetLine || idx == nValue - 1)
				{
					ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(nDestIndex);
					ZoneWayPoint wayPoint = new ZoneWayPoint();
					wayPoint.zoneInfo = zoneInfo;
					wayPoint.currentLine = line;
					wayPoint.zoneType = zoneInfo.MainType;
					wayPoint.travelTime = sumTravelTime;
					sumTravelTime = 0f;

					mWayPoints.Add(wayPoint);

					line = targetLine;
				}
			}
			
			mCurrentPos = nDestIndex;
			
			MoveToWayPoint();
			ForwardAction();

			if (GameContext.gameStage != null)
			{
				// 도착 가능한 최대 위치를 강조한다.
				ZoneInfo indicatorInfo = mWayPoints[mWayPoints.Count - 1].zoneInfo;
				indicatorInfo.SetActivate(true);

				if (indicator != null)
					HideIndicator();

				indicator = Util.AddChildLocal(indicatorInfo.mTile.touchObj, Resources.Load("game/Indicator_position") as GameObject);
				indicator.transform.localRotation = indicatorInfo.reverseRotation;
			}
		}
	}

	/// <summary>
	/// Turns off the highlight on the current last waypoint's zone and destroys the marker.
	/// </summary>
	public void HideIndicator()
	{
		if (indicator != null)
		{
			if (mWayPoints.Count > 0)
			{
				ZoneInfo indicatorInfo = mWayPoints[mWayPoints.Count - 1].zoneInfo;
				indicatorInfo.SetActivate(false);
			}
			Destroy(indicator);
		}
	} 

	void ForwardAction()
	{
		if(charAniObj != null)
		{
			charAniObj.GetComponent<Animation>().CrossFade("jump", 0.1f);
		}
	}

	/// <summary>
	/// Restores forward facing from the board position, turns the dust back on, resets the jump
	/// clip and plays idle. It then reports arrival to the last zone, which happens even for a
	/// piece without an animated model.
	/// </summary>
	void StandAction()
	{
		if(charAniObj != null)
		{
			mForward = true;
			SetDirection();
			if (charDisplay != null)
			{
				charDisplay.charDustObj.SetActive(true);
			}
			charAniObj.GetComponent<Animation>().Rewind("jump");
			charAniObj.GetComponent<Animation>().CrossFade("idle", 0.1f);
		}

		if(mLastZoneInfo != null)
		{
			mLastZoneInfo.Arrived(this, false);
		}
	}

	#region 구역내에서 이동하는 기능

	/// <summary>
	/// Completion callback named by MoveInZone's tween.
	/// </summary>
	void OnLastStand()
	{
		if(charAniObj != null)
		{
			charAniObj.GetComponent<Animation>().Rewind("jump");
			charAniObj.GetComponent<Animation>().CrossFade("idle", 0.1f);
		}
	}

	/// <summary>
	/// Does nothing for a piece without an animated model; no zone arrival is reported.
	/// </summary>
	public void MoveInZone(Vector3 vPos)
	{
		if(charAniObj != null)
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", vPos, "time", 0.3f, "easetype", "linear", "oncomplete", "OnLastStand"));
			charAniObj.GetComponent<Animation>().CrossFade("jump", 0.1f);
		}
	}

	#endregion

	#region 캐릭터 모션

	/// <summary>
	/// Goes through SendPacket, so only the piece owned by this account actually sends.
	/// </summary>
	public void Pass()
	{
		CG_SendPassNoti packet = new CG_SendPassNoti();
		SendPacket(packet);
	}

	public void TurnStart()
	{
		GameUIContext.indicator.SetTarget(gameObject);

		if (charDisplay != null)
			charDisplay.SetActivate(true);

        mPlayerInfo.DisplayCurrentTurn(true);

        // The turn-start voice line plays only for the local player's piece.
        if (LocalCharacter)
        {
        	if (SceneSingleton<VoiceAudioController>.Instance != null)
        	{
	            SceneSingleton<VoiceAudioController>.Instance.LocalPlayerTurnStart();
    		}
        }
	}

	public void TurnOver(bool forced)
	{
		// Clears the camera target and dims the sprite.
		mPlayerInfo.DisplayCurrentTurn(false);

		if (GameContext.cameraController != null)
		{
			GameContext.cameraController.SetTarget(null, false);
		}

        SetTurnOverState();
	}

	public void SetTurnOverState()
	{
		if (charDisplay != null)
			charDisplay.SetActivate(false);
	}

	public void Add3DEffect(string strPath, enZoneHitSound soundType)
	{
		// An empty path skips both the effect and the sound.
		if (strPath == string.Empty)
			return;

		Util.PlayEffectRenderQueue(gameObject, strPath, GameDefine.CHARACTER_ABOVE_RENDERQUEUE);

		if (SceneSingleton<AudioController>.Instance != null)
		{
			SceneSingleton<AudioController>.Instance.PlaySoundByZoneHit(soundType, transform.position);
		}
	}

	public void Add2DEffect(string strPath, enZoneHitSound soundType)
	{
		if (strPath == string.Empty)
			return;

		Vector3 vPos = transform.position;
		// The effect is spawned under the UI center and moved to the screen point of the
		// character's world position; the sound plays only when spawning succeeds.
		GameObject obj = Util.PlayEffectRenderQueue(GameUIContext.center, strPath, GameDefine.BELOW_2DNGUI_BELOW);
		if (obj != null)
		{
			obj.transform.position = Util.GuiPosFromWorldPos(vPos);

			if (SceneSingleton<AudioController>.Instance != null)
			{
				SceneSingleton<AudioController>.Instance.PlaySoundByZoneHit(soundType, vPos);
			}
		}
	}

	public GameObject Add3DBuffEffect(string strPath)
	{
		if (strPath == string.Empty)
			return null;

		// The effect follows the character as a child, and its particles draw above characters;
		// the caller gets the object so it can remove it later.
		GameObject prefab = Resources.Load(string.Format("{0}", strPath)) as GameObject;
		GameObject obj = (GameObject)Instantiate(prefab, transform.position, prefab.transform.rotation);
		obj.transform.parent = transform;

		ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem particle in particles)
		{
			particle.GetComponent<Renderer>().material.renderQueue = GameDefine.CHARACTER_ABOVE_RENDERQUEUE;
		}

		return obj;
	}

	public void OnPass(GC_PassCharNoti pkt)
	{
		// Every pass type shows a localized message through the timed overload, so the local
		// player sees it too; a type not listed shows nothing.
		enCharPassType type = (enCharPassType)pkt.nPassType;

		switch (type)
		{
		case enCharPassType.PASS_NOMONEY: OpenStatusWindow(Localization.Get("status_2024", true), 1500); break;
		case enCharPassType.PASS_BATTLE_THROUGH: OpenStatusWindow(Localization.Get("status_2026", true), 1500); break;
		case enCharPassType.PASS_NOCARD: OpenStatusWindow(Localization.Get("status_2027", true), 1500); break;
		case enCharPassType.PASS_NOCARD_LOSE: OpenStatusWindow(Localization.Get("status_2028", true), 1500); break;
		case enCharPassType.PASS_NOSPELL:
		case enCharPassType.PASS_NOSTARTLEVUP: OpenStatusWindow(Localization.Get("status_2025", true), 1500); break;
		case enCharPassType.PASS_THREEDOUBLE: OpenStatusWindow(Localization.Get("status_2029", true), 1500); break;
		case enCharPassType.PASS_SAMETEAM: OpenStatusWindow(Localization.Get("status_2030", true), 1500); break;
		case enCharPassType.PASS_LEVUP_NOMONEY: OpenStatusWindow(Localization.Get("status_2033", true), 1500); break;
		case enCharPassType.PASS_LEVUP_NOLAP: OpenStatusWindow(Localization.Get("status_2034", true), 1500); break;
		case enCharPassType.PASS_SAMETEAM_NOCHANGE: OpenStatusWindow(Localization.Get("status_2035", true), 1500); break;
		case enCharPassType.PASS_FORTRESS: OpenStatusWindow(Localization.Get("status_2037", true), 1500); break;
		case enCharPassType.PASS_TRIBE: OpenStatusWindow(Localization.Get("status_2038", true), 1500); break;
		case enCharPassType.PASS_NO_SUDDEN_SELECT: OpenStatusWindow(Localization.Get("status_2042", true), 1500); break;
		case enCharPassType.PASS_NO_SUDDEN_MONEY:
			{
				// The local player also hears a voice line unless the tutorial voice turn is on.
				if (LocalCharacter && SceneSingleton<VoiceAudioController>.Instance != null)
				{
					if (!GameContext.gameStage.IsTutorialVoiceTurnOn)
						SceneSingleton<VoiceAudioController>.Instance.PassSuddenNoMoney();
				}
				OpenStatusWindow(Localization.Get("status_2043", true), 1500);
			}
			break;
		case enCharPassType.PASS_NO_FORTSUPPORT: OpenStatusWindow(Localization.Get("status_2044", true), 1500); break;
		case enCharPassType.PASS_THREEDOUBLE_ALTAR: OpenStatusWindow(Localization.Get("status_2047", true), 1500); break;
		case enCharPassType.PASS_NO_PORTSUPPORTMONEY: OpenStatusWindow(Localization.Get("status_2048", true), 1500); break;
		case enCharPassType.PASS_ARENA_MAX: OpenStatusWindow(Localization.Get("status_2049", true), 1500); break;
		case enCharPassType.PASS_ARENA2_MAX: OpenStatusWindow(Localization.Get("status_2050", true), 1500); break;
		}
	}
	#endregion

	#region 캐릭터 정보패널 업데이트
	/// <summary>
	/// Refreshes the panel from stored values without changing them; the checks use mUIObject as
	/// the sign that the panel exists.
	/// </summary>
	public void SyncMoney()
	{
		if (mUIObject != null)
		{
			mPlayerInfo.SyncMoney(mMoney, mAsset);
		}
	}

	/// <summary>
	/// Stores the new values first, so they are kept even before the panel exists; the local
	/// player's card deck is refreshed because money affects it.
	/// </summary>
	public void UpdateMoney(int money, int asset, bool damaged)
	{
		mMoney = money;
        mAsset = asset;

		if (mUIObject != null)
		{
			mPlayerInfo.UpdateMoney(mMoney, mAsset, damaged);
		}

		// 내 소유금이 변경되었다면 카드덱도 갱신되어야 한다.
		if (LocalCharacter)
		{
			GameContext.localPlayer.RefreshCardDeck();
		}
	}

	public void UpdateMoneyInstantly(int money, int asset)
	{
		mMoney = money;
		mAsset = asset;

		if (mUIObject != null)
		{
			mPlayerInfo.UpdateMoneyInstantly(mMoney, mAsset);
		}

		// 내 소유금이 변경되었다면 카드덱도 갱신되어야 한다.
		if (LocalCharacter)
		{
			GameContext.localPlayer.RefreshCardDeck();
		}
	}

	public void OnMoneyUpdated()
	{
		if (mUIObject != null)
		{
			mPlayerInfo.UpdateMoney(mMoney, mAsset, false);
		}

		// 내 소유금이 변경되었다면 카드덱도 갱신되어야 한다.
		if (LocalCharacter)
		{
			GameContext.localPlayer.RefreshCardDeck();
		}
	}

	/// <summary>
	/// Unlike OnMoneyUpdated, this does not refresh the card deck.
	/// </summary>
	public void OnAssetUpdated()
	{
		if (mUIObject != null)
		{
			mPlayerInfo.UpdateMoney(mMoney, mAsset, false);
		}
	}

	public void OnRankUpdated()
	{
		if (mPlayerInfo != null)
		{
			mPlayerInfo.UpdateRank(mRank);
		}
	}
	#endregion

	/// <summary>
	/// These two coroutines only wait one frame and end.
	/// </summary>
	public IEnumerator OnBattleWin()
	{
		yield return null;
	}

	public IEnumerator OnBattleLose()
	{
		yield return null;
	}

	public void SendPacket(CSPacket pkt)
	{
		// A packet is sent only when this character's index equals the logged-in account's, so
		// actions on other players' pieces never send.
		if (mCharacterIdx == AppSingleton<AccountSystem>.Instance.CharacterIdx)
			pkt.SendPacket();
	}
}
