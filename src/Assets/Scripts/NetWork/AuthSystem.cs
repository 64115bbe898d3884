/*
 * Keeps the client's TCP link to the authentication server. InitSocket resolves the configured
 * host once, builds a ClientConnection, subscribes its events and connects, and Update pumps that
 * connection every frame while one exists. Incoming packets are decoded into typed responses and
 * handed to AccountSystem. Connect failures, remote disconnects and socket errors lead to
 * TryReconnect. TryReconnect does nothing while the game-server link is open, waits six seconds,
 * and after more than three rounds sends the player back to login. mOpened is shared by all these
 * paths and gates sending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public class AuthConnInfo {
	public string ip;
	public int port;
}

[Prefab("common/AuthSystem")]
public class AuthSystem : AppSingleton<AuthSystem>
{
	private IPAddress _ipAddress = null;
	public int Port = 0;
	public string Address = string.Empty;
	private ClientConnection _socket = null;
	bool mOpened;							// TCP 연결을 맺었는지 
	/// <summary>
	/// This counts the reconnect rounds since the last successful connect; only OnConnected and
	/// _Init set it back to 0.
	/// </summary>
	int mConnectionFailedCount;

	public const int ERR_NOGAME_SERVER = -10000;		// 주간 이벤트 중일 때, 서버가 닫혀 있음.
	public const int ERR_PASSPORT_GEN = -10001;
	public const int ERR_SERVER_BUSY = -10002;
	public const int ERR_TRANSFER_INCORRECT = -10003;  // 계정이전시 인증번호가 잘못된 경우

	void Awake()
	{
		_Init();
	}

	private void _Init()
	{
		_socket = null;
		mOpened = false;
		mConnectionFailedCount = 0;
	}

	private void ReInitSocket() {
		InitSocket();
	}

	public void InitSocket()
	{
		if(_ipAddress == null)	// 최초 1회 도메인->아이피 변환
		{
			try
			{
				IPHostEntry host = Dns.GetHostEntry(MainConfig.AUTH_ADDR);
				// Each IPv4 entry overwrites the one before it, so the last IPv4 address wins.
				// With no IPv4 entry, the first address of any family is used, for example on an
				// IPv6-only host.
				foreach (IPAddress ip in host.AddressList)
				{
					Debug.LogFormat("Auth {0}, ip={1}, {2}", host.HostName, ip.ToString(), ip.AddressFamily);
					if (ip.AddressFamily == AddressFamily.InterNetwork)
						_ipAddress = ip;
				}
				if (_ipAddress == null && host.AddressList.Length > 0) {
					_ipAddress = host.AddressList[0];
				}
			}
			catch(SocketException e)
			{
				Debug.LogError(e.Message);
				// A failed lookup retries by name through Invoke one second later, with no cap on
				// attempts, and leaves _ipAddress null so the next try resolves again.
				Invoke("ReInitSocket", 1.0f);
				return;
			}
			catch (ArgumentException e)
			{
				Debug.LogError(e.Message);
				Invoke("ReInitSocket", 1.0f);
				return;
			}
		}
		// The port is read from config on every call, even when the resolved address is reused.
		Port = MainConfig.AUTH_PORT;

		// The old connection is closed before the new one is assigned, so Update stops pumping it
		// and its state is not carried over.
		if (_socket != null)
			Close();

		_socket = new ClientConnection(_ipAddress.AddressFamily);
		_socket.ConnectedEvent += new ClientConnection.OnConnected(OnConnected);
		_socket.ConnectFailedEvent += new ClientConnection.OnConnectFailed(OnConnectFailed);
		_socket.LocalDisconnectedEvent += new ClientConnection.OnLocalDisconnected(OnLocalDisconnected);
		_socket.RemoteDisconnectedEvent += new ClientConnection.OnRemoteDisconnected(OnRemoteDisconnected);
		_socket.PacketEvent += new ClientConnection.OnPacket(OnPacket);
		_socket.SocketErrorEvent += new ClientConnection.OnSocketError(OnSocketError);
		
		_socket.ConnectTo(_ipAddress, (ushort)Port);
	}

	public void OnConnected(IPEndPoint address)
	{
		mOpened = true;
		mConnectionFailedCount = 0;
		Debug.Log(string.Format("OnConnect AuthServer "));
	}

	public void OnConnectFailed(string errMsg)
	{
		Debug.Log(string.Format("OnConnectFailed : {0}", errMsg));
		TryReconnect();
	}

	public void TryReconnect() {
		// While the game-server link is alive, losing the auth link does not start a reconnect.
		if (AppSingleton<NetworkSystem>.Instance.IsOpen()) {
			Debug.Log(string.Format("AuthServer TryReconnect But GameServer Conn is Alive"));
			return;
		}
		StartCoroutine(Reconnect_Coroutine(6.0f));
	}
	/// <summary>
	/// Waits fWaitTime in 0.5-second steps (6.0 gives 12 waits), then in 1-second steps for as long
	/// as the application is paused, and only then decides.
	/// </summary>
	IEnumerator Reconnect_Coroutine(float fWaitTime = 6.0f) {
		float fAccumulate = 0.0f;
		while(fWaitTime > fAccumulate) {
			yield return new WaitForSeconds(0.5f);
			fAccumulate += 0.5f;
		}
		while(AppSingleton<AccountSystem>.Instance.IsApplicationPause) {
			yield return new WaitForSeconds(1.0f);
		}
		if(NetworkSystem.Instance.IsOpen() == false) {
			mConnectionFailedCount++;
			Debug.Log(string.Format("Auth ReConnect {0}", mConnectionFailedCount));
			// The fourth round that still finds the game server closed (count 4 > 3) stops
			// retrying and moves to login with a connect-failure message. Earlier rounds open a
			// new socket only if this link is not already open.
			if(mConnectionFailedCount > 3) {
				Debug.Log("AuthSystem Reconnect Fail 3 time over..");
				AccountSystem.Instance.NoConnectMsg = Localization.Get ("oui_title_connect_fail", true);
				AccountSystem.Instance.MoveToLogin(enAuthStep.DataPatched, false);
			} else if(mOpened == false) {
				InitSocket();
			}
		}
	}

	public void SendHeartbeat()
	{
        CA_HeartBeatReq send = new CA_HeartBeatReq();
		SendPacket(send);
	}
	
	public void OnDisconnected()
	{
		Close();
	}
	
	public void OnLocalDisconnected()
	{
		Close();
	}
	
	public void ReConnect(string errMsg)
	{
		// Only an open link is closed first; in every case the delayed reconnect follows.
		if (mOpened) {
			Close();
		}

		Debug.Log(string.Format("AuthSystem ReConnect from ({0})", errMsg));
		TryReconnect();
	}
	
	public void OnRemoteDisconnected(string errMsg)
	{
		if (mOpened == false) {	// 이미 연결이 끊어진 상태에서 OnRemoteDisconnected 가 들어오는 경우
			return;	
		}
		Close();
		
		Debug.Log(string.Format("AuthSystem OnRemoteDisconnected from ({0})", errMsg));
		TryReconnect();
	}
	
	public void OnPacket(NxPacket packet)
	{
		// Any received packet marks the link as open, whether or not OnConnected has fired.
		mOpened = true;

		ACProtocol msgId = (ACProtocol)packet.GetId();
		
		SCPacket res = new SCPacket();
		// Heartbeats and ids with no case keep the plain SCPacket made above; it still reads the
		// stream and is still passed to AccountSystem.
		switch (msgId) {
		case ACProtocol.AC_HEARTBEAT_NOTI:
			break;
		case ACProtocol.AC_HEARTBEAT_RES:
			break;
		case ACProtocol.AC_HELLO_NOTI			: res = new AC_HelloNoti(); break;
		case ACProtocol.AC_CHECK_GUID_RES		: res = new AC_CheckGuidRes(); break;
		case ACProtocol.AC_VALIDATE_AUTH_RES	: res = new AC_ValidateAuthRes(); break;
		case ACProtocol.AC_DUPLICATE_LOGIN_NOTI : res = new AC_DuplicateLoginNoti(); break;
		}
		
		res.FromStream(packet);
		
		if (null != AccountSystem.Instance) {
			AccountSystem.Instance.OnAuthPacket(res);
		}
		// The NxPacket is disposed after dispatch, so OnAuthPacket must take whatever it needs
		// from the stream before returning.
		packet.Dispose();
	}
	
	public void OnSocketError(string errMsg)
	{
		Debug.LogWarning("AuthSystem OnSocketError=" + errMsg);
		ReConnect("OnSocketError");
	}
	
	public void SendPacket(CSPacket pkt)
	{
		// While the link is not open, packets are dropped rather than queued, and ToStream is not
		// called.
		if (mOpened == true) {
			NxPacket packet = pkt.ToStream();
			_socket.SendPacket(packet);
		}
	}
	
	public bool IsOpen()
	{
		return mOpened;
	}

	public void Close()
	{
		if (_socket != null) {
			_socket.Disconnect();
			// 아래 Code 를 보내 주지 않으면 Socket Close 가 정상적으로 호출되지 않는다.
			_socket.ProcessNetwork();
		}

		_socket = null;
		mOpened = false;
	}

	protected override void OnDestroy() {
		Close();
	}
	
	void Update()
	{
		// ProcessNetwork runs here each frame and once more in Close; nothing else in this class
		// drives the socket.
		if (_socket != null) {
			_socket.ProcessNetwork();
		}
	}
}
