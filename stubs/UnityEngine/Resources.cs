// Stand-in for the Unity engine's assets: Resources, TextAsset, and inert AudioClip, Texture, Material, Shader, Sprite, Font, Mesh, AnimationClip, AssetBundle, Caching.
// Resources root: the static Resources.Root, by default the UNITY_RESOURCES environment variable or else ./src/Resources.
// A path maps (ignoring case, as Unity does) to <root>/<path>.<any extension> for a TextAsset; a GameObject (prefab) is a placeholder named after the last path
// part, kept out of the scene, carrying the components whose type names <root>/<path>.prefab lists one a line (none without it); a line
// "child/path: Type, Type" adds a child (after its parent) carrying those, set into the fields named after it of the scripts above it;
// "child/path: @other/path" makes no object but fills the fields named after its last part with the object at other/path;
// "-> Script.Method" at the end of a line wires the object's button, after a component in the list that component (see Wire).
// "Type.field=value" after a component sets an inspector value of it (a string array: its items split by ";"); "layer=N" the object's layer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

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
			if (description == null) return go;
			var built = new Dictionary<string, GameObject> { [""] = go };
			var wires = new List<(GameObject obj, string target, MonoBehaviour component)>();
			foreach (var line in File.ReadAllLines(description).Select(l => l.Trim()).Where(l => l.Length > 0))
			{
				int colon = line.IndexOf(':');
				var target = go;
				if (colon >= 0 && line.Substring(colon + 1).Trim().StartsWith("@"))
				{
					string alias = line.Substring(0, colon).Trim();
					int cut = alias.LastIndexOf('/');
					Assign(built[line.Substring(colon + 1).Trim().Substring(1)], built[cut < 0 ? "" : alias.Substring(0, cut)].transform, alias.Substring(cut + 1));
					continue;
				}
				if (colon >= 0)
				{
					string child = line.Substring(0, colon).Trim();
					int slash = child.LastIndexOf('/');
					target = new GameObject(child.Substring(slash + 1), false);
					target.transform.SetParent(built[slash < 0 ? "" : child.Substring(0, slash)].transform, false);
					built[child] = target;
				}
				string words = line.Substring(colon + 1);
				int arrow = words.LastIndexOf("->");
				if (arrow >= 0 && !words.Substring(arrow).Contains(','))
				{
					wires.Add((target, words.Substring(arrow + 2).Trim(), null));
					words = words.Substring(0, arrow);
				}
				foreach (var item in words.Split(',').Select(w => w.Trim()).Where(w => w.Length > 0))
				{
					string[] wired = item.Split("->");
					string word = wired[0].Trim();
					var type = word == "inactive" ? null : AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(word)).FirstOrDefault(t => t != null);
					if (word == "inactive") target.SetActive(false);
					else if (word.Contains('=')) SetField(target, word);
					else if (type == null) Debug.LogError("Prefab " + path + ": no component type " + word);
					else target.AddComponent(type);
					if (wired.Length > 1) wires.Add((target, wired[1].Trim(), target.GetComponents<MonoBehaviour>().Last(c => c.GetType().Name == (type != null ? type.Name : word.Split('.')[0]))));
				}
				if (colon >= 0) Assign(target);
			}
			foreach (var (obj, target, component) in wires) Wire(go, obj, target, component);
			return go;
		}

		// "-> Script.Method" after a line: the object's button, input, toggle or tween (its NGUI list of delegates onClick, onSubmit,
		// onChange or onFinished, as the inspector keeps it) calls Method of the nearest such script above it, else anywhere in the prefab;
		// written after a component inside the list ("Type -> Script.Method, ..."), that component's own list (one of several tweens)
		static void Wire(GameObject root, GameObject obj, string target, MonoBehaviour component = null)
		{
			string[] tm = target.Split('.');
			var near = new List<Transform>();
			for (var up = obj.transform; up != null; up = up.parent) near.Add(up);
			var script = near.Concat(root.GetComponentsInChildren<Transform>(true)).SelectMany(t => t.GetComponents<MonoBehaviour>()).FirstOrDefault(c => c.GetType().Name == tm[0]);
			foreach (var c in component != null ? new[] { component } : obj.GetComponents<MonoBehaviour>())
				foreach (var name in new[] { "onClick", "onSubmit", "onChange", "onFinished" })
					if (c.GetType().GetField(name)?.GetValue(c) is System.Collections.IList list && list.GetType().IsGenericType)
					{
						var call = Activator.CreateInstance(list.GetType().GetGenericArguments()[0]);
						call.GetType().GetMethod("Set", new[] { typeof(MonoBehaviour), typeof(string) }).Invoke(call, new object[] { script, tm[1] });
						list.Add(call);
						return;
					}
			Debug.LogError("Prefab " + root.name + ": nothing on " + obj.name + " to wire to " + target);
		}

		// "Type.field=value" after a component: an inspector value of the last such component added on that line's object
		static void SetField(GameObject target, string word)
		{
			string[] kv = word.Split('='), tf = kv[0].Split('.');
			if (tf[0] == "layer") { target.layer = int.Parse(kv[1]); return; }
			var c = target.GetComponents<Component>().Last(c => c.GetType().Name == tf[0]);
			var f = c.GetType().GetField(tf[1], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, kv[1]) : f.FieldType == typeof(string[]) ? kv[1].Split(';') : Convert.ChangeType(kv[1], f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
		}

		// A child line fills the fields named after it on the scripts above it, in place of their placeholders (arrays and Lists: the first empty slot, else the next element)
		static void Assign(GameObject child, Transform under = null, string name = null)
		{
			name = name ?? child.name;
			for (var up = under ?? child.transform.parent; up != null; up = up.parent)
				foreach (var script in up.GetComponents<MonoBehaviour>())
					for (var t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					{
						var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
						if (f == null) continue;
						bool list = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>);
						var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : list ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
						object v = type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : (object)child.GetComponent(type);
						if (v == null) continue;
						var old = f.GetValue(script);
						if (list && old != null) { ((System.Collections.IList)old).Add(v); continue; }
						if (old is Array e && Array.IndexOf(e, null) >= 0) { e.SetValue(v, Array.IndexOf(e, null)); continue; }
						if (old is Array a)
						{
							var na = Array.CreateInstance(type, a.Length + 1);
							a.CopyTo(na, 0);
							na.SetValue(v, a.Length);
							v = na;
						}
						else if (old is Object o && o)
						{
							var placeholder = o as GameObject ?? (o as Component).gameObject;
							if (placeholder.transform.parent == up && placeholder.name == name) placeholder.transform.SetParent(null, false);
						}
						f.SetValue(script, v);
					}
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
