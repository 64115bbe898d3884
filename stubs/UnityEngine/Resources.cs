// Stand-in for the Unity engine's assets: Resources, TextAsset, and inert AudioClip, Texture, Material, Shader, Sprite, Font, Mesh, AnimationClip, AssetBundle, Caching.
// Resources root: the static Resources.Root, by default the UNITY_RESOURCES environment variable or else ./src/Resources.
// A path maps (ignoring case, as Unity does) to <root>/<path>.<any extension> for a TextAsset; a GameObject (prefab) is a placeholder named after the last path
// part, kept out of the scene, built from <root>/<path>.prefab (nothing without it), read by Description as a scene's table is (stubs/UnityPlayer/Scenes.cs).
// The format, a line an object: "path: Word, Word" makes an object named after the path's last part, a child of the object declared above at the rest of the
// path (a prefab's line without "path:" is about the prefab itself). A word is a component type by its name ("UIButton", "Animation"), "inactive" (starts
// hidden), "#Tag", "layer=N", or "Type.field=value", an inspector value of the last such component (a vector "x y z", a string array split by ";",
// "@other/path" for an object field the object declared at other/path; in a scene, None leaves an object field empty, with no placeholder).
// "-> Script.Method" after a word wires that word's component (else the object's first that can be) to Method of the nearest such script: on the object,
// above it, else anywhere in the prefab or scene: NGUI's onClick, onSubmit, onChange or onFinished list, uGUI's button click, input field end of editing or
// toggle change; more words "Script.Method" after it add calls in turn.
// An object fills the fields named after it of the scripts above it, as the inspector would (in place of their placeholders, not of an object declared
// before it; arrays and Lists: the first empty slot, else one more); for a field of an asset type (Sprite, Texture, ...) it stands for an inert asset of that name.
// "path: @other/path" makes no object but fills the fields named after the path's last part with the object declared at other/path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Resources
	{
		public static string Root { get; set; } = Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? Path.Combine(Directory.GetCurrentDirectory(), "src", "Resources");
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		static IEnumerable<string> Files(string path)
		{
			string dir = Root;
			string[] parts = path.Split('/');
			foreach (var part in parts.Take(parts.Length - 1))
			{
				dir = Directory.Exists(dir) ? Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) : null;
				if (dir == null) return new string[0];
			}
			return Directory.Exists(dir) ? Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), parts.Last(), StringComparison.OrdinalIgnoreCase)).OrderBy(f => f) : new string[0];
		}
		static string DataFile(string path) => Files(path).FirstOrDefault(f => !f.EndsWith(".prefab") && !f.EndsWith(".meta"));

		public static Object Load(string path) => Load(path, DataFile(path) != null ? typeof(TextAsset) : typeof(GameObject));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type systemTypeInstance)
		{
			var key = (path, systemTypeInstance);
			if (loaded.TryGetValue(key, out var cached) && cached) return cached;
			Object asset;
			if (systemTypeInstance == typeof(TextAsset))
			{
				string file = DataFile(path);
				if (file == null) return null;
				asset = new TextAsset(File.ReadAllBytes(file));
			}
			else if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object)) asset = Prefab(path);
			else if (typeof(Component).IsAssignableFrom(systemTypeInstance)) return ((GameObject)Load(path, typeof(GameObject))).GetComponent(systemTypeInstance);
			else if (!systemTypeInstance.IsAbstract) asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
			else return null;
			asset.name = Path.GetFileName(path);
			loaded[key] = asset;
			return asset;
		}

		static GameObject Prefab(string path)
		{
			var go = new GameObject(Path.GetFileName(path), false);
			string description = Files(path).FirstOrDefault(f => f.EndsWith(".prefab"));
			if (description != null) Description.Read(File.ReadAllLines(description), go, "Prefab " + path);
			return go;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.Finish();
			return op;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var k in loaded.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList()) loaded.Remove(k);
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var objects = new List<Object>();
			var trees = PlayerLoopHost.roots.Concat(loaded.Values.OfType<GameObject>()).Distinct().ToList();
			foreach (var go in trees.SelectMany(r => r.SelfAndDescendants(true)))
			{
				if (type.IsInstanceOfType(go)) objects.Add(go);
				objects.AddRange(go.components.Where(type.IsInstanceOfType));
			}
			objects.AddRange(loaded.Values.Where(o => !(o is GameObject) && type.IsInstanceOfType(o)));
			return objects.Where(o => o).ToArray();
		}
	}

	// Reads a prefab's description or a scene's table of root objects (see the top of this file)
	public static class Description
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		// the prefab's own object (none for a scene), then every object the lines make: a scene's in the scene, a prefab's out of it
		public static List<GameObject> Read(IEnumerable<string> lines, GameObject root, string source)
		{
			var built = new Dictionary<string, GameObject> { [""] = root };
			var made = new List<GameObject> { root };
			var wires = new List<(GameObject obj, Component component, string target)>();
			foreach (var line in lines.Select(l => l.Trim()).Where(l => l.Length > 0))
			{
				int colon = line.IndexOf(':');
				string path = colon < 0 ? "" : line.Substring(0, colon).Trim(), words = line.Substring(colon + 1).Trim();
				int slash = path.LastIndexOf('/');
				var parent = built[slash < 0 ? "" : path.Substring(0, slash)];
				if (words.StartsWith("@"))
				{
					Assign(made, built[words.Substring(1)], parent.transform, path.Substring(slash + 1));
					continue;
				}
				var go = root;
				if (colon >= 0)
				{
					made.Add(go = built[path] = new GameObject(path.Substring(slash + 1), root == null));
					if (parent) go.transform.SetParent(parent.transform, false);
				}
				Component last = null;
				foreach (var item in words.Split(',').Select(w => w.Split("->")).Where(w => w[0].Trim() != ""))
				{
					string word = item[0].Trim();
					if (word.Contains('.') && !word.Contains('='))
					{
						wires.Add((go, last, word));
						continue;
					}
					last = null;
					if (word == "inactive") go.SetActive(false);
					else if (word.StartsWith("#")) go.tag = word.Substring(1);
					else if (word.Contains('=')) last = SetField(go, word, built);
					else if (TypeNamed(word) is Type type) last = go.AddComponent(type);
					else Debug.LogError(source + ": no component type " + word);
					if (item.Length > 1) wires.Add((go, last, item[1].Trim()));
				}
				if (go != root) Assign(made, go);
			}
			foreach (var (obj, component, target) in wires) Wire(made, obj, component, target);
			return made;
		}

		// a script's class or a class of the engine, by its name
		static Type TypeNamed(string name)
		{
			if (!types.TryGetValue(name, out var type))
				types[name] = type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
					?? typeof(Object).Assembly.GetExportedTypes().FirstOrDefault(t => t.Name == name);
			return type;
		}

		// "Type.field=value": an inspector value of the last such component on the object; "layer=N" the object's layer
		static Component SetField(GameObject go, string word, Dictionary<string, GameObject> built)
		{
			string[] kv = word.Split('=', 2), tf = kv[0].Split('.');
			if (tf[0] == "layer") { go.layer = int.Parse(kv[1]); return null; }
			var c = go.GetComponents<Component>().Last(c => c.GetType().Name == tf[0]);
			var f = c.GetType().GetField(tf[1], Fields);
			if (kv[1] == "None") PlayerLoopHost.LeftNone.Add((c, tf[1]));
			else f.SetValue(c, kv[1].StartsWith("@") ? built[kv[1].Substring(1)] : Convert(kv[1], f.FieldType));
			return c;
		}

		public static object Convert(string value, Type type)
		{
			if (type.IsEnum) return Enum.Parse(type, value);
			if (type == typeof(string[])) return value.Split(';');
			if (type == typeof(Vector3))
			{
				float[] xyz = value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
				return new Vector3(xyz[0], xyz[1], xyz[2]);
			}
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		// An object fills the fields named after it of the scripts above it (or above `under`, for an alias), in place of their placeholders; an object made before keeps its field
		static void Assign(List<GameObject> made, GameObject obj, Transform under = null, string name = null)
		{
			name = name ?? obj.name;
			for (var up = under ?? obj.transform.parent; up != null; up = up.parent)
				foreach (var script in up.GetComponents<MonoBehaviour>())
					for (var t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					{
						var f = t.GetField(name, Fields | BindingFlags.DeclaredOnly);
						if (f == null) continue;
						bool list = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>);
						var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : list ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
						object v = type == typeof(GameObject) ? obj : type == typeof(Transform) ? obj.transform : typeof(Component).IsAssignableFrom(type) ? obj.GetComponent(type)
							: typeof(Object).IsAssignableFrom(type) && !type.IsAbstract ? Asset(type, obj.name) : null;
						if (v == null) continue;
						var old = f.GetValue(script);
						if (list)
						{
							var items = (IList)(old ?? Activator.CreateInstance(f.FieldType));
							items.Add(v);
							v = items;
						}
						else if (f.FieldType.IsArray)
						{
							var a = (Array)old ?? Array.CreateInstance(type, 0);
							int slot = Array.IndexOf(a, null);
							var items = slot >= 0 ? a : Array.CreateInstance(type, a.Length + 1);
							a.CopyTo(items, 0);
							items.SetValue(v, slot >= 0 ? slot : a.Length);
							v = items;
						}
						else if ((old as GameObject ?? (old as Component)?.gameObject) is GameObject held && held)
						{
							if (made.Contains(held)) continue;
							if (held.transform.parent == up && held.name == name) held.transform.SetParent(null, false);
						}
						f.SetValue(script, v);
					}
		}

		static Object Asset(Type type, string name)
		{
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		// "-> Script.Method": the component's (else the object's first) list of NGUI delegates onClick, onSubmit, onChange or onFinished, or uGUI
		// button's click, input field's end of editing or toggle's change, calls Method of the nearest such script: the object's, above it, else any
		static void Wire(IEnumerable<GameObject> all, GameObject obj, Component component, string target)
		{
			string[] sm = target.Split('.');
			var near = new List<Transform>();
			for (var up = obj.transform; up != null; up = up.parent) near.Add(up);
			var script = near.Concat(all.Where(g => g).Select(g => g.transform)).SelectMany(t => t.GetComponents<MonoBehaviour>()).FirstOrDefault(c => c.GetType().Name == sm[0]);
			if (script == null || !(component != null && Wire(component, script, sm[1]) || obj.GetComponents<Component>().Any(c => Wire(c, script, sm[1]))))
				Debug.LogError("Nothing on " + obj.name + " to wire to " + target);
		}

		static bool Wire(Component c, MonoBehaviour script, string method)
		{
			UnityAction call = () => script.GetType().GetMethod(method, Fields, null, Type.EmptyTypes, null).Invoke(script, null);
			if (c is UI.Button button) button.onClick.AddListener(call);
			else if (c is UI.InputField field) field.onEndEdit.AddListener(_ => call());
			else if (c is UI.Toggle toggle) toggle.onValueChanged.AddListener(_ => call());
			else if (new[] { "onClick", "onSubmit", "onChange", "onFinished" }.Select(n => c.GetType().GetField(n)?.GetValue(c)).FirstOrDefault(l => l is IList && l.GetType().IsGenericType) is IList list)
			{
				var d = Activator.CreateInstance(list.GetType().GetGenericArguments()[0]);
				d.GetType().GetMethod("Set", new[] { typeof(MonoBehaviour), typeof(string) }).Invoke(d, new object[] { script, method });
				list.Add(d);
			}
			else return false;
			return true;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] data) { this.data = data; }
		public byte[] bytes => data;
		public string text
		{
			get
			{
				using (var reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return reader.ReadToEnd();
			}
		}
		public override string ToString() => text;
	}

	public class AudioClip : Object
	{
		public float length => 0f;
		public int channels => 1;
	}

	public class AnimationClip : Object
	{
		public float length => 0f;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Texture
	{
		Color32[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color32[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		internal Texture2D(byte[] image) : this(0, 0)
		{
			if (image.Length < 24 || image[1] != 'P' || image[2] != 'N' || image[3] != 'G') return;
			width = image[16] << 24 | image[17] << 16 | image[18] << 8 | image[19];
			height = image[20] << 24 | image[21] << 16 | image[22] << 8 | image[23];
			pixels = new Color32[width * height];
		}
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) { var p = pixels[y * width + x]; raw.WriteByte(p.r); raw.WriteByte(p.g); raw.WriteByte(p.b); raw.WriteByte(p.a); }
			}
			var z = new MemoryStream();
			using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		static void Chunk(Stream s, string type, byte[] data)
		{
			var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (var b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BigEndian(data.Length));
			s.Write(body);
			s.Write(BigEndian((int)~crc));
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Sprite : Object { }
	public class Font : Object { }

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; color = source.color; mainTexture = source.mainTexture; }
		internal Material() { }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 3000;
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public void SetColor(string name, Color value) => properties[name] = value;
		public void SetFloat(string name, float value) => properties[name] = value;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
	}

	public class AssetBundle : Object
	{
		public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
	}

	public static class Caching
	{
		public static bool ready => true;
		public static bool CleanCache() => true;
	}
}
