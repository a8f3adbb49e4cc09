using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using AssetBundles;
using System;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Text;
using SimpleDiskUtils;

public class AssetBundleDownloader : Singleton<AssetBundleDownloader> {

	[SerializeField]
	private bool premiumContentForAndroid = false;

	[SerializeField]
	private bool premiumContentForIOS = false;

	[SerializeField]
	private bool premiumContentForWindows = false;

	[SerializeField]
	private bool premiumContentForMac = false;

	[SerializeField]
	private bool voiceOverForAndroid = false;

	[SerializeField]
	private bool voiceOverForIOS = false;

	[SerializeField]
	private bool voiceOverForWindows = false;

	[SerializeField]
	private bool voiceOverForMac = false;

	[SerializeField]
	private bool isUsingAssetBundleManager = true;

	[SerializeField]
	private float processingTimeOut = 10.0f;

	[SerializeField]
	private bool useCdnLink = true;

	public class PremiumContentInfoResponse : WWWProcessor.ServerResponse {

		public PremiumContentInfoResponseData data { get; set; }
	}

	public class PremiumContentInfoResponseData {

		public string file_size { get; set; }
		public string file_version { get; set; }
	}

	private const string ASSET_BUNDLE_GAME_VERSION_KEY = "AssetBundleGameVersion";

	private const string ASSET_BUNDLE_SERVER_URL_WITH_CDN = "https://cdn.content-host.example/";
	private const string ASSET_BUNDLE_SERVER_URL_WITHOUT_CDN = "https://storage.content-host.example/";

	private const string PREMIUM_CONTENT_URL = "premium_content/";
	private const string VOICE_OVER_URL = "voice_over/";

	private const string PREMIUM_CONTENT_ASSET_BUNDLE_NAME = "premium_content";
	private const string PREMIUM_CONTENT_VERSION_KEY = "PremiumContentVersion";

	private const string CACHED_PREMIUM_CONTENT_ASSET_BUNDLE_PATH = "CachedPremiumContentAssetBundlePath";
	private const string CACHED_PREMIUM_CONTENT_ASSET_BUNDLE_VERSION = "CachedPremiumContentAssetBundleVersion";

	private const string POST_TO_GET_LATEST_PREMIUM_CONTENT_INFO = "game/premium-assets";
	private const string POST_TO_GET_ASSET_FILE_SIZE = "game/premium-assets/size";

	public Action<float> onDownloadingPremiumContentProgressUpdated;
	public Action<bool, string> onDownloadingPremiumContentCompleted;
	public GameMessageBox.OnClickCallback onGameMessageBoxClicked;

	public Action<GameMessageBox.OnClickCallback> onLatestVersionWarningShown;
	public Action<string, string> onInsufficientStorageWarningShown;

	private LoadingProgressBar loadingProgressBarComponent;
	private GameMessageBox lastGameMessageBox;
	private string lastSelectedSceneName = string.Empty;
	private GameObject loadingObject;

	private float lastDownloadProgressValue;
	private float lastDownloadProgressUpdateTime;

	private bool isCheckingForLatestPremiumContent = false;
	private bool showMessageForSuccess = true;
	private bool showMessageForFailed = true;
	private bool showMessageForWarning = true;

	private PremiumContentInfoResponse currentInfoResponse;
	private string currentErrorMessage = string.Empty;
	private string currentErrorCode = string.Empty;

	private bool isCheckingForLatestPremiumContentInterrupted = false;

	private bool onlyLoadPremiumContentFromCache = false;

	private bool isPremiumCheck = false;

	public enum ErrorMessageType {
		NONE = 0,
		TECHNICAL_ERROR = 1,
		TIME_OUT = 2,
		OFFLINE = 3,
	}

	void Start() {
		bool needToCleanCache = true;
		if (PlayerPrefs.HasKey(ASSET_BUNDLE_GAME_VERSION_KEY)) {
			string oldGameVersion = PlayerPrefs.GetString(ASSET_BUNDLE_GAME_VERSION_KEY);
			if ("v4.1.14" == oldGameVersion) {
				needToCleanCache = false;
			}
		}
		if (needToCleanCache) {
			Caching.CleanCache();
			PlayerPrefs.SetString(ASSET_BUNDLE_GAME_VERSION_KEY, "v4.1.14");
		}
	}

	public void PostToGetLatestPremiumContentInfo(string gameVersion, string filePath, Action<bool, PremiumContentInfoResponse> onCompleteCallback) {
		string url = GameSetting.DOMAIN_NAME + POST_TO_GET_LATEST_PREMIUM_CONTENT_INFO;
		Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
		Dictionary<string, string> dataDict = new Dictionary<string, string>() {
			{ "game_version", gameVersion },
			{ "bundle_type", PREMIUM_CONTENT_ASSET_BUNDLE_NAME },
			{ "app_id", IOSUtilZap.BUNDLE_IDENTIFIER },
			{ "asset_path", filePath },
			{ "premium_check", isPremiumCheck?"1":"0" },
		};

		// Request API
		WWWProcessorManager wwwProcessorManager = WWWProcessorManager.CallAPI(url, dataDict, headers, OnGettingLatestPremiumContentInfoComplete);
		wwwProcessorManager.SetParameterObject(onCompleteCallback);
	}

