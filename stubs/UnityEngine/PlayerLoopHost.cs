// Stand-in for the Unity engine's player loop: the scene registry and frame loop the host (stubs/UnityPlayer) drives, the lifecycle calls (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), Instantiate and Destroy.
// Placeholders: when a component is added, before its Awake, each null public or [SerializeField] field of type GameObject, Transform
// or a concrete Component type gets a child object named after the field carrying that component (a game script's child starts
// inactive, see StartsClosed); arrays (as Unity serializes them) and Lists of those get empty ones; UnityEngine asset types (AudioClip, Texture, Material, ...)
// get an inert asset. Depth is limited to 3. Components added while the host builds a scene get theirs just before the scene wakes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class PlayerLoopHost
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static int building;
		static readonly List<Component> pendingPlaceholders = new List<Component>();
		static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		static (int index, AsyncOperation op)? pendingLoad;
		internal static Scene activeScene;

		/// <summary>Whether a placeholder for a field of this component type starts inactive (a closed popup of the game); by default the types outside the UnityEngine assembly.</summary>
		public static Func<Type, bool> StartsClosed = t => t.Assembly != typeof(Object).Assembly;
		public static bool QuitRequested { get; internal set; }
		/// <summary>Fields a scene leaves None in the inspector (component, field name): they get no placeholder.</summary>
		public static readonly HashSet<(Component, string)> LeftNone = new HashSet<(Component, string)>();

		public static void RegisterScene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);
		public static IReadOnlyList<GameObject> RootObjects => roots.Where(g => g).ToList();

		public static void Start(int firstScene)
		{
			Time.Advance(0f);
			LoadNow(firstScene, null);
		}

		public static void Frame(float deltaSeconds)
		{
			Time.Advance(deltaSeconds);
			if (pendingLoad.HasValue)
			{
				var p = pendingLoad.Value;
				pendingLoad = null;
				LoadNow(p.index, p.op);
			}
			foreach (var mb in Behaviours().Where(b => !b.started).ToList())
			{
				if (!mb || !mb.isActiveAndEnabled || mb.started) continue;
				mb.started = true;
				if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
			}
			foreach (var mb in Behaviours().ToList())
				if (mb && mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
			Invokes.Run();
			Coroutines.Run(false);
			foreach (var mb in Behaviours().ToList())
				if (mb && mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
			foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToList())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
			Coroutines.Run(true);
			Input.EndFrame();
		}

		public static void PressKey(KeyCode key) => Input.Press(key);

		public static void ApplicationPause(bool paused)
		{
			foreach (var mb in Behaviours().ToList())
				if (mb && mb.isActiveAndEnabled) Call(mb, "OnApplicationPause", paused);
		}

		public static void ApplicationQuit()
		{
			foreach (var mb in Behaviours().ToList())
				if (mb && mb.isActiveAndEnabled) Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		internal static IEnumerable<GameObject> AllSceneObjects()
		{
			foreach (var r in roots.ToList())
				foreach (var g in r.SelfAndDescendants(true)) yield return g;
		}

		static IEnumerable<MonoBehaviour> Behaviours() => AllSceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>());

		static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
		static object Call(MonoBehaviour mb, string message, object arg = null)
		{
			var key = (mb.GetType(), message);
			if (!messageCache.TryGetValue(key, out var m))
			{
				m = Messages.FindMethod(mb.GetType(), message, arg != null);
				messageCache[key] = m = m != null && m.GetParameters().Length == (arg != null ? 1 : 0) ? m : null;
			}
			return m == null ? null : Messages.Call(mb, m, arg);
		}

		internal static void SetInScene(GameObject go, bool inScene)
		{
			foreach (var g in go.SelfAndDescendants(true)) g.inScene = inScene;
			if (go.transform.parentT == null)
			{
				if (inScene) roots.Add(go); else roots.Remove(go);
			}
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type");
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (!type.IsInstanceOfType(go.transform)) go.ReplaceTransform((Transform)Activator.CreateInstance(type, true));
				return go.transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(go);
			go.components.Add(c);
			if (building > 0 && go.inScene) pendingPlaceholders.Add(c);
			else FillPlaceholders(c);
			if (c is MonoBehaviour mb && go.live && building == 0 && !c.destroyed) Wake(mb);
			return c;
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb && mb.gameObject.live && mb.enabled && !mb.onEnabledCalled)
			{
				mb.onEnabledCalled = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void Activate(GameObject go)
		{
			if (building > 0 || !go.live) return;
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (!go.live) return;
				if (!mb.destroyed) Wake(mb);
			}
			foreach (var child in go.transform.children.ToList())
				if (go.live && child.gameObject.live) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (mb.onEnabledCalled && !mb.destroyed)
				{
					mb.onEnabledCalled = false;
					Call(mb, "OnDisable");
				}
				mb.StopAllCoroutines();
			}
			foreach (var child in go.transform.children.ToList()) Deactivate(child.gameObject);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.gameObject.live || building > 0) return;
			if (mb.enabled) Wake(mb);
			else if (mb.onEnabledCalled)
			{
				mb.onEnabledCalled = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (IsAsset(obj)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			destroyQueue.Add((obj, Time.time + t));
		}

		internal static bool IsAsset(Object obj) => (obj as GameObject ?? (obj as Component)?.gameObject) is GameObject go && !go.inScene;

		internal static void DestroyImmediate(Object obj)
		{
			if (!ReferenceEquals(obj, null) && IsAsset(obj)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			DestroyNow(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go)
			{
				var all = go.SelfAndDescendants(true).ToList();
				if (go.live) Deactivate(go);
				foreach (var g in all)
					foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
						Ending(mb);
				foreach (var g in all)
				{
					g.destroyed = true;
					foreach (var c in g.components) c.destroyed = true;
				}
				var p = go.transform.parentT;
				if (p != null) p.children.Remove(go.transform); else roots.Remove(go);
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.onEnabledCalled) { mb.onEnabledCalled = false; Call(mb, "OnDisable"); }
					Ending(mb);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Ending(MonoBehaviour mb)
		{
			mb.StopAllCoroutines();
			mb.CancelInvoke();
			if (mb.awoken && !mb.destroyed)
			{
				mb.awoken = false;
				Call(mb, "OnDestroy");
			}
		}

		internal static AsyncOperation RequestLoad(int index)
		{
			var op = new AsyncOperation();
			pendingLoad = (index, op);
			return op;
		}

		internal static int SceneIndex(string name)
		{
			foreach (var s in scenes) if (s.Value.name == name) return s.Key;
			return -1;
		}

		static void LoadNow(int index, AsyncOperation op)
		{
			if (!scenes.TryGetValue(index, out var scene))
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (var r in roots.ToList())
				if (!r.keepOnLoad) DestroyNow(r);
			foreach (var d in destroyQueue.ToList())
				if (d.obj.destroyed) destroyQueue.Remove(d);
			activeScene = new Scene(index, scene.name);
			var before = new HashSet<GameObject>(roots);
			building++;
			try { scene.build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { building--; }
			foreach (var c in pendingPlaceholders.ToList()) if (c) FillPlaceholders(c);
			pendingPlaceholders.Clear();
			foreach (var r in roots.Where(r => !before.Contains(r)).ToList())
				if (r.live) Activate(r);
			op?.Finish();
			SceneManager.RaiseLoaded(activeScene);
		}

		const int PlaceholderDepth = 3;
		static int placeholderDepth;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static bool IsSerialized(FieldInfo f) => !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

		/// <summary>
		/// Unity creates nothing for such fields: a reference field left unassigned in the
		/// inspector stays None there, while this stub puts a placeholder child object or an inert
		/// asset into it.
		/// </summary>
		static void FillPlaceholders(Component c)
		{
			if (placeholderDepth >= PlaceholderDepth) return;
			placeholderDepth++;
			try
			{
				for (var t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
					foreach (var f in t.GetFields(Fields))
					{
						if (!IsSerialized(f) || f.GetValue(c) != null || LeftNone.Contains((c, f.Name))) continue;
						var v = Placeholder(f.FieldType, f.Name, c.gameObject);
						if (v != null) f.SetValue(c, v);
					}
			}
			finally { placeholderDepth--; }
		}

		static bool IsSceneType(Type t) => t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
			&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour));

		static object Placeholder(Type t, string name, GameObject owner)
		{
			if (t.IsArray && t.GetArrayRank() == 1)
				return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsSceneType(t.GetGenericArguments()[0]))
				return Activator.CreateInstance(t);
			if (typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
			{
				if (t.Assembly != typeof(Object).Assembly || t.IsAbstract || t == typeof(Object) || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
				var asset = (Object)Activator.CreateInstance(t, true);
				asset.name = name;
				return asset;
			}
			if (!IsSceneType(t)) return null;
			var child = new GameObject(name, false);
			if (t != typeof(GameObject) && t != typeof(Transform) && StartsClosed(t)) child.activeSelfFlag = false;
			child.transform.SetParent(owner.transform, false);
			if (t == typeof(GameObject)) return child;
			if (t == typeof(Transform)) return child.transform;
			return child.AddComponent(t);
		}
	}

	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? placed)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var copy = original.Copy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			var rt = root.transform;
			if (placed.HasValue) { rt.localPosition = placed.Value.pos; rt.localRotation = placed.Value.rot; }
			if (parent != null)
			{
				rt.SetParent(parent, worldStays);
				if (placed.HasValue) { rt.position = placed.Value.pos; rt.rotation = placed.Value.rot; }
			}
			else
			{
				PlayerLoopHost.SetInScene(root, true);
				if (root.live) PlayerLoopHost.Activate(root);
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false) { layer = src.layer, tag = src.tag, activeSelfFlag = src.activeSelfFlag };
			map[src] = go;
			var st = src.transform;
			if (st.GetType() != typeof(Transform)) go.ReplaceTransform((Transform)Activator.CreateInstance(st.GetType(), true));
			go.transform.localPosition = st.localPosition;
			go.transform.localRotation = st.localRotation;
			go.transform.localScale = st.localScale;
			map[st] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.Attach(go);
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (var child in st.children)
				CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(Fields))
					if (engine ? f.Name.EndsWith("k__BackingField") : PlayerLoopHost.IsSerialized(f)) f.SetValue(to, Remap(f.GetValue(from), map));
			}
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a && a.Rank == 1)
			{
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) nl.Add(Remap(e, map));
				return nl;
			}
			// a [Serializable] class of the game or a plug-in (e.g. NGUI's EventDelegate) is copied by value, as Unity serializes it
			var type = v?.GetType();
			if (type != null && type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly)
			{
				var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) is ConstructorInfo ctor
					? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				for (var t = type; t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(Fields)) if (!f.IsNotSerialized) f.SetValue(copy, Remap(f.GetValue(v), map));
				return copy;
			}
			return v;
		}
	}
}
