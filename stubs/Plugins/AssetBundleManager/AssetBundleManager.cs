// Stand-in for Unity's AssetBundleManager sample (namespace AssetBundles, with the project's DownloadAssetBundle/DownloadProgress): nothing is fetched; a bundle "downloads" in a frame, and asset A of bundle B is Resources.Load("B/A", type), else Resources.Load("A", type).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
	public static class AssetBundleManager
	{
		static readonly HashSet<string> loadedBundles = new HashSet<string>();
		static string baseDownloadingURL = string.Empty;

		public static string[] ActiveVariants { get; set; }

		public static float DownloadProgress { get; private set; }

		public static void SetSourceAssetBundleURL(string absolutePath)
		{
			baseDownloadingURL = absolutePath;
		}

		public static AssetBundleLoadManifestOperation Initialize()
		{
			return new AssetBundleLoadManifestOperation();
		}

		public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
		{
			return new AssetBundleLoadAssetOperation(assetBundleName, assetName, type);
		}

		public static IEnumerator DownloadAssetBundle(string assetBundleName)
		{
			if (loadedBundles.Contains(assetBundleName))
				yield break;

			DownloadProgress = 0f;
			yield return null;
			Debug.Log("[AssetBundleManager] " + baseDownloadingURL + assetBundleName + " served from Resources");
			loadedBundles.Add(assetBundleName);
			DownloadProgress = 1f;
		}

		public static void UnloadAssetBundle(string assetBundleName)
		{
			// Only forgets the name, so the next download repeats; the sample instead unloads the
			// bundle.
			loadedBundles.Remove(assetBundleName);
		}
	}

	public class AssetBundleLoadManifestOperation : IEnumerator
	{
		public object Current { get { return null; } }

		public bool MoveNext()
		{
			// Ends at once with no manifest loaded, unlike the sample, which first loads the
			// platform manifest bundle.
			return false;
		}

		public void Reset()
		{
		}
	}

	public class AssetBundleLoadAssetOperation : IEnumerator
	{
		readonly IEnumerator download;
		readonly string assetBundleName;
		readonly string assetName;
		readonly Type type;
		UnityEngine.Object asset;
		bool done;

		public AssetBundleLoadAssetOperation(string assetBundleName, string assetName, Type type)
		{
			this.assetBundleName = assetBundleName;
			this.assetName = assetName;
			this.type = type;
			download = AssetBundleManager.DownloadAssetBundle(assetBundleName);
		}

		public object Current { get { return null; } }

		public bool MoveNext()
		{
			if (download.MoveNext())
				return true;
			if (!done)
			{
				asset = Resources.Load(assetBundleName + "/" + assetName, type);
				if (asset == null)
					asset = Resources.Load(assetName, type);
				done = true;
			}
			return false;
		}

		public void Reset()
		{
		}

		public T GetAsset<T>() where T : UnityEngine.Object
		{
			return asset as T;
		}
	}
}
