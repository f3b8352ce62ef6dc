// Stands in for the AssetBundleManager of Unity's AssetBundle sample scripts (AssetBundles
// namespace). No network: the source URL names a folder on this machine (file://), laid out as
// <root>/manifest.json = {"bundles":["name", ...]} and one folder <root>/<name>/ per bundle holding
// one <asset>.json per asset. A bundle "downloads" over a few frames (counted on the frames in
// which the manager or an operation is looked at, as there is no Update here); a missing folder,
// manifest or asset is an error that HasError reports until the next Initialize.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace AssetBundles
{
	/// <summary>A loaded bundle.</summary>
	public class LoadedAssetBundle
	{
		public AssetBundle m_AssetBundle;
	}

	/// <summary>A bundle in flight, as Unity's WWW gives it.</summary>
	public class AssetBundleDownload
	{
		public float progress;
		internal int frames;
		internal int lastFrame;
	}

	public static class AssetBundleManager
	{
		public enum LogMode { All, JustErrors }

		public static LogMode logMode = LogMode.All;

		const int FramesPerBundle = 3;

		static string root;
		static string sourceURL;
		internal static AssetBundleManifest manifest;
		static readonly Dictionary<string, LoadedAssetBundle> loadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
		static readonly Dictionary<string, AssetBundleDownload> downloadingWWWs = new Dictionary<string, AssetBundleDownload>();
		static readonly List<string> errors = new List<string>();

		/// <summary>Loaded bundles by name.</summary>
		public static Dictionary<string, LoadedAssetBundle> LoadedAssetBundles
		{
			get { Tick(); return loadedAssetBundles; }
		}

		public static Dictionary<string, AssetBundleDownload> DownloadingWWWs
		{
			get { Tick(); return downloadingWWWs; }
		}

		public static bool HasError()
		{
			Tick();
			return errors.Count > 0;
		}

		public static void SetSourceAssetBundleURL(string absolutePath)
		{
			sourceURL = absolutePath;
			// a relative file URL names a folder under data/
			root = absolutePath.StartsWith("file://") ? Path.Combine(JsonAssets.FindDataFolder("") ?? "", absolutePath.Substring(7)) : null;
		}

		/// <summary>Starts over: errors are cleared, the manifest is read again unless it is already here.</summary>
		public static AssetBundleLoadManifestOperation Initialize()
		{
			errors.Clear();
			return new AssetBundleLoadManifestOperation();
		}

		public static void LoadAssetBundle(string assetBundleName, bool isLoadingAssetBundleManifest = false)
		{
			if (loadedAssetBundles.ContainsKey(assetBundleName) || downloadingWWWs.ContainsKey(assetBundleName))
				return;
			downloadingWWWs.Add(assetBundleName, new AssetBundleDownload { lastFrame = Time.frameCount });
		}

		public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
		{
			LoadAssetBundle(assetBundleName);
			return new AssetBundleLoadAssetOperation(assetBundleName, assetName, type);
		}

		/// <summary>Forgets the manifest and the bundles, so the next Initialize reads them again.</summary>
		public static void RemoveManifestAssetBundle()
		{
			manifest = null;
			loadedAssetBundles.Clear();
			downloadingWWWs.Clear();
		}

		/// <summary>Moves finished downloads into the loaded bundles, or into the errors.</summary>
		internal static void Tick()
		{
			foreach (var pair in downloadingWWWs.ToList())
			{
				var download = pair.Value;
				if (download.lastFrame != Time.frameCount)
				{
					download.lastFrame = Time.frameCount;
					download.frames++;
					download.progress = download.frames / (float)FramesPerBundle;
				}
				if (download.frames < FramesPerBundle)
					continue;
				downloadingWWWs.Remove(pair.Key);
				string folder = PathOf(pair.Key);
				if (folder != null && Directory.Exists(folder))
				{
					loadedAssetBundles.Add(pair.Key, new LoadedAssetBundle { m_AssetBundle = new AssetBundle(folder) });
					if (logMode == LogMode.All)
						Debug.Log("[AssetBundleManager] loaded " + pair.Key);
				}
				else
					AddError("cannot load bundle " + pair.Key + " from " + sourceURL);
			}
		}

		/// <summary>A path under the served folder, or null when the URL is not a file:// one (no network here).</summary>
		internal static string PathOf(string relativePath)
		{
			return root == null ? null : Path.Combine(root, relativePath);
		}

		internal static void AddError(string error)
		{
			errors.Add(error);
			Debug.Log("[AssetBundleManager] error: " + error);
		}
	}
}
