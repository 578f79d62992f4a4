// Stand-in for the AssetBundle manager: there is no bundle server here, so nothing downloads and no load operation starts.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles {
	public abstract class AssetBundleLoadOperation : IEnumerator {
		public object Current { get { return null; } }
		public abstract bool MoveNext ();
		public void Reset () { }
	}

	public abstract class AssetBundleLoadManifestOperation : AssetBundleLoadOperation { }

	public static class AssetBundleManager {
		public static Dictionary<string, WWW> m_DownloadingWWWs = new Dictionary<string, WWW> ();
		static string sourceURL;

		public static void SetSourceAssetBundleURL (string url) { sourceURL = url; }

		public static AssetBundleLoadManifestOperation Initialize () { return null; }

		public static AssetBundleLoadOperation LoadLevelAsyncForCatch (string assetBundleName, string levelName, bool isAdditive) { return null; }
	}
}
