// Stand-in for the Unity engine's player services: Application (persistentDataPath from UNITY_PERSISTENT_DATA or ./persistent), Screen, SystemInfo, Input, Time, Debug (log lines to standard output).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage
	{
		English = 10, French = 14, German = 15, Indonesian = 20, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34,
		Thai = 36, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41
	}
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum KeyCode { Escape = 27, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Mouse0 = 323 }
	public enum TouchPhase { Began, Ended, Canceled }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string version { get; set; } = "1.0";
		public static string identifier { get; set; } = "com.company.game";
		public static string productName { get; set; } = "Game";
		static string dataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "persistent");
		/// <summary>
		/// Unlike Unity, where this path is read-only, it can be set here, and reading it creates
		/// the folder if it is missing.
		/// </summary>
		public static string persistentDataPath { get => Directory.CreateDirectory(dataPath).FullName; set => dataPath = value; }
		public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			PlayerLoopHost.QuitRequested = true;
		}
		/// <summary>
		/// Only logs the address, while Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
		public static AsyncOperation LoadLevelAsync(string levelName) => SceneManagement.SceneManager.LoadSceneAsync(levelName);
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = -2;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Path.GetFullPath(PlayerPrefs.file)));
				return string.Concat(hash.Select(b => b.ToString("x2")));
			}
		}
		public static string operatingSystem => "Android OS (" + Environment.OSVersion + ")";
		public static string deviceModel => "UnityPlayer stand-in";
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;
		/// <summary>
		/// Always empty, unlike Unity, which lists the touches of the current frame.
		/// </summary>
		public static Touch[] touches => new Touch[0];
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);

		internal static void Press(KeyCode key) => next.Add(key);
		internal static void EndFrame()
		{
			down.Clear();
			down.UnionWith(next);
			next.Clear();
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			// Sums the steps passed in rather than reading a wall clock as Unity does, so it
			// stands still while no frame is advanced.
			realtimeSinceStartup += dt;
		}
	}

	public static class Debug
	{
		static void Write(string kind, object message) => Console.Out.WriteLine(kind + (message == null ? "Null" : message.ToString()));
		public static void Log(object message) => Write("", message);
		public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogException(Exception exception) => Write("Exception: ", exception);
	}
}
