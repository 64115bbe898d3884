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
		// "inactive" starts the object hidden, "#Tag" tags it, "-> Script.Method" wires its button to the nearest such script.
		// An object named after fields of scripts above it fills those fields (or joins them, for arrays), as the inspector would.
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
				"LoginStage/titleLoading: TitleLoading",
				"LoginStage/titleLoading/defaultTitleControllers: WidgetFadeInOutController, inactive",
				"LoginStage/titleLoading/progressPanel: inactive",
				"LoginStage/titleLoading/objLabels: inactive",
				"LoginStage/titleLoading/npaLogin: inactive",
				"LoginStage/titleLoading/npaLogin/btnStart: UIButton -> LoginStage.OnClickStartFromNPA",
				"LoginStage/titleLoading/pcLogin: inactive",
				"LoginStage/titleLoading/pcLogin/btnLogin: UIButton -> LoginStage.OnClickedPcLogin",
				"LoginStage/normalNotiPopup: NotiPopupBhv, inactive",
				"LoginStage/normalNotiPopup/btnOk: UIButton -> NotiPopupBhv.OnButtonPressed",
				"HUD:",
				"ConfirmPopup: ConfirmPopup",
				"ConfirmPopup/msg: Text",
				"ConfirmPopup/goConfirm:",
				"ConfirmPopup/goConfirm/Confirm: Button -> ConfirmPopup.OnConfirmPressed",
				"ConfirmPopup/goConfirm/Confirm/confirm: Text",
				"ConfirmPopup/goConfirm/Cancel: Button -> ConfirmPopup.OnCancelPressed",
				"ConfirmPopup/goConfirm/Cancel/cancel: Text",
				"ConfirmPopup/goNoti:",
				"ConfirmPopup/goNoti/OK: Button -> ConfirmPopup.OnConfirmPressed",
				"ConfirmPopup/goNoti/OK/notiOk: Text",
				"LoadingPopup: LoadingPopup",
				"LoadScenePopup: LoadScenePopup",
				"UseTermsPopup: UseTermsPopup",
				"UseTermsPopup/goFrame: inactive",
				"UseTermsPopup/goFrame/title: Text",
				"UseTermsPopup/goFrame/Agree: Button -> UseTermsPopup.OnClosePressed",
				"CanvasViewPopup: CanvasViewPopup",
				"CanvasViewPopup/goFrame: inactive",
				"CanvasViewPopup/goFrame/rtWebView: RectTransform",
				"CanvasViewPopup/goFrame/title: Text",
				"CanvasViewPopup/goFrame/Close: Button -> CanvasViewPopup.OnClosePressed",
				"CanvasViewPopup/goFrame/goCheck:",
				"CanvasViewPopup/goFrame/goCheck/toggleNotice: Toggle",
				"CanvasViewPopup/goTransfer: inactive",
				"CanvasViewPopup/goTransfer/inputTransferCode: InputField",
				"CanvasViewPopup/goTransfer/inputTransferPwd: InputField",
				"CanvasViewPopup/goTransfer/buttonStart: Button -> CanvasViewPopup.OnTransferOkPressed",
				"CanvasViewPopup/goTransferConfirm: inactive",
				"CanvasViewPopup/goTransferReg: inactive",
				"CanvasViewPopup/goTransferReg/inputTransferRegPwd1: InputField",
				"CanvasViewPopup/goTransferReg/inputTransferRegPwd2: InputField",
				"CanvasViewPopup/goTransferReg/buttonTransferReg: Button -> CanvasViewPopup.OnTransferPwdRegPressed",
				"CanvasViewPopup/goTransferRegFinal: inactive",
				"CanvasViewPopup/goTransferRegFinal/inputTransferGetCode: InputField",
				"CouponPopup: CouponPopup",
				"NickPopup: NickPopup",
			}),
			(2, "main_lobby", new[]
			{
				"LobbyStage: LobbyStage",
				"LobbyStage/quitPopup: QuitPopupBhv, inactive",
				"LobbyStage/loadingPopup: inactive",
				"LobbyStage/deactiveSpr: inactive",
				"UxManager: UxManager",
				"AudioPlayer: AudioPlayer",
				"CameraResolution: CameraResolution",
				"HUD:",
			}),
			(3, "game_stage", new[]
			{
				"GameStage: GameStage",
				"GameStage/objSimulator: SimulatorBhv, inactive",
				"UIController: UIController",
				"AudioPlayer: AudioPlayer",
				"ZoneInfoSelector: ZoneInfoSelector, BoxCollider",
				"CameraController: CameraController, CameraResolution",
				"CameraController/mainCam: Camera, #MainCamera",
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
			// NGUI's widgets and controls in a script's field show with their screen; the game's own screens start closed
			var closed = PlayerLoopHost.StartsClosed;
			PlayerLoopHost.StartsClosed = t => closed(t) && !typeof(UIWidget).IsAssignableFrom(t) && t != typeof(UIButton) && t != typeof(UIInput) && t != typeof(UIToggle);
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
			var scripts = built.Values.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
			foreach (var s in settings)
			{
				int dot = s.Key.IndexOf('.');
				foreach (var c in scripts.Where(c => c.GetType().Name == s.Key.Substring(0, dot)))
				{
					var f = c.GetType().GetField(s.Key.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f == null) Debug.LogError("UnityPlayer: no field " + s.Key);
					else f.SetValue(c, Convert(s.Value, f.FieldType));
				}
			}
			foreach (var (button, target) in wires)
			{
				string[] tm = target.Split('.');
				var script = Ancestors(button.transform).SelectMany(t => t.GetComponents<MonoBehaviour>()).Concat(scripts).First(c => c.GetType().Name == tm[0]);
				var uiButton = button.GetComponent<UIButton>();
				if (uiButton != null)
				{
					var call = new EventDelegate();
					call.Set(script, tm[1]);
					uiButton.onClick.Add(call);
				}
				else
				{
					var method = script.GetType().GetMethod(tm[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
					button.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => method.Invoke(script, null));
				}
			}
		}

		static IEnumerable<Transform> Ancestors(Transform t)
		{
			for (var up = t.parent; up != null; up = up.parent) yield return up;
		}

		static void FillField(GameObject go)
		{
			foreach (var script in Ancestors(go.transform).SelectMany(t => t.GetComponents<MonoBehaviour>()))
				for (var t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				{
					var f = t.GetField(go.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
					var old = f?.GetValue(script);
					if (f == null || (old != null && !(old is Array))) continue;
					var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					object v = type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : (object)go.GetComponent(type);
					if (v == null) continue;
					if (f.FieldType.IsArray)
					{
						var a = Array.CreateInstance(type, ((Array)old)?.Length + 1 ?? 1);
						((Array)old)?.CopyTo(a, 0);
						a.SetValue(v, a.Length - 1);
						v = a;
					}
					f.SetValue(script, v);
				}
		}

		public static object Convert(string value, Type type)
		{
			if (type.IsEnum) return Enum.Parse(type, value);
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
