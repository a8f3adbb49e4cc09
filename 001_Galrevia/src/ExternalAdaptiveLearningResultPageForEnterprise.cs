/*
 * Sends the enterprise result page's next-game choice to the shared downloader for loading, and
 * reports only a failed load back to the page.
 */
using UnityEngine;

public class ExternalAdaptiveLearningResultPageForEnterprise : MonoBehaviour
{
	[SerializeField] private AdaptiveLearningResultPageForEnterprise adaptiveLearningResultPageForEnterpriseRef;

	private void Start()
	{
		this.adaptiveLearningResultPageForEnterpriseRef.onNextGameSelectedCallback = OnNextGameSelected;
	}

	private void OnNextGameSelected(GameSetup.GameGrade selectedGrade, string sceneName, GameObject loadingObject)
	{
		// The completion callback is set before the load starts, so a quick completion is not
		// missed.
		Singleton<AssetBundleDownloaderV2>.Instance.onLastSelectedSceneNameLoaded = OnLastSelectedSceneNameLoadedComplete;
		Singleton<AssetBundleDownloaderV2>.Instance.LoadSceneFromPremiumContent(selectedGrade, sceneName, loadingObject, true);
	}

	private void OnLastSelectedSceneNameLoadedComplete(bool success, string message)
	{
		Debug.Log("OnLastSelectedSceneNameLoadedComplete = " + success + ", " + message);
		// The callback is cleared so later loads started elsewhere do not land here.
		Singleton<AssetBundleDownloaderV2>.Instance.onLastSelectedSceneNameLoaded = null;
		if(!success)
		{
			this.adaptiveLearningResultPageForEnterpriseRef.OnPremiumGameDownloadFailed();
		}
	}
}
