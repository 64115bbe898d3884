// Stand-in for the Unity engine's WWW: reads a local file (file:// URL or plain path) at once, or fetches an http(s) URL; yielded in coroutines until done.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		readonly Task<byte[]> download;
		byte[] data;
		string failure;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				download = http.GetByteArrayAsync(url);
				return;
			}
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
			if (File.Exists(path)) data = File.ReadAllBytes(path);
			else failure = "Couldn't open file " + path;
		}

		public string url { get; }
		public bool isDone
		{
			get
			{
				if (download == null || data != null || failure != null) return true;
				if (!download.IsCompleted) return false;
				if (download.IsCompletedSuccessfully) data = download.Result;
				else failure = download.Exception?.InnerException?.Message ?? "Cannot connect to destination host";
				return true;
			}
		}
		public override bool keepWaiting => !isDone;
		public float progress => isDone ? 1f : 0f;
		public string error => isDone ? failure : null;
		public byte[] bytes => isDone && data != null ? data : new byte[0];
		public string text
		{
			get
			{
				using (var reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) return reader.ReadToEnd();
			}
		}
		public Texture2D texture => new Texture2D(bytes);
		public void Dispose() { }

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
		public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
	}
}
