// Stands for the Unity player's built scenes: the plainest root objects each scene of the game holds, declared as a table.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityPlayer
{
	static class Scenes
	{
		// scene → objects: "path: Component, Component" (a path with '/' is a child of an object declared above it);
		// "inactive" starts the object hidden, "#Tag" tags it, "-> Script.Method" wires its button to a script of the scene.
		// An object named after a field of a script above it fills that field, as the scene's inspector would.
		static readonly (int index, string name, string[] objects)[] Table =
		{
			(0, "logo", new[]
			{
				"SplashStage: SplashStage",
				"SplashStage/permissionObj: inactive",
				"SplashStage/permissionObj/permissionStorageTitle: Text",
				"SplashStage/permissionObj/permissionStorageDesc: Text",
				"SplashStage/permissionObj/Agree: Button -> SplashStage.AgreePermission",
				"SplashStage/permissionObj/Agree/permissionAgree: Text",
				"MainConfig: MainConfig",
			}),
			(1, "title", new[]
			{
				"LoginStage: LoginStage",
				"HUD:",
				"ConfirmPopup: ConfirmPopup",
				"LoadingPopup: LoadingPopup",
				"LoadScenePopup: LoadScenePopup",
				"UseTermsPopup: UseTermsPopup",
				"UseTermsPopup/goFrame: inactive",
				"UseTermsPopup/goFrame/Agree: Button -> UseTermsPopup.OnClosePressed",
				"CanvasViewPopup: CanvasViewPopup",
				"CouponPopup: CouponPopup",
				"NickPopup: NickPopup",
			}),
			(2, "main_lobby", new[]
			{
				"LobbyStage: LobbyStage",
				"UxManager: UxManager",
				"AudioPlayer: AudioPlayer",
				"CameraResolution: CameraResolution",
				"HUD:",
			}),
			(3, "game_stage", new[]
			{
				"GameStage: GameStage",
				"UIController: UIController",
				"AudioPlayer: AudioPlayer",
				"ZoneInfoSelector: ZoneInfoSelector",
				"CameraController: CameraController",
				"CameraController/Main Camera: Camera, #MainCamera",
				"CameraResolution: CameraResolution",
				"2DCamera: Camera, UICamera",
				"board:",
				"board/Mainbottom:",
				"board/Mainbottom/cardback:",
				"board/centermap:",
				"board/centermap/mappiece:",
				"AdjustedCenter:",
				"Center:",
				"Top:",
				"Bottom:",
				"LeftTop:",
				"LeftBottom:",
				"RightTop:",
				"RightBottom:",
			}),
		};

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static void Register(List<KeyValuePair<string, string>> settings)
		{
			foreach (var t in typeof(UILabel).Assembly.GetTypes().Where(t => t.Namespace == null)
				.Concat(typeof(GameObject).Assembly.GetExportedTypes()))
				types.TryAdd(t.Name, t);
			foreach (var scene in Table)
				PlayerLoopHost.RegisterScene(scene.index, scene.name, () => Build(scene.objects, settings));
		}

		static void Build(string[] objects, List<KeyValuePair<string, string>> settings)
		{
			var built = new Dictionary<string, GameObject>();
			var wires = new List<(GameObject button, string target)>();
			foreach (var entry in objects)
			{
				int colon = entry.IndexOf(':');
				string path = entry.Substring(0, colon);
				string[] parts = entry.Substring(colon + 1).Split("->");
				int slash = path.LastIndexOf('/');
				var go = new GameObject(path.Substring(slash + 1));
				if (slash >= 0) go.transform.SetParent(built[path.Substring(0, slash)].transform, false);
				built[path] = go;
				foreach (var word in parts[0].Split(',').Select(w => w.Trim()).Where(w => w != ""))
				{
					if (word == "inactive") go.SetActive(false);
					else if (word.StartsWith("#")) go.tag = word.Substring(1);
					else if (types.TryGetValue(word, out var type)) go.AddComponent(type);
					else Debug.LogError("UnityPlayer: no component type " + word);
				}
				if (parts.Length > 1) wires.Add((go, parts[1].Trim()));
				FillField(go);
			}
			var components = built.Values.SelectMany(g => g.GetComponents<Component>()).ToList();
			foreach (var s in settings)
			{
				int dot = s.Key.IndexOf('.');
				foreach (var c in components.Where(c => c.GetType().Name == s.Key.Substring(0, dot)))
				{
					var f = c.GetType().GetField(s.Key.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f == null) Debug.LogError("UnityPlayer: no field " + s.Key);
					else f.SetValue(c, Convert(s.Value, f.FieldType));
				}
			}
			foreach (var (button, target) in wires)
			{
				string[] tm = target.Split('.');
				var script = components.First(c => c.GetType().Name == tm[0]);
				var method = script.GetType().GetMethod(tm[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				button.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => method.Invoke(script, null));
			}
		}

		// An object named after a null field of a script on an object above it fills that field
		static void FillField(GameObject go)
		{
			for (var up = go.transform.parent; up != null; up = up.parent)
				foreach (var script in up.GetComponents<MonoBehaviour>())
					for (var t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					{
						var f = t.GetField(go.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
						if (f == null || f.GetValue(script) != null) continue;
						object v = f.FieldType == typeof(GameObject) ? go : f.FieldType == typeof(Transform) ? go.transform : (object)go.GetComponent(f.FieldType);
						if (v == null) continue;
						f.SetValue(script, v);
						return;
					}
		}

		public static object Convert(string value, Type type)
		{
			if (type.IsEnum) return Enum.Parse(type, value);
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
