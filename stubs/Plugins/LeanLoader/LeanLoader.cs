// Stand-in for LeanLoader (Dented Pixel): loads an image URL or local file through the engine's WWW on a hidden object, keeps it for the cache life when asked, and calls back with the texture.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeanLoader : MonoBehaviour
{
	static LeanLoader instance;
	static readonly Dictionary<string, KeyValuePair<Texture2D, DateTime>> cache = new Dictionary<string, KeyValuePair<Texture2D, DateTime>>();

	public static void load(string url, LLOptions options)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("[LeanLoader]");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<LeanLoader>();
		}
		instance.StartCoroutine(instance.Load(url, options));
	}

	IEnumerator Load(string url, LLOptions options)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		if (options.onLoadParam != null)
		{
			foreach (DictionaryEntry entry in options.onLoadParam)
				param[entry.Key.ToString()] = entry.Value;
		}

		KeyValuePair<Texture2D, DateTime> cached;
		if (options.useCache && cache.TryGetValue(url, out cached) && cached.Value > DateTime.UtcNow)
		{
			options.onLoad(cached.Key, param);
			yield break;
		}

		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("[LeanLoader] " + url + ": " + www.error);
			yield break;
		}

		Texture2D tex = www.texture;
		if (options.useCache)
			cache[url] = new KeyValuePair<Texture2D, DateTime>(tex, DateTime.UtcNow.AddSeconds(options.cacheLife));
		options.onLoad(tex, param);
	}
}

public class LLOptions
{
	internal Action<Texture2D, Dictionary<string, object>> onLoad;
	internal Hashtable onLoadParam;
	internal bool useCache;
	internal int cacheLife;

	public LLOptions setOnLoad(Action<Texture2D, Dictionary<string, object>> onLoad)
	{
		this.onLoad = onLoad;
		return this;
	}

	public LLOptions setOnLoadParam(Hashtable onLoadParam)
	{
		this.onLoadParam = onLoadParam;
		return this;
	}

	public LLOptions setUseCache(bool useCache)
	{
		this.useCache = useCache;
		return this;
	}

	public LLOptions setCacheLife(int cacheLife)
	{
		this.cacheLife = cacheLife;
		return this;
	}
}
