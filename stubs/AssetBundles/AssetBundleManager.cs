// Stand-in for the AssetBundle Manager's AssetBundles.AssetBundleManager (Unity's asset-bundle sample, not rebuilt): keeps the source URL and the bundles asked for, but downloads and loads none, so no bundle is ever loaded and no operation stays in progress.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
	public class LoadedAssetBundle
	{
	}

	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return !IsDone();
		}

		public void Reset()
		{
		}

		public abstract bool Update();

		public abstract bool IsDone();
	}

	public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
	{
		protected string m_Error;

		public AssetBundleLoadManifestOperation(string error)
		{
			m_Error = error;
		}

		public string error
		{
			get { return m_Error; }
		}

		public override bool Update()
		{
			return false;
		}

		public override bool IsDone()
		{
			return true;
		}
	}

	public class AssetBundleManager : MonoBehaviour
	{
		static string m_BaseDownloadingURL = string.Empty;
		static Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();

		public static string BaseDownloadingURL
		{
			get { return m_BaseDownloadingURL; }
			set { m_BaseDownloadingURL = value; }
		}

		public static void SetSourceAssetBundleURL(string absolutePath)
		{
			if (!absolutePath.EndsWith("/"))
			{
				absolutePath += "/";
			}
			BaseDownloadingURL = absolutePath;
		}

		/// <summary>
		/// In the asset-bundle sample, Initialize downloads the manifest bundle; in this stub it
		/// only logs and returns an operation that is already finished and carries an error.
		/// </summary>
		public static AssetBundleLoadManifestOperation Initialize()
		{
			string error = "No asset bundle manifest at " + BaseDownloadingURL + ": asset bundles are not loaded by this player.";
			Debug.Log(error);
			return new AssetBundleLoadManifestOperation(error);
		}

		/// <summary>
		/// Unlike the sample, this downloads nothing; it stores an error that GetLoadedAssetBundle
		/// later reports, and that method always returns null.
		/// </summary>
		public static void LoadAssetBundle(string assetBundleName)
		{
			string error = "Asset bundle " + assetBundleName + " was not loaded: asset bundles are not loaded by this player.";
			m_DownloadingErrors[assetBundleName] = error;
			Debug.Log(error);
		}

		public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
		{
			if (!m_DownloadingErrors.TryGetValue(assetBundleName, out error))
			{
				error = "Asset bundle " + assetBundleName + " is not loaded.";
			}
			return null;
		}

		public static bool HasInProgressOperations()
		{
			return false;
		}

		public static float GetInProgressOperationsProgress()
		{
			return 0f;
		}
	}
}
