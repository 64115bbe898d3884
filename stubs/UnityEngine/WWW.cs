// Stand-in for the Unity engine's WWW: reads a local file (file:// URL or plain path) at once; the player stands for a phone without a network, so any other URL fails.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		byte[] data;
		string failure;

		public WWW(string url)
		{
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
			if (File.Exists(path)) data = File.ReadAllBytes(path);
			else failure = "Couldn't open file " + path;
		}

		public bool isDone => true;
		public override bool keepWaiting => !isDone;
		public string error => isDone ? failure : null;
		public byte[] bytes => data ?? new byte[0];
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
