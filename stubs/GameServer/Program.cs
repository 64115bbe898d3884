// Stand-in for the game's auth server and game server: listens on 127.0.0.1, frames packets with the game's own NxPacket and plays a scenario file.
//
// dotnet run --project stubs/GameServer -- SCENARIO [--auth PORT] [--game PORT]
//
// The scenario is plain text, one statement a line; '#' starts a comment, blank lines are skipped:
//
//   include FILE             reads another scenario file (beside this one) in its place, e.g. another scenario's sign-in
//   connect auth|game        starts the block sent to a client as soon as it connects to that server
//   on PACKET                starts the block sent back when a client sends PACKET: a member of the game's protocol
//                            enums (CA_CHECK_GUID_REQ, GAProtocol.CG_CHECK_AUTH_REQ), a client packet class of the game
//                            (CG_GetUserInfoReq, for those with a literal id) or a number. Several blocks for the same
//                            packet are played in turn, the last one again and again. A packet with no block gets nothing.
//   close                    in a block: the server closes the connection there (a lost connection)
//   send ID VALUE...         one packet of the block: ID is a member of the game's protocol enums (AC_HELLO_NOTI,
//                            GC_CHECK_AUTH_RES, MAPS.AP_HELLO_NOTI), then its values in the order the game's FromStream
//                            reads them, each TYPE:VALUE with TYPE one of int uint short ushort long byte bool float
//                            double string, or date (written as the double OLE date the packets read; date:now is the
//                            server's current UTC time when the packet is sent, date:now+30 or date:now-30 that many seconds later or earlier).
//                            A string with spaces is quoted: string:"two words"; string: alone is the empty string.
//                            A number may be a constant of the game (int:EN.GErrorCode.RETURN_SUCCESS,
//                            int:ItemInfo.itemSlotIdCurrentLord) or $auth / $game, the ports above.
//                            A list is its count (int:2) followed by its elements.
//
// The ports are those of src/Resources/settings.txt: MainConfig.authPort for the auth server and GameServer.port for the
// game server (the one the scenario's AC_VALIDATE_AUTH_RES tells the game); --auth PORT and --game PORT override them.
// Each packet received and sent is logged on standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class GameServer
{
	static readonly object LogLock = new object();

	public static void Log(string server, string text)
	{
		lock (LogLock)
		{
			Console.WriteLine("[{0:HH:mm:ss.fff}] [{1}] {2}", DateTime.Now, server, text);
		}
	}

	public static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.Error.WriteLine("usage: GameServer SCENARIO [--auth PORT] [--game PORT]");
			return 2;
		}

		Dictionary<string, ushort> ports = Settings();
		for (int i = 1; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--auth" || args[i] == "--game")
				ports[args[i].Substring(2)] = ushort.Parse(args[i + 1]);
		}
		Scenario scenario = Scenario.Load(args[0], ports);

		List<Thread> listeners = new List<Thread>();
		foreach (KeyValuePair<string, ushort> port in scenario.Ports)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, port.Value);
			listener.Start();
			Log(port.Key, "listening on 127.0.0.1:" + port.Value);

			string server = port.Key;
			Thread thread = new Thread(() => Accept(server, listener, scenario));
			thread.Start();
			listeners.Add(thread);
		}
		foreach (Thread thread in listeners)
			thread.Join();
		return 0;
	}

	static Dictionary<string, ushort> Settings()
	{
		string dir = Root(Directory.GetCurrentDirectory()) ?? Root(AppContext.BaseDirectory);
		Dictionary<string, ushort> ports = new Dictionary<string, ushort>();
		foreach (string line in File.ReadAllLines(Path.Combine(dir, "src", "Resources", "settings.txt")))
		{
			string[] pair = line.Split('=', 2);
			if (pair[0].Trim() == "MainConfig.authPort")
				ports["auth"] = ushort.Parse(pair[1]);
			else if (pair[0].Trim() == "GameServer.port")
				ports["game"] = ushort.Parse(pair[1]);
		}
		return ports;
	}

	static string Root(string dir)
	{
		while (dir != null && !File.Exists(Path.Combine(dir, "src", "Resources", "settings.txt")))
			dir = Path.GetDirectoryName(dir);
		return dir;
	}

	static void Accept(string server, TcpListener listener, Scenario scenario)
	{
		while (true)
		{
			Socket socket = listener.AcceptSocket();
			socket.NoDelay = true;
			Thread thread = new Thread(() => Serve(server, socket, scenario));
			thread.IsBackground = true;
			thread.Start();
		}
	}

	static void Serve(string server, Socket socket, Scenario scenario)
	{
		Log(server, "client connected from " + socket.RemoteEndPoint);
		try
		{
			Play(server, socket, scenario.OnConnect(server));

			NxPacket packet;
			while ((packet = ClientConnection.ReceivePacket(socket)) != null)
			{
				ushort id = packet.GetId();
				Log(server, string.Format("recv {0} ({1}), {2} bytes: {3}", scenario.NameOf(server, id), id, packet.GetPacketSize(),
					BitConverter.ToString(packet.ToArray()[NxPacket.HEADER_SIZE..])));
				Play(server, socket, scenario.OnPacket(id));
			}
			Log(server, "client closed the connection");
		}
		catch (Exception e) when (e is SocketException || e is IOException || e is ObjectDisposedException)
		{
			Log(server, "connection lost: " + e.Message);
		}
		socket.Close();
	}

	static void Play(string server, Socket socket, List<Scenario.Send> block)
	{
		if (block == null)
			return;
		foreach (Scenario.Send send in block)
		{
			if (send.Close)
			{
				Log(server, "closing the connection");
				socket.Shutdown(SocketShutdown.Both);
				return;
			}
			NxPacket packet = send.Build();
			socket.Send(packet.ToArray());
			Log(server, string.Format("send {0} ({1}), {2} bytes: {3}", send.Name, send.Id, packet.GetPacketSize(), send.Text));
		}
	}
}
