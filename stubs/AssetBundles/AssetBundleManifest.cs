// Stands in for Unity's AssetBundleManifest, as the AssetBundle sample scripts hand it out: the
// names of the bundles listed in the served folder's manifest.json.
namespace AssetBundles
{
	public class AssetBundleManifest
	{
		readonly string[] bundles;

		internal AssetBundleManifest(string[] bundles)
		{
			this.bundles = bundles;
		}

		public string[] GetAllAssetBundles()
		{
			return (string[])bundles.Clone();
		}
	}
}
