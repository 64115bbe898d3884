/*
 * Runs a TCP client whose connect and receive loop live on a background thread, while its events
 * reach listeners on whichever thread calls ProcessNetwork. The thread posts each outcome as an
 * action into a locked queue, tagged with its socket, and Post drops it once that socket is no
 * longer current. Disconnect clears the queue, queues a local-disconnect event and closes the
 * socket; nothing reaches listeners until ProcessNetwork is polled.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class ClientConnection
{
	public delegate void OnConnected(IPEndPoint address);
	public delegate void OnConnectFailed(string errMsg);
	public delegate void OnLocalDisconnected();
	public delegate void OnRemoteDisconnected(string errMsg);
	public delegate void OnPacket(NxPacket packet);
	public delegate void OnSocketError(string errMsg);

	public event OnConnected ConnectedEvent;
	public event OnConnectFailed ConnectFailedEvent;
	public event OnLocalDisconnected LocalDisconnectedEvent;
	public event OnRemoteDisconnected RemoteDisconnectedEvent;
	public event OnPacket PacketEvent;
	public event OnSocketError SocketErrorEvent;

	private AddressFamily mAddressFamily;
	private Socket mSocket;
	private Queue<Action> mEvents = new Queue<Action>();
	private object mLock = new object();

	public ClientConnection(AddressFamily addressFamily)
	{
		mAddressFamily = addressFamily;
	}

	public void ConnectTo(IPAddress address, ushort port)
	{
		Socket socket = new Socket(mAddressFamily, SocketType.Stream, ProtocolType.Tcp);
		socket.NoDelay = true;
		lock (mLock)
		{
			mSocket = socket;
		}

		Thread thread = new Thread(() => Run(socket, new IPEndPoint(address, port)));
		thread.IsBackground = true;
		thread.Start();
	}

	private void Run(Socket socket, IPEndPoint remote)
	{
		try
		{
			socket.Connect(remote);
		}
		catch (Exception e)
		{
			Post(socket, () => { if (ConnectFailedEvent != null) ConnectFailedEvent(e.Message); });
			return;
		}
		Post(socket, () => { if (ConnectedEvent != null) ConnectedEvent(remote); });

		try
		{
			while (true)
			{
				NxPacket packet = ReceivePacket(socket);
				if (packet == null)
					break;

				// packet is declared inside the loop, so each queued action holds its own packet.
				Post(socket, () => { if (PacketEvent != null) PacketEvent(packet); });
			}
			// After a local Disconnect, this and the error event below are dropped by Post, since
			// mSocket no longer matches.
			Post(socket, () => { if (RemoteDisconnectedEvent != null) RemoteDisconnectedEvent("closed by the server"); });
		}
		catch (Exception e)
		{
			Post(socket, () => { if (SocketErrorEvent != null) SocketErrorEvent(e.Message); });
		}
	}

	// The next whole packet from the socket, or null once the other side has closed it
	public static NxPacket ReceivePacket(Socket socket)
	{
		byte[] header = new byte[NxPacket.HEADER_SIZE];
		if (!Receive(socket, header, 0, header.Length))
			return null;

		// The frame size counts the header too, so a size of 10 reads 4 more bytes after the
		// 6-byte header.
		byte[] buffer = new byte[NxPacket.GetFrameSize(header)];
		Array.Copy(header, buffer, header.Length);
		return Receive(socket, buffer, header.Length, buffer.Length - header.Length) ? new NxPacket(buffer) : null;
	}

	private static bool Receive(Socket socket, byte[] buffer, int offset, int count)
	{
		// Socket.Receive may return fewer bytes than asked, so it loops until count is filled or
		// the peer closes with a 0-byte read.
		while (count > 0)
		{
			int read = socket.Receive(buffer, offset, count, SocketFlags.None);
			if (read == 0)
				return false;
			offset += read;
			count -= read;
		}
		return true;
	}

	// Events of a socket that was since closed here are dropped
	private void Post(Socket socket, Action evt)
	{
		lock (mLock)
		{
			if (socket == mSocket)
				mEvents.Enqueue(evt);
		}
	}

	public void SendPacket(NxPacket packet)
	{
		Socket socket = mSocket;
		try
		{
			socket.Send(packet.ToArray());
		}
		catch (Exception e)
		{
			Post(socket, () => { if (SocketErrorEvent != null) SocketErrorEvent(e.Message); });
		}
	}

	public void Disconnect()
	{
		Socket socket;
		lock (mLock)
		{
			socket = mSocket;
			mSocket = null;
			if (socket == null)
				return;
			// Clearing first drops everything the receive thread queued, so listeners see the
			// local disconnect and nothing older.
			mEvents.Clear();
			mEvents.Enqueue(() => { if (LocalDisconnectedEvent != null) LocalDisconnectedEvent(); });
		}
		try
		{
			// Shutdown can throw if the peer already went away; that is ignored so Close still
			// runs.
			if (socket.Connected)
				socket.Shutdown(SocketShutdown.Both);
		}
		catch (SocketException)
		{
		}
		socket.Close();
	}

	// Forgets the listeners and what has not been handed to them yet
	public void Clear()
	{
		lock (mLock)
		{
			mEvents.Clear();
		}
		ConnectedEvent = null;
		ConnectFailedEvent = null;
		LocalDisconnectedEvent = null;
		RemoteDisconnectedEvent = null;
		PacketEvent = null;
		SocketErrorEvent = null;
	}

	public void ProcessNetwork()
	{
		while (true)
		{
			Action evt;
			// One action is taken per lock and run outside it, so the receive thread is not held
			// up by handlers, and actions queued meanwhile still run in this call.
			lock (mLock)
			{
				if (mEvents.Count == 0)
					return;
				evt = mEvents.Dequeue();
			}
			evt();
		}
	}
}
