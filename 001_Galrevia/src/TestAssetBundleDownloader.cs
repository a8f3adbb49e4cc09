/*
 * Three seconds after starting, asks the AssetBundleDownloader singleton to download premium
 * content, then hooks its progress and completion callbacks to handlers that do nothing.
 */
using UnityEngine;

public class TestAssetBundleDownloader : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Invoke finds the method by its name string, so renaming DownloadPremiumContent would
		// silently stop the call.
		Invoke("DownloadPremiumContent", 3);

	}

	public void DownloadPremiumContent()
	{
		Debug.Log("DownloadPremiumContent");

		AssetBundleDownloader.Instance.DownloadPremiumContent(true);
		AssetBundleDownloader.Instance.onDownloadingPremiumContentProgressUpdated = OnDownloadingPremiumContentProgressUpdated;
		AssetBundleDownloader.Instance.onDownloadingPremiumContentCompleted = OnDownloadingPremiumContentCompleted;
	}
		
	public void OnDownloadingPremiumContentProgressUpdated (float value)
	{
	}

	public void OnDownloadingPremiumContentCompleted (bool success, string message)
	{
	}
}
