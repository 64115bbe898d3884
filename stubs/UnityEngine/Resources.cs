// Stand-in for the Unity engine's assets: Resources, TextAsset, and inert AudioClip, Texture, Material, Shader, Sprite, Font, Mesh, AnimationClip, AssetBundle, Caching.
// Resources root: the static Resources.Root, by default the UNITY_RESOURCES environment variable or else ./src/Resources.
// A path maps (ignoring case, as Unity does) to <root>/<path>.<any extension> for a TextAsset; a GameObject (prefab) is a placeholder named after the last path
// part, kept out of the scene, carrying the components whose type names <root>/<path>.prefab lists one a line (none without it).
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
			foreach (var line in File.ReadAllLines(description).Select(l => l.Trim()).Where(l => l.Length > 0))
			{
				var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(line)).FirstOrDefault(t => t != null);
				if (type == null) Debug.LogError("Prefab " + path + ": no component type " + line);
				else go.AddComponent(type);
			}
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
		public Material(Shader shader) { this.shader = shader; }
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