	private void OnGettingLatestPremiumContentInfoComplete(WWWProcessor.ResponseStatusType statusType, string jsonString, object parameterObject) {

		bool isPostSuccessful = false;
		bool needToShowErrorMsg = true;
		PremiumContentInfoResponse infoResponse = null;
		bool hasReponse = false;

		if (!isCheckingForLatestPremiumContent || !isCheckingForLatestPremiumContentInterrupted) {
			switch (statusType) {
			case WWWProcessor.ResponseStatusType.SUCCESS:
				isPostSuccessful = true;
				needToShowErrorMsg = false;
				break;
			case WWWProcessor.ResponseStatusType.FAILED_WITH_UNAUTHORISED:
				needToShowErrorMsg = false;
				if (!isCheckingForLatestPremiumContent && showMessageForFailed) {
					ZapRalbeMexUtility.ShowGameMessageBox(
						"Access Denied",
						"You are not authorized to download premium content because this profile is not premium. You must upgrade this profile to premium before you can download premium content for this profile.",
						true,
						onGameMessageBoxClicked
					);
				}
				break;
			}

			if (!String.IsNullOrEmpty(jsonString)) {
				try {
					infoResponse = JsonConvert.DeserializeObject<PremiumContentInfoResponse>(jsonString);
					currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
					currentErrorCode = GetErrorCode(infoResponse.message);
					hasReponse = true;
				}
				catch (Exception e) {
					Debug.Log("Error Message = " + e.Message);
					currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
					currentErrorCode = "130";
					hasReponse = true;
				}
			}
		}

		if (!isPostSuccessful) {
			if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE) {
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.OFFLINE);
				currentErrorCode = GetErrorCode("offline");
			}
			else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT) {
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TIME_OUT);
				currentErrorCode = GetErrorCode("time-out");
			}
			else if (!hasReponse) {
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
				currentErrorCode = "404";
			}
		}

		if (needToShowErrorMsg && !isCheckingForLatestPremiumContent && showMessageForFailed) {
			string title = GameSetting.GetLocalizedString("Download Failed");
			string detail = string.Empty;
			WWWProcessorManager.GetErrorMessage(statusType, out detail);
			string message =
				GameSetting.GetLocalizedString("The premium content downloading was unsuccessful.") + " "
				+ GameSetting.GetLocalizedString(detail);

			bool hasShownMessageBox = false;
			if (infoResponse != null && infoResponse.message != null) {
				currentErrorCode = GetErrorCode(infoResponse.message);
				string messageWithErrorCode = GetCurrentErrorMessageAndCode();
				ZapRalbeMexUtility.ShowGameMessageBox(title, messageWithErrorCode, false, onGameMessageBoxClicked);
				hasShownMessageBox = true;
			}

			if (!hasShownMessageBox) {
				ZapRalbeMexUtility.ShowGameMessageBox(title, message, false, onGameMessageBoxClicked);
			}
		}

		Action<bool, PremiumContentInfoResponse> onCompleteCallback = (Action<bool, PremiumContentInfoResponse>) parameterObject;
		if (onCompleteCallback != null) {
			onCompleteCallback.Invoke(isPostSuccessful, infoResponse);
		}
	}

	private string GetPremiumContentAssetBundlePath() {
		return GetPremiumContentURL() + Utility.GetPlatformName() + "/" + PREMIUM_CONTENT_ASSET_BUNDLE_NAME + "_" + "v4.1.14";
	}

	private void CreateLoadingProgressBar(int panelDepth = 15, bool useLoadingProgressBarCamera = false) {
		GameObject loadingProgressBarObject = Instantiate(Resources.Load("Prefabs/LoadingProgressBar")) as GameObject;
		loadingProgressBarComponent = loadingProgressBarObject.GetComponent<LoadingProgressBar>();
		loadingProgressBarComponent.SetHeaderLabel(GameSetting.GetLocalizedString("Checking For Updates"));
		loadingProgressBarComponent.SetDescriptionLabel(string.Empty);
		if (useLoadingProgressBarCamera) {
			loadingProgressBarComponent.UseLoadingProgressBarCameraToRender();
		}
		UIRoot UIRootObj = GameObject.FindObjectOfType<UIRoot>();
		loadingProgressBarObject.transform.SetParent(UIRootObj.transform, false);
		loadingProgressBarObject.GetComponent<UIPanel>().depth = panelDepth;
	}

	public void DownloadPremiumContent(bool checkForUpdate) {
		Debug.Log("Download Premium Content ( check for update = " + checkForUpdate + " )");
		if (!checkForUpdate) {
			bool hasPremiumContentInCache = false;
			if (PlayerPrefs.HasKey(PREMIUM_CONTENT_VERSION_KEY)) {
				string premiumContentVersion = PlayerPrefs.GetString(PREMIUM_CONTENT_VERSION_KEY);
				if ("v4.1.14" == premiumContentVersion) {
					hasPremiumContentInCache = true;
				}
			}

			if (hasPremiumContentInCache) {
				StartCoroutine(RunLoadingPremiumContentFromCache());
				return;
			}

			if (onlyLoadPremiumContentFromCache) {
				onlyLoadPremiumContentFromCache = false;
				return;
			}

			if (lastSelectedSceneName != string.Empty) {
				ZapRalbeMexUtility.ShowGameMessageBox(
					"Download Required",
					"Please download the latest premium content online.",
					true,
					new GameMessageBox.OnClickCallback(ProceedToDownloadPremiumContent)
				);
				return;
			}
		}

		if (loadingObject != null) {
			loadingObject.SetActive(false);
		}

		if (!isCheckingForLatestPremiumContent) {
			CreateLoadingProgressBar();
		}

		string assetBundleServerURL = GetAssetBundleServerURL();
		PostToGetLatestPremiumContentInfo(
			"v4.1.14",
			GetPremiumContentAssetBundlePath().Replace(assetBundleServerURL, string.Empty),
			OnPostingToGetLatestPremiumContentInfoComplete
		);
	}

	#region caching scene

	private IEnumerator RunLoadingPremiumContentFromCache() {
		string assetBundlePath = PlayerPrefs.GetString(CACHED_PREMIUM_CONTENT_ASSET_BUNDLE_PATH);
		int assetBundleVersion = PlayerPrefs.GetInt(CACHED_PREMIUM_CONTENT_ASSET_BUNDLE_VERSION);
		WWW www = WWW.LoadFromCacheOrDownload(assetBundlePath, assetBundleVersion);
		do {
			yield return null;
		} while (!www.isDone);

		if (Caching.IsVersionCached(assetBundlePath, assetBundleVersion)) {
			Debug.Log("Scene is loaded from cache.");
			LoadLastSelectedSceneName(true, string.Empty);
		}
	}

	private void OnPostingToGetLatestPremiumContentInfoComplete(bool success, PremiumContentInfoResponse infoResponse) {
		if (!success) {
			if (loadingProgressBarComponent != null) {
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}

			if (lastSelectedSceneName != string.Empty) {
				onlyLoadPremiumContentFromCache = true;	// go into the block 'if (onlyLoadPremiumContentFromCache) {'
				DownloadPremiumContent(false);
			}

			return;
		}

		string assetBundlePath = GetPremiumContentAssetBundlePath();
		int assetBundleVersion = Int32.Parse(infoResponse.data.file_version);

		if (
			PlayerPrefs.GetInt(CACHED_PREMIUM_CONTENT_ASSET_BUNDLE_VERSION) == assetBundleVersion
			&& Caching.IsVersionCached(assetBundlePath, assetBundleVersion)
		) {
			if (loadingProgressBarComponent != null) {
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}

			if (lastSelectedSceneName != string.Empty) {
				DownloadPremiumContent(false);
			}

			return;
		}

		currentInfoResponse = infoResponse;
		if (lastSelectedSceneName == string.Empty) {
			ZapRalbeMexUtility.ShowGameMessageBox(
				"Download Required",
				"Please download the latest premium content online.",
				true,
				new GameMessageBox.OnClickCallback(ProceedToDownloadPremiumContent)
			);
		}
		else {
			ProceedToDownloadPremiumContent(null);
		}
	}

	private void ProceedToDownloadPremiumContent(GameMessageBox messageBox) {
		string insufficientStorageTitle, insufficientStorageMessage;
		bool hasEnoughSpaceToDownload = HasEnoughSpaceToDownloadAsset(
			"premium content",
			out insufficientStorageTitle,
			out insufficientStorageMessage,
			1f
		);

		if (hasEnoughSpaceToDownload) {
			StartCoroutine(RunDownloadingPremiumContent(currentInfoResponse));
		}
		else {
			if (lastSelectedSceneName == string.Empty) {
				ZapRalbeMexUtility.ShowGameMessageBox(
					insufficientStorageTitle,
					insufficientStorageMessage,
					false,
					onGameMessageBoxClicked
				);
			}
			else {
				DownloadPremiumContent(false);
			}
		}
	}

	private IEnumerator RunDownloadingPremiumContent(PremiumContentInfoResponse infoResponse) {
		bool isSuccess = false;
		string errorMessage = string.Empty;
		if (loadingProgressBarComponent == null) {
			CreateLoadingProgressBar();
		}

		// Loading Premium Content Setting
		loadingProgressBarComponent.SetHeaderLabel(GameSetting.GetLocalizedString("Downloading Premium Games"));
		loadingProgressBarComponent.SetDescriptionLabel(GameSetting.GetLocalizedString("Please wait, we are gathering mathlings..."));

		if (isUsingAssetBundleManager) {
			string premiumContentName = PREMIUM_CONTENT_ASSET_BUNDLE_NAME + "_" + "v4.1.14";

			Debug.Log("Initialize");
			yield return StartCoroutine(Initialize());
			Debug.Log("Done Initialize");
			AssetBundleManager.LoadAssetBundle(premiumContentName);


			lastDownloadProgressUpdateTime = Time.time;
			lastDownloadProgressValue = 0.0f;

			while (AssetBundleManager.HasInProgressOperations() && ((Time.time - lastDownloadProgressUpdateTime) < processingTimeOut)) {
				float progressValue = AssetBundleManager.GetInProgressOperationsProgress();
				loadingProgressBarComponent.SetProgress(progressValue);
				if (onDownloadingPremiumContentProgressUpdated != null) {
					onDownloadingPremiumContentProgressUpdated.Invoke(progressValue);
				}

				if (progressValue > lastDownloadProgressValue) {
					lastDownloadProgressValue = progressValue;
					lastDownloadProgressUpdateTime = Time.time;
				}
				yield return null;
			}

			string outPath = string.Empty;
			if (AssetBundleManager.GetLoadedAssetBundle(premiumContentName, out outPath) != null) {
				isSuccess = true;
			}
		}
		else {
			string assetBundlePath = GetPremiumContentAssetBundlePath();
			int assetBundleVersion = Int32.Parse(infoResponse.data.file_version);
			WWW www = WWW.LoadFromCacheOrDownload(assetBundlePath, assetBundleVersion);

			lastDownloadProgressUpdateTime = Time.time;
			lastDownloadProgressValue = 0.0f;

			while (!www.isDone && ((Time.time - lastDownloadProgressUpdateTime) < processingTimeOut)) {
				float progressValue = www.progress;
				loadingProgressBarComponent.SetProgress(progressValue);
				if (onDownloadingPremiumContentProgressUpdated != null) {
					onDownloadingPremiumContentProgressUpdated.Invoke(progressValue);
				}

				if (progressValue > lastDownloadProgressValue) {
					lastDownloadProgressValue = progressValue;
					lastDownloadProgressUpdateTime = Time.time;
				}
				yield return null;
			}
			if (Caching.IsVersionCached(assetBundlePath, assetBundleVersion)) {
				isSuccess = true;

				PlayerPrefs.SetString(CACHED_PREMIUM_CONTENT_ASSET_BUNDLE_PATH, assetBundlePath);
				PlayerPrefs.SetInt(CACHED_PREMIUM_CONTENT_ASSET_BUNDLE_VERSION, assetBundleVersion);
			}
		}

		Destroy(loadingProgressBarComponent.gameObject);
		loadingProgressBarComponent = null;

		if (isSuccess) {
			PlayerPrefs.SetString(PREMIUM_CONTENT_VERSION_KEY, "v4.1.14");
			lastGameMessageBox = ZapRalbeMexUtility.ShowGameMessageBox("Download Successful", "The premium content has been downloaded successfully.", true, onGameMessageBoxClicked);
		}
		else {
			currentErrorMessage = "The premium content downloading was unsuccessful. Please try again.";
			bool hasShownMessageBox = false;
			if (infoResponse != null && infoResponse.message != null) {
				currentErrorCode = GetErrorCode(infoResponse.message);
				string messageWithErrorCode = GetCurrentErrorMessageAndCode();
				ZapRalbeMexUtility.ShowGameMessageBox(GameSetting.GetLocalizedString("Download Failed"), messageWithErrorCode, false, onGameMessageBoxClicked);
				hasShownMessageBox = true;
			}
						
			if (!hasShownMessageBox) {
				ZapRalbeMexUtility.ShowGameMessageBox("Download Failed", currentErrorMessage, true, onGameMessageBoxClicked);
			}
		}

		if (onDownloadingPremiumContentCompleted != null) {
			onDownloadingPremiumContentCompleted.Invoke(isSuccess, errorMessage);
		}
	}

	#endregion

	private IEnumerator Initialize() {
		AssetBundleManager.SetSourceAssetBundleURL(GetPremiumContentURL());
		var request = AssetBundleManager.Initialize();
		if (request != null) {
			yield return StartCoroutine(request);
		}
	}

	public bool HasPremiumContentInCache() {
		string outPath = string.Empty;

		return AssetBundleManager.GetLoadedAssetBundle(PREMIUM_CONTENT_ASSET_BUNDLE_NAME, out outPath) != null;
	}

	public void CheckForLatestPremiumContent(bool runInBackground) {
		isCheckingForLatestPremiumContent = runInBackground;
		isCheckingForLatestPremiumContentInterrupted = false;
		DownloadPremiumContent(true);
	}

	public void LoadSceneFromPremiumContent(string sceneName, GameObject loadingObject = null) {
		this.loadingObject = loadingObject;
		isCheckingForLatestPremiumContent = false;
		isCheckingForLatestPremiumContentInterrupted = true;

		if (Application.CanStreamedLevelBeLoaded(sceneName)) {
			Debug.Log("Premium Content exists!");
			SceneTransition.Instance.LoadScene(sceneName);
		}
		else {
			Debug.Log("Need to download Premium Content.");
			lastSelectedSceneName = sceneName;
			onDownloadingPremiumContentCompleted = LoadLastSelectedSceneName;
			DownloadPremiumContent(true);
		}
	}

	private void LoadLastSelectedSceneName(bool success, string message) {
		onDownloadingPremiumContentCompleted = null;

		if (success && lastSelectedSceneName != string.Empty) {
			if (lastGameMessageBox != null) {
				GameMessageBox.DestroyMessageBox(lastGameMessageBox);
			}
			SceneTransition.Instance.LoadScene(lastSelectedSceneName);
			lastSelectedSceneName = string.Empty;
		}
	}

	public void InterruptCheckingForLatestPremiumContent() {
		isCheckingForLatestPremiumContentInterrupted = true;
	}

	public bool GetIsCheckingForLatestPremiumContentInterrupted() {
		return isCheckingForLatestPremiumContentInterrupted;
	}

	public void SetIsPremiumCheck(bool isPremiumCheck) {
		this.isPremiumCheck = isPremiumCheck;
	}

	public bool IsBackButtonDisabled() {
		bool hasNonOnLiveDeveloperMessageInMessageBox = true;
		return loadingProgressBarComponent != null || GameMessageBox.HasMessageBox() || MessageBoxForEvraRa.HasMessageBox() == hasNonOnLiveDeveloperMessageInMessageBox;
	}

	public bool IsPremiumContentEnabled() {
		#if UNITY_EDITOR
		if (premiumContentForWindows) {
			return true;
		}
		#elif UNITY_ANDROID
		if (premiumContentForAndroid) {
			return true;
		}
		#elif UNITY_IOS
		if (premiumContentForIOS) {
			return true;
		}
		#elif UNITY_STANDALONE_OSX
		if (premiumContentForMac) {
			return true;
		}
		#else
		if (premiumContentForWindows) {
			return true;
		}
		#endif


		return false;
	}

	public string GetPremiumContentURL() {
		if (useCdnLink) {
			return ASSET_BUNDLE_SERVER_URL_WITH_CDN + PREMIUM_CONTENT_URL;
		}
		else {
			return ASSET_BUNDLE_SERVER_URL_WITHOUT_CDN + PREMIUM_CONTENT_URL;
		}
	}

	#region voice over

	private const int VOICE_OVER_DOWNLOADING_PROGRESS_BAR_DEPTH = 200;

	private bool hasReceivedLatestVoiceOverVersion = false;
	
	public void DownloadVoiceOverFromCache(Action<AssetBundleRequest> onCompleteCallback) {

		StartCoroutine(RunLoadingVoiceOverFromCache(onCompleteCallback));
	}

	public void DownloadVoiceOverFromServer(bool runInBackground, bool showMessageForSuccess = true, bool showMessageForFailed = true, bool showMessageForWarning = true) {
		this.showMessageForSuccess = showMessageForSuccess;
		this.showMessageForFailed = showMessageForFailed;
		this.showMessageForWarning = showMessageForWarning;
		if (GameUtilZap.GetSelectedLanguageCode() == "en-us") {
			if (onDownloadingPremiumContentCompleted != null) {
				onDownloadingPremiumContentCompleted.Invoke(true, "English VO is built into the app.");
			}
			return;
		}
		
		isCheckingForLatestPremiumContent = runInBackground;
		isCheckingForLatestPremiumContentInterrupted = false;
		hasReceivedLatestVoiceOverVersion = false;

		string assetBundlePath = GetVoiceOverAssetBundlePath(1);
		
		if (loadingObject != null) {
			loadingObject.SetActive(false);
		}
		
		if (!isCheckingForLatestPremiumContent) {
			CreateLoadingProgressBar(VOICE_OVER_DOWNLOADING_PROGRESS_BAR_DEPTH);
		}
		
		string assetBundleServerURL = GetAssetBundleServerURL();
		PostToGetLatestVoiceOverInfo(
			assetBundlePath.Replace(assetBundleServerURL, string.Empty),
			OnPostingToGetLatestVoiceOverInfoComplete
		);
	}

	public string GetVoiceOverAssetBundlePath(int version = 1) {
		string languageCode = GameUtilZap.GetSelectedLanguageCode();
		if (languageCode == "zh-CN") {
			languageCode = "cn";
		}

		return GetVoiceOverURL() + IOSUtilZap.BUNDLE_IDENTIFIER + "/" + "v4.1.14" + "/" + "v" + version + "/" + Utility.GetPlatformName() + "/vo_" + languageCode;
	}

	private IEnumerator RunLoadingVoiceOverFromCache(Action<AssetBundleRequest> onCompleteCallback) {
		string assetBundlePath = GetVoiceOverAssetBundlePath();
		int assetBundleVersion = VoiceOverAssetBundleManager.GetVoiceOverPackVersion(GameUtilZap.GetSelectedLanguageCode());
		WWW www = WWW.LoadFromCacheOrDownload(assetBundlePath, assetBundleVersion);

		do {
			yield return null;
		} while (!www.isDone);
		Debug.Log("Done!");


		if (Caching.IsVersionCached(assetBundlePath, assetBundleVersion)) {
			AssetBundle bundle = www.assetBundle;
			AssetBundleRequest request = bundle.LoadAllAssetsAsync();
			yield return request;

			if (onCompleteCallback != null) {
				onCompleteCallback.Invoke(request);
			}

			www.assetBundle.Unload(false);
			VoiceOverAssetBundleManager.OnVoiceOverPackDownloadComplete(GameUtilZap.GetSelectedLanguageCode(), assetBundleVersion);
		}

		www.Dispose();
	}

	private void PostToGetLatestVoiceOverInfo(string filePath, Action<bool, PremiumContentInfoResponse> onCompleteCallback) {
		string url = GameSetting.DOMAIN_NAME + POST_TO_GET_LATEST_PREMIUM_CONTENT_INFO;
		Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
		Dictionary<string, string> dataDict = new Dictionary<string, string>() {
			{ "game_version", "v4.1.14" },
			{ "bundle_type", "voice_over" },
			{ "app_id", IOSUtilZap.BUNDLE_IDENTIFIER },
			{ "asset_path", filePath },
			{ "premium_check", "0" },
		};

		// Request API
		WWWProcessorManager wwwProcessorManager = WWWProcessorManager.CallAPI(url, dataDict, headers, OnGettingLatestPremiumContentInfoComplete);
		Action<bool, PremiumContentInfoResponse> onCompleteCallback2 = OnPostingToGetLatestVoiceOverInfoComplete;
		wwwProcessorManager.SetParameterObject(onCompleteCallback2);
	}

	private void OnPostingToGetLatestVoiceOverInfoComplete(bool success, PremiumContentInfoResponse infoResponse) {
		if (!success) {
			if (loadingProgressBarComponent != null) {
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}

			if (!isCheckingForLatestPremiumContent) {
				if (onDownloadingPremiumContentCompleted != null) {
					string downloadErrorMessage = GetCurrentErrorMessageAndCode();
					onDownloadingPremiumContentCompleted.Invoke(success, downloadErrorMessage);
				}
			}

			return;
		}

		int latestVoiceOverVersion = Int32.Parse(infoResponse.data.file_version);

		string assetBundlePath = GetVoiceOverAssetBundlePath(hasReceivedLatestVoiceOverVersion == false? 1 : latestVoiceOverVersion);
		int cachedVoiceOverVersion = VoiceOverAssetBundleManager.GetVoiceOverPackVersion(GameUtilZap.GetSelectedLanguageCode());

		if (
			cachedVoiceOverVersion == latestVoiceOverVersion
			&& Caching.IsVersionCached(assetBundlePath, latestVoiceOverVersion)
		) {
			if (loadingProgressBarComponent != null) {
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}
			return;
		}

		if (!hasReceivedLatestVoiceOverVersion && latestVoiceOverVersion > 1 && cachedVoiceOverVersion < latestVoiceOverVersion) {
			hasReceivedLatestVoiceOverVersion = true;
			string newAssetBundlePath = GetVoiceOverAssetBundlePath(latestVoiceOverVersion);
			string assetBundleServerURL = GetAssetBundleServerURL();
			PostToGetLatestVoiceOverInfo(
				newAssetBundlePath.Replace(assetBundleServerURL, string.Empty),
				OnPostingToGetLatestVoiceOverInfoComplete
			);
			return;
		}

		currentInfoResponse = infoResponse;

		if (isCheckingForLatestPremiumContent) {
			if (showMessageForWarning) {
				ZapRalbeMexUtility.ShowGameMessageBox(
					"Download Required",
					"Please download the latest voice pack online.",
					true,
					new GameMessageBox.OnClickCallback(ProceedToDownloadVoiceOver)
				);
			}
			if (onLatestVersionWarningShown != null) {
				onLatestVersionWarningShown.Invoke(new GameMessageBox.OnClickCallback(ProceedToDownloadVoiceOver));
			}
		}
		else {
			ProceedToDownloadVoiceOver(null);
		}
	}

	private void ProceedToDownloadVoiceOver(GameMessageBox messageBox) {
		bool hasEnoughSpaceToDownload = HasEnoughSpaceToDownloadAsset("voice pack", true, 0f, 2f);

		if (hasEnoughSpaceToDownload) {
			StartCoroutine(RunDownloadingVoiceOver(currentInfoResponse));
		}
	}

	private IEnumerator RunDownloadingVoiceOver(PremiumContentInfoResponse infoResponse) {
		bool isDownloadSuccessful = false;
		
		if (loadingProgressBarComponent == null) {
			CreateLoadingProgressBar(VOICE_OVER_DOWNLOADING_PROGRESS_BAR_DEPTH);
		}
		
		// Loading Voice Pack Setting
		loadingProgressBarComponent.SetHeaderLabel(GameSetting.GetLocalizedString("Downloading Voice Pack"));
		loadingProgressBarComponent.SetDescriptionLabel(GameSetting.GetLocalizedString("Please wait, we are gathering mathlings..."));

		int assetBundleVersion = Int32.Parse(infoResponse.data.file_version);
		string assetBundlePath = GetVoiceOverAssetBundlePath(assetBundleVersion);
		WWW www = WWW.LoadFromCacheOrDownload(assetBundlePath, assetBundleVersion);

		lastDownloadProgressUpdateTime = Time.time;
		lastDownloadProgressValue = 0.0f;

		do {
			yield return null;
			float progressValue = www.progress;
			loadingProgressBarComponent.SetProgress(progressValue);
			if (onDownloadingPremiumContentProgressUpdated != null) {
				onDownloadingPremiumContentProgressUpdated.Invoke(progressValue);
			}

			if (progressValue > lastDownloadProgressValue) {
				lastDownloadProgressValue = progressValue;
				lastDownloadProgressUpdateTime = Time.time;
			}
		} while (!www.isDone && ((Time.time - lastDownloadProgressUpdateTime) <= processingTimeOut));

		if (!www.isDone) {
			if (!GameSetting.isOnline()) {
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.OFFLINE);
				currentErrorCode = GetErrorCode("offline");
			}
			else if ((Time.time - lastDownloadProgressUpdateTime) > processingTimeOut) {
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TIME_OUT);
				currentErrorCode = GetErrorCode("time-out");
			}
			else {
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
				currentErrorCode = "404";
			}
		}

		if (Caching.IsVersionCached(assetBundlePath, assetBundleVersion)) {
			isDownloadSuccessful = true;
			www.assetBundle.Unload(false);
		}

		Destroy(loadingProgressBarComponent.gameObject);
		loadingProgressBarComponent = null;

		if (isDownloadSuccessful) {
			VoiceOverAssetBundleManager.OnVoiceOverPackDownloadComplete(GameUtilZap.GetSelectedLanguageCode(), assetBundleVersion);
			if (showMessageForSuccess) {
				lastGameMessageBox = ZapRalbeMexUtility.ShowGameMessageBox("Download Successful", "The voice pack has been downloaded successfully.", true, onGameMessageBoxClicked);
			}
		}
		else if (showMessageForFailed) {
			ZapRalbeMexUtility.ShowGameMessageBox("Download Failed", "The voice pack downloading was unsuccessful. Please try again.", true, onGameMessageBoxClicked);
		}

		Debug.Log("onDownloadingPremiumContentCompleted = " + isDownloadSuccessful);
		if (onDownloadingPremiumContentCompleted != null) {

			string errorMessage = string.Empty;
			if (!isDownloadSuccessful) {
				errorMessage = GetCurrentErrorMessageAndCode();
			}

			onDownloadingPremiumContentCompleted.Invoke(isDownloadSuccessful, errorMessage);
		}
		www.Dispose();
	}

	public bool IsVoiceOverEnabled() {
		#if UNITY_EDITOR
		if (voiceOverForWindows) {
			return true;
		}
		#elif UNITY_ANDROID
		if (voiceOverForAndroid) {
			return true;
		}
		#elif UNITY_IOS
		if (voiceOverForIOS) {
			return true;
		}
		#elif UNITY_STANDALONE_OSX
		if (voiceOverForMac) {
			return true;
		}
		#else
		if (voiceOverForWindows) {
			return true;
		}
		#endif

		return false;
	}

	public string GetVoiceOverURL() {
		if (useCdnLink) {
			return ASSET_BUNDLE_SERVER_URL_WITH_CDN + VOICE_OVER_URL;
		}
		else {
			return ASSET_BUNDLE_SERVER_URL_WITHOUT_CDN + VOICE_OVER_URL;
		}
	}

	#endregion

	#region Font

	private const int FONT_DOWNLOADING_PROGRESS_BAR_DEPTH = 1000;

	public class GettingAssetFileSizeData {

		private string assetName = string.Empty;
		private Action<bool, PremiumContentInfoResponse> onCompleteCallback;

		public GettingAssetFileSizeData(string assetName, Action<bool, PremiumContentInfoResponse> onCompleteCallback) {
			this.assetName = assetName;
			this.onCompleteCallback = onCompleteCallback;
		}

		public string GetAssetName() {
			return assetName;
		}

		public Action<bool, PremiumContentInfoResponse> GetOnCompleteCallback() {
			return onCompleteCallback;
		}
	}

	private string currentFontAssetBundlePath = string.Empty;
	
	public void LoadFontFromCache(string downloadedFontPath, int downloadedFontVersion, Action<AssetBundleRequest> onCompleteCallback) {
		StartCoroutine(RunLoadingFontFromCache(downloadedFontPath, downloadedFontVersion, onCompleteCallback));
	}
	
	public void DownloadFontFromServer(string fontAssetBundlePath, bool runInBackground, bool showMessageForSuccess = true, bool showMessageForFailed = true, bool showMessageForWarning = true) {
		this.showMessageForSuccess = showMessageForSuccess;
		this.showMessageForFailed = showMessageForFailed;
		this.showMessageForWarning = showMessageForWarning;
		currentFontAssetBundlePath = fontAssetBundlePath;
		
		isCheckingForLatestPremiumContent = runInBackground;
		isCheckingForLatestPremiumContentInterrupted = false;
		hasReceivedLatestVoiceOverVersion = false;
		
		string assetBundlePath = GetVoiceOverAssetBundlePath(1);
		
		if (loadingObject != null) {
			loadingObject.SetActive(false);
		}
		
		if (!isCheckingForLatestPremiumContent) {
			CreateLoadingProgressBar(FONT_DOWNLOADING_PROGRESS_BAR_DEPTH, true);
		}

		string url = GameSetting.DOMAIN_NAME + POST_TO_GET_ASSET_FILE_SIZE;
		Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
		Dictionary<string, string> dataDict = new Dictionary<string, string>() {
			{ "game_version", "v4.1.14" },
			{ "asset_path", fontAssetBundlePath },
		};
		Action<bool, PremiumContentInfoResponse> onCompleteCallback = OnPostingToGetFontInfoComplete;
		GettingAssetFileSizeData parameterObject = new GettingAssetFileSizeData("font", onCompleteCallback);

		// Request API
		WWWProcessorManager wwwProcessorManager = WWWProcessorManager.CallAPI(url, dataDict, headers, OnGettingAssetFileSizeComplete);
		wwwProcessorManager.SetParameterObject(parameterObject);
	}

	private IEnumerator RunLoadingFontFromCache(string downloadedFontPath, int downloadedFontVersion, Action<AssetBundleRequest> onCompleteCallback) {
		string assetBundlePath = downloadedFontPath;
		int assetBundleVersion = downloadedFontVersion;
		WWW www = WWW.LoadFromCacheOrDownload(assetBundlePath, assetBundleVersion);
		do {
			yield return null;
		} while (!www.isDone);
		Debug.Log("Done!");

		if (Caching.IsVersionCached(assetBundlePath, assetBundleVersion)) {
			AssetBundle assetBundle = www.assetBundle;
			AssetBundleRequest assetBundleRequest = assetBundle.LoadAllAssetsAsync<Font>();
			yield return assetBundleRequest;
			if (onCompleteCallback != null) {
				onCompleteCallback.Invoke(assetBundleRequest);
			}
			www.assetBundle.Unload(false);
		}
		else {
			if (onCompleteCallback != null) {
				onCompleteCallback.Invoke(null);
			}
		}
		
		www.Dispose();
	}

	private void OnGettingAssetFileSizeComplete(WWWProcessor.ResponseStatusType statusType, string jsonString, object parameterObject) {
		GettingAssetFileSizeData gettingAssetFileSizeData = (GettingAssetFileSizeData) parameterObject;

		bool isPostSuccessful = false;
		bool needToShowErrorMsg = true;
		PremiumContentInfoResponse infoResponse = null;
		bool hasReponse = false;
		
		if (!isCheckingForLatestPremiumContent || !isCheckingForLatestPremiumContentInterrupted) {
			switch (statusType) {
				case WWWProcessor.ResponseStatusType.SUCCESS:
					isPostSuccessful = true;
					needToShowErrorMsg = false;
					break;
			}
			
			if (!String.IsNullOrEmpty(jsonString)) {
				try {
					infoResponse = JsonConvert.DeserializeObject<PremiumContentInfoResponse>(jsonString);
					currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
					currentErrorCode = GetErrorCode(infoResponse.message);
					hasReponse = true;
				}
				catch (Exception e) {
					Debug.Log("Error Message = " + e.Message);
					currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
					currentErrorCode = "130";
					hasReponse = true;
				}
			}
		}
		
		if (!isPostSuccessful) {
			if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE) {
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.OFFLINE);
				currentErrorCode = GetErrorCode("offline");
			}
			else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT) {
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TIME_OUT);
				currentErrorCode = GetErrorCode("time-out");
			}
			else if (!hasReponse) {
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
				currentErrorCode = "404";
			}
		}
		
		if (needToShowErrorMsg && !isCheckingForLatestPremiumContent && showMessageForFailed) {
			ZapRalbeMexUtility.ShowGameMessageBox("Download Failed", "The " + gettingAssetFileSizeData.GetAssetName() + " downloading was unsuccessful. Please try again.", true, onGameMessageBoxClicked);
		}
				
		Action<bool, PremiumContentInfoResponse> onCompleteCallback = gettingAssetFileSizeData.GetOnCompleteCallback();
		if (onCompleteCallback != null) {
			onCompleteCallback.Invoke(isPostSuccessful, infoResponse);
		}
	}

	private void OnPostingToGetFontInfoComplete(bool success, PremiumContentInfoResponse infoResponse) {
		if (!success) {
			if (loadingProgressBarComponent != null) {
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}
			
			if (!isCheckingForLatestPremiumContent) {
				if (onDownloadingPremiumContentCompleted != null) {
					string downloadErrorMessage = GetCurrentErrorMessageAndCode();
					onDownloadingPremiumContentCompleted.Invoke(success, downloadErrorMessage);
				}
			}
			
			return;
		}
		
		currentInfoResponse = infoResponse;
		
		if (isCheckingForLatestPremiumContent) {
			if (showMessageForWarning) {
				ZapRalbeMexUtility.ShowGameMessageBox(
					"Download Required",
					"Please download the latest font online.",
					true,
					new GameMessageBox.OnClickCallback(ProceedToDownloadFont)
					);
			}
			if (onLatestVersionWarningShown != null) {
				onLatestVersionWarningShown.Invoke(new GameMessageBox.OnClickCallback(ProceedToDownloadFont));
			}
		}
		else {
			ProceedToDownloadFont(null);
		}
	}

	private void ProceedToDownloadFont(GameMessageBox messageBox) {
		bool hasEnoughSpaceToDownload = HasEnoughSpaceToDownloadAsset("font", true, 0f, 2f);
		
		if (hasEnoughSpaceToDownload) {
			StartCoroutine(RunDownloadingFont(currentInfoResponse));
		}
	}

	private IEnumerator RunDownloadingFont(PremiumContentInfoResponse infoResponse) {
		bool isDownloadSuccessful = false;
		
		if (loadingProgressBarComponent == null) {
			CreateLoadingProgressBar(FONT_DOWNLOADING_PROGRESS_BAR_DEPTH, true);
		}

		loadingProgressBarComponent.SetHeaderLabel(GameSetting.GetLocalizedString("Downloading Font"));
		loadingProgressBarComponent.SetDescriptionLabel(GameSetting.GetLocalizedString("Please wait, we are gathering mathlings..."));
		
		int assetBundleVersion = Int32.Parse(infoResponse.data.file_version);
		string assetBundlePath = GetAssetBundleServerURL() + currentFontAssetBundlePath;
		WWW www = WWW.LoadFromCacheOrDownload(assetBundlePath, assetBundleVersion);
		
		lastDownloadProgressUpdateTime = Time.time;
		lastDownloadProgressValue = 0.0f;
		
		do {
			yield return null;
			float progressValue = www.progress;
			loadingProgressBarComponent.SetProgress(progressValue);
			if (onDownloadingPremiumContentProgressUpdated != null) {
				onDownloadingPremiumContentProgressUpdated.Invoke(progressValue);
			}
			
			if (progressValue > lastDownloadProgressValue) {
				lastDownloadProgressValue = progressValue;
				lastDownloadProgressUpdateTime = Time.time;
			}
		} while (!www.isDone && ((Time.time - lastDownloadProgressUpdateTime) <= processingTimeOut));

		if (!www.isDone) {
			if (!GameSetting.isOnline()) {
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.OFFLINE);
				currentErrorCode = GetErrorCode("offline");
			}
			else if ((Time.time - lastDownloadProgressUpdateTime) > processingTimeOut) {
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TIME_OUT);
				currentErrorCode = GetErrorCode("time-out");
			}
			else {
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
				currentErrorCode = "404";
			}
		}
		
		if (Caching.IsVersionCached(assetBundlePath, assetBundleVersion)) {
			isDownloadSuccessful = true;
			www.assetBundle.Unload(false);
		}
		
		Destroy(loadingProgressBarComponent.gameObject);
		loadingProgressBarComponent = null;
		
		if (isDownloadSuccessful) {
			if (showMessageForSuccess) {
				lastGameMessageBox = ZapRalbeMexUtility.ShowGameMessageBox("Download Successful", "The font has been downloaded successfully.", true, onGameMessageBoxClicked);
			}
		}
		else if (showMessageForFailed) {
			ZapRalbeMexUtility.ShowGameMessageBox("Download Failed", "The font downloading was unsuccessful. Please try again.", true, onGameMessageBoxClicked);
		}
		
		Debug.Log("onDownloadingPremiumContentCompleted = " + isDownloadSuccessful);
		if (onDownloadingPremiumContentCompleted != null) {
			
			string errorMessage = string.Empty;
			if (!isDownloadSuccessful) {
				errorMessage = GetCurrentErrorMessageAndCode();
			}
			
			onDownloadingPremiumContentCompleted.Invoke(isDownloadSuccessful, errorMessage);
		}
		
		www.Dispose();
	}

	#endregion

	#region General Methods

	public string GetAssetBundleServerURL() {
		string assetBundleServerURL = string.Empty;
		if (useCdnLink) {
			assetBundleServerURL = ASSET_BUNDLE_SERVER_URL_WITH_CDN;
		}
		else {
			assetBundleServerURL = ASSET_BUNDLE_SERVER_URL_WITHOUT_CDN;
		}
		return assetBundleServerURL;
	}

	public string GetCurrentErrorMessageAndCode() {
		return GameSetting.GetLocalizedString("Error:") + " " + currentErrorCode + "\n\n" + GameSetting.GetLocalizedString(currentErrorMessage);
	}

	public static string GetFriendlyMessage(ErrorMessageType messageType) {
		string errorMessage = "Unknown error.";
		switch (messageType) {
			case ErrorMessageType.TECHNICAL_ERROR:
				errorMessage = "A technical issue has occurred. Please contact us at support@studio.example with the error code. Sorry for the inconvenience caused.";
				break;
			case ErrorMessageType.TIME_OUT:
				errorMessage = "The process has timed out. Please make sure your internet connection is stable and try again later.";
				break;
			case ErrorMessageType.OFFLINE:
				errorMessage = "Please make sure you are connected to the internet before downloading the asset bundle.";
				break;
			default:
				break;
		}
		return errorMessage;
	}

	public static string GetErrorCode(string errorMessage) {
		string errorCode = "404";
		string errorMessageLower = string.Empty;
		if (!string.IsNullOrEmpty(errorMessage)) {
			errorMessageLower = errorMessage.ToLower();
		}
		else {
			return errorCode;
		}

		switch (errorMessageLower) {
			case "invalid asset path":
				errorCode = "121";
				break;
			case "invalid version number":
				errorCode = "122";
				break;
			case "missing parameter":
				errorCode = "123";
				break;
			case "you cannot download premium assets, please upgrade":
				errorCode = "410";
				break;
			case "time-out":
				errorCode = "502";
				break;
			case "offline":
				errorCode = "503";
				break;
		}

		return errorCode;
	}

	private bool HasEnoughSpaceToDownloadAsset(string assetName, out string insufficientStorageTitle, out string insufficientStorageMessage, float extraSizeInMB = 0, float extraSizeMultiplier = 1f, bool needToCleanCache = false) {
		return HasEnoughSpaceToDownloadAsset(assetName, false, out insufficientStorageTitle, out insufficientStorageMessage, extraSizeInMB, extraSizeMultiplier, needToCleanCache);
	}
	
	private bool HasEnoughSpaceToDownloadAsset(string assetName, bool needToShowInsufficientStorageMessage, float extraSizeInMB = 0, float extraSizeMultiplier = 1f, bool needToCleanCache = false) {
		string insufficientStorageTitle, insufficientStorageMessage;
		return HasEnoughSpaceToDownloadAsset(assetName, needToShowInsufficientStorageMessage, out insufficientStorageTitle, out insufficientStorageMessage, extraSizeInMB, extraSizeMultiplier, needToCleanCache);
	}

	private bool HasEnoughSpaceToDownloadAsset(string assetName, bool needToShowInsufficientStorageMessage, out string insufficientStorageTitle, out string insufficientStorageMessage, float extraSizeInMB = 0, float extraSizeMultiplier = 1f, bool needToCleanCache = false) {
		string premiumContentFileSize = currentInfoResponse.data.file_size;

		float premiumContentFileSizeInBytes = Int32.Parse(premiumContentFileSize);	// in bytes
		float premiumContentFileSizeEstimateInMB = (premiumContentFileSizeInBytes * 0.000001f) * extraSizeMultiplier + extraSizeInMB;	// convert into MB

		float availableSpace = DiskUtils.CheckAvailableSpace();	// in MB

		Debug.Log("Required Space = " + premiumContentFileSizeEstimateInMB + " MB");
		Debug.Log("Available Space = " + availableSpace + " MB");

		if (availableSpace >= premiumContentFileSizeEstimateInMB) {
			if (needToCleanCache) {
				bool hasCleanedCache = Caching.CleanCache();
				Debug.Log("Has Cleaned Cache = " + hasCleanedCache);
				Debug.Log("New Available Space = " + availableSpace + " MB");
			}

			insufficientStorageTitle = string.Empty;
			insufficientStorageMessage = string.Empty;
			return true;
		}
		else {
			if (loadingProgressBarComponent != null) {
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}

			string insufficientStorage = GameSetting.GetLocalizedString("Insufficient Storage");
			string noSpaceDownload = GameSetting.GetLocalizedString("You do not have enough free storage to download the " + assetName + ".");
			string fileSizeChineseStr = GameSetting.GetLocalizedString("The size of the file you are trying to download is");
			string fileSizeMB = premiumContentFileSizeEstimateInMB.ToString("F2") + " MB" + (GameUtilZap.GetSelectedLanguageCode() == "zh-CN"? "。" : ".");
			
			insufficientStorageTitle = insufficientStorage;
			insufficientStorageMessage = noSpaceDownload + " " + fileSizeChineseStr + "\n" + fileSizeMB;
			
			if (showMessageForWarning) {
				ZapRalbeMexUtility.ShowGameMessageBox(
					insufficientStorageTitle,
					insufficientStorageMessage,
					false,	// need click button to close
					onGameMessageBoxClicked
				);
			}
			
			if (onInsufficientStorageWarningShown != null) {
				onInsufficientStorageWarningShown.Invoke(insufficientStorageTitle, insufficientStorageMessage);
			}
			
			return false;
		}
	}

	#endregion
}
