// Stands for the Unity player on a phone: sets the phone up from src/Resources/settings.txt (then the file UNITY_SETTINGS names, if any), loads scene 0 and runs ~30 frames a second, taking a person's taps and typing as lines on standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace UnityPlayer
{
	static class Program
	{
		const float FrameSeconds = 1f / 30f;

		static int Main()
		{
			string root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
			if (root == null)
			{
				Console.Error.WriteLine("UnityPlayer: no src/Resources above " + Directory.GetCurrentDirectory());
				return 1;
			}
			string resources = Path.Combine(root, "src", "Resources");
			Resources.Root = resources;
			if (Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") == null)
				Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(root, "player.playerprefs"));

			var settings = ReadSettings(Path.Combine(resources, "settings.txt"), resources);
			if (Environment.GetEnvironmentVariable("UNITY_SETTINGS") is string more)
				settings.AddRange(ReadSettings(more, resources));
			foreach (var s in settings.Where(s => s.Key.StartsWith("Application.")))
			{
				var p = typeof(Application).GetProperty(s.Key.Substring("Application.".Length));
				if (p == null) Console.WriteLine("UnityPlayer: no setting " + s.Key);
				else p.SetValue(null, Description.Convert(s.Value, p.PropertyType));
			}
			Scenes.Register(settings);
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("UnityPlayer: scene " + scene.buildIndex + " \"" + scene.name + "\" loaded");

			var input = new BlockingCollection<string>();
			// A real player takes no commands on standard input. Here a background thread queues
			// each line for the frame loop, and once input has ended and the queue is empty, the
			// player quits.
			new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null) input.Add(line);
				input.CompleteAdding();
			}) { IsBackground = true }.Start();

			PlayerLoopHost.Start(0);
			var clock = System.Diagnostics.Stopwatch.StartNew();
			double last = 0, waitUntil = 0;
			string waitFor = null;
			while (true)
			{
				double now = clock.Elapsed.TotalSeconds;
				PlayerLoopHost.Frame((float)(now - last));
				last = now;
				if (PlayerLoopHost.QuitRequested)
				{
					Console.WriteLine("UnityPlayer: the game called Application.Quit; the player ends");
					PlayerLoopHost.ApplicationQuit();
					return 0;
				}
				if (waitFor != null && (Active(waitFor) != null || now >= waitUntil))
				{
					if (now >= waitUntil) Console.WriteLine("UnityPlayer: waited in vain for " + waitFor);
					waitFor = null;
					waitUntil = now;
				}
				if (now >= waitUntil)
				{
					if (input.IsCompleted)
					{
						PlayerLoopHost.ApplicationQuit();
						return 0;
					}
					if (input.TryTake(out var line))
					{
						var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
						string command = words.Length > 0 ? words[0] : "", rest = words.Length > 1 ? words[1].Trim() : "";
						try
						{
							switch (command)
							{
								case "": break;
								case "click": Click(rest); break;
								case "type": Type(rest); break;
								case "wait": waitUntil = now + double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture); break;
								case "waitfor": waitFor = rest; waitUntil = now + 30; break;
								case "show": Show(); break;
								case "key": if (rest != "Escape" || !UniWebView.TakeBackKey()) PlayerLoopHost.PressKey(Enum.Parse<KeyCode>(rest)); break;
								case "pause": PlayerLoopHost.ApplicationPause(true); break;
								case "resume": PlayerLoopHost.ApplicationPause(false); break;
								case "drag": Drag(rest); break;
								case "tap": Tap(rest); break;
								case "press": Press(rest, true); break;
								case "release": Press(rest, false); break;
								case "quit":
									PlayerLoopHost.ApplicationQuit();
									return 0;
								default: Console.WriteLine("UnityPlayer: unknown command: " + line); break;
							}
						}
						catch (Exception e) { Debug.LogException(e); }
					}
				}
				double sleep = last + FrameSeconds - clock.Elapsed.TotalSeconds;
				if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
			}
		}

		static string FindRoot(string dir)
		{
			for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return d.FullName;
			return null;
		}

		static List<KeyValuePair<string, string>> ReadSettings(string file, string resources)
		{
			var list = new List<KeyValuePair<string, string>>();
			foreach (var raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.StartsWith("#") || eq < 0) continue;
				list.Add(new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim().Replace("$RESOURCES", resources)));
			}
			return list;
		}

		// NAME, a path ending in NAME, or either with [n]: the n-th such active object (from 0, copies counting as their original) in the order show lists them
		static GameObject Active(string name)
		{
			int n = 0, open = name.EndsWith("]") ? name.LastIndexOf('[') : -1;
			if (open > 0)
			{
				n = int.Parse(name.Substring(open + 1, name.Length - open - 2));
				name = name.Substring(0, open);
			}
			var go = open < 0 ? GameObject.Find(name) : PlayerLoopHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject)
				.Where(g => g.activeInHierarchy && ("/" + PathOf(g.transform)).EndsWith("/" + name)).Skip(n).FirstOrDefault();
			if (go == null) Console.WriteLine("UnityPlayer: nothing active is named " + name);
			return go;
		}

		// A tap: NGUI's OnClick message, the uGUI button's onClick, and the uGUI toggle's turn
		static void Click(string name)
		{
			var go = Active(name);
			if (go == null) return;
			// Unlike a real tap, which the event system gives only to the topmost object hit on
			// screen, the named object gets the click directly, whether or not anything covers it.
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			var button = go.GetComponent<UnityEngine.UI.Button>();
			if (button != null && button.interactable) button.onClick.Invoke();
			var toggle = go.GetComponent<UnityEngine.UI.Toggle>();
			if (toggle != null && toggle.interactable) toggle.isOn = !toggle.isOn;
		}

		// A finger on the board object NAME (its collider) through the main camera: the mouse there and its button down for a frame, as the game's raycasts read it
		static void Tap(string name)
		{
			var go = Active(name);
			if (go == null) return;
			var collider = go.GetComponentInChildren<Collider>();
			var v = Camera.main.WorldToViewportPoint(collider != null ? collider.bounds.center : go.transform.position);
			// Unity's Input.mousePosition is read-only; this stub lets the player set it, so the
			// game's raycasts read this point for the frame that Mouse0 is down.
			Input.mousePosition = new Vector3(v.x * Screen.width, v.y * Screen.height, 0f);
			PlayerLoopHost.PressKey(KeyCode.Mouse0);
		}

		// A finger put down on NAME (press) or lifted from it (release): NGUI's OnPress message, for the controls that act on holding
		static void Press(string name, bool pressed)
		{
			var go = Active(name);
			if (go == null) return;
			go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
		}

		// A finger dragged over NAME by DX DY pixels: NGUI's OnDrag message with that delta
		static void Drag(string rest)
		{
			var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			var go = Active(words[0]);
			if (go == null) return;
			var c = System.Globalization.CultureInfo.InvariantCulture;
			go.SendMessage("OnDrag", new Vector2(float.Parse(words[1], c), float.Parse(words[2], c)), SendMessageOptions.DontRequireReceiver);
		}

		static void Type(string rest)
		{
			var words = rest.Split(' ', 2);
			var go = Active(words[0]);
			if (go == null) return;
			string text = words.Length > 1 ? words[1] : "";
			var input = go.GetComponent<UIInput>();
			if (input != null)
			{
				input.value = text;
				input.Submit();
			}
			var field = go.GetComponent<UnityEngine.UI.InputField>();
			if (field != null)
			{
				field.text = text;
				field.onEndEdit.Invoke(text);
			}
			var slider = go.GetComponent<UISlider>();
			if (slider != null) slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
			if (input == null && field == null && slider == null) Console.WriteLine("UnityPlayer: " + words[0] + " is not an input field");
		}

		static string PathOf(Transform t) => (t.parent == null ? "" : PathOf(t.parent) + "/") + t.name.Replace("(Clone)", "");

		// The stand-in renderer: a header line, then each active object by depth, with what it shows
		static void Show()
		{
			Console.WriteLine("UnityPlayer: show");
			foreach (var go in PlayerLoopHost.RootObjects) Show(go.transform, 0);
		}

		static void Show(Transform t, int depth)
		{
			var go = t.gameObject;
			if (!go.activeInHierarchy) return;
			string line = new string(' ', depth * 2) + go.name;
			var label = go.GetComponent<UILabel>();
			if (label != null && label.enabled) line += " label=\"" + label.text + "\"";
			var sprite = go.GetComponent<UISprite>();
			if (sprite != null && sprite.enabled) line += " sprite=" + sprite.spriteName;
			if (sprite != null && sprite.enabled && sprite.fillAmount < 1f) line += " fill=" + sprite.fillAmount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
			var toggle = go.GetComponent<UIToggle>();
			if (toggle != null) line += " toggle=" + toggle.value;
			var text = go.GetComponent<UnityEngine.UI.Text>();
			if (text != null) line += " text=\"" + text.text + "\"";
			var uToggle = go.GetComponent<UnityEngine.UI.Toggle>();
			if (uToggle != null) line += " toggle=" + uToggle.isOn;
			var slider = go.GetComponent<UISlider>();
			if (slider != null) line += " slider=" + slider.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
			var field = go.GetComponent<UnityEngine.UI.InputField>();
			if (field != null) line += " input=\"" + field.text + "\"";
			var audio = go.GetComponent<AudioSource>();
			if (audio != null && audio.clip != null) line += " audio=" + audio.clip.name + (audio.isPlaying ? " playing" : " stopped") + " volume=" + audio.volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
			Console.WriteLine(line);
			for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
		}
	}
}
