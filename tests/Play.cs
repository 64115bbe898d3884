// Runs the game as the README starts it: the server stand-in on a scenario, the player on a person's actions; gives back what they printed, and reads it.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

static class Play
{
	public static readonly string Root = Path.GetFullPath(Path.Combine(Here(), "..", ".."));

	/// <summary>PlayerPrefs of a phone that has signed the guest of guest_to_lobby.txt in before (permission, terms and first download done).</summary>
	public const string ReturningPhone = "AndroidPermission.Storage\ti\t1\nROLLDICE_AGREE_TERMS\ti\t1\nLastAccountType\ti\t98\nLastAccountName\ts\tguest-1001\nnewuserfunnels\ts\t01_play,04_add_data,\n";

	/// <summary>A person's actions from the start to the lobby on a ReturningPhone (scenario including guest_to_lobby.txt).</summary>
	public const string ToLobby = "waitfor btnStart\nclick btnStart\nwaitfor mainController\nwait 2";

	/// <summary>The collection of the test classes that run the game's code in this process: they share its statics (Localization's language and tables, the data tables), so they run one at a time.</summary>
	public const string Statics = "the game's statics";

	static string Here([CallerFilePath] string path = "") => path;

	/// <summary>The phone's PlayerPrefs lines after this thread's last Run.</summary>
	[ThreadStatic] public static string Prefs;

	/// <summary>Plays ACTIONS (the player's input lines) against SCENARIO (a file of stubs/GameServer/scenarios, or null for no server); PREFS, if given, are the phone's PlayerPrefs lines beforehand; SETTINGS, more `Key = value` lines of the phone's settings; LOCALE, the phone's locale (e.g. ko_KR). Returns the player's output, then the server's.</summary>
	public static (string player, string server) Run(string scenario, string actions, string prefs = null, string settings = null, string locale = null)
	{
		string home = Directory.CreateTempSubdirectory("play").FullName;
		File.WriteAllText(Path.Combine(home, "prefs"), prefs ?? "");
		int auth = FreePort(), game = FreePort();
		File.WriteAllText(Path.Combine(home, "settings"), "MainConfig.authPort = " + auth + "\n" + settings);
		Process server = null;
		Task<string> serverOut = null;
		if (scenario != null)
		{
			server = Start("GameServer.dll", "\"" + Path.Combine(Root, "stubs", "GameServer", "scenarios", scenario) + "\" --auth " + auth + " --game " + game, home);
			for (int listening = 0; listening < 2;)
				if (server.StandardOutput.ReadLine().Contains("listening")) listening++;
			serverOut = server.StandardOutput.ReadToEndAsync();
		}
		try
		{
			Process player = Start("UnityPlayer.dll", "", home, locale);
			player.StandardInput.Write(actions + "\nquit\n");
			player.StandardInput.Close();
			string output = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			Prefs = File.ReadAllText(Path.Combine(home, "prefs"));
			server?.Kill();
			return (output, serverOut?.Result ?? "");
		}
		finally
		{
			if (server != null && !server.HasExited) server.Kill();
		}
	}

	/// <summary>Fails unless OUTPUT has each of PARTS, one after another.</summary>
	public static void InOrder(string output, params string[] parts)
	{
		int at = 0;
		foreach (var part in parts)
		{
			int next = output.IndexOf(part, at, StringComparison.Ordinal);
			Assert.True(next >= 0, "missing, in order: " + part);
			at = next + part.Length;
		}
	}

	/// <summary>How many times PART is in TEXT.</summary>
	public static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

	/// <summary>TEXT's UTF-8 bytes as the server logs a payload (41-42-...).</summary>
	public static string Hex(string text) => BitConverter.ToString(Encoding.UTF8.GetBytes(text));

	/// <summary>Fails unless the server logged receiving a packet of ID from the game, with exactly PAYLOAD (its bytes, 01-A2-...) if given.</summary>
	public static void Received(string server, int id, string payload = null) =>
		Assert.Matches(new Regex(@"recv [^\n]*\(" + id + @"\), \d+ bytes: " + (payload == null ? "" : Regex.Escape(payload) + "\n")), server);

	/// <summary>What each `show` printed, in turn: its listing, then what the player printed before the next.</summary>
	public static string[] Shows(string player) => player.Split("UnityPlayer: show\n")[1..];

	static Process Start(string dll, string args, string home, string locale = null)
	{
		var info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, dll)}\" {args}")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			WorkingDirectory = Root,
		};
		info.Environment["UNITY_PLAYERPREFS"] = Path.Combine(home, "prefs");
		info.Environment["UNITY_PERSISTENT_DATA"] = Path.Combine(home, "persistent");
		info.Environment["UNITY_SETTINGS"] = Path.Combine(home, "settings");
		info.Environment["UNITY_RANDOM_SEED"] = "1";
		if (locale != null) info.Environment["LC_ALL"] = locale + ".UTF-8";
		return Process.Start(info);
	}

	static int FreePort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}
}
