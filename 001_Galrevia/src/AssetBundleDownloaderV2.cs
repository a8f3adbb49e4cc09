using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class AssetBundleDownloaderV2 : Singleton<AssetBundleDownloaderV2> {
	#region Animated Lesson

	private const string ANIMATED_LESSON_URL = "animated_lesson/";
	private const string ASSET_BUNDLE_VERSION_FOR_ANIMATED_LESSON = "asset_bundle_animated_lesson";
	private const string ASSET_BUNDLE_FILENAME_FOR_ANIMATED_LESSON = "animated_lesson.dlc";

	private Action<bool, AnimatedLessonMessage.Type, AssetBundle> onAnimatedLessonCompleteCallback = null;
	private GameObject animatedLessonLoadingObject = null;
	private AnimatedLessonMessage.Type animatedLessonMessageType;

	public const string ANIMATED_LESSON_PATH_KEY = "animated_lesson_path";
	public const string ANIMATED_LESSON_PATCH_NUMBER_KEY = "animated_lesson_patch_number";
	public const string ANIMATED_LESSON_FILE_SIZE_KEY = "animated_lesson_file_size";

	public Action OnAnimatedLessonDownloadBeginCallback = null;
	public Action<float> OnAnimatedLessonDuringDownloadCallback = null;
	public Action OnAnimatedLessonDownloadCompleteCallback = null;

	private float ANIMATED_LESSON_TIME_OUT {
		get {
			return processingTimeOut;
		}
	}

	public void DownloadAnimatedLessonContent(Action<bool, AnimatedLessonMessage.Type, AssetBundle> onCompleteCallback, GameObject loadingObject = null) {
		checkAndInitializePathAndPatchNumber();
		animatedLessonMessageType = AnimatedLessonMessage.Type.NONE;
		animatedLessonLoadingObject = loadingObject;
		onAnimatedLessonCompleteCallback = onCompleteCallback;
		if (animatedLessonLoadingObject != null) animatedLessonLoadingObject.SetActive(true);
		postToGetLatestAnimatedLessonInfo();
	}

	private void postToGetLatestAnimatedLessonInfo() {
		string url = GameSetting.DOMAIN_NAME + POST_TO_GET_LATEST_PREMIUM_CONTENT_INFO;
		Dictionary<string, string> requestHeaders = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
		Dictionary<string, string> postParameters = new Dictionary<string, string>();
		postParameters.Add("game_version", ASSET_BUNDLE_VERSION_FOR_ANIMATED_LESSON);
		postParameters.Add("bundle_type", "animated_lesson");
		postParameters.Add("app_id", GameSetting.BUNDLE_ID);
		postParameters.Add("premium_check", "0");

		WWWProcessorManager wwwProcessorManager = WWWProcessorManager.CallAPI(url, postParameters, requestHeaders, onPostToGetAnimatedLessonInfoComplete, null, 60.0f);
		Action<bool, PremiumContentInfoResponse> onCompleteCallback = requestAnimatedLessonVersionFromServerComplete;
		wwwProcessorManager.SetParameterObject(onCompleteCallback);
		Debug.Log("[Post to get Animated lesson version]");
	}

	private void requestAnimatedLessonVersionFromServerComplete(bool status, PremiumContentInfoResponse info) {
		if(status == true) {
			checkAnimatedLessonLatestVersion(info);
			Debug.Log("[Get Animated lesson version: success]");
		}
		else {
			StartCoroutine(runLoadAnimatedLessonFromCache(animatedLessonProcessComplete));
			Debug.Log("[Get Animated lesson version: failed]");
		}
	}

	private void checkAnimatedLessonLatestVersion(PremiumContentInfoResponse info) {
		Debug.Log("[Check Animated lesson version]");
		bool hasUpdate = false;
		int currentPatchVersion = -1, latestPatchVersion = -1;
		currentPatchVersion = PlayerPrefs.GetInt(ANIMATED_LESSON_PATCH_NUMBER_KEY);
		if(int.TryParse(info.data.file_version, out latestPatchVersion) && latestPatchVersion > currentPatchVersion) {
			hasUpdate = true;
		}
		if(hasUpdate == true) {
			string path = GetAnimatedLessonAssetBundlePath(ASSET_BUNDLE_VERSION_FOR_ANIMATED_LESSON, latestPatchVersion, ASSET_BUNDLE_FILENAME_FOR_ANIMATED_LESSON);
			string assetPath = path.Replace(GetAssetBundleServerURL(), string.Empty);
			postToGetLatestAnimatedLessonFileSize(assetPath);
			Debug.Log("[Check Animated lesson version: Has update]");
		}
		else {
			StartCoroutine(runLoadAnimatedLessonFromCache(animatedLessonProcessComplete));
			Debug.Log("[Check Animated lesson version: No update]");
		}
	}

	private void postToGetLatestAnimatedLessonFileSize(string assetPath) {
		string url = GameSetting.DOMAIN_NAME + POST_TO_GET_ASSET_FILE_SIZE;
		Dictionary<string, string> requestHeaders = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
		Dictionary<string, string> postParameters = new Dictionary<string, string>();
		postParameters.Add("game_version", ASSET_BUNDLE_VERSION_FOR_ANIMATED_LESSON);
		postParameters.Add("asset_path", assetPath);

		WWWProcessorManager wwwProcessorManager = WWWProcessorManager.CallAPI(url, postParameters, requestHeaders, onPostToGetAnimatedLessonInfoComplete, null, 60.0f);
		Action<bool, PremiumContentInfoResponse> onCompleteCallback = requestAnimatedLessonFileSizeFromServerComplete;
		wwwProcessorManager.SetParameterObject(onCompleteCallback);
		Debug.Log("[Post to get Animated lesson file size]");
	}

	private void requestAnimatedLessonFileSizeFromServerComplete(bool status, PremiumContentInfoResponse info) {
		if(status == true) {
			checkDeviceStorageForAnimatedLesson(info);
			Debug.Log("[Post to get Animated lesson file size: success]");
		}
		else {
			StartCoroutine(runLoadAnimatedLessonFromCache(animatedLessonProcessComplete));
			Debug.Log("[Post to get Animated lesson file size: failed]");
		}
	}

	private void checkDeviceStorageForAnimatedLesson(PremiumContentInfoResponse info) {
		int fileSize = int.Parse(info.data.file_size);
		float requiredSpace = 0f;
		if(isDeviceHasEnoughSpaceForAnimatedLesson(fileSize, out requiredSpace, 1f, 1f) == true) {
			Debug.Log("[Have enough space]");
			StartCoroutine(runDownloadAnimatedLessonAssetBundle(info));
		}
		else {
			Debug.Log("[No enough space]");
			animatedLessonMessageType = AnimatedLessonMessage.Type.INSUFFICIENT_STORAGE;
			animatedLessonProcessComplete(false, this.animatedLessonMessageType, null);
		}
		PlayerPrefs.SetString(ANIMATED_LESSON_FILE_SIZE_KEY, requiredSpace.ToString("F2"));
	}

	private IEnumerator runDownloadAnimatedLessonAssetBundle(PremiumContentInfoResponse info) {
		Debug.Log("[~~~~~~~~~Download asset bundle]~~~~~~~~~~~~");
		int _patchNumber = int.Parse(info.data.file_version);
		string _path = GetAnimatedLessonAssetBundlePath(ASSET_BUNDLE_VERSION_FOR_ANIMATED_LESSON, _patchNumber, ASSET_BUNDLE_FILENAME_FOR_ANIMATED_LESSON);
		float _latestDownloadTime = Time.time;
		float _latestProgress = 0f;
		bool _isDownloadSuccessful = false;

		if (Caching.IsVersionCached(_path, _patchNumber))
		{
			Debug.Log("Check cached before download is true");
		}
		else
		{
			Debug.Log("Check cached before download is FALSE");
		}

		if (animatedLessonLoadingObject != null) animatedLessonLoadingObject.SetActive(false);

		if (OnAnimatedLessonDownloadBeginCallback != null)
		{
			OnAnimatedLessonDownloadBeginCallback();
		}

		WWW _www = WWW.LoadFromCacheOrDownload(_path, _patchNumber);

		do {
			yield return null;
			
			float _progressValue = _www.progress;
			
			if (OnAnimatedLessonDuringDownloadCallback != null)
			{
				OnAnimatedLessonDuringDownloadCallback( _progressValue );
			}

			if(_progressValue > _latestProgress) {
				_latestProgress = _progressValue;
				_latestDownloadTime = Time.time;
			}
		} while(_www.isDone == false && Time.time - _latestDownloadTime <= ANIMATED_LESSON_TIME_OUT);

		if(Caching.IsVersionCached(_path, _patchNumber) == true) {
			_isDownloadSuccessful = true;
			_www.assetBundle.Unload(true);

			PlayerPrefs.SetString(ANIMATED_LESSON_PATH_KEY, _path);
			PlayerPrefs.SetInt(ANIMATED_LESSON_PATCH_NUMBER_KEY, _patchNumber);
			Debug.Log("[Download success, is save in cached]");
		}
		
		if (OnAnimatedLessonDownloadCompleteCallback != null)
		{
			OnAnimatedLessonDownloadCompleteCallback();
		}
		
		if (animatedLessonLoadingObject != null) animatedLessonLoadingObject.SetActive(true);
		
		if(_isDownloadSuccessful == true) {
			StartCoroutine(runLoadAnimatedLessonFromCache(animatedLessonProcessComplete));
		}
		else {
			animatedLessonMessageType = AnimatedLessonMessage.Type.FAILED_TO_DOWNLOAD;
			animatedLessonProcessComplete(false, this.animatedLessonMessageType, null);
			Debug.Log("[Download failed]");
		}
		
		_www.Dispose();
	}

	private IEnumerator runLoadAnimatedLessonFromCache(Action<bool, AnimatedLessonMessage.Type, AssetBundle> onCompleteCallback) {
		Debug.Log("[Load from cache]");
		string _assetBundleFilePath = string.Empty;
		int _assetBundlePatchNumber = -1;
		bool _isCached = false;
		AssetBundle _assetBundle = null;

		_isCached = Caching.IsVersionCached(_assetBundleFilePath, _assetBundlePatchNumber);

		if (_isCached)
		{
			Debug.Log("Cache found before download asset bundle!");
		}
		else
		{
			Debug.Log("Nothing is cached before download asset bundle!");
		}


		_assetBundleFilePath = PlayerPrefs.GetString(ANIMATED_LESSON_PATH_KEY);
		_assetBundlePatchNumber = PlayerPrefs.GetInt(ANIMATED_LESSON_PATCH_NUMBER_KEY);

		WWW _www = WWW.LoadFromCacheOrDownload(_assetBundleFilePath, _assetBundlePatchNumber);
		do {
			yield return null;
		} while(_www.isDone == false);

		if (_www.assetBundle != null)
		{
			Debug.Log("Asset Bundle name: " + _www.assetBundle);
		}
		else
		{
			Debug.Log("Asset Bundle is null");
		}

		_isCached = Caching.IsVersionCached(_assetBundleFilePath, _assetBundlePatchNumber);
		if(_isCached == true) {
			animatedLessonMessageType = AnimatedLessonMessage.Type.SUCCESS;
			_assetBundle = _www.assetBundle;
		}
		else if(this.animatedLessonMessageType == AnimatedLessonMessage.Type.NONE) {
			this.animatedLessonMessageType = AnimatedLessonMessage.Type.FAILED_TO_LOAD_FROM_CACHE;
		}


		onCompleteCallback(_isCached, this.animatedLessonMessageType, _assetBundle);
		_www.Dispose();
	}

	private void onPostToGetAnimatedLessonInfoComplete(WWWProcessor.ResponseStatusType statusType, string jsonString, object paramterObject) {
		PremiumContentInfoResponse responseObject = null;
		bool success = false;
		Debug.Log("[Get Animated lesson info]");
		if(statusType == WWWProcessor.ResponseStatusType.SUCCESS) {
			try {
				responseObject = JsonConvert.DeserializeObject<PremiumContentInfoResponse>(jsonString);
				success = true;
			}
			catch(Exception e) {
				Debug.Log("[Animated Lesson Get info Deserialize Failed] : " + e.Message);
			}
		}
		else if(statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE) {
			this.animatedLessonMessageType = AnimatedLessonMessage.Type.OFFLINE;
		}
		else if(statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT) {
			this.animatedLessonMessageType = AnimatedLessonMessage.Type.TIME_OUT;
		}
		else if(statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE) {
			this.animatedLessonMessageType = AnimatedLessonMessage.Type.TECHNICAL_ERROR;
		}
		else {
			this.animatedLessonMessageType = AnimatedLessonMessage.Type.FAILED;
		}
		Action<bool, PremiumContentInfoResponse> OnCompleteCallback = (Action<bool, PremiumContentInfoResponse>)paramterObject;
		OnCompleteCallback(success, responseObject);
	}

	private void animatedLessonProcessComplete(bool status, AnimatedLessonMessage.Type messageType, AssetBundle assetBundle) {
		onAnimatedLessonCompleteCallback(status, messageType, assetBundle);
		if (animatedLessonLoadingObject != null) animatedLessonLoadingObject.SetActive(false);
		onAnimatedLessonCompleteCallback = null;
	}

	private void checkAndInitializePathAndPatchNumber() {
		bool hasPath = PlayerPrefs.HasKey(ANIMATED_LESSON_PATH_KEY);
		bool hasPatchNumber = PlayerPrefs.HasKey(ANIMATED_LESSON_PATCH_NUMBER_KEY);
		if(hasPath == false || hasPatchNumber == false) {
			PlayerPrefs.SetString(ANIMATED_LESSON_PATH_KEY, string.Empty);
			PlayerPrefs.SetInt(ANIMATED_LESSON_PATCH_NUMBER_KEY, 0);
		}
	}

	private bool isDeviceHasEnoughSpaceForAnimatedLesson(int fileSize, out float requiredSpace, float extraSizeInMB = 0f, float extraSizeMultiplier = 1f) {
		float f = (float)fileSize;
		float requiredSpaceInMB = (f * 0.000001f * extraSizeMultiplier) + extraSizeInMB;
		float availableSpace = SimpleDiskUtils.DiskUtils.CheckAvailableSpace(true);
		requiredSpace = requiredSpaceInMB;
		return availableSpace >= requiredSpaceInMB;
	}

	private string GetAnimatedLessonAssetBundlePath(string assetBundleVersion, int assetBundlePatchNumber, string assetBundleFileName) {
		return GetAssetBundleServerURL() + ANIMATED_LESSON_URL + GameSetting.BUNDLE_ID + "/" + assetBundleVersion + "/p" + assetBundlePatchNumber + "/" + AssetBundles.Utility.GetPlatformName() + "/" + assetBundleFileName;
	}

	private bool useLocalUrl {
		get {
			return false;
		}
	}

	private bool isDebug {
		get {
			return false;
		}
	}

	private string GetAssetBundleLocalURL() {
		return ASSET_BUNDLE_LOCAL_URL;
	}
	#endregion

	#region Asset Bundle
	private const string ASSET_BUNDLE_LOCAL_URL = "file:///D:/LOCAL_ASSET_BUNDLE/";
	private const string NEW_ASSET_BUNDLE_VERSION = "v4.1.1";
	private const string ASSET_BUNDLE_GAME_VERSION_KEY = "AssetBundleGameVersion";

	private const string ASSET_BUNDLE_SERVER_URL_WITH_CDN = 	 "https://cdn.assets.example/";
	private const string ASSET_BUNDLE_SERVER_URL_WITHOUT_CDN =   "https://origin.assets.example/";

	private const string PREMIUM_CONTENT_URL = "premium_content_v2/";
	private const string VOICE_OVER_URL = "voice_over/";
	
	private const string PREMIUM_CONTENT_ASSET_BUNDLE_VERSION_KEY_NAME = "PremiumContentAssetBundleVersion";
	private const string CACHED_PREMIUM_CONTENT_ASSET_BUNDLE_FILE_PATH_KEY_NAME = "CachedPremiumContentAssetBundleFilePath";
	private const string CACHED_PREMIUM_CONTENT_ASSET_BUNDLE_PATCH_NUMBER_KEY_NAME = "CachedPremiumContentAssetBundlePatchNumber";

	private const string POST_TO_GET_LATEST_PREMIUM_CONTENT_INFO = "game/premium-assets";
	private const string POST_TO_GET_ASSET_FILE_SIZE = "game/premium-assets/size";


	[SerializeField]
	private float processingTimeOut = 10.0f;

	[SerializeField]
	private bool useCdnLink = true;
	
	public Action<float> onDownloadingPremiumContentProgressUpdated = null;	
	public Action<bool, string> onDownloadingPremiumContentCompleted = null;
	public GameMessageBox.OnClickCallback onGameMessageBoxClicked = null;
	public Action<GameMessageBox.OnClickCallback> onLatestVersionWarningShown = null;
	public Action<string, string> onInsufficientStorageWarningShown = null;
	public Action<bool, string> onLastSelectedSceneNameLoaded = null;

	private string lastSelectedSceneName = string.Empty;
	private LoadingProgressBar loadingProgressBarComponent = null;
	private GameObject loadingObject = null;
	private float lastDownloadProgressValue = 0.0f;
	private float lastDownloadProgressUpdateTime = 0.0f;
	private bool isCheckingForLatestPremiumContent = false;
	private PremiumContentInfoResponse currentInfoResponse = null;
	private bool isCheckingForLatestPremiumContentInterrupted = false;
	private bool onlyLoadPremiumContentFromCache = false;
	private bool isPremiumCheck = false;
	private bool showMessageForSuccess = true;
	private bool showMessageForFailed = true;
	private bool showMessageForWarning = true;
	private bool isUsingLoadingProgressBarCameraForDownloadingPremiumContent = false;


	private const string PREMIUM_GAME_ASSET_BUNDLE_NAME_FOR_GRADE_K = "grade_k_games_al.dlc";
	private const string PREMIUM_GAME_ASSET_BUNDLE_NAME_FOR_GRADE_1 = "grade_1_games_al.dlc";
	private const string PREMIUM_GAME_ASSET_BUNDLE_NAME_FOR_GRADE_2 = "grade_2_games_al.dlc";
	private const string PREMIUM_GAME_ASSET_BUNDLE_NAME_FOR_GRADE_3 = "grade_3_games_al.dlc";
	private const string PREMIUM_GAME_ASSET_BUNDLE_NAME_FOR_GRADE_4 = "grade_4_games_al.dlc";
	private const string PREMIUM_GAME_ASSET_BUNDLE_NAME_FOR_GRADE_5 = "grade_5_games_al.dlc";
	private const string PREMIUM_GAME_ASSET_BUNDLE_NAME_FOR_GRADE_6 = "grade_6_games_al.dlc";
	private string currentPremiumContentAssetBundleName = string.Empty;
	
	private GameSetup.GameGrade currentSelectedGrade;
	
	
	private const int VOICE_OVER_DOWNLOADING_PROGRESS_BAR_DEPTH = 200;
	private bool hasReceivedLatestVoiceOverVersion = false;
	private string currentErrorMessage = string.Empty;
	private string currentErrorCode = string.Empty;

	
	private const int FONT_DOWNLOADING_PROGRESS_BAR_DEPTH = 1000;
	private string currentFontAssetBundlePath = string.Empty;
	#endregion

	public string GetAssetBundleServerURL() {
		string path = string.Empty;
		if (useCdnLink)
		{
			path = ASSET_BUNDLE_SERVER_URL_WITH_CDN;
		}
		else
		{
			path = ASSET_BUNDLE_SERVER_URL_WITHOUT_CDN;
		}

		return path;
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

	private void CreateLoadingProgressBar(bool useLoadingProgressBarCamera = false) {
		CreateLoadingProgressBar(15, useLoadingProgressBarCamera);
	}

	private void CreateLoadingProgressBar(int panelDepth = 15, bool useLoadingProgressBarCamera = false) {
		GameObject loadingObject = (GameObject)Instantiate(Resources.Load("Prefabs/LoadingProgressBar"));
		loadingProgressBarComponent = loadingObject.GetComponent<LoadingProgressBar>();
		loadingProgressBarComponent.SetHeaderLabel(GameSetting.GetLocalizedString("Checking For Updates"));
		loadingProgressBarComponent.SetDescriptionLabel(string.Empty);

		if (useLoadingProgressBarCamera)
		{
			loadingProgressBarComponent.UseLoadingProgressBarCameraToRender();
		}

		UIRoot uiRoot = GameObject.FindObjectOfType<UIRoot>();
		loadingObject.transform.SetParent(uiRoot.transform, false);
		loadingObject.GetComponent<UIPanel>().depth = panelDepth;
	}

	private bool HasEnoughSpaceToDownloadAsset(string assetName, out string insufficientStorageTitle, out string insufficientStorageMessage, float extraSizeInMB = 0.0f, float extraSizeMultiplier = 1.0f, bool needToCleanCache = false) {
		return HasEnoughSpaceToDownloadAsset(assetName, false, out insufficientStorageTitle, out insufficientStorageMessage, extraSizeInMB, extraSizeMultiplier, needToCleanCache);
	}

	private bool HasEnoughSpaceToDownloadAsset(string assetName, bool needToShowInsufficientStorageMessage, float extraSizeInMB = 0.0f, float extraSizeMultiplier = 1.0f, bool needToCleanCache = false) {
		string insufficientStorageTitle;
		string insufficientStorageMessage = string.Empty;
		return HasEnoughSpaceToDownloadAsset(assetName, needToShowInsufficientStorageMessage, out insufficientStorageTitle, out insufficientStorageMessage, extraSizeInMB, extraSizeMultiplier, needToCleanCache);
	}

	private bool HasEnoughSpaceToDownloadAsset(string assetName, bool needToShowInsufficientStorageMessage, out string insufficientStorageTitle, out string insufficientStorageMessage, float extraSizeInMB = 0.0f, float extraSizeMultiplier = 1.0f, bool needToCleanCache = false) {
		string fileSizeString = currentInfoResponse.data.file_size;
		float fileSize = int.Parse(fileSizeString);
		float requiredSpaceInMB = (fileSize * 0.000001f * extraSizeMultiplier) + extraSizeInMB;
#if !UNITY_EDITOR
		float availableSpace = SimpleDiskUtils.DiskUtils.CheckAvailableSpace(true);
#else
		float availableSpace = 10.0f;
#endif

		Debug.Log("Required Space = " + requiredSpaceInMB + " MB");
		Debug.Log("Available Space = " + availableSpace + " MB");

		if(availableSpace >= requiredSpaceInMB) {
			if (needToCleanCache)
			{
				bool cleanCacheResult = Caching.CleanCache();
				Debug.Log("Has Cleaned Cache = " + cleanCacheResult);
				Debug.Log("New Available Space = " + availableSpace + " MB");
			}
			insufficientStorageTitle = string.Empty;
			insufficientStorageMessage = string.Empty;
			return true;
		}
		else {
			if (loadingProgressBarComponent != null)
			{
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}

			string title = GameSetting.GetLocalizedString("Insufficient Storage");
			string message1 = GameSetting.GetLocalizedString("You do not have enough free storage to download the " + assetName + ".");
			string message2 = GameSetting.GetLocalizedString("The size of the file you are trying to download is");
			string message3 = ((requiredSpaceInMB.ToString("F2") + " MB") + (GameUtilZap.GetSelectedLanguageCode() == "zh-CN" ? "。" : "."));

			insufficientStorageTitle = title;
			insufficientStorageMessage = message1 + " " + message2 + "\n" + message3;

			if (showMessageForWarning)
			{
				ZapRalbeMexUtility.ShowGameMessageBox(insufficientStorageTitle, insufficientStorageMessage, false, onGameMessageBoxClicked);
			}

			if (onInsufficientStorageWarningShown != null)
			{
				onInsufficientStorageWarningShown(insufficientStorageTitle, insufficientStorageMessage);
			}

			return false;
		}
	}

	private void PostToGetAssetFileSize(string assetName, string assetVersion, string assetPath, Action<bool, PremiumContentInfoResponse> onCompleteCallback) {
		string url = GameSetting.DOMAIN_NAME + POST_TO_GET_ASSET_FILE_SIZE;
		Dictionary<string, string> requestHeaders = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
		Dictionary<string, string> postParameters = new Dictionary<string, string>();
		postParameters.Add("game_version", assetVersion);
		postParameters.Add("asset_path", assetPath);
		GettingAssetFileSizeData onCompleteParameter = new GettingAssetFileSizeData(assetName, onCompleteCallback);
		
		WWWProcessorManager wwwProcessorManager = WWWProcessorManager.CallAPI(url, postParameters, requestHeaders, OnGettingAssetFileSizeComplete, null, 60.0f);
		wwwProcessorManager.SetParameterObject(onCompleteParameter);
	}

	private void OnGettingAssetFileSizeComplete(WWWProcessor.ResponseStatusType statusType, string jsonString, object parameterObject) {
		GettingAssetFileSizeData data = parameterObject as GettingAssetFileSizeData;

		bool manifestRequestSuccess = false;
		bool showServerMessage = true;
		PremiumContentInfoResponse responseObject = null;
		bool receivedInfoFromServer = false;
		
		if (isCheckingForLatestPremiumContent == false || isCheckingForLatestPremiumContentInterrupted == false)
		{
			if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
			{
				manifestRequestSuccess = true;
				showServerMessage = false;
			}

			if (!string.IsNullOrEmpty(jsonString))
			{
				try {
					responseObject = JsonConvert.DeserializeObject<PremiumContentInfoResponse>(jsonString);
					currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
					currentErrorCode = GetErrorCode(responseObject.message);
					receivedInfoFromServer = true;
				}
				catch(Exception e) {
					Debug.Log("Error Message = " + e.Message);
					currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
					currentErrorCode = "130";
					receivedInfoFromServer = true;
				}
			}
		}
		
		if (manifestRequestSuccess == false)
		{
			if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
			{
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.OFFLINE);
				currentErrorCode = GetErrorCode("offline");
			}
			else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
			{
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TIME_OUT);
				currentErrorCode = GetErrorCode("time-out");
			}
			else if (receivedInfoFromServer == false)
			{
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
				currentErrorCode = "404";
			}
		}

		if (showServerMessage && showMessageForFailed)
		{
			ZapRalbeMexUtility.ShowGameMessageBox("Download Failed", "The " + data.GetAssetName() + " downloading was unsuccessful. Please try again.", true, onGameMessageBoxClicked);
		}

		Action<bool, PremiumContentInfoResponse> onCompleteCallback = data.GetOnCompleteCallback();
		if (onCompleteCallback != null)
		{
			onCompleteCallback(manifestRequestSuccess, responseObject);
		}
	}

	public void PostToGetLatestPremiumContentInfo(string assetBundleVersion, Action<bool, PremiumContentInfoResponse> onCompleteCallback) {
		string url = GameSetting.DOMAIN_NAME + POST_TO_GET_LATEST_PREMIUM_CONTENT_INFO;
		Dictionary<string, string> requestHeaders = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
		Dictionary<string, string> postParameters = new Dictionary<string, string>();
		postParameters.Add("game_version", assetBundleVersion);
		postParameters.Add("bundle_type", "premium_content");
		postParameters.Add("app_id", GameSetting.BUNDLE_ID);
		postParameters.Add("premium_check", isPremiumCheck ? "1" : "0");

		WWWProcessorManager wwwProcessorManager = WWWProcessorManager.CallAPI(url, postParameters, requestHeaders, OnGettingLatestPremiumContentInfoComplete, null, 60.0f);
		wwwProcessorManager.SetParameterObject(onCompleteCallback);
	}

	private void OnGettingLatestPremiumContentInfoComplete(WWWProcessor.ResponseStatusType statusType, string jsonString, object parameterObject) {
		bool infoRequestSuccess = false;
		bool showServerMessage = true;
		PremiumContentInfoResponse responseObject = null;
		bool receivedInfoFromServer = false;

		if (isCheckingForLatestPremiumContent == false || isCheckingForLatestPremiumContentInterrupted == false)
		{
			if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
			{
				infoRequestSuccess = true;
				showServerMessage = false;
			}
			else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_UNAUTHORISED)
			{
				showServerMessage = false;
				if (isCheckingForLatestPremiumContent == false && showMessageForFailed)
				{
					ZapRalbeMexUtility.ShowGameMessageBox("Access Denied", "You are not authorized to download premium content because this profile is not premium. You must upgrade this profile to premium before you can download premium content for this profile.", true, onGameMessageBoxClicked);
				}
			}

			if (!string.IsNullOrEmpty(jsonString))
			{
				try {
					responseObject = JsonConvert.DeserializeObject<PremiumContentInfoResponse>(jsonString);
					currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
					currentErrorCode = GetErrorCode(responseObject.message);
					receivedInfoFromServer = true;
				}
				catch(Exception e) {
					Debug.Log("Error Message = " + e.Message);
					currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
					currentErrorCode = "130";
					receivedInfoFromServer = true;
				}
			}
		}

		if (infoRequestSuccess == false)
		{
			if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
			{
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.OFFLINE);
				currentErrorCode = GetErrorCode("offline");
			}
			else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
			{
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TIME_OUT);
				currentErrorCode = GetErrorCode("time-out");
			}
			else if (receivedInfoFromServer == false)
			{
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
				currentErrorCode = "404";
			}
		}

		if (showServerMessage && isCheckingForLatestPremiumContent == false && showMessageForFailed)
		{
			string title = GameSetting.GetLocalizedString("Download Failed");
			string statusMessage = string.Empty;
			WWWProcessorManager.GetErrorMessage(statusType, out statusMessage);

			if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.OFFLINE)
			{
				currentErrorMessage = GameSetting.GetLocalizedString("We couldn't load your premium content. Please reconnect to the internet to download the files needed.");
			}
			else
			{
				currentErrorMessage = GameSetting.GetLocalizedString("The premium content downloading was unsuccessful.") + " " + GameSetting.GetLocalizedString(statusMessage);
			}
			Debug.Log(statusMessage);

			bool isServerMessageShown = false;
			if (responseObject != null && responseObject.message != null)
			{
				currentErrorCode = GetErrorCode(responseObject.message);
				string serverMessage = GetCurrentErrorMessageAndCode();
				ZapRalbeMexUtility.ShowGameMessageBox(title, serverMessage, false, onGameMessageBoxClicked);
				isServerMessageShown = true;
			}

			if (isServerMessageShown == false)
			{
				ZapRalbeMexUtility.ShowGameMessageBox(title, currentErrorMessage, false, onGameMessageBoxClicked);
			}
		}

		Action<bool, PremiumContentInfoResponse> onCompleteCallback = (Action<bool, PremiumContentInfoResponse>)parameterObject;
		if (onCompleteCallback != null)
		{
			onCompleteCallback(infoRequestSuccess, responseObject);
		}
	}


	public void PostToGetLatestAnimatedLessonContentInfo(string assetBundleVersion, Action<bool, PremiumContentInfoResponse> onCompleteCallback) {
		PostToGetLatestPremiumContentInfo(assetBundleVersion, onCompleteCallback);
	}

	public void DownloadFromAnimatedLessonContent(GameSetup.GameGrade selectedGrade, string sceneName, Action onDownloadComplete = null, GameObject loadingObject = null, bool useLoadingProgressBarCamera = false) {
		this.loadingObject = loadingObject;

		this.onAnimatedLessonDownloadCompleted = onDownloadComplete;
		isPremiumCheck = false;
		isCheckingForLatestPremiumContent = false;
		isCheckingForLatestPremiumContentInterrupted = true;
		isUsingLoadingProgressBarCameraForDownloadingPremiumContent = useLoadingProgressBarCamera;
		currentSelectedGrade = selectedGrade;
		currentPremiumContentAssetBundleName = GetAnimatedLessonContentAssetBundleFileName(selectedGrade);
		lastSelectedSceneName = sceneName;
		onDownloadingPremiumContentCompleted = DownloadAnimatedLessonContentCompleted;

		string _cachedContentPath = PlayerPrefs.GetString(GetCurrentCachedAnimatedLessonContentAssetBundleFilePathKeyName());
		int _cachedContentPatchNumber = PlayerPrefs.GetInt(GetCurrentCachedAnimatedLessonContentAssetBundlePatchNumberKeyName());
		if (Caching.IsVersionCached(_cachedContentPath, _cachedContentPatchNumber))
		{
			Debug.Log("Scene is loaded from cache.");
			isLoadFromCache = true;
			DownloadAnimatedLessonContent(false);
		}
		else
		{
			Debug.Log("Need to download Animated Lesson Content.");
			isLoadFromCache = false;
			DownloadAnimatedLessonContent(true);
		}
	}

	private string GetAnimatedLessonContentAssetBundleFilePath(string assetBundleVersion, int assetBundlePatchNumber, string assetBundleFileName) {
		if (useLocalUrl)
		{
			return GetAssetBundleLocalURL() + PREMIUM_CONTENT_URL + GameSetting.BUNDLE_ID + "/" + assetBundleVersion + "/p" + assetBundlePatchNumber + "/Android/" + assetBundleFileName;
		}
		else if (isDebug)
		{
			return GetAssetBundleServerURL() + PREMIUM_CONTENT_URL + GameSetting.BUNDLE_ID + "/" + assetBundleVersion + "/p" + assetBundlePatchNumber + "/Android/" + assetBundleFileName;
		}
		else {
			return GetPremiumContentAssetBundleFilePath(assetBundleVersion, assetBundlePatchNumber, assetBundleFileName);
		}
	}

	private string GetAnimatedLessonContentAssetBundleFileName(GameSetup.GameGrade selectedGrade) {
		return GetPremiumContentAssetBundleFileName(selectedGrade);
	}

	private string GetCurrentAnimatedLessonContentVersionKeyName() {
		return GetCurrentPremiumContentVersionKeyName();
	}

	private string GetCurrentCachedAnimatedLessonContentAssetBundleFilePathKeyName() {
		return GetCurrentCachedPremiumContentAssetBundleFilePathKeyName();
	}

	private string GetCurrentCachedAnimatedLessonContentAssetBundlePatchNumberKeyName() {
		return GetCurrentCachedPremiumContentAssetBundlePatchNumberKeyName();
	}

	private void DownloadAnimatedLessonContent(bool checkForUpdate) {
		Debug.Log("Download Animated Lesson Content ( check for update = " + checkForUpdate + " )");
		if (checkForUpdate == false)
		{
			string keyName = GetCurrentAnimatedLessonContentVersionKeyName();
			if (PlayerPrefs.HasKey(keyName) && GameSetting.GetAssetBundleVersionForPremiumGameByGrade(currentSelectedGrade) == PlayerPrefs.GetString(keyName))
			{
				StartCoroutine(RunLoadingAnimatedLessonContentFromCache());
				return;
			}
			else
			{
				if (onlyLoadPremiumContentFromCache == true)
				{
					onlyLoadPremiumContentFromCache = false;
					return;
				}
				else
				{
					if (lastSelectedSceneName != string.Empty)
					{
						ZapRalbeMexUtility.ShowGameMessageBox("Download Required", "Please download the latest animated lesson content online.", true, ProceedToDownloadAnimatedLessonContent);
						return;
					}
				}
			}
		}

		if (loadingObject != null)
		{
			loadingObject.SetActive(false);
		}

		if (isCheckingForLatestPremiumContent == false)
		{
			CreateLoadingProgressBar(isUsingLoadingProgressBarCameraForDownloadingPremiumContent);
		}
		
		string assetBundleVersion = GameSetting.GetAssetBundleVersionForPremiumGameByGrade(currentSelectedGrade);
		PostToGetLatestAnimatedLessonContentInfo(assetBundleVersion, OnPostingToGetLatestAnimatedLessonContentInfoComplete);
	}
	
	private IEnumerator RunLoadingAnimatedLessonContentFromCache() {
		string _assetBundleFilePath = PlayerPrefs.GetString(GetCurrentCachedAnimatedLessonContentAssetBundleFilePathKeyName());
		int _assetBundlePatchNumber = PlayerPrefs.GetInt(GetCurrentCachedAnimatedLessonContentAssetBundlePatchNumberKeyName());

		WWW _www = WWW.LoadFromCacheOrDownload(_assetBundleFilePath, _assetBundlePatchNumber);
		do {
			yield return null;
		} while(_www.isDone == false);

		if(Caching.IsVersionCached(_assetBundleFilePath, _assetBundlePatchNumber) == true)
		{
			Debug.Log("Scene is loaded from cache.");
			yield return null;
			
			DownloadAnimatedLessonContentCompleted(true, string.Empty);
		}
	}
	
	private void OnPostingToGetLatestAnimatedLessonContentInfoComplete(bool success, PremiumContentInfoResponse infoResponse) {
		if (success == false)
		{
			if (loadingProgressBarComponent != null)
			{
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}

			if (lastSelectedSceneName != string.Empty)
			{
				onlyLoadPremiumContentFromCache = true;
				DownloadAnimatedLessonContent(false);
			}

			return;
		}

		string assetBundleVersion = GameSetting.GetAssetBundleVersionForPremiumGameByGrade(currentSelectedGrade);
		int assetBundlePatchNumber = GetPremiumContentFileVersionByGrade(infoResponse, currentSelectedGrade);
		string assetBundleFilePath = GetAnimatedLessonContentAssetBundleFilePath(assetBundleVersion, assetBundlePatchNumber, currentPremiumContentAssetBundleName);

		if (PlayerPrefs.GetInt(GetCurrentCachedAnimatedLessonContentAssetBundlePatchNumberKeyName()) == assetBundlePatchNumber
		    && Caching.IsVersionCached(assetBundleFilePath, assetBundlePatchNumber))
		{
			if (loadingProgressBarComponent != null)
			{
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}

			if (lastSelectedSceneName != string.Empty)
			{
				DownloadAnimatedLessonContent(false);
			}
		}
		else
		{
			currentInfoResponse = infoResponse;

			if (lastSelectedSceneName == string.Empty)
			{
				ZapRalbeMexUtility.ShowGameMessageBox("Download Required", "Please download the latest animated lesson content online.", true, ProceedToDownloadAnimatedLessonContent);
			}
			else
			{
				ProceedToDownloadAnimatedLessonContent(null);
			}
		}
	}

	private void ProceedToDownloadAnimatedLessonContent(GameMessageBox messageBox) {
		if (loadingProgressBarComponent == null)
		{
			CreateLoadingProgressBar(isUsingLoadingProgressBarCameraForDownloadingPremiumContent);
		}
		
		string assetBundleVersion = GameSetting.GetAssetBundleVersionForPremiumGameByGrade(currentSelectedGrade);
		int assetBundlePatchNumber = GetPremiumContentFileVersionByGrade(currentInfoResponse, currentSelectedGrade);
		string assetBundleFilePath = GetAnimatedLessonContentAssetBundleFilePath(assetBundleVersion, assetBundlePatchNumber, currentPremiumContentAssetBundleName);

		string assetBundleServerURL;
		if (useLocalUrl == false)
		{
			assetBundleServerURL = GetAssetBundleServerURL();
		}
		else
		{
			assetBundleServerURL = GetAssetBundleLocalURL();
		}
		string assetServerFilePath = assetBundleFilePath.Replace(assetBundleServerURL, string.Empty);

		PostToGetAssetFileSize("premium content", assetBundleVersion, assetServerFilePath, OnPostingToGetAnimatedLessonContentAssetBundleFileSizeComplete);
	}

	private void OnPostingToGetAnimatedLessonContentAssetBundleFileSizeComplete(bool success, PremiumContentInfoResponse infoResponse) {
		if (success == true)
		{
			currentInfoResponse = infoResponse;

			string insufficientStorageTitle;
			string insufficientStorageMessage = string.Empty;

			if (HasEnoughSpaceToDownloadAsset("premium content", out insufficientStorageTitle, out insufficientStorageMessage, 1.0f, 1.0f, false) == true)
			{
				StartCoroutine(RunDownloadingAnimatedLessonContent(currentInfoResponse));
			}
			else
			{
				if (lastSelectedSceneName == string.Empty)
				{
					ZapRalbeMexUtility.ShowGameMessageBox(insufficientStorageTitle, insufficientStorageMessage, false, onGameMessageBoxClicked);
				}
				else
				{
					DownloadAnimatedLessonContent(false);
				}
			}
		}
		else
		{
			if (loadingProgressBarComponent != null)
			{
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}

			if (onDownloadingPremiumContentCompleted != null)
			{
				onDownloadingPremiumContentCompleted(false, string.Empty);
			}
		}
	}

	private IEnumerator RunDownloadingAnimatedLessonContent(PremiumContentInfoResponse infoResponse) {
		bool _isDownloadSuccessful = false;
		string _downloadErrorMessage = string.Empty;
		
		if (loadingProgressBarComponent == null)
		{
			CreateLoadingProgressBar(isUsingLoadingProgressBarCameraForDownloadingPremiumContent);
		}
		
		loadingProgressBarComponent.SetHeaderLabel(GameSetting.GetLocalizedString("Downloading Animated Lesson Content"));
		loadingProgressBarComponent.SetDescriptionLabel(GameSetting.GetLocalizedString("Please wait, we are gathering mathlings..."));

		string _assetBundleVersion = GameSetting.GetAssetBundleVersionForPremiumGameByGrade(currentSelectedGrade);
		int _assetBundlePatchNumber = GetPremiumContentFileVersionByGrade(infoResponse, currentSelectedGrade);
		string _assetBundleFilePath = GetAnimatedLessonContentAssetBundleFilePath(_assetBundleVersion, _assetBundlePatchNumber, currentPremiumContentAssetBundleName);
		
		WWW _www = WWW.LoadFromCacheOrDownload(_assetBundleFilePath, _assetBundlePatchNumber);
		lastDownloadProgressUpdateTime = Time.time;
		lastDownloadProgressValue = 0.0f;
		
		do {
			yield return null;
			
			float _progressValue = _www.progress;
			loadingProgressBarComponent.SetProgress(_progressValue);
			
			if (onDownloadingPremiumContentProgressUpdated != null)
			{
				onDownloadingPremiumContentProgressUpdated(_progressValue);
			}
			
			if (_progressValue > lastDownloadProgressValue)
			{
				lastDownloadProgressValue = _progressValue;
				lastDownloadProgressUpdateTime = Time.time;
			}
		} while ((_www.isDone == false && Time.time - lastDownloadProgressUpdateTime <= processingTimeOut));
		
		if (Caching.IsVersionCached(_assetBundleFilePath, _assetBundlePatchNumber) == true)
		{
			_isDownloadSuccessful = true;
			PlayerPrefs.SetString(GetCurrentCachedAnimatedLessonContentAssetBundleFilePathKeyName(), _assetBundleFilePath);
			PlayerPrefs.SetInt(GetCurrentCachedAnimatedLessonContentAssetBundlePatchNumberKeyName(), _assetBundlePatchNumber);
		}

		Destroy(loadingProgressBarComponent.gameObject);
		loadingProgressBarComponent = null;
		
		if (_isDownloadSuccessful == true)
		{
			string currentSelectedContentVersionKeyName = GetCurrentAnimatedLessonContentVersionKeyName();
			string assetBundleVersionForPremiumGameByGrade = GameSetting.GetAssetBundleVersionForPremiumGameByGrade(currentSelectedGrade);
			PlayerPrefs.SetString(currentSelectedContentVersionKeyName, assetBundleVersionForPremiumGameByGrade);
			lastGameMessageBox = ZapRalbeMexUtility.ShowGameMessageBox("Download Successful", "The animated lesson content has been downloaded successfully.", true, onGameMessageBoxClicked);
		}
		else
		{
			currentErrorMessage = "The animated lesson content downloading was unsuccessful. Please try again.";
			bool isServerMessageShown = false;
			if (infoResponse != null && infoResponse.message != null)
			{
				currentErrorCode = GetErrorCode(infoResponse.message);
				string serverMessage = GetCurrentErrorMessageAndCode();
				ZapRalbeMexUtility.ShowGameMessageBox(GameSetting.GetLocalizedString("Download Failed"), serverMessage, false, new GameMessageBox.OnClickCallback(onGameMessageBoxClicked));
				isServerMessageShown = true;
			}

			if (isServerMessageShown == false)
			{
				ZapRalbeMexUtility.ShowGameMessageBox("Download Failed", currentErrorMessage, true, new GameMessageBox.OnClickCallback(onGameMessageBoxClicked));
			}
		}
		
		if (onDownloadingPremiumContentCompleted != null)
		{
			onDownloadingPremiumContentCompleted(_isDownloadSuccessful, _downloadErrorMessage);
		}
	}

	private GameMessageBox lastGameMessageBox = null;
	private bool isLoadFromCache = false;
	private Action onAnimatedLessonDownloadCompleted = null;
	private void DownloadAnimatedLessonContentCompleted(bool success, string message) {
		onDownloadingPremiumContentCompleted = null;

		if(lastGameMessageBox != null){
			GameMessageBox.DestroyMessageBox(this.lastGameMessageBox);
		}

		GameMessageBox.OnClickCallback currentCallback = null;
		string[] successDownloadMessage = new string[] { "Download Successful", "The animated lesson content has been downloaded successfully." };
		string[] unsuccessDownloadMessage = new string[] { "Content not found", "The animated lesson content is not available." };												
		if (success)
		{	
			if(Application.CanStreamedLevelBeLoaded(lastSelectedSceneName)){				
				if(!isLoadFromCache){					
					currentCallback += (GameMessageBox lastGameMessageBox) =>
					{
						GameMessageBox.DestroyMessageBox(lastGameMessageBox);
						if(onAnimatedLessonDownloadCompleted != null){
							this.onAnimatedLessonDownloadCompleted();
							this.onAnimatedLessonDownloadCompleted = null;
						}
					};	
					this.lastGameMessageBox = ZapRalbeMexUtility.ShowGameMessageBox
						(successDownloadMessage[0], successDownloadMessage[1], true, currentCallback);	
				}
				else
				{
					if(onAnimatedLessonDownloadCompleted != null){
						this.onAnimatedLessonDownloadCompleted();
						this.onAnimatedLessonDownloadCompleted = null;
					}
				}
			}
			else
			{
				currentCallback += (GameMessageBox lastGameMessageBox) =>
				{
					GameMessageBox.DestroyMessageBox(lastGameMessageBox);
				};
				this.lastGameMessageBox = ZapRalbeMexUtility.ShowGameMessageBox
					(unsuccessDownloadMessage[0], unsuccessDownloadMessage[1], true, currentCallback);
			}	
			isPremiumCheck = false;
			lastSelectedSceneName = string.Empty;
			isLoadFromCache = false;
		}
	}

	#region UNITY_FUNCTIONS
	private void Start()
	{
		bool needToClearCache = false;
		if (PlayerPrefs.HasKey(ASSET_BUNDLE_GAME_VERSION_KEY))
		{
			Version currentGameVersion = new Version(PlayerPrefs.GetString(ASSET_BUNDLE_GAME_VERSION_KEY).Replace("v", string.Empty));
			Version newGameVersion = new Version(NEW_ASSET_BUNDLE_VERSION.Replace("v", string.Empty));
			int versionComparisonResult = currentGameVersion.CompareTo(newGameVersion);
			if (versionComparisonResult < 0)
			{
				needToClearCache = true;
			}
		}
		
		if (needToClearCache)
		{
			bool cleanedCache = Caching.CleanCache();
			PlayerPrefs.SetString(ASSET_BUNDLE_GAME_VERSION_KEY, GameSetting.GAMEVERSION);
			Debug.Log("Deleted all from cache: " + cleanedCache);
		}
	}
	#endregion

	#region PREMIUM_CONTENT_LOCALIZATION

	public class GettingAssetFileSizeData {
		private string assetName = string.Empty;
		private Action<bool, PremiumContentInfoResponse> onCompleteCallback = null;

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
	
	public class PremiumContentInfoResponse : WWWProcessor.ServerResponse {
		public PremiumContentInfoResponseData data { get; set; }
	}
	
	public class PremiumContentInfoResponseData {
		public string file_size { get; set; }
		public string file_version { get; set; }
	}
	
	public class PremiumContentFileVersion {
		public int grade_k { get; set; }
		public int grade_1 { get; set; }
		public int grade_2 { get; set; }
		public int grade_3 { get; set; }
		public int grade_4 { get; set; }
		public int grade_5 { get; set; }
		public int grade_6 { get; set; }
	}
	
	public static int _PATCHNUMBER_ = 0;

	public enum ErrorMessageType {
		NONE,
		TECHNICAL_ERROR,
		TIME_OUT,
		OFFLINE
	}

	public string GetCurrentErrorMessageAndCode() {
		return GameSetting.GetLocalizedString("Error:") + " " + currentErrorCode + "\n\n" + GameSetting.GetLocalizedString(currentErrorMessage);
	}

	public static string GetFriendlyMessage(ErrorMessageType messageType) {
		string friendlyMessage = "Unknown error.";

		switch(messageType) {
			case ErrorMessageType.TECHNICAL_ERROR:
				friendlyMessage = "A technical issue has occurred. Please contact us at hello@support.example with the error code. Sorry for the inconvenience caused.";
				break;
			
			case ErrorMessageType.TIME_OUT:
				friendlyMessage = "The process has timed out. Please make sure your internet connection is stable and try again later.";
				break;
			
			case ErrorMessageType.OFFLINE:
				friendlyMessage = "Please make sure you are connected to the internet before downloading the asset bundle.";
				break;
		}

		return friendlyMessage;
	}

	public static string GetErrorCode(string errorMessage) {
		string errorCode = "404";
		string lowerErrorMessage = string.Empty;
		if (!string.IsNullOrEmpty(errorMessage))
		{
			lowerErrorMessage = errorMessage.ToLower();
		}
		else
		{
			return errorCode;
		}
		
		switch (lowerErrorMessage)
		{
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
	#endregion

	#region PREMIUM_CONTENT

	private void GetSelectedGradeStringAndNumberOfPremiumGames(out string gradeString, out int numberOfPremiumGames) {
		numberOfPremiumGames = GameUtilZap.GetNumberOfPremiumGamesForGrade(currentSelectedGrade);
		gradeString = string.Empty;
		
		switch (currentSelectedGrade)
		{
		case GameSetup.GameGrade.KINDERGARTEN:
			gradeString = "K";
			break;
		case GameSetup.GameGrade.ONE:
			gradeString = "1";
			break;
		case GameSetup.GameGrade.TWO:
			gradeString = "2";
			break;
		case GameSetup.GameGrade.THREE:
			gradeString = "3";
			break;
		case GameSetup.GameGrade.FOUR:
			gradeString = "4";
			break;
		case GameSetup.GameGrade.FIVE:
			gradeString = "5";
			break;
		case GameSetup.GameGrade.SIX:
			gradeString = "6";
			break;
		}
	}

	public int GetPremiumContentFileVersionByGrade(PremiumContentInfoResponse infoResponse, GameSetup.GameGrade selectedGrade) {
		PremiumContentFileVersion premiumContentFileVersion = JsonConvert.DeserializeObject<PremiumContentFileVersion>(infoResponse.data.file_version);
		int premiumContentFilePatchNumber = 0;
		switch (selectedGrade)
		{
		case GameSetup.GameGrade.KINDERGARTEN:
			premiumContentFilePatchNumber = premiumContentFileVersion.grade_k;
			break;
		case GameSetup.GameGrade.ONE:
			premiumContentFilePatchNumber = premiumContentFileVersion.grade_1;
			break;
		case GameSetup.GameGrade.TWO:
			premiumContentFilePatchNumber = premiumContentFileVersion.grade_2;
			break;
		case GameSetup.GameGrade.THREE:
			premiumContentFilePatchNumber = premiumContentFileVersion.grade_3;
			break;
		case GameSetup.GameGrade.FOUR:
			premiumContentFilePatchNumber = premiumContentFileVersion.grade_4;
			break;
		case GameSetup.GameGrade.FIVE:
			premiumContentFilePatchNumber = premiumContentFileVersion.grade_5;
			break;
		case GameSetup.GameGrade.SIX:
			premiumContentFilePatchNumber = premiumContentFileVersion.grade_6;
			break;
		}
		
		return premiumContentFilePatchNumber;
	}

	public void CheckForLatestPremiumContent(GameSetup.GameGrade selectedGrade, bool runInBackground, bool useLoadingProgressBarCamera = false) {
		Debug.Log("CheckForLatestPremiumContent");
		currentSelectedGrade = selectedGrade;
		currentPremiumContentAssetBundleName = GetPremiumContentAssetBundleFileName(selectedGrade);
		lastSelectedSceneName = string.Empty;
		isCheckingForLatestPremiumContent = runInBackground;
		isCheckingForLatestPremiumContentInterrupted = false;
		isUsingLoadingProgressBarCameraForDownloadingPremiumContent = useLoadingProgressBarCamera;
		DownloadPremiumContent(true);
	}

	public void LoadSceneFromPremiumContent(GameSetup.GameGrade selectedGrade, string sceneName, GameObject loadingObject = null, bool useLoadingProgressBarCamera = false) {
		this.loadingObject = loadingObject;
		isCheckingForLatestPremiumContent = false;
		isCheckingForLatestPremiumContentInterrupted = true;
		isUsingLoadingProgressBarCameraForDownloadingPremiumContent = useLoadingProgressBarCamera;

		if (Application.CanStreamedLevelBeLoaded(sceneName))
		{
			Debug.Log("Premium Content exists!");
			lastSelectedSceneName = string.Empty;
			SceneTransition.Instance.LoadScene(sceneName);
		} else
		{
			Debug.Log("Need to download Premium Content.");
			currentSelectedGrade = selectedGrade;
			currentPremiumContentAssetBundleName = GetPremiumContentAssetBundleFileName(selectedGrade);
			lastSelectedSceneName = sceneName;
			onDownloadingPremiumContentCompleted = LoadLastSelectedSceneName;
			DownloadPremiumContent(true);
		}
	}

	private string GetPremiumContentAssetBundleFilePath(string assetBundleVersion, int assetBundlePatchNumber, string assetBundleFileName) {
		return GetAssetBundleServerURL() + PREMIUM_CONTENT_URL + GameSetting.BUNDLE_ID + "/" + assetBundleVersion + "/p" + assetBundlePatchNumber + "/" + AssetBundles.Utility.GetPlatformName() + "/" + assetBundleFileName;
	}

	private string GetPremiumContentAssetBundleFileName(GameSetup.GameGrade selectedGrade) {
		string premiumContentFileName = string.Empty;
		switch (selectedGrade)
		{
		case GameSetup.GameGrade.KINDERGARTEN:
			premiumContentFileName = PREMIUM_GAME_ASSET_BUNDLE_NAME_FOR_GRADE_K;
			break;
		case GameSetup.GameGrade.ONE:
			premiumContentFileName = PREMIUM_GAME_ASSET_BUNDLE_NAME_FOR_GRADE_1;
			break;
		case GameSetup.GameGrade.TWO:
			premiumContentFileName = PREMIUM_GAME_ASSET_BUNDLE_NAME_FOR_GRADE_2;
			break;
		case GameSetup.GameGrade.THREE:
			premiumContentFileName = PREMIUM_GAME_ASSET_BUNDLE_NAME_FOR_GRADE_3;
			break;
		case GameSetup.GameGrade.FOUR:
			premiumContentFileName = PREMIUM_GAME_ASSET_BUNDLE_NAME_FOR_GRADE_4;
			break;
		case GameSetup.GameGrade.FIVE:
			premiumContentFileName = PREMIUM_GAME_ASSET_BUNDLE_NAME_FOR_GRADE_5;
			break;
		case GameSetup.GameGrade.SIX:
			premiumContentFileName = PREMIUM_GAME_ASSET_BUNDLE_NAME_FOR_GRADE_6;
			break;
		}
		
		return premiumContentFileName;
	}

	private string GetCurrentPremiumContentVersionKeyName() {
		return PREMIUM_CONTENT_ASSET_BUNDLE_VERSION_KEY_NAME + "_" + currentPremiumContentAssetBundleName;
	}

	private string GetCurrentCachedPremiumContentAssetBundleFilePathKeyName() {
		return CACHED_PREMIUM_CONTENT_ASSET_BUNDLE_FILE_PATH_KEY_NAME + "_" + currentPremiumContentAssetBundleName;
	}

	private string GetCurrentCachedPremiumContentAssetBundlePatchNumberKeyName() {
		return CACHED_PREMIUM_CONTENT_ASSET_BUNDLE_PATCH_NUMBER_KEY_NAME + "_" + currentPremiumContentAssetBundleName;
	}

	private void DownloadPremiumContent(bool checkForUpdate) {
		Debug.Log("Download Premium Content ( check for update = " + checkForUpdate + " )");
		if (checkForUpdate == false)
		{
			string keyName = GetCurrentPremiumContentVersionKeyName();
			if (PlayerPrefs.HasKey(keyName) && GameSetting.GetAssetBundleVersionForPremiumGameByGrade(currentSelectedGrade) == PlayerPrefs.GetString(keyName))
			{
				StartCoroutine(RunLoadingPremiumContentFromCache());
				return;
			}
			else
			{
				if (onlyLoadPremiumContentFromCache == true)
				{
					onlyLoadPremiumContentFromCache = false;
					if (lastSelectedSceneName != string.Empty)
					{
						LoadLastSelectedSceneName(false, "Unable to download the premium content and load the last selected scene from cache.");
					}
					return;
				}
				else
				{
					if (lastSelectedSceneName != string.Empty)
					{
						ShowGameMessageBoxToDownloadPremiumContent();
						return;
					}
				}
			}
		}

		if (loadingObject != null)
		{
			loadingObject.SetActive(false);
		}

		if (isCheckingForLatestPremiumContent == false)
		{
			CreateLoadingProgressBar(isUsingLoadingProgressBarCameraForDownloadingPremiumContent);
		}

		string assetBundleVersion = GameSetting.GetAssetBundleVersionForPremiumGameByGrade(currentSelectedGrade);
		PostToGetLatestPremiumContentInfo(assetBundleVersion, OnPostingToGetLatestPremiumContentInfoComplete);
	}

	private void ShowGameMessageBoxToDownloadPremiumContent() {
		int numberOfPremiumGames;
		string gradeString = string.Empty;
		GetSelectedGradeStringAndNumberOfPremiumGames(out gradeString, out numberOfPremiumGames);

		string gameMessageBoxTitle = GameSetting.GetLocalizedString("Thank you for your purchase!");

		string gameMessageBoxMessage = GameSetting.GetLocalizedString("We are going to download {0} games for grade {1}.");
		gameMessageBoxMessage = gameMessageBoxMessage.Replace("{0}", numberOfPremiumGames.ToString()).Replace("{1}", gradeString);

		ZapRalbeMexUtility.ShowGameMessageBox(gameMessageBoxTitle, gameMessageBoxMessage, false, ProceedToDownloadPremiumContent);
	}

	private IEnumerator RunLoadingPremiumContentFromCache() {
		string _assetBundleFilePath = PlayerPrefs.GetString(GetCurrentCachedPremiumContentAssetBundleFilePathKeyName());
		int _assetBundlePatchNumber = PlayerPrefs.GetInt(GetCurrentCachedPremiumContentAssetBundlePatchNumberKeyName());
		
		WWW _www = WWW.LoadFromCacheOrDownload(_assetBundleFilePath, _assetBundlePatchNumber);
		do {
			yield return null;
		} while(_www.isDone == false);
		
		if (Caching.IsVersionCached(_assetBundleFilePath, _assetBundlePatchNumber) == true)
		{
			Debug.Log("Scene is loaded from cache.");
			if (lastSelectedSceneName != string.Empty)
			{
				LoadLastSelectedSceneName(true, string.Empty);
			}
		}
		else
		{
			if (lastSelectedSceneName != string.Empty)
			{
				LoadLastSelectedSceneName(false, "Unable to load the last selected scene from cache.");
			}
		}
	}

	private void OnPostingToGetLatestPremiumContentInfoComplete(bool success, PremiumContentInfoResponse infoResponse) {
		if (success == false)
		{
			if (loadingProgressBarComponent != null)
			{
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}

			if (lastSelectedSceneName != string.Empty)
			{
				onlyLoadPremiumContentFromCache = true;
				DownloadPremiumContent(false);
			}

			return;
		}
		
		string assetBundleVersion = GameSetting.GetAssetBundleVersionForPremiumGameByGrade(currentSelectedGrade);
		int assetBundlePatchNumber = GetPremiumContentFileVersionByGrade(infoResponse, currentSelectedGrade);
		string assetBundleFilePath = GetPremiumContentAssetBundleFilePath(assetBundleVersion, assetBundlePatchNumber, currentPremiumContentAssetBundleName);

		if (PlayerPrefs.GetInt(GetCurrentCachedPremiumContentAssetBundlePatchNumberKeyName()) == assetBundlePatchNumber
		    && Caching.IsVersionCached(assetBundleFilePath, assetBundlePatchNumber))
		{
			if (loadingProgressBarComponent != null)
			{
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}
			
			if (lastSelectedSceneName != string.Empty)
			{
				DownloadPremiumContent(false);
			}
		}
		else
		{
			currentInfoResponse = infoResponse;

			if (lastSelectedSceneName == string.Empty) {
				ShowGameMessageBoxToDownloadPremiumContent();
			}
			else
			{
				ProceedToDownloadPremiumContent(null);
			}
		}
	}

	private void ProceedToDownloadPremiumContent(GameMessageBox messageBox) {
		if (loadingProgressBarComponent == null)
		{
			CreateLoadingProgressBar(isUsingLoadingProgressBarCameraForDownloadingPremiumContent);
		}

		string assetBundleVersion = GameSetting.GetAssetBundleVersionForPremiumGameByGrade(currentSelectedGrade);
		int assetBundlePatchNumber = GetPremiumContentFileVersionByGrade(currentInfoResponse, currentSelectedGrade);
		string assetBundleFilePath = GetPremiumContentAssetBundleFilePath(assetBundleVersion, assetBundlePatchNumber, currentPremiumContentAssetBundleName);

		string assetBundleServerURL = GetAssetBundleServerURL();
		string assetServerFilePath = assetBundleFilePath.Replace(assetBundleServerURL, string.Empty);

		PostToGetAssetFileSize("premium content", assetBundleVersion, assetServerFilePath, OnPostingToGetPremiumContentAssetBundleFileSizeComplete);
	}

	private void OnPostingToGetPremiumContentAssetBundleFileSizeComplete(bool success, PremiumContentInfoResponse infoResponse) {
		if (success == true)
		{
			currentInfoResponse = infoResponse;

			string insufficientStorageTitle;
			string insufficientStorageMessage = string.Empty;

			if (HasEnoughSpaceToDownloadAsset("premium content", out insufficientStorageTitle, out insufficientStorageMessage, 1.0f, 1.0f, false) == true)
			{
				StartCoroutine(RunDownloadingPremiumContent(currentInfoResponse));
			}
			else
			{
				if (lastSelectedSceneName == string.Empty)
				{
					ZapRalbeMexUtility.ShowGameMessageBox(insufficientStorageTitle, insufficientStorageMessage, false, onGameMessageBoxClicked);
				}
				else
				{
					DownloadPremiumContent(false);
				}
			}
		}
		else
		{
			if (loadingProgressBarComponent != null)
			{
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}

			if (onDownloadingPremiumContentCompleted != null)
			{
				onDownloadingPremiumContentCompleted(false, string.Empty);
			}
		}
	}

	private IEnumerator RunDownloadingPremiumContent(PremiumContentInfoResponse infoResponse) {
		bool _isDownloadSuccessful = false;
		string _downloadErrorMessage = string.Empty;
		
		if (loadingProgressBarComponent == null)
		{
			CreateLoadingProgressBar(isUsingLoadingProgressBarCameraForDownloadingPremiumContent);
		}
		
		loadingProgressBarComponent.SetHeaderLabel(GameSetting.GetLocalizedString("Downloading Premium Games"));
		loadingProgressBarComponent.SetDescriptionLabel(GameSetting.GetLocalizedString("Please wait, we are gathering mathlings..."));

		string _assetBundleVersion = GameSetting.GetAssetBundleVersionForPremiumGameByGrade(currentSelectedGrade);
		int _assetBundlePatchNumber = GetPremiumContentFileVersionByGrade(infoResponse, currentSelectedGrade);
		string _assetBundleFilePath = GetPremiumContentAssetBundleFilePath(_assetBundleVersion, _assetBundlePatchNumber, currentPremiumContentAssetBundleName);
		
		WWW _www = WWW.LoadFromCacheOrDownload(_assetBundleFilePath, _assetBundlePatchNumber);
		lastDownloadProgressUpdateTime = Time.time;
		lastDownloadProgressValue = 0.0f;
		
		do {
			yield return null;
			
			float _progressValue = _www.progress;
			loadingProgressBarComponent.SetProgress(_progressValue);
			
			if (onDownloadingPremiumContentProgressUpdated != null)
			{
				onDownloadingPremiumContentProgressUpdated(_progressValue);
			}
			
			if (_progressValue > lastDownloadProgressValue)
			{
				lastDownloadProgressValue = _progressValue;
				lastDownloadProgressUpdateTime = Time.time;
			}
		} while ((_www.isDone == false && Time.time - lastDownloadProgressUpdateTime <= processingTimeOut));
		
		if (Caching.IsVersionCached(_assetBundleFilePath, _assetBundlePatchNumber) == true)
		{
			_isDownloadSuccessful = true;
			PlayerPrefs.SetString(GetCurrentCachedPremiumContentAssetBundleFilePathKeyName(), _assetBundleFilePath);
			PlayerPrefs.SetInt(GetCurrentCachedPremiumContentAssetBundlePatchNumberKeyName(), _assetBundlePatchNumber);
		}
		
		Destroy(loadingProgressBarComponent.gameObject);
		loadingProgressBarComponent = null;
		
		if (_isDownloadSuccessful == true)
		{
			string currentSelectedContentVersionKeyName = GetCurrentPremiumContentVersionKeyName();
			string assetBundleVersionForPremiumGameByGrade = GameSetting.GetAssetBundleVersionForPremiumGameByGrade(currentSelectedGrade);
			PlayerPrefs.SetString(currentSelectedContentVersionKeyName, assetBundleVersionForPremiumGameByGrade);

			int numberOfPremiumGames;
			string gradeString = string.Empty;
			GetSelectedGradeStringAndNumberOfPremiumGames(out gradeString, out numberOfPremiumGames);
			
			string gameMessageBoxTitle = GameSetting.GetLocalizedString("Download Successful");

			string gameMessageBoxMessage = GameSetting.GetLocalizedString("The {0} games for grade {1} has been successfully downloaded.");
			gameMessageBoxMessage = gameMessageBoxMessage.Replace("{0}", numberOfPremiumGames.ToString()).Replace("{1}", gradeString);

			ZapRalbeMexUtility.ShowGameMessageBox(gameMessageBoxTitle, gameMessageBoxMessage, false, onGameMessageBoxClicked);
		}
		else
		{
			currentErrorMessage = "The premium content downloading was unsuccessful. Please try again.";
			bool isServerMessageShown = false;
			if (infoResponse != null && infoResponse.message != null)
			{
				currentErrorCode = GetErrorCode(infoResponse.message);
				string serverMessage = GetCurrentErrorMessageAndCode();
				ZapRalbeMexUtility.ShowGameMessageBox(GameSetting.GetLocalizedString("Download Failed"), serverMessage, false, onGameMessageBoxClicked);
				isServerMessageShown = true;
			}
			
			if (isServerMessageShown == false)
			{
				ZapRalbeMexUtility.ShowGameMessageBox("Download Failed", currentErrorMessage, true, onGameMessageBoxClicked);
			}
		}
		
		if (onDownloadingPremiumContentCompleted != null)
		{
			onDownloadingPremiumContentCompleted(_isDownloadSuccessful, _downloadErrorMessage);
		}
	}
	
	private void LoadLastSelectedSceneName(bool success, string message) {
		onDownloadingPremiumContentCompleted = null;

		if (success && lastSelectedSceneName != string.Empty) {
			if (GameMessageBox.HasMessageBox())
			{
				GameMessageBox.DestroyLastMessageBox();
			}
			
			SceneTransition.Instance.LoadScene(lastSelectedSceneName);
			lastSelectedSceneName = string.Empty;
		}
		
		if (onLastSelectedSceneNameLoaded != null)
		{
			onLastSelectedSceneNameLoaded(success, message);
		}
	}
	#endregion

	#region VOICE_OVER
	public void DownloadVoiceOverFromCache(Action<AssetBundleRequest> onCompleteCallback) {
		StartCoroutine(RunLoadingVoiceOverFromCache(onCompleteCallback));
	}

	public void DownloadVoiceOverFromServer(bool runInBackground, bool showMessageForSuccess = true, bool showMessageForFailed = true, bool showMessageForWarning = true) {
		this.showMessageForSuccess = showMessageForSuccess;
		this.showMessageForFailed = showMessageForFailed;
		this.showMessageForWarning = showMessageForWarning;

		if (GameUtilZap.GetSelectedLanguageCode() == GameSetup.LANGUAGE_CODE_OF_ENGLISH_US)
		{
			if (onDownloadingPremiumContentCompleted != null)
			{
				onDownloadingPremiumContentCompleted(true, "English VO is built into the app.");
			}
			return;
		}

		isCheckingForLatestPremiumContent = runInBackground;
		isCheckingForLatestPremiumContentInterrupted = false;
		hasReceivedLatestVoiceOverVersion = false;
		string voiceOverAssetBundlePath = GetVoiceOverAssetBundlePath();

		if (loadingObject != null)
		{
			loadingObject.SetActive(false);
		}

		if (isCheckingForLatestPremiumContent == false)
		{
			CreateLoadingProgressBar(VOICE_OVER_DOWNLOADING_PROGRESS_BAR_DEPTH, false);
		}

		string assetBundleServerURL = GetAssetBundleServerURL();
		PostToGetLatestVoiceOverInfo(voiceOverAssetBundlePath.Replace(assetBundleServerURL, string.Empty), OnPostingToGetLatestVoiceOverInfoComplete);
	}

	public string GetVoiceOverAssetBundlePath(int version = 1) {
		string selectedLanguageCode = GameUtilZap.GetSelectedLanguageCode();
		if (selectedLanguageCode == "zh-CN")
		{
			selectedLanguageCode = "cn";
		}

		return GetVoiceOverURL() + GameSetting.BUNDLE_ID + "/"+ GameSetting.GAMEVERSION + "/v" + version + "/" + AssetBundles.Utility.GetPlatformName() + "/vo_" + selectedLanguageCode;
	}

	private IEnumerator RunLoadingVoiceOverFromCache(Action<AssetBundleRequest> onCompleteCallback) {
		string _assetBundlePath = GetVoiceOverAssetBundlePath();
		int _assetBundleVersion = VoiceOverAssetBundleManager.GetVoiceOverPackVersion(GameUtilZap.GetSelectedLanguageCode());

		WWW _www = WWW.LoadFromCacheOrDownload(_assetBundlePath, _assetBundleVersion);
		do {
			yield return null;
		} while(_www.isDone == false);

		Debug.Log("Done!");
		if(Caching.IsVersionCached(_assetBundlePath, _assetBundleVersion) == true) {
			AssetBundle _bundle = _www.assetBundle;
			AssetBundleRequest _request = _bundle.LoadAllAssetsAsync();
			yield return _request;

			if (onCompleteCallback != null)
			{
				onCompleteCallback(_request);
			}
			
			_www.assetBundle.Unload(false);
			VoiceOverAssetBundleManager.OnVoiceOverPackDownloadComplete(GameUtilZap.GetSelectedLanguageCode(), _assetBundleVersion);
		}

		_www.Dispose();
	}

	public string GetVoiceOverURL() {
		if (useCdnLink)
		{
			return "https://cdn.assets.example/" + VOICE_OVER_URL;
		}
		else
		{
			return ASSET_BUNDLE_SERVER_URL_WITHOUT_CDN + VOICE_OVER_URL;
		}
	}

	private void PostToGetLatestVoiceOverInfo(string filePath, Action<bool, PremiumContentInfoResponse> onCompleteCallback) {
		string url = GameSetting.DOMAIN_NAME + POST_TO_GET_LATEST_PREMIUM_CONTENT_INFO;
		Dictionary<string, string> requestHeaders = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
		Dictionary<string, string> postParameters = new Dictionary<string, string>();
		postParameters.Add("game_version", GameSetting.GAMEVERSION);
		postParameters.Add("bundle_type", "voice_over");
		postParameters.Add("app_id", GameSetting.BUNDLE_ID);
		postParameters.Add("asset_path", filePath);
		postParameters.Add("premium_check", "0");
		
		WWWProcessorManager wwwProcessorManager = WWWProcessorManager.CallAPI(url, postParameters, requestHeaders, OnGettingLatestPremiumContentInfoComplete, null, 60.0f);
		Action<bool, PremiumContentInfoResponse> OnCompleteCallback = OnPostingToGetLatestVoiceOverInfoComplete;
		wwwProcessorManager.SetParameterObject(OnCompleteCallback);
	}

	private void OnPostingToGetLatestVoiceOverInfoComplete(bool success, PremiumContentInfoResponse infoResponse) {
		if (success == false)
		{
			if (loadingProgressBarComponent != null)
			{
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}

			if (isCheckingForLatestPremiumContent == false)
			{
				if (onDownloadingPremiumContentCompleted != null)
				{
					string errorMessageAndCode = GetCurrentErrorMessageAndCode();
					onDownloadingPremiumContentCompleted(success, errorMessageAndCode);
				}
			}
			return;
		}

		int assetBundleVersion = int.Parse(infoResponse.data.file_version);
		string voiceOverAssetBundlePath = GetVoiceOverAssetBundlePath(hasReceivedLatestVoiceOverVersion == false ? 1 : assetBundleVersion);
		int cachedVoiceOverVersion = VoiceOverAssetBundleManager.GetVoiceOverPackVersion(GameUtilZap.GetSelectedLanguageCode());
		if (cachedVoiceOverVersion == assetBundleVersion && Caching.IsVersionCached(voiceOverAssetBundlePath, assetBundleVersion))
		{
			if (loadingProgressBarComponent != null)
			{
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}
		} else
		{
			if (hasReceivedLatestVoiceOverVersion == false && assetBundleVersion > 1 && cachedVoiceOverVersion < assetBundleVersion)
			{
				hasReceivedLatestVoiceOverVersion = true;
				string voiceOverFirstVersionPath = GetVoiceOverAssetBundlePath(assetBundleVersion);

				string assetBundleServerURL = GetAssetBundleServerURL();
				PostToGetLatestVoiceOverInfo(voiceOverFirstVersionPath.Replace(assetBundleServerURL, string.Empty), OnPostingToGetLatestVoiceOverInfoComplete);
				return;
			}

			currentInfoResponse = infoResponse;
			
			if (isCheckingForLatestPremiumContent)
			{
				if (showMessageForWarning)
				{
					ZapRalbeMexUtility.ShowGameMessageBox("Download Required", "Please download the latest voice pack online.", true, ProceedToDownloadVoiceOver);
				}

				if (onLatestVersionWarningShown != null)
				{
					onLatestVersionWarningShown(ProceedToDownloadVoiceOver);
				}
			}
			else
			{
				ProceedToDownloadVoiceOver(null);
			}
		}
	}

	private void ProceedToDownloadVoiceOver(GameMessageBox messageBoxScript) {
		if (HasEnoughSpaceToDownloadAsset("voice pack", true, 0.0f, 2.0f, false) == true)
		{
			StartCoroutine(RunDownloadingVoiceOver(currentInfoResponse));
		}
	}

	private IEnumerator RunDownloadingVoiceOver(PremiumContentInfoResponse infoResponse) {
		bool _isDownloadSuccessful = false;
		
		if (loadingProgressBarComponent == null)
		{
			CreateLoadingProgressBar(VOICE_OVER_DOWNLOADING_PROGRESS_BAR_DEPTH, false);
		}
		
		loadingProgressBarComponent.SetHeaderLabel(GameSetting.GetLocalizedString("Downloading Voice Pack"));
		loadingProgressBarComponent.SetDescriptionLabel(GameSetting.GetLocalizedString("Please wait, we are gathering mathlings..."));

		int _assetBundleVersion = int.Parse(infoResponse.data.file_version);
		string voiceOverAssetBundlePath = GetVoiceOverAssetBundlePath(_assetBundleVersion);

		WWW _www = WWW.LoadFromCacheOrDownload(voiceOverAssetBundlePath, _assetBundleVersion);
		lastDownloadProgressUpdateTime = Time.time;
		lastDownloadProgressValue = 0.0f;
		
		do {
			yield return null;
			
			float _progressValue = _www.progress;
			loadingProgressBarComponent.SetProgress(_progressValue);
			
			if (onDownloadingPremiumContentProgressUpdated != null)
			{
				onDownloadingPremiumContentProgressUpdated(_progressValue);
			}
			
			if (_progressValue > lastDownloadProgressValue)
			{
				lastDownloadProgressValue = _progressValue;
				lastDownloadProgressUpdateTime = Time.time;
			}
		} while ((_www.isDone == false && Time.time - lastDownloadProgressUpdateTime <= processingTimeOut));

		if (_www.isDone == false)
		{
			if (GameSetting.isOnline() == false)
			{
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.OFFLINE);
				currentErrorCode = GetErrorCode("offline");
			}
			else if (Time.time - lastDownloadProgressUpdateTime > processingTimeOut)
			{
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TIME_OUT);
				currentErrorCode = GetErrorCode("time-out");
			}
			else
			{
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
				currentErrorCode = "404";
			}
		}

		if (Caching.IsVersionCached(voiceOverAssetBundlePath, _assetBundleVersion) == true) {
			_isDownloadSuccessful = true;
			_www.assetBundle.Unload(false);
		}
		
		Destroy(loadingProgressBarComponent.gameObject);
		loadingProgressBarComponent = null;
		
		if (_isDownloadSuccessful == true)
		{
			VoiceOverAssetBundleManager.OnVoiceOverPackDownloadComplete(GameUtilZap.GetSelectedLanguageCode(), _assetBundleVersion);
			if (showMessageForSuccess)
			{
				ZapRalbeMexUtility.ShowGameMessageBox("Download Successful", "The voice pack has been downloaded successfully.", true, onGameMessageBoxClicked);
			}
		}
		else
		{
			if (showMessageForFailed)
			{
				ZapRalbeMexUtility.ShowGameMessageBox("Download Failed", "The voice pack downloading was unsuccessful. Please try again.", true, onGameMessageBoxClicked);
			}
		}

		Debug.Log("onDownloadingPremiumContentCompleted = " + _isDownloadSuccessful);
		if (onDownloadingPremiumContentCompleted != null)
		{
			string _downloadErrorMessage = string.Empty;

			if (_isDownloadSuccessful == false)
			{
				_downloadErrorMessage = GetCurrentErrorMessageAndCode();
			}

			onDownloadingPremiumContentCompleted(_isDownloadSuccessful, _downloadErrorMessage);
		}
		_www.Dispose();
	}
	#endregion

	#region FONT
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
		string voiceOverAssetBundlePath = GetVoiceOverAssetBundlePath();
		
		if (loadingObject != null)
		{
			loadingObject.SetActive(false);
		}
		
		if (isCheckingForLatestPremiumContent == false)
		{
			CreateLoadingProgressBar(FONT_DOWNLOADING_PROGRESS_BAR_DEPTH, true);
		}

		string url = GameSetting.DOMAIN_NAME + POST_TO_GET_ASSET_FILE_SIZE;
		Dictionary<string, string> requestHeaders = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
		Dictionary<string, string> postParameters = new Dictionary<string, string>();
		postParameters.Add("game_version", GameSetting.ASSET_BUNBLE_VERSION_FOR_CHINESE_FONT);
		postParameters.Add("bundle_type", "font");
		postParameters.Add("app_id", GameSetting.BUNDLE_ID);
		postParameters.Add("asset_path", fontAssetBundlePath);
		postParameters.Add("premium_check", "0");
		Action<bool, PremiumContentInfoResponse> onCompleteCallback = OnPostingToGetFontInfoComplete;
		GettingAssetFileSizeData onCompleteParameter = new GettingAssetFileSizeData("font", onCompleteCallback);
		
		WWWProcessorManager wwwProcessorManager = WWWProcessorManager.CallAPI(url, postParameters, requestHeaders, OnGettingAssetFileSizeComplete, null, 60.0f);
		wwwProcessorManager.SetParameterObject(onCompleteParameter);
	}

	private IEnumerator RunLoadingFontFromCache(string downloadedFontPath, int downloadedFontVersion, Action<AssetBundleRequest> onCompleteCallback) {
		string _assetBundlePath = downloadedFontPath;
		int _assetBundleVersion = downloadedFontVersion;
		
		WWW _www = WWW.LoadFromCacheOrDownload(_assetBundlePath, _assetBundleVersion);
		do {
			yield return null;
		} while(_www.isDone == false);
		
		Debug.Log("Done!");
		if(Caching.IsVersionCached(_assetBundlePath, _assetBundleVersion) == true) {
			AssetBundle _bundle = _www.assetBundle;
			AssetBundleRequest _request = _bundle.LoadAllAssetsAsync<Font>();
			yield return _request;
			
			if (onCompleteCallback != null)
			{
				onCompleteCallback(_request);
			}
			
			_www.assetBundle.Unload(false);
		} else
		{
			if (onCompleteCallback != null)
			{
				onCompleteCallback(null);
			}
		}
		
		_www.Dispose();
	}

	private void OnPostingToGetFontInfoComplete(bool success, PremiumContentInfoResponse infoResponse) {
		if (success == false)
		{
			if (loadingProgressBarComponent != null)
			{
				Destroy(loadingProgressBarComponent.gameObject);
				loadingProgressBarComponent = null;
			}

			if (isCheckingForLatestPremiumContent == false)
			{
				if (onDownloadingPremiumContentCompleted != null)
				{
					string errorMessageAndCode = GetCurrentErrorMessageAndCode();
					onDownloadingPremiumContentCompleted(success, errorMessageAndCode);
				}
			}
			return;
		}
		
		currentInfoResponse = infoResponse;
		
		if (isCheckingForLatestPremiumContent)
		{
			if (showMessageForWarning)
			{
				ZapRalbeMexUtility.ShowGameMessageBox("Download Required", "Please download the latest font online.", true, ProceedToDownloadFont);
			}

			if (onLatestVersionWarningShown != null)
			{
				onLatestVersionWarningShown(ProceedToDownloadFont);
			}
		}
		else
		{
			ProceedToDownloadFont(null);
		}
		
	}

	private void ProceedToDownloadFont(GameMessageBox messageBoxScript) {
		if (HasEnoughSpaceToDownloadAsset("font", true, 0.0f, 2.0f, false) == true)
		{
			StartCoroutine(RunDownloadingFont(currentInfoResponse));
		}
	}

	private IEnumerator RunDownloadingFont(PremiumContentInfoResponse infoResponse) {
		bool _isDownloadSuccessful = false;
		
		if (loadingProgressBarComponent == null)
		{
			CreateLoadingProgressBar(FONT_DOWNLOADING_PROGRESS_BAR_DEPTH, true);
		}
		
		loadingProgressBarComponent.SetHeaderLabel(GameSetting.GetLocalizedString("Downloading Font"));
		loadingProgressBarComponent.SetDescriptionLabel(GameSetting.GetLocalizedString("Please wait, we are gathering mathlings..."));
		
		int _assetBundleVersion = int.Parse(infoResponse.data.file_version);
		string fontAssetBundlePath = GetAssetBundleServerURL() + currentFontAssetBundlePath;
		
		WWW _www = WWW.LoadFromCacheOrDownload(fontAssetBundlePath, _assetBundleVersion);
		lastDownloadProgressUpdateTime = Time.time;
		lastDownloadProgressValue = 0.0f;
		
		do {
			yield return null;
			
			float _progressValue = _www.progress;
			loadingProgressBarComponent.SetProgress(_progressValue);
			
			if (onDownloadingPremiumContentProgressUpdated != null)
			{
				onDownloadingPremiumContentProgressUpdated(_progressValue);
			}
			
			if (_progressValue > lastDownloadProgressValue)
			{
				lastDownloadProgressValue = _progressValue;
				lastDownloadProgressUpdateTime = Time.time;
			}
		} while ((_www.isDone == false && Time.time - lastDownloadProgressUpdateTime <= processingTimeOut));
		
		if (_www.isDone == false)
		{
			if (GameSetting.isOnline() == false)
			{
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.OFFLINE);
				currentErrorCode = GetErrorCode("offline");
			}
			else if (Time.time - lastDownloadProgressUpdateTime > processingTimeOut)
			{
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TIME_OUT);
				currentErrorCode = GetErrorCode("time-out");
			}
			else
			{
				currentErrorMessage = GetFriendlyMessage(ErrorMessageType.TECHNICAL_ERROR);
				currentErrorCode = "404";
			}
		}
		
		if (Caching.IsVersionCached(fontAssetBundlePath, _assetBundleVersion) == true) {
			_isDownloadSuccessful = true;
			_www.assetBundle.Unload(false);
		}
		
		Destroy(loadingProgressBarComponent.gameObject);
		loadingProgressBarComponent = null;
		
		if (_isDownloadSuccessful == true)
		{
			if (showMessageForSuccess)
			{
				ZapRalbeMexUtility.ShowGameMessageBox("Download Successful", "The font has been downloaded successfully.", true, onGameMessageBoxClicked);
			}
		}
		else
		{
			if (showMessageForFailed)
			{
				ZapRalbeMexUtility.ShowGameMessageBox("Download Failed", "The font downloading was unsuccessful. Please try again.", true, onGameMessageBoxClicked);
			}
		}
		
		Debug.Log("onDownloadingPremiumContentCompleted = " + _isDownloadSuccessful);
		if (onDownloadingPremiumContentCompleted != null)
		{
			string _downloadErrorMessage = string.Empty;
			
			if (_isDownloadSuccessful == false)
			{
				_downloadErrorMessage = GetCurrentErrorMessageAndCode();
			}
			
			onDownloadingPremiumContentCompleted(_isDownloadSuccessful, _downloadErrorMessage);
		}
		_www.Dispose();
	}
	#endregion
}
