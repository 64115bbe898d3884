/*
 * Keeps one client connection to the game server inside a Unity singleton component. It resolves
 * the configured host, opens a ClientConnection, pumps it every frame, and turns each received
 * NxPacket into a typed SCPacket for the account, lobby, game-stage, purchase and registered UI
 * listeners. Connection health lives in mState and mOpened: InitSocket moves to TryingConnect, and
 * OnConnected moves to Connected and sends an authentication request. The disconnect, error and
 * pause handlers close the socket and schedule a delayed reconnect coroutine, and SendPacket
 * writes only while mOpened is true. A receive timestamp drives a stall check in _SocketUpdate,
 * and per-protocol byte counters are printed on destroy outside mobile platforms.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Component created from the prefab path in the attribute through the AppSingleton base; code in
/// this class reaches it as AppSingleton&lt;NetworkSystem&gt;.Instance or NetworkSystem.Instance.
/// </summary>
[PrefabAttribute("common/NetworkSystem")]
public class NetworkSystem : AppSingleton<NetworkSystem>
{
	/// <summary>
	/// Running byte totals per outgoing packet type id, filled by AddSendPacketSize. Each value is
	/// an int, while _ShowPacketStatistics adds them into a long.
	/// </summary>
	private Dictionary<int, int> sendPacketSizes = new Dictionary<int, int>();
	/// <summary>
	/// Running byte totals per incoming protocol, filled from OnPacket only when not on a mobile
	/// platform.
	/// </summary>
	private Dictionary<GCProtocol, int> recvPacketSizes = new Dictionary<GCProtocol, int>();
	/// <summary>
	/// Extra packet listeners, called in list order after the built-in listeners in OnPacket. A
	/// control added twice receives every packet twice, and Remove drops only its first occurrence.
	/// </summary>
	private List<UIPacketControl> mUIControls = new List<UIPacketControl>();

	/// <summary>
	/// Registers a UI listener. Do not call this from inside a listener's OnPacket: OnPacket walks
	/// this list with foreach, and a List changed during enumeration throws
	/// InvalidOperationException.
	/// </summary>
	public void AddPacketControl(UIPacketControl control)
	{
		mUIControls.Add(control);
	}

	/// <summary>
	/// Unregisters a listener; removing one that is not in the list does nothing. The same foreach
	/// rule applies, so call it outside packet handling.
	/// </summary>
	public void RemovePacketControl(UIPacketControl control)
	{
		mUIControls.Remove(control);
	}

	/// <summary>
	/// Adds packetSize to the running total for packetType and creates the entry on first use.
	/// Example: calls with (5, 100) then (5, 250) leave sendPacketSizes[5] at 350. No call to it
	/// appears in this class.
	/// </summary>
	public void AddSendPacketSize(int packetType, int packetSize)
	{
		// The ContainsKey branch is needed because += on a missing key throws
		// KeyNotFoundException, and Add on an existing key throws ArgumentException.
		if (true == sendPacketSizes.ContainsKey(packetType))
		{
			sendPacketSizes[packetType] += packetSize;
		}
		else
		{
			sendPacketSizes.Add(packetType, packetSize);
		}
	}

	/// <summary>
	/// Same accumulation as AddSendPacketSize, keyed by the protocol enum. OnPacket calls it with
	/// each received packet's size when not on a mobile platform.
	/// </summary>
	public void AddRecvPacketSize(GCProtocol packetType, int packetSize)
	{
		if (true == recvPacketSizes.ContainsKey(packetType))
		{
			recvPacketSizes[packetType] += packetSize;
		}
		else
		{
			recvPacketSizes.Add(packetType, packetSize);
		}
	}

	//--------------------------------------------- 패킷 통계
	private void _ShowPacketStatistics()
	{
		// Dumps both counter maps as blocks: one line per type, then a total, each size formatted
		// by Util.ToFileSize. It is called only from OnDestroy and only off mobile platforms, so
		// the figures cover this component's whole lifetime.
		Debug.Log("==============Send================");
		// A long accumulator keeps the grand total from wrapping at int.MaxValue. Example: two
		// types at 2,000,000,000 bytes each sum to 4,000,000,000, which fits in a long but not in
		// an int.
		long sendAllSize = 0;
		foreach (var kv in sendPacketSizes)
		{
			var totalSize = kv.Value;
			Debug.Log(string.Format("{0} : {1}", kv.Key, Util.ToFileSize(totalSize)));
			sendAllSize += totalSize;
		}
		Debug.Log(string.Format("Total Send : {0}", Util.ToFileSize(sendAllSize)));

		Debug.Log("==============Recv================");
		// Same summation for received bytes, over protocol enum keys.
		long recvAllSize = 0;
		foreach (var kv in recvPacketSizes)
		{
			var totalSize = kv.Value;
			Debug.Log(string.Format("{0} : {1}", kv.Key, Util.ToFileSize(totalSize)));
			recvAllSize += totalSize;
		}
		Debug.Log(string.Format("Total Recv : {0}", Util.ToFileSize(recvAllSize)));
	}


	//--------------------------------------------- Member Variables
	public string Address;	// 서버 주소
	/// <summary>
	/// Address is passed to Dns.GetHostEntry, so it can be a host name or a literal IP. Port is
	/// cast to ushort when connecting, so only 0 to 65535 is usable; 70000 would wrap to 4464.
	/// </summary>
	public int Port;		// 서버 포트번호

	/// <summary>
	/// Resolved server address, cached after the first successful lookup. InitSocket skips DNS
	/// while it is non-null, so later changes to Address are not picked up; nothing in this class
	/// clears it.
	/// </summary>
	private IPAddress _ipAddress;
	/// <summary>
	/// Current connection, or null when none. InitSocket creates it and Close releases it;
	/// _SocketUpdate pumps it only while it is non-null.
	/// </summary>
	private ClientConnection _socket;

	/// <summary>
	/// True from OnConnected until Close. SendPacket and IsOpen read it, so it gates writing
	/// independently of mState.
	/// </summary>
	private bool mOpened = false;	// 접속 여부

	/// <summary>
	/// Connection state. It starts at NoConnect, becomes TryingConnect in InitSocket and Connected
	/// in OnConnected, and becomes DisConnected, Stopped or SocketError on the failure paths. While
	/// it is SocketError, OnDisconnected and OnLocalDisconnected return early, until InitSocket,
	/// OnConnectFailed or the MState setter assigns another value.
	/// </summary>
	private enNetworkState mState = enNetworkState.NoConnect; // 접속 상태
	/// <summary>
	/// The public setter writes mState directly, skipping the guards and side effects of the
	/// handlers below.
	/// </summary>
	public enNetworkState MState
	{
		get { return mState; }
		set { mState = value; }
	}


	/// <summary>
	/// UTC time of the last pause outside the game scene, also stamped when a connection attempt
	/// starts. OnApplicationPause compares it with 300 and 600 seconds on resume.
	/// </summary>
	private DateTime mApplicationPauseTime;


	//---------------------------------------------
	private void Awake()
	{
		// Unity calls Awake when the component is created, so connection fields start from a known
		// state before anything calls InitSocket.
		_Init();
	}


	/// <summary>
	/// Resets socket, open flag, state and the stall stamp. It does not touch _ipAddress, Address,
	/// Port or the packet counters.
	/// </summary>
	private void _Init()
	{
		_socket = null;
		mOpened = false;
		mState = enNetworkState.NoConnect;
		lastPacketRecvTick = 0;
	}

	/// <summary>
	/// Target of the delayed Invoke calls in InitSocket. Unity looks it up by its name string, so
	/// renaming the method without changing those strings stops the DNS retry.
	/// </summary>
	private void ReInitSocket()
	{
		InitSocket();
	}


	/// <summary>
	/// Starts a connection attempt: resolves the host if needed, builds a ClientConnection for that
	/// address family, wires its events to the handlers below and calls ConnectTo. The outcome
	/// arrives later through OnConnected or OnConnectFailed.
	/// </summary>
	public void InitSocket()
	{
		// A call while connected or already connecting is ignored, so overlapping reconnect
		// triggers do not open a second socket.
		if (mState == enNetworkState.Connected || 
			mState == enNetworkState.TryingConnect)
			return;

		// A leftover connection, for example after DisConnected or SocketError, is closed first;
		// Close also clears mOpened.
		if (null != _socket)
		{
			Close();
		}

		// DNS runs only until an address is cached; every later reconnect reuses it.
		if (_ipAddress == null)
		{
			try
			{
				// Dns.GetHostEntry is synchronous, so the Unity main thread waits here until
				// resolution finishes or throws.
				var hostInfo = Dns.GetHostEntry(Address);
				foreach (var ip in hostInfo.AddressList)
				{
					Debug.LogFormat("Game {0}, ip={1}, {2}", hostInfo.HostName, ip.ToString(), ip.AddressFamily);
					// The loop keeps overwriting, so when several IPv4 entries exist the last one
					// wins; every entry is logged whatever its family.
					if (ip.AddressFamily == AddressFamily.InterNetwork)
						_ipAddress = ip;
				}

				// Fallback when no IPv4 entry exists, such as an IPv6-only result: the first
				// listed address is used, and its family later selects the socket type.
				if (_ipAddress == null && hostInfo.AddressList.Length > 0)
					_ipAddress = hostInfo.AddressList[0];
			}
			catch (SocketException e)
			{
				Debug.LogError(e.Message);
				// On a resolution failure the whole InitSocket is retried after one second through
				// Invoke. mState is not changed here, so the retry is not blocked by the guard at
				// the top.
				Invoke("ReInitSocket", 1.0f);
				return;
			}
			catch (ArgumentException e)
			{
				// A null or over-long Address makes GetHostEntry throw ArgumentNullException or
				// ArgumentOutOfRangeException, both of which derive from ArgumentException. They
				// get the same one-second retry, repeated for as long as Address stays that way.
				Debug.LogError(e.Message);
				Invoke("ReInitSocket", 1.0f);
				return;
			}
		}

		// The socket's address family follows the resolved address, so the same path serves IPv4
		// and IPv6 servers.
		_socket = new ClientConnection(_ipAddress.AddressFamily);
		// Handlers are attached before ConnectTo is called, so the connect result has somewhere to
		// go. Each new ClientConnection gets fresh subscriptions; Close releases the old object
		// rather than unsubscribing from it.
		_socket.ConnectedEvent += OnConnected;
		_socket.ConnectFailedEvent += OnConnectFailed;
		_socket.LocalDisconnectedEvent += OnLocalDisconnected;
		_socket.RemoteDisconnectedEvent += OnRemoteDisconnected;
		_socket.PacketEvent += OnPacket;
        _socket.SocketErrorEvent += OnSocketError;

        // The int Port is truncated to 16 bits here.
        _socket.ConnectTo(_ipAddress, (ushort)Port);
        // Zero turns off the stall check in _SocketUpdate until this connection receives its first
        // packet.
        lastPacketRecvTick = 0;
		// Set after ConnectTo, so any InitSocket call during the attempt returns at the state
		// guard.
		mState = enNetworkState.TryingConnect;

		// Gives the resume checks in OnApplicationPause a recent baseline even when no pause has
		// been recorded since this connect.
		mApplicationPauseTime = DateTime.UtcNow;
	}

	/// <summary>
	/// Marks the link open, then sends one authentication request right away. mOpened is set first
	/// because this class's SendPacket drops anything sent while it is false.
	/// </summary>
	public void OnConnected(IPEndPoint address)
	{
		mState = enNetworkState.Connected;
		mOpened = true;

		Debug.Log(string.Format("OnConnected"));

		// 게임 인증 시작
		//---------------------------------------------------------------
		// 인증 단계 시작
		//---------------------------------------------------------------
		#region 업데이트 체크 시작
		if(AccountSystem.User.PassPort != string.Empty)
		{
			// A passport that is not string.Empty selects the full auth request with client
			// details. A null passport is also unequal to string.Empty, so it takes this branch
			// too.
			CG_CheckAuthReq sendPacket = new CG_CheckAuthReq();
			sendPacket.guid = MainConfig.PACKET_GUID;
			sendPacket.passport = AccountSystem.User.PassPort;
			sendPacket.os_version = SystemInfo.operatingSystem;
			sendPacket.market = (ushort)MainConfig.MARKET_CODE;
			sendPacket.language = MainConfig.DEFAULT_LOCALE.ToString();
			sendPacket.buildidentifier = Application.identifier;

			sendPacket.SendPacket();
		}
		else
		{
			// An empty passport falls back to the test auth request, which carries only the
			// account name and a zero sender.
			CG_CheckTestAuthReq sendPacket = new CG_CheckTestAuthReq();
			sendPacket.guid = MainConfig.PACKET_GUID;
			sendPacket.sender = 0;

			// A null account name is sent as an empty string, so the name field is never null.
			if (AccountSystem.User.AccountName == null)
				sendPacket.name = string.Empty;
			else
				sendPacket.name = AccountSystem.User.AccountName;

			sendPacket.SendPacket();
		}
		#endregion 업데이트 체크 시작

		// Closes the loading overlay that Reconnect_Coroutine opens, fading over three seconds. On
		// a first connect with no overlay showing, nothing happens.
		if(LoadingPopup.IsOpen)
		{
			LoadingPopup.CloseFade(3.0f);
		}
	}
	
	/// <summary>
	/// Pause handling depends on the scene. In the game scene during an unfinished pvp match,
	/// pausing drops the connection as Stopped, with no automatic reconnect, and resuming
	/// reconnects after one second. Elsewhere the socket stays open; on resume, a pause over 600
	/// seconds returns to login and one over 300 seconds forces a local disconnect and reconnect.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		// After a socket error the error path handles recovery, so pause and resume are ignored.
		if (mState == enNetworkState.SocketError)
			return;

		if (AppSingleton<AccountSystem>.Instance.CurrentScene == (int)EAppScene.GameScene)
		{
			// A match that has already ended is left alone during pause and resume.
			if(GameContext.gameStage != null && 
				GameContext.gameStage.GameState == enGameState.State_End)
				return;
			
			//회의실입장 예외처리
			if (GameContext.pvp == false)
				return;
			// Non-pvp play returned at the check above and keeps its connection through the pause.
			if (pause == true)
			{
				if (mState != enNetworkState.NoConnect)
				{
					// Stopped makes OnDisconnected close the socket and return without scheduling
					// a reconnect; the resume branch below restores it.
					GameContext.gameStage.HideBasicUI();
					OnDisconnected(enNetworkState.Stopped);
				}
			}
			else
			{
				// Only a connection this handler stopped is restored on resume; any other state is
				// left to its own recovery path.
				if (mState == enNetworkState.Stopped)
				{
                    StartCoroutine(Reconnect_Coroutine(1.0f));
				}
			}
		}
		else
		{
			if (true == pause)
			{
				// Outside the game scene the socket is not closed on pause; only the pause time is
				// recorded.
				mApplicationPauseTime = DateTime.UtcNow;

                // 정지했으므로 패킷 수신 틱 리셋해 둔다.
                lastPacketRecvTick = 0;
			}
			else
			{
				// Checked longest first so the branches do not overlap. Example: a 400-second
				// pause fails the 600 test, passes the 300 test and disconnects; 700 seconds goes
				// to login; 200 seconds does nothing.
				if (mApplicationPauseTime.AddSeconds(600) < DateTime.UtcNow)
				{
					AppSingleton<AccountSystem>.Instance.MoveToLogin(enAuthStep.DataPatched, false);
				}
				else if (mApplicationPauseTime.AddSeconds(300) < DateTime.UtcNow)
				{
					// OnLocalDisconnected sets DisConnected, which closes the socket and schedules
					// a two-second reconnect.
					AppSingleton<NetworkSystem>.Instance.OnLocalDisconnected();
				}
			}
		}
	}

	/// <summary>
	/// The attempt failed: DisConnected lets the next InitSocket pass its guard, and a reconnect is
	/// scheduled after two seconds. The failed ClientConnection is not closed here; InitSocket
	/// closes it before building the next one.
	/// </summary>
	public void OnConnectFailed(string errMsg)
	{
		mState = enNetworkState.DisConnected;
		StartCoroutine(Reconnect_Coroutine(2.0f));
	}

	// 게임이 진행 중일때, 재접속 과정을 시도한다
	public void OnDisconnected(enNetworkState state)
	{
		// An existing socket error takes priority: later disconnect reports are ignored, so only
		// one reconnect coroutine is started for that error.
		if (mState == enNetworkState.SocketError)
			return;

		// The state is set before Close, which leaves mState alone, so the checks below read the
		// caller's reason.
		mState = state;

		Close();

		// NoConnect and Stopped stand for a deliberate stop, so no reconnect is scheduled.
		if (mState == enNetworkState.NoConnect || mState == enNetworkState.Stopped)
			return;

        // Socket errors wait six seconds before reconnecting; other drops wait two.
        if (enNetworkState.SocketError == mState)
            StartCoroutine(Reconnect_Coroutine(6.0f));
        else
            StartCoroutine(Reconnect_Coroutine(2.0f));
	}


    // 서버접속이 끊어졌다가 재접속을 시도할 때 호출한다.
    IEnumerator Reconnect_Coroutine(float fWaitTime = 2.0f)
    {
        // 로딩페이드인
        LoadingPopup.OpenFade(2.0f, false);

        // WaitForSeconds uses scaled time, so a Time.timeScale of 0 would hold the reconnect back
        // until time runs again.
        yield return new WaitForSeconds(fWaitTime);

        // The reconnect goes to AuthSystem's InitSocket, not this class's, and is skipped when
        // AuthSystem reports itself open.
        if (false == AppSingleton<AuthSystem>.Instance.IsOpen())
        {
            AppSingleton<AuthSystem>.Instance.InitSocket(); // 재접속하자.
        }
    }

    // 재접속하기 버튼을 눌렀을 때 호출되는 함수로서, OnDisconnected()와 같이 처리하되, DisconnectPopup은 보이지 않도록 한다.
    public void OnLocalDisconnected()
	{
		// Returns during a socket error before the lobby UI is touched or anything is logged.
		if (mState == enNetworkState.SocketError)
			return;

        // 돌아가기 버튼 다시 표시
        LobbyStage.SetMainActive(true, null);

		Debug.Log(string.Format("NetworkSystem OnLocalDisconnected from ({0})", Address.ToString()));

		// Goes through OnDisconnected with DisConnected, which gives the two-second reconnect.
		OnDisconnected(enNetworkState.DisConnected);
	}


	/// <summary>
	/// A remote close is handled the same as a socket error, so it gets the six-second reconnect
	/// delay.
	/// </summary>
	public void OnRemoteDisconnected(string errMsg)
	{
		Debug.Log(string.Format("NetworkSystem OnRemoteDisconnected ({0})", errMsg));

		OnSocketError("RemoteDisconnected");
	}


	/// <summary>
	/// Reached from ClientConnection's error event and from OnRemoteDisconnected. Unlike
	/// OnLocalDisconnected it shows the lobby button and logs even when already in SocketError;
	/// OnDisconnected then returns early in that case.
	/// </summary>
	public void OnSocketError(string errMsg)
	{
		// 돌아가기 버튼 다시 표시
		LobbyStage.SetMainActive(true, null);

		Debug.Log(string.Format("NetworkSystem state {0} OnSocketError ({1})", mState, errMsg));

		OnDisconnected(enNetworkState.SocketError);
	}

	//---------------------------------------------
	public void OnPacket(NxPacket packet)
	{
        // Every incoming packet, heartbeats included, refreshes the stall stamp read by
        // _SocketUpdate, before any parsing that could fail.
        lastPacketRecvTick = DateTime.UtcNow.Ticks;

		// The wire id is cast straight to the enum. An id with no named member still converts and
		// falls to the default case.
		GCProtocol packetType = (GCProtocol)packet.GetId();

		// Base instance used when no case replaces it. The heartbeat cases and the default case
		// keep it, so listeners still receive an SCPacket for them.
		SCPacket recvPacket = new SCPacket();

		// 패킷별 파싱 과정으로 돌입
		switch (packetType)
		{
			// Heartbeats need no typed parsing; their empty cases keep them out of the default
			// error log.
			case GCProtocol.GC_HEARTBEAT_NOTI:             // 하트비트 요청 신호
			{
			}
			break;
			case GCProtocol.GC_HEARTBEAT_RES:              // 하트비트 응답 
			{
			}
			break;
			case GCProtocol.GC_JOIN_GAME_RES:              // 게임 입장 응답
			{
				// Each case only picks the concrete SCPacket subclass for its id; deserialization
				// and dispatch happen once after the switch. A protocol without a case here is
				// parsed as the base type and logged as undefined.
				recvPacket = new GC_JoinGameRes();
			}
			break;
			case GCProtocol.GC_MATCH_GAMEROOM_RES:         // 캐릭터 조건 검색 응답
			{
				recvPacket = new GC_MatchGameRoomRes();
			}
			break;
			case GCProtocol.GC_CHANGE_MATCHINFO_RES:       // 조건 변경 응답
			{
				recvPacket = new GC_ChangeMatchInfoRes();
			}
			break;
			case GCProtocol.GC_USE_TEAMCOIN_RES:           // 팀 코인 응답
			{
				recvPacket = new GC_UseTeamCoin();
			}
			break;
			case GCProtocol.GC_START_MAPLOAD_REQ:          // 게임 시작 요청
			{
				recvPacket = new GC_StartMapLoadReq();
			}
			break;
			case GCProtocol.GC_ADD_CHAR_NOTI:              // 캐릭 추가
			{
				recvPacket = new GC_AddCharNoti();
			}
			break;
			case GCProtocol.GC_CHANGE_MONEY_NOTI:          // 돈 증감
			{
				recvPacket = new GC_ChangeMoneyNoti();
			}
			break;
			case GCProtocol.GC_GET_FIRST_TURN_RES:         // 순서 결정 캐릭 응답
			{
				recvPacket = new GC_GetFirstTurnRes();
			}
			break;
			case GCProtocol.GC_GET_FIRST_TURN_NOTI:        // 순서 결졍 캐릭 명령
			{
				recvPacket = new GC_GetFirstTurnNoti();
			}
			break;
			case GCProtocol.GC_START_GAME_NOTI:            // 게임 정보
			{
				recvPacket = new GC_StartGameNoti();
			}
			break;
			case GCProtocol.GC_INTRUDE_GAME_NOTI:          // 게임 중 입장
			{
				recvPacket = new GC_IntrudeGameNoti();
			}
			break;
			case GCProtocol.GC_SYNC_GAME_NOTI:             // 게임 동기화
			{
				recvPacket = new GC_SyncGameNoti();
			}
			break;
			case GCProtocol.GC_OBSERVE_ROOM_RES:           // 게임 방 관전
			{
				recvPacket = new GC_ObserveGameRes();
			}
			break;
			case GCProtocol.GC_SYNC_OBSERVER_NOTI:         // 게임 관전자 동기화
			{
				recvPacket = new GC_SyncObserverNoti();
			}
			break;
			case GCProtocol.GC_NOTUSE_COUPON_NOTI:         // 쿠폰 미사용
			{
				recvPacket = new GC_NotUseCouponNoti();
			}
			break;
			case GCProtocol.GC_MOVE_CHAR_NOTI:             // 이동 알림
			{
				recvPacket = new GC_MoveCharNoti();
			}
			break;
			case GCProtocol.GC_PASS_CHAR_NOTI:             // 통과 알림
			{
				recvPacket = new GC_PassCharNoti();
			}
			break;
			case GCProtocol.GC_MOVED_CHAR_NOTI:            // 도착 알림
			{
				recvPacket = new GC_MovedCharNoti();
			}
			break;
			case GCProtocol.GC_SEND_CHAT_GAME_NOTI:        // 게임 채팅
			{
				recvPacket = new GC_SendChatGameNoti();
			}
			break;
			case GCProtocol.GC_SEND_CHAT_GENERAL_NOTI:     // 일반 채팅
			{
				recvPacket = new GC_SendChatGeneralNoti();
			}
			break;
			case GCProtocol.GC_SELECT_SUDDEN_ATTACK_NOTI:  // 돌발 이벤트 결정
			{
				recvPacket = new GC_SelectSuddenAttackNoti();
			}
			break;
			case GCProtocol.GC_SET_CHAR_STARTZONE_NOTI:    // 시작 지역
			{
				recvPacket = new GC_SetCharStartZoneNoti();
			}
			break;
			case GCProtocol.GC_WIN_SUDDENATTACK_NOTI:      // 돌발 이벤트 승리 보상
			{
				recvPacket = new GC_WinSuddenAttackNoti();
			}
			break;
			case GCProtocol.GC_LOSE_SUDDENATTACK_NOTI:     // 돌발 이벤트 패배 보상
			{
				recvPacket = new GC_LoseSuddenAttackNoti();
			}
			break;
			case GCProtocol.GC_GET_MONEY_ZONE_NOTI:        // 출발 보상
			{
				recvPacket = new GC_GetMoneyZoneNoti();
			}
			break;
			case GCProtocol.GC_SEND_TUTORIAL_NOTI:         // 튜토리얼
			{
				recvPacket = new GC_SendTutorialNoti();
			}
			break;
			case GCProtocol.GC_PASSBY_START_NOTI:          // 출발지 통과
			{
				recvPacket = new GC_PassByStartNoti();
			}
			break;
			case GCProtocol.GC_LEVUP_START_NOTI:           // 출발지 레벨업
			{
				recvPacket = new GC_LevUpStartNoti();
			}
			break;
			case GCProtocol.GC_TURN_OVER_NOTI:             // 턴 종료
			{
				recvPacket = new GC_TurnOverNoti();
			}
			break;
			case GCProtocol.GC_ADD_CARD_OBJ_NOTI:          // 필드 카드 추가
			{
				recvPacket = new GC_AddCardObjNoti();
			}
			break;
			case GCProtocol.GC_UPDATE_CARD_OBJ_NOTI:       // 필드 카드 갱신
			{
				recvPacket = new GC_UpdateCardObjNoti();
			}
			break;
			case GCProtocol.GC_ADD_CHAR_BUFF_NOTI:         // 캐릭 버프 추가
			{
				recvPacket = new GC_AddCharBuffNoti();
			}
			break;
			case GCProtocol.GC_REMOVE_CHAR_BUFF_NOTI:      // 캐릭 버프 제거
			{
				recvPacket = new GC_RemoveCharBuffNoti();
			}
			break;
			case GCProtocol.GC_ADD_ZONE_BUFF_NOTI:         // 지역 버프 추가
			{
				recvPacket = new GC_AddZoneBuffNoti();
			}
			break;
			case GCProtocol.GC_REMOVE_ZONE_BUFF_NOTI:      // 지역 버프 제거
			{
				recvPacket = new GC_RemoveZoneBuffNoti();
			}
			break;
			case GCProtocol.GC_ADD_CARD_BUFF_NOTI:         // 카드 버프 추가
			{
				recvPacket = new GC_AddCardBuffNoti();
			}
			break;
			case GCProtocol.GC_REMOVE_CARD_BUFF_NOTI:      // 카드 버프 제거
			{
				recvPacket = new GC_RemoveCardBuffNoti();
			}
			break;
			case GCProtocol.GC_ROUND_OVER_NOTI:            // 라운드 종료
			{
				recvPacket = new GC_RoundOverNoti();
			}
			break;
			case GCProtocol.GC_CHAR_RANKS_NOTI:            // 캐릭 순위
			{
				recvPacket = new GC_CharRanksNoti();
			}
			break;
			case GCProtocol.GC_CHANGE_OWNER_NOTI:          // 주인 변경
			{
				recvPacket = new GC_ChangeOwnerNoti();
			}
			break;
			case GCProtocol.GC_OCCUPY_AMBUSH_NOTI:         // 매복 점령
			{
				recvPacket = new GC_OccupyAmbushNoti();
			}
			break;
			case GCProtocol.GC_ROLL_DICE_RES:              // 주사위 응답
			{
				recvPacket = new GC_RollDiceRes();
			}
			break;
			case GCProtocol.GC_CHANGE_CARD_RES:            // 카드 교환 응답
			{
				recvPacket = new GC_ChangeCardRes();
			}
			break;
			case GCProtocol.GC_REMOVE_ZONE_NOTI:           // 지역 소멸
			{
				recvPacket = new GC_RemoveZoneNoti();
			}
			break;
			case GCProtocol.GC_ADD_ZONE_NOTI:              // 지역 생성
			{
				recvPacket = new GC_AddZoneNoti();
			}
			break;
			case GCProtocol.GC_START_TURN_NOTI:            // 턴 시작
			{
				recvPacket = new GC_StartTurnNoti();
			}
			break;
			case GCProtocol.GC_START_DICE_NOTI:            // 주사위 굴리기 시작
			{
				recvPacket = new GC_StartDiceNoti();
			}
			break;
			case GCProtocol.GC_SKIP_TURN_NOTI:             // 턴 건너 뛰기
			{
				recvPacket = new GC_SkipTurnNoti();
			}
			break;
			case GCProtocol.GC_ADD_HANDCARD_NOTI:          // 핸드 카드 추가
			{
				recvPacket = new GC_AddHandCardNoti();
			}
			break;
			case GCProtocol.GC_REMOVE_HANDCARD_NOTI:       // 핸드 카드 소멸
			{
				recvPacket = new GC_RemoveCardNoti();
			}
			break;
			case GCProtocol.GC_SET_REMAINCARD_NOTI:        // 남은 카드수
			{
				recvPacket = new GC_SetRemainCardNoti();
			}
			break;
			case GCProtocol.GC_SELL_ZONE_NOTI:             // 지역 매각
			{
				recvPacket = new GC_SellZoneNoti();
			}
			break;
			case GCProtocol.GC_START_SPELL_NOTI:           // 주문 시작
			{
				recvPacket = new GC_StartSpellNoti();
			}
			break;
			case GCProtocol.GC_USE_SPELL_RES:              // 주문 응답
			{
				recvPacket = new GC_UseSpellRes();
			}
			break;
			case GCProtocol.GC_START_EQUIP_DEFENSE_NOTI:   // 수비 시작
			{
				recvPacket = new GC_StartEquipDefenseNoti();
			}
			break;
			case GCProtocol.GC_USE_EQUIP_TOLLFREE_RES:     // 무통행권 주문 응답
			{
				recvPacket = new GC_UseEquipTollFreeRes();
			}
			break;
			case GCProtocol.GC_GET_EQUIP_SPELL_NOTI:
			{
				recvPacket = new GC_GetEquipSpellNoti();
			}
			break;
			case GCProtocol.GC_USE_EQUIP_DEFENSE_RES:      // 수비 응답
			{
				recvPacket = new GC_UseEquipDefenseRes();
			}
			break;
			case GCProtocol.GC_START_EQUIP_RESTZONE_NOTI:  // 휴식지 시작
			{
				recvPacket = new GC_StartEquipRestZoneNoti();
			}
			break;
			case GCProtocol.GC_USE_EQUIP_RESTZONE_RES:     // 휴식지 응답
			{
				recvPacket = new GC_UseEquipRestZoneRes();
			}
			break;
			case GCProtocol.GC_GET_REST_SPELL_NOTI:
			{
				recvPacket = new GC_GetRestSpellNoti();
			}
			break;
			case GCProtocol.GC_USE_PORTAL_RES:             // 포탈 응답
			{
				recvPacket = new GC_UsePortalRes();
			}
			break;
			case GCProtocol.GC_START_PORTAL_NOTI:          // 포탈 시작
			{
				recvPacket = new GC_StartPortalNoti();
			}
			break;
			case GCProtocol.GC_USE_SPELL_BEAUTY_NOTI:      // 미의 여신 사용
			{
				recvPacket = new GC_UseSpellBeautyNoti();
			}
			break;
			case GCProtocol.GC_USE_SPELL_CHANGECARD_NOTI:  // 카드 변경 사용
			{
				recvPacket = new GC_UseSpellChangeCardNoti();
			}
			break;
			case GCProtocol.GC_USE_SPELL_DONATION_NOTI:    // 바자회 사용
			{
				recvPacket = new GC_UseSpellDonationNoti();
			}
			break;
			case GCProtocol.GC_USE_SPELL_THUNDER_NOTI:     // 번개 사용
			{
				recvPacket = new GC_UseSpellThunderNoti();
			}
			break;
			case GCProtocol.GC_USE_SPELL_AMBUSH_NOTI:      // 매복 사용
			{
				recvPacket = new GC_UseSpellAmbushNoti();
			}
			break;
			case GCProtocol.GC_USE_SPELL_MONEY_NOTI:       // 지원금 사용
			{
				recvPacket = new GC_UseSpellMoneyNoti();
			}
			break;
			case GCProtocol.GC_USE_SPELL_MORALE_NOTI:      // 사기 걸음 사용
			{
				recvPacket = new GC_UseSpellMoraleNoti();
			}
			break;
			case GCProtocol.GC_USE_SPELL_ZONECHANGE_NOTI:  // 지역 이동 사용
			{
				recvPacket = new GC_UseSpellZoneChangeNoti();
			}
			break;
			case GCProtocol.GC_LEVUP_PORT_SUPPORT_NOTI:    // 요새 지원
			{
				recvPacket = new GC_LevupFortSupportNoti();
			}
			break;
			case GCProtocol.GC_SEND_COINMAP_NOTI:          // 상금 맵 알림
			{
				recvPacket = new GC_SendCoinMapNoti();
			}
			break;
			case GCProtocol.GC_SELECT_RESTZONE_NOTI:       // 휴식지 선택
			{
				recvPacket = new GC_SelectRestZoneNoti();
			}
			break;
			case GCProtocol.GC_OPEN_DECK_NOTI:             // 카드 펼치기
			{
				recvPacket = new GC_OpenDeckNoti();
			}
			break;
			case GCProtocol.GC_USE_EVENTGAMBLE_RES:        // 도박 이벤트 응답
			{
				recvPacket = new GC_UseEventGambleRes();
			}
			break;
			case GCProtocol.GC_START_BATTLE_RES:           // 전투 응답
			{
				recvPacket = new GC_StartBattleRes();
			}
			break;
			case GCProtocol.GC_START_EVENTARENA_NOTI:      // 아레나 이벤트 시작
			{
				recvPacket = new GC_StartEventArenaNoti();
			}
			break;
			case GCProtocol.GC_USE_EVENTARENA_RES:         // 아레나 이벤트 사용
			{
				recvPacket = new GC_UseEventArenaRes();
			}
			break;
			case GCProtocol.GC_END_EVENTARENA_NOTI:        // 아레나 선물 결정
			{
				recvPacket = new GC_EndEventArenaNoti();
			}
			break;
			case GCProtocol.GC_REWARD_EVENTARENA_NOTI:     // 아레나 이벤트 결과
			{
				recvPacket = new GC_RewardEventArenaNoti();
			}
			break;
			case GCProtocol.GC_SEND_LORD_ABILITY_NOTI:     // 영웅 카드 지원
			{
				recvPacket = new GC_SendLordAbilityNoti();
			}
			break;
			case GCProtocol.GC_USE_EVENTQUEST_RES:         // 퀘스트 이벤트 사용
			{
				recvPacket = new GC_UseEventQuestRes();
			}
			break;
			case GCProtocol.GC_START_EVENTQUEST_NOTI:      // 퀘스트 이벤트 시작
			{
				recvPacket = new GC_StartEventQuestNoti();
			}
			break;
			case GCProtocol.GC_START_EQUIP_TOLLFREE_NOTI:  // 무통행권 사용 시작
			{
				recvPacket = new GC_StartEquipTollFreeNoti();
			}
			break;
			case GCProtocol.GC_GET_LAPBONUS_NOTI:          // 한바퀴 보상
			{
				recvPacket = new GC_GetLapBonusNoti();
			}
			break;
			case GCProtocol.GC_CHANGE_HONOR_NOTI:          // 명예점수 증/감
			{
				recvPacket = new GC_ChangeHonorNoti();
			}
			break;
			case GCProtocol.GC_SYNC_HONOR_NOTI:            // 명예점수 동기화
			{
				recvPacket = new GC_SyncHonorNoti();
			}
			break;
			case GCProtocol.GC_ALERT_BATTLE_NOTI:          // 전투 시작
			{
				recvPacket = new GC_AlertBattleNoti();
			}
			break;
			case GCProtocol.GC_WIN_BATTLE_NOTI:            // 전투 승리
			{
				recvPacket = new GC_WinBattleNoti();
			}
			break;
			case GCProtocol.GC_LOSE_BATTLE_NOTI:           // 전투 패배
			{
				recvPacket = new GC_LoseBattleNoti();
			}
			break;
			case GCProtocol.GC_BUYZONE_BATTLE_NOTI:        // 지역 구매
			{
				recvPacket = new GC_BuyZoneBattleNoti();
			}
			break;
			case GCProtocol.GC_BUYZONE_BATTLE_RES:         // 지역 구매
			{
				recvPacket = new GC_BuyZoneBattleRes();
			}
			break;
			case GCProtocol.GC_FORGIVE_BANKRUPT_NOTI:
			{
				recvPacket = new GC_ForgiveBankruptNoti();
			}
			break;
			case GCProtocol.GC_FORGIVE_BANKRUPT_RES:       // 파산 용서 수락
			{
				recvPacket = new GC_ForgiveBankruptRes();
			}
			break;
			case GCProtocol.GC_FORGIVE_DENY_RES:           // 파산 용서 거절
			{
				recvPacket = new GC_ForgiveDenyRes();
			}
			break;
			case GCProtocol.GC_BANKRUPT_NOTI:              // 파산 보상
			{
				recvPacket = new GC_BankruptNoti();
			}
			break;
			case GCProtocol.GC_INIT_HANDCARD_NOTI:         // 핸드 카드 초기화
			{
				recvPacket = new GC_InitHandCardNoti();
			}
			break;
			case GCProtocol.GC_RANDOM_BUFF_NOTI:           // 랜덤 버프/
			{
				recvPacket = new GC_RandomBuffNoti();
			}
			break;
			case GCProtocol.GC_USE_EVENT_COIN_NOTI:        // 상금 변경
			{
				recvPacket = new GC_UseEventCoinNoti();
			}
			break;
			case GCProtocol.GC_END_BATTLE_NOTI:            // 전투 종료
			{
				recvPacket = new GC_EndBattleNoti();
			}
			break;
			case GCProtocol.GC_RECOMM_ZONE_NOTI:           // 지면 추처?
			{
				recvPacket = new GC_RecommZoneNoti();
			}
			break;
			case GCProtocol.GC_END_GAME_NOTI:              // 게임 종료
			{
				recvPacket = new GC_EndGameNoti();
			}
			break;
			case GCProtocol.GC_ALERT_GAMEOVER_NOTI:        // 게임 오버 임박
			{
				recvPacket = new GC_AlertGameOverNoti();
			}
			break;
			case GCProtocol.GC_REWARD_BANKRUPT_NOTI:       // 파산 포기 보상
			{
				recvPacket = new GC_RewardBankruptNoti();
			}
			break;
			case GCProtocol.GC_REWARD_GAME_NOTI:           // 게임 보상
			{
				recvPacket = new GC_RewardGameNoti();
			}
			break;
			case GCProtocol.GC_GOSTOP_GAME_NOTI:           // 고스톱 결과
			{
				recvPacket = new GC_GoStopGameNoti();
			}
			break;
			case GCProtocol.GC_GOSTOP_GAME_RES:            // 고스톱 요청
			{
				recvPacket = new GC_GoStopGameRes();
			}
			break;
			case GCProtocol.GC_START_MISSION_NOTI:         // 운수 대통 시작
			{
				recvPacket = new GC_StartMissionNoti();
			}
			break;
			case GCProtocol.GC_END_MISSION_NOTI:           // 운수 대통 종료
			{
				recvPacket = new GC_EndMissionNoti();
			}
			break;
			case GCProtocol.GC_SELECT_ALTAR_NOTI:          // 제단 선택
			{
				recvPacket = new GC_SelectAltarNoti();
			}
			break;
			case GCProtocol.GC_SET_ALTAR_WIND_NOTI:        // 바람의 제단
			{
				recvPacket = new GC_SetAltarWindNoti();
			}
			break;
			case GCProtocol.GC_EXTRA_REWARD_NOTI:          // 보상 추가? 주사위 굴림
			{
				recvPacket = new GC_ExtraRewardNoti();
			}
			break;
			case GCProtocol.GC_LEAVE_GAMEROOM_NOTI:        // 게임방 떠나기
			{
				recvPacket = new GC_LeaveGameRoomNoti();
			}
			break;
			case GCProtocol.GC_END_CHARINFO_NOTI:          // 전장 정보
			{
				recvPacket = new GC_EndCharInfoNoti();
			}
			break;
			case GCProtocol.GC_LEAVEFORCE_GAMEROOM_NOTI:   // 강제 퇴장 처리
			{
				recvPacket = new GC_LeaveForceGameRoomNoti();
			}
			break;
			case GCProtocol.GC_REMOVE_EQUIP_SPELL_NOTI:    // 주문 소멸
			{
				recvPacket = new GC_RemoveEquipSpellNoti();
			}
			break;
			case GCProtocol.GC_INIT_ZONES_NOTI:            // 지역 초기화
			{
				recvPacket = new GC_InitZonesNoti();
			}
			break;
			case GCProtocol.GC_REMOVE_CHAR_NOTI:           // 캐릭 소멸
			{
				recvPacket = new GC_RemoveCharNoti();
			}
			break;
			case GCProtocol.GC_SET_LORDCARD_NOTI:          // 로드 카드 지원
			{
				recvPacket = new GC_SetLordCardNoti();
			}
			break;
			case GCProtocol.GC_SET_RESTZONE_NOTI:          // 휴식지 설정
			{
				recvPacket = new GC_SetRestZoneNoti();
			}
			break;
			case GCProtocol.GC_READY_GAME_NOTI:            // 게임 관전 시작
			{
				recvPacket = new GC_ReadyGameNoti();
			}
			break;
			case GCProtocol.GC_LIST_USERS_NOTI:            // 게임 관전 캐릭 목록
			{
				recvPacket = new GC_ListUsersNoti();
			}
			break;
			case GCProtocol.GC_INIT_DECKS_NOTI:            // 덱 초기화
			{
				recvPacket = new GC_InitDecksNoti();
			}
			break;
			case GCProtocol.GC_ADD_EXTRA_DECKS_NOTI:       // 임시 카드 추가
			{
				recvPacket = new GC_AddExtraDecksNoti();
			}
			break;
			case GCProtocol.GC_ADD_TIMER_NOTI:             // 시간 재개
			{
				recvPacket = new GC_AddTimerNoti();
			}
			break;
			case GCProtocol.GC_CANCEL_TIMER_NOTI:          // 시간 재개 취소
			{
				recvPacket = new GC_CancelTimerNoti();
			}
			break;
			case GCProtocol.GC_CHANGE_LORD_NOTI:           // 지역의 영웅 카드 지원이 해제될 때
			{
				recvPacket = new GC_ChangeLordNoti();
			}
			break;
			case GCProtocol.GC_LEVUP_ZONE_NOTI:            // 멤버쉽 카드 지원 (지역 레벨업)
			{
				recvPacket = new GC_LevUpZoneNoti();
			}
			break;
			case GCProtocol.GC_LEVUP_ZONE_RES:             // 멤버쉽 카드 지원 (지역 레벨업)
			{
				recvPacket = new GC_LevUpZoneRes();
			}
			break;
			case GCProtocol.GC_LINK_ZONE_NOTI:             // 지면 연결
			{
				recvPacket = new GC_LinkZoneNoti();
			}
			break;
			case GCProtocol.GC_TRIBUTE_MONEY_NOTI:         // 공물 보상
			{
				recvPacket = new GC_TributeMoneyNoti();
			}
			break;
			case GCProtocol.GC_UPRISE_TRIBE_NOTI:          // 족장 반발?
			{
				recvPacket = new GC_UpriseTribeNoti();
			}
			break;
			case GCProtocol.GC_ADD_TRIBE_CHAR_NOTI:        // 족장 캐릭 추가
			{
				recvPacket = new GC_AddTribeCharNoti();
			}
			break;
			case GCProtocol.GC_USE_SIMULATOR_RES:          // 연습 주사위 응답
			{
				recvPacket = new GC_UseSimulatorRes();
			}
			break;
			case GCProtocol.GC_ENABLE_SIMULATOR_NOTI:      // 연습 주사위 가능 알림
			{
				recvPacket = new GC_EnableSimulatorNoti();
			}
			break;

            // Auth
            case GCProtocol.GC_CHECK_AUTH_RES:              // 인증 요청 응답
            {
                // Account and lobby responses are parsed the same way and reach their handlers
                // through the shared dispatch after the switch, where AccountSystem is called
                // first when awake.
                recvPacket = new GC_CheckAuthRes();
            }
            break;
            case GCProtocol.GC_BIND_SOCIALACCOUNT_RES:      // 소셜 계정 연동 응답
            {
                recvPacket = new GC_BindSocialaccountRes();
            }
            break;
            case GCProtocol.GC_RELEASE_SOCIALACCOUNT_RES:   // 소셜 계정 연동 해제 응답
            {
                recvPacket = new GC_ReleaseSocialaccountRes();
            }
            break;
            case GCProtocol.GC_UPDATE_SOCIAL_RES:           // 소셜 갱신 응답
            {
                recvPacket = new GC_UpdateSocialRes();
            }
            break;
            case GCProtocol.GC_CREATE_CHARACTER_RES:        // 캐릭터 생성 응답
            {
                recvPacket = new GC_CreateCharacterRes();
            }
            break;
            case GCProtocol.GC_CREATE_CHARACTER_INFO_RES:   // 캐릭터 생성 정보 응답
            {
                recvPacket = new GC_CreateCharacterInfoRes();
            }
            break;
            case GCProtocol.GC_USE_GACHAPON_RES:            // 가챠 응답
            {
                recvPacket = new GC_UseGachaponRes();
            }
            break;
            case GCProtocol.GC_GET_USER_INFO_RES:           // 사용자 정보 응답
            {
                recvPacket = new GC_GetUserInfoRes();
            }
            break;
            case GCProtocol.GC_MOVE_LOGIN_USER_NOTI:        // 로그인 이동
            {
                recvPacket = new GC_MoveLoginUserNoti();
            }
            break;
            case GCProtocol.GC_UPDATE_INVENTORY_NOTI:       // 인벤토리 업데이트
            {
                recvPacket = new GC_UpdateInventoryNoti();
            }
            break;
            case GCProtocol.GC_ADD_INVENTORY_ITEM_NOTI:     // 인벤토리 추가
            {
                recvPacket = new GC_AddInventoryItemNoti();
            }
            break;
            case GCProtocol.GC_REMOVE_INVENTORY_ITEM_NOTI:  // 인벤토리 삭제
            {
                recvPacket = new GC_RemoveInventoryItemNoti();
            }
            break;
            case GCProtocol.GC_UPDATE_INVENOTY_ITEM_NOTI:   // 인벤토리 갱신
            {
                recvPacket = new GC_UpdateInventoryItemNoti();
            }
            break;
            case GCProtocol.GC_CHANGE_COUNTRY_RES:          // 아이템창 국적 변경
            {
                recvPacket = new GC_ChangeCountryRes();
            }
            break;
            case GCProtocol.GC_UPDATE_CARDSLOT_RES:         // 카드 슬롯 갱신 응답
            {
                recvPacket = new GC_UpdateCardSlotRes();
            }
            break;
            case GCProtocol.GC_UPDATE_DECK_STARTING_RES:    // 덱 지역 출발 변경
            {
                recvPacket = new GC_UpdateDeckStartingRes();
            }
            break;
            case GCProtocol.GC_UPDATE_DECK_NUMBER_RES:      // 덱 지역 갯수 변경
            {
                recvPacket = new GC_UpdateDeckNumberRes();
            }
            break;
            case GCProtocol.GC_EXCHANGE_SPECIALCARD_RES:    // 특별 지역 카드로 교환
            {
                recvPacket = new GC_ExchangeSpecialCardRes();
            }
            break;
            case GCProtocol.GC_GET_MAILS_RES:               // 우편 리스트 요청
            {
                recvPacket = new GC_GetMailsRes();
            }
            break;
            case GCProtocol.GC_GET_MAIL_ITEM_RES:           // 우편 수령 
            {
                recvPacket = new GC_GetMailItemRes();
            }
            break;
            case GCProtocol.GC_USE_COUPON_RES:              // 쿠폰 사용
            {
                recvPacket = new GC_UseCouponRes();
            }
            break;
            case GCProtocol.GC_PURCHASE_SHOPITEM_RES:
            {
                recvPacket = new GC_PurchaseShopItemRes();
            }
            break;
            case GCProtocol.GC_OPEN_CARD_PACK_RES:
            {
                recvPacket = new GC_OpenCardPackRes();
            }
            break;
            case GCProtocol.GC_CHAT_CHANNEL_ENTER_NOTI:
            {
                recvPacket = new GC_ChatChannelEnterNoti();
            }
            break;
            case GCProtocol.GC_CHAT_CHANNEL_MOVE_RES:
            {
                recvPacket = new GC_ChatChannelMoveRes();
            }
            break;
            case GCProtocol.GC_SEND_CHAT_CHANNEL_NOTI:
            {
                recvPacket = new GC_SendChatChannelNoti();
            }
            break;
            case GCProtocol.GC_SEND_CHAT_OBSERVER_NOTI:
            {
                recvPacket = new GC_SendChatObserverNoti();
            }
            break;
            case GCProtocol.GC_RESTRICTION_NOTI:
            {	
                recvPacket = new GC_RestrictionNoti();
            }
            break;			
            case GCProtocol.GC_SEND_EVENT_NOTICE:
            {
                recvPacket = new GC_SendEventNotice();
            }
            break;
            case GCProtocol.GC_SEND_MISSION_NOTICE:
            {
                recvPacket = new GC_SendMissionNotice();
            }
            break;
            case GCProtocol.GC_SEND_PLACEMENT:
            {
                recvPacket = new GC_SendPlacement();
            }
            break;
            case GCProtocol.GC_SEND_TRAINING_CARDS_NOTI:
            {
                recvPacket = new GC_SendTrainingCardsNoti();
            }
            break;
            case GCProtocol.GC_SEND_MAPPLAY_NOTI:
            {
                recvPacket = new GC_SendMapPlayNoti();
            }
            break;
            case GCProtocol.GC_SERVER_NOTICE_MSG_NOTI:
            {
                recvPacket = new GC_ServerNoticeMsgNoti();
            }
            break;
            case GCProtocol.GC_GEN_CARD_LEVUP_RES:
            {
                recvPacket = new GC_GenCardLevupRes();
            }
            break;
            case GCProtocol.GC_LORD_CARD_LEVUP_RES:
            {
                recvPacket = new GC_LordCardLevupRes();
            }
            break;
            case GCProtocol.GC_GEN_CARD_COMPOSITE_RES:
            {
                recvPacket = new GC_GenCardCompositeRes();
            }
            break;
            case GCProtocol.GC_GEN_CARD_GRADEUP_RES:
            {
                recvPacket = new GC_GenCardGradeUpRes();
            }
            break;
            case GCProtocol.GC_LORD_CARD_GRADEUP_RES:
            {
                recvPacket = new GC_LordCardGradeupRes();
            }
            break;
            case GCProtocol.GC_SOCKET_EXTRACT_RES:
            {
                recvPacket = new GC_SocketExtractRes();
            }
            break;
            case GCProtocol.GC_SOCKET_LEVUP_RES:
            {
                recvPacket = new GC_SocketLevupRes();
            }
            break;
            case GCProtocol.GC_SOCKET_REFUND_RES:
            {
                recvPacket = new GC_SocketRefundRes();
            }
            break;
            case GCProtocol.GC_SOCKET_EQUIP_RES:
            {
                recvPacket = new GC_SocketEquipRes();
            }
            break;
            case GCProtocol.GC_SOCKET_UNEQUIP_RES:
            {
                recvPacket = new GC_SocketUnEquipRes();
            }
            break;
            case GCProtocol.GC_SOCKET_ACTIVATED_NOTI:
            {
                recvPacket = new GC_SocketActivatedNoti();
            }
            break;
            case GCProtocol.GC_GEN_CARD_TRAINING_RES:
            {
                recvPacket = new GC_GenCardTrainingRes();
            }
            break;
            case GCProtocol.GC_GEN_CARD_UNTRAINING_RES:
            {
                recvPacket = new GC_GenCardUnTrainingRes();
            }
            break;
            case GCProtocol.GC_BATTLE_FRIEND_CARD_NOTI:
            {
                recvPacket = new GC_BattleFriendCardNoti();
            }
            break;
            case GCProtocol.GC_SET_AUTOPLAY_NOTI:
            {
                recvPacket = new GC_SetAutoPlayNoti();
            }
            break;
            case GCProtocol.GC_ADD_NEWGENCARD_PACKAGE_NOTI:
            {
                recvPacket = new GC_AddNewGenCardPackageNoti();
            }
            break;
            case GCProtocol.GC_GET_GAME_FRIEND_RES:
            {
                recvPacket = new GC_GetGameFriendsRes();
            }
            break;
            case GCProtocol.GC_GET_GAME_FRIEND_ADDED_RES:
            {
                recvPacket = new GC_GetGameFriendsAddedRes();
            }
            break;
            case GCProtocol.GC_GET_GAME_FRIEND_REQUESTS_RES:
            {
                recvPacket = new GC_GetGameFriendsRequestsRes();
            }
            break;
            case GCProtocol.GC_ADD_GAME_FRIEND_RES:
            {
                recvPacket = new GC_AddGameFriendsRes();
            }
            break;
            case GCProtocol.GC_ACCEPT_GAME_FRIEND_RES:
            {
                recvPacket = new GC_AcceptGameFriendsRes();
            }
            break;
            case GCProtocol.GC_DELETE_GAME_FRIEND_RES:
            {
                recvPacket = new GC_DeleteGameFriendsRes();
            }
            break;
            case GCProtocol.GC_SEND_FRIEND_GIFT_RES:
            {
                recvPacket = new GC_SendGameFriendsGiftRes();
            }
            break;
            case GCProtocol.GC_SEND_FRIEND_GIFT_ALL_RES:
            {
                recvPacket = new GC_SendGameFriendsGiftAllRes();
            }
            break;
            case GCProtocol.GC_GET_RECOMMMEND_FRIEND_RES:
            {
                recvPacket = new GC_GetRecommendFriendsRes();
            }
            break;
            case GCProtocol.GC_GET_FRIEND_CARD_RES:
            {
                recvPacket = new GC_GetFriendsCardRes();
            }
            break;
            case GCProtocol.GC_GET_KAKAO_FRIEND_RES:
            {
                recvPacket = new GC_GetKakaoGameFriendsRes();
            }
            break;
            case GCProtocol.GC_KAKAO_INVITE_RES:
            {
                recvPacket = new GC_KakaoInviteRes();
            }
            break;
            case GCProtocol.GC_GET_KAKAO_INVITE_LIST_RES:
            {
                recvPacket = new GC_GetKakaoInviteListRes();
            }
            break;
            case GCProtocol.GC_GET_KAKAO_FRIEND_LEADERBOARD_RES:
            {
                recvPacket = new GC_GetKakaoGameFriendsLeaderboardRes();
            }
            break;
            case GCProtocol.GC_GET_RANKING_RES:
            {
                recvPacket = new GC_GetRankingRes();
            }
            break;
            case GCProtocol.GC_RANK_REWARD_RES:
            {
                recvPacket = new GC_RankRewardRes();
            }
            break;
            case GCProtocol.GC_FIND_GAME_FRIEND_RES:
            {
                recvPacket = new GC_FindGameFriendsRes();
            }
            break;
            case GCProtocol.GC_USE_FRIEND_CARD_RES:
            {
                recvPacket = new GC_UseFriendCardRes();
            }
            break;
            case GCProtocol.GC_GET_SAVING_FP_GIFT_RES:
            {
                recvPacket = new GC_GetSavingFPGiftRes();
            }
            break;
            case GCProtocol.GC_INVITE_RES:
            {
                recvPacket = new GC_InviteRes();
            }
            break;
            case GCProtocol.GC_INVITE_NOTI:
            {
                recvPacket = new GC_InviteNoti();
            }
            break;
            case GCProtocol.GC_INVITED_ROOM_RES:
            {
                recvPacket = new GC_InvitedRoomRes();
            }
            break;
            case GCProtocol.GC_DISCONNECTED_GAME_RESULT_NOTI:
            {
                recvPacket = new GC_DisconnectedGameResultNoti();
            }
            break;
            case GCProtocol.GC_PURCHASE_SPELLITEM_RES:
            {
                recvPacket = new GC_PurchaseSpellItemRes();
            }
            break;
            case GCProtocol.GC_CHANGE_NICKNAME_RES:
            {
                recvPacket = new GC_ChangeNicknameRes();
            }
            break;
            case GCProtocol.GC_PURCHASE_BOX_GACHA_RES:
            {
                recvPacket = new GC_PurchaseBoxGachaponRes();
            }
            break;
            case GCProtocol.GC_CARD_REFUND_RES:
            {
                recvPacket = new GC_CardRefundRes();
            }
            break;
            case GCProtocol.GC_IAP_PRODUCTS_RES:
            {
                recvPacket = new GC_IAPProductsRes();
            }
            break;
            case GCProtocol.GC_IAP_NEW_PRODUCTS_RES:
            {
                recvPacket = new GC_IAPNewProductsRes();
            }
            break;
            case GCProtocol.GC_IAP_PURCHASE_KEY_RES:
            {
                recvPacket = new GC_IAPPurchaseKeyRes();
            }
            break;
            case GCProtocol.GC_IAP_RECEIPT_SUBMIT_RES:
            {
                recvPacket = new GC_IAPReceiptSubmitRes();
            }
            break;
            case GCProtocol.GC_ACCOUNT_DROP_RES:
            {
                recvPacket = new GC_AccountDropRes();
            }
            break;
            case GCProtocol.GC_TRANSFER_ACCOUNT_RES:
            {
                recvPacket = new GC_TransferAccountRes();
            }
            break;
            case GCProtocol.GC_SKIP_TUTORIAL_RES:
            {
                recvPacket = new GC_SkipTutorialRes();
            }
            break;
            case GCProtocol.GC_EVENT_STATE_NOTI:
            {
                recvPacket = new GC_EventStateNoti();
            }
            break;
            case GCProtocol.GC_UPDATE_EVENT_STATE_NOTI:
            {
                recvPacket = new GC_UpdateEventStateNoti();
            }
            break;
            case GCProtocol.GC_DAILY_STATE_NOTI:
            {
                recvPacket = new GC_DailyStateNoti();
            }
            break;
            case GCProtocol.GC_UPDATE_DAILY_STATE_NOTI:
            {
                recvPacket = new GC_UpdateDailyStateNoti();
            }
            break;
            case GCProtocol.GC_WEEKLY_STATE_NOTI:
            {
                recvPacket = new GC_WeeklyStateNoti();
            }
            break;
            case GCProtocol.GC_UPDATE_WEEKLY_STATE_NOTI:
            {
                recvPacket = new GC_UpdateWeeklyStateNoti();
            }
            break;
            case GCProtocol.GC_MONTHLY_STATE_NOTI:
            {
                recvPacket = new GC_MonthlyStateNoti();
            }
            break;
            case GCProtocol.GC_UPDATE_MONTHLY_STATE_NOTI:
            {
                recvPacket = new GC_UpdateMonthlyStateNoti();
            }
            break;
            case GCProtocol.GC_GET_MISSION_INFO_NOTI:
            {
                recvPacket = new GC_GetMissionNoti();
            }
            break;
            case GCProtocol.GC_GET_FIVEROCKS_REWARD_RES:
            {
                recvPacket = new GC_GetFiveRocksRewardRes();
            }
            break;
            case GCProtocol.GC_FORCE_LOGOUT_NOTI:
            {
                recvPacket = new GC_ForceLogoutNoti();
            }
            break;
            case GCProtocol.GC_RECONNECT_NOTI:
            {
                recvPacket = new GC_ReconnectNoti();
            }
            break;
            case GCProtocol.GC_CROSS_PROMOTION_STATE_RES:
            {
                recvPacket = new GC_CrossPromotionStateRes();
            }
            break;
            case GCProtocol.GC_CROSS_PROMOTION_COUPON_LIST_RES:
            {
                recvPacket = new GC_CrossPromotionCouponListRes();
            }
            break;
            case GCProtocol.GC_REG_CROSS_PROMOTION_STATE_RES:
            {
                recvPacket = new GC_RegCrossPromotionStateRes();
            }
            break;
            case GCProtocol.GC_REG_CROSS_PROMOTION_STATE_CHARNAME_NOTI:
            {
                recvPacket = new GC_RegCrossPromotionStateCharNameNoti();
            }
            break;
            case GCProtocol.GC_SET_HOTTIME_NOTI:
            {
                recvPacket = new GC_SetHotTimeNoti();
            }
            break;
            case GCProtocol.GC_SET_WEEKLY_BONUS_NOTI:
            {
                recvPacket = new GC_SetWeeklyBonusNoti();
            }
            break;
            case GCProtocol.GC_SET_INVITE_FRIEND_NOTI:
            {
                recvPacket = new GC_SetInviteFriendNoti();
            }
            break;
            case GCProtocol.GC_SET_OPEN_SHOP_NOTI:
            {
                recvPacket = new GC_SetOpenShopNoti();
            }
            break;
            case GCProtocol.GC_SET_WEEKLY_ALL_NOTI:
            {
                recvPacket = new GC_SetWeeklyAllNoti();
            }
            break;
            case GCProtocol.GC_SET_WEEKLY_COST_NOTI:
            {
                recvPacket = new GC_SetWeeklyCostNoti();
            }
            break;
            case GCProtocol.GC_SET_TRAINING_ATTEND_NOTI:
            {
                recvPacket = new GC_SetTrainAttendNoti();
            }
            break;
            case GCProtocol.GC_CHEAT_OBSERVER_NOTI:
            {
                recvPacket = new GC_CheatObserverNoti();
            }
            break;
            case GCProtocol.GC_CHEAT_UNREG_NOTI:
            {
                recvPacket = new GC_CheatUnRegNoti();
            }
            break;
            case GCProtocol.GC_CHEAT_ADDRP_NOTI:
            {
                recvPacket = new GC_CheatAddRpNoti();
            }
            break;
            case GCProtocol.GC_GET_ALL_MISSION_RES:
            {
                recvPacket = new GC_GetAllMissionRes();
            }
            break;
            case GCProtocol.GC_GET_MISSION_REWARD_RES:
            {
                recvPacket = new GC_GetMissionRewardRes();
            }
            break;

			// An unknown id is only logged; processing continues with the base SCPacket instance.
			default:
				{
					Debug.LogError(string.Format("Packet : {0} is not defined", packetType));
				}
				break;
		}

		// Fills the chosen object from the raw packet; this has to happen before any listener
		// reads its fields.
		recvPacket.FromStream(packet);

        // Receive statistics are collected only off mobile platforms, matching the dump in
        // OnDestroy.
        if (Application.isMobilePlatform == false)
        {
            NetworkSystem.Instance.AddRecvPacketSize(packetType, packet.GetPacketSize());
        }
		#region 패킷 프로세싱
		// Dispatch order is AccountSystem (only if awake), the lobby, the current game stage, the
		// purchase manager, the registered UI controls, then NickPopup. Every listener receives
		// the same object, so a change one makes to it is seen by the next.
		if (AppSingleton<AccountSystem>.IsAwake)
			AppSingleton<AccountSystem>.Instance.OnPacket(recvPacket);

        if(LobbyStage.Instance != null)
            LobbyStage.Instance.OnPacket(recvPacket);

        if (GameContext.gameStage != null)
			GameContext.gameStage.OnPacket(recvPacket);

		if (AppSingleton<IAPManager>.Instance != null)
			AppSingleton<IAPManager>.Instance.OnPacket(recvPacket);

		// Walks mUIControls directly, so the list must not change during this loop; see
		// AddPacketControl.
		foreach (var ctrl in mUIControls)
		{
			ctrl.OnPacket(recvPacket);
		}
		#endregion 패킷 프로세싱

		#region 처리
		// NickPopup processes the packet last. After it, the raw NxPacket is disposed, so no
		// listener should keep a reference to it.
		NickPopup.ProcessPacket(recvPacket);
		#endregion 처리

		// 패킷 파싱 이후에 바로 소멸시킨다
		packet.Dispose();
	}

	//---------------------------------------------
	public void SendPacket(CSPacket pkt)
	{
        // Packets sent before OnConnected or after Close are dropped silently; nothing is queued.
        if (mOpened)
        {
            // The packet serializes itself through ToStream, and the resulting buffer goes to the
            // current socket.
            NxPacket sendPacket = pkt.ToStream();
            _socket.SendPacket(sendPacket);
        }
    }

	/// <summary>
	/// The heartbeat goes through SendPacket, so it is dropped as well whenever the link is not
	/// open.
	/// </summary>
	public void SendHeartbeat()
	{
		CG_HeartBeatReq packet = new CG_HeartBeatReq();
		SendPacket(packet);
	}

	/// <summary>
	/// Reports mOpened, not mState, so it is false during TryingConnect and after Close even if
	/// mState still reads Connected.
	/// </summary>
	public bool IsOpen()
	{
		return mOpened;
	}

	//---------------------------------------------
	public void Close()
	{
		// Tear-down order: clear, disconnect, then one more ProcessNetwork pass on the old
		// connection before the reference is dropped.
		if (null != _socket)
		{
			_socket.Clear();
			_socket.Disconnect();
			_socket.ProcessNetwork();
		}

		// mOpened and _socket are reset even when there was no socket. mState is left for the
		// caller to set.
		mOpened = false;
		_socket = null;
	}

	/// <summary>
	/// base.OnDestroy runs first, then the statistics dump on non-mobile platforms, then Close.
	/// </summary>
	protected override void OnDestroy()
	{
		// 통계 출력
		base.OnDestroy();

        if (Application.isMobilePlatform == false)
        {
			_ShowPacketStatistics();
		}

		Close();
	}

	//---------------------------------------------
	private void Update()
	{
		// ProcessNetwork and the stall check run once per frame on Unity's main thread from here.
		_SocketUpdate();
	}

    #region ## 패킷 수신 지연 감지 관련
    /// <summary>
    /// UTC ticks of the last received packet, or 0 while the stall check is off. OnPacket sets it;
    /// it is cleared in _Init, on connect, on pause outside the game scene and after a timeout
    /// fires.
    /// </summary>
    private long lastPacketRecvTick = 0;
    #endregion

    private void _SocketUpdate()
	{
		// With no socket there is nothing to pump and no timeout check.
		if (_socket != null)
		{
			// 소켓 처리 루프 진입
			_socket.ProcessNetwork();

            #region ##패킷 수신 지연 시간 초과 처리. ref by lastPacketRecvTick
            // A zero stamp means nothing has been received since the last reset, so a connection
            // that never gets a first packet is not timed out here.
            if (lastPacketRecvTick > 0)
            {
                // A tick is 100 ns, so multiplying by 0.0001 gives milliseconds. Example:
                // 92,700,000 ticks elapsed gives 9,270 ms, which is not over the limit;
                // 100,000,000 ticks gives 10,000 ms and trips it. The float constant carries float
                // rounding into the double.
                double elapsedMillis = (DateTime.UtcNow.Ticks - lastPacketRecvTick) * 0.0001f;
                // _socket is checked again because handlers reached during ProcessNetwork can call
                // Close, which sets it to null.
                if (_socket != null && elapsedMillis > 9270d)
                {
                    // Clearing the stamp makes the warning fire once per stall; checking resumes
                    // after the next received packet.
                    lastPacketRecvTick = 0;

                    Debug.LogWarning("Network timeout..");

                    // Only a pvp match in the game scene whose GameState still equals
                    // default(enGameState) is disconnected. In any other scene or mode the timeout
                    // just logs.
                    if (AppSingleton<AccountSystem>.Instance.CurrentScene == (int)EAppScene.GameScene && GameContext.gameStage.GameState == default(enGameState) && GameContext.pvp == true)
                    {
                        // Closes the socket and schedules the two-second reconnect through
                        // OnDisconnected.
                        OnLocalDisconnected();
                    }
                }
            }
            #endregion
		}
	}
}
