// Stands in for the load operations of Unity's AssetBundle sample scripts: a coroutine yields one
// and waits until it is done. An operation that fails (error reported by
// AssetBundleManager.HasError) keeps waiting, so nothing is handed on until a retry.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace AssetBundles
{
	/// <summary>Loads one asset from <root>/<bundle>/<asset>.json once its bundle is loaded.</summary>
	public class AssetBundleLoadAssetOperation : IEnumerator
	{
		readonly string assetBundleName;
		readonly string assetName;
		readonly Type type;
		protected object asset;
		protected bool done;
		protected bool failed;

		internal AssetBundleLoadAssetOperation(string assetBundleName, string assetName, Type type)
		{
			this.assetBundleName = assetBundleName;
			this.assetName = assetName;
			this.type = type;
		}

		public T GetAsset<T>() where T : class
		{
			return asset as T;
		}

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			AssetBundleManager.Tick();
			if (!done && !failed)
			{
				try
				{
					done = Load();
				}
				catch (Exception e)
				{
					failed = true;
					AssetBundleManager.AddError("cannot load " + assetName + ": " + e.Message);
				}
			}
			return !done;
		}

		public void Reset()
		{
		}

		/// <summary>True once the asset is here; throws when it cannot be read.</summary>
		protected virtual bool Load()
		{
			LoadedAssetBundle bundle;
			if (!AssetBundleManager.LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
				return false;
			asset = bundle.m_AssetBundle.LoadAsset(assetName, type);
			if (asset == null)
				throw new FileNotFoundException(assetName + " is not in " + assetBundleName);
			return true;
		}
	}

	/// <summary>Reads <root>/manifest.json, or gives the manifest already read.</summary>
	public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperation
	{
		internal AssetBundleLoadManifestOperation() : base(null, "manifest", typeof(AssetBundleManifest))
		{
			asset = AssetBundleManager.manifest;
			done = asset != null;
		}

		protected override bool Load()
		{
			string path = AssetBundleManager.PathOf("manifest.json");
			if (path == null)
				throw new Exception("no network: the source URL is not a file:// URL");
			using (var json = JsonDocument.Parse(File.ReadAllText(path)))
				AssetBundleManager.manifest = new AssetBundleManifest(json.RootElement.GetProperty("bundles").EnumerateArray().Select(b => b.GetString()).ToArray());
			asset = AssetBundleManager.manifest;
			return true;
		}
	}
}
