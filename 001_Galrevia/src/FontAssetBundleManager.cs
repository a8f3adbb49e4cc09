/*
 * Makes a downloadable font available to the localization LanguageSource, loading it from a cached
 * asset bundle or fetching that bundle first. Initialize and SelectLanguageOfChinese check whether
 * the font is already registered, then try the cache, which works only once a successful download
 * has stored the bundle path and version in PlayerPrefs. Downloads and cache loads complete
 * asynchronously through AssetBundleDownloaderV2, and isDownloading decides whether the final
 * result goes to the download callback or the initialization callback. RefreshAllLocalizedText
 * re-applies localization across every UIRoot after the font changes.
 */
using UnityEngine;
using AssetBundles;
using System;
using I2.Loc;

public class FontAssetBundleManager : Singleton<FontAssetBundleManager>
{
	private LanguageSource mainLanguageSource;
	/// <summary>
	/// Lazily loads the I2Languages prefab from Resources and caches its LanguageSource for every
	/// later lookup.
	/// </summary>
	private LanguageSource MAIN_LANGUAGE_SOURCE 
	{
		get
		{
			if (mainLanguageSource == null)
			{
				mainLanguageSource = Resources.Load<GameObject>("I2Languages").GetComponent<LanguageSource>();
			}
			return mainLanguageSource;
		}
	}

	private const string CHINESE_FONT_ASSET_BUNDLE_URL = "font_file/chinese_font/{platform}/chinese_font_v1";
	private const string CHINESE_FONT_NAME = "NotoSansCJKsc-Bold";
	private const string DOWNLOADED_CHINESE_FONT_PATH_KEY = "DownloadedChineseFontPathKey";
	private const string DOWNLOADED_CHINESE_FONT_VERSION_KEY = "DownloadedChineseFontPathVersion";

	private string currentDownloadingFontPath = string.Empty;
	private int currentDownloadingFontVersion;

	private bool isDownloading;

	private Font chineseFont;
	private Action<bool> onInitializationCompleteCallback;
	private Action<bool> onDownloadCompleteCallback;

	public void Initialize(Action<bool> onInitializationCompleteCallback = null)
	{
		this.onInitializationCompleteCallback = onInitializationCompleteCallback;

		// A font already registered means nothing has to load, so success is reported at once.
		if (HasChineseFont())
		{
			if (onInitializationCompleteCallback != null)
			{
				onInitializationCompleteCallback(true);
			}
		}
		else
		{
			bool isComplete = true;
			// Only a zh-CN selection with no cache record reports false here; a cache hit reports
			// later through OnFontAssetBundleLoadedFromCacheComplete, where isDownloading is
			// false.
			if (GameUtilZap.GetSelectedLanguageCode() == "zh-CN" && !LoadChineseFontFromCache())
			{
				isComplete = false;
			}

			if (!isComplete && onInitializationCompleteCallback != null)
			{
				onInitializationCompleteCallback(false);
			}
		}
	}

	public bool HasChineseFont()
	{
		UnityEngine.Object[] assets = MAIN_LANGUAGE_SOURCE.Assets;
		foreach (UnityEngine.Object o in assets)
		{
			// Null entries are skipped; a match is by asset name only.
			if (o != null && o.name == CHINESE_FONT_NAME)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true when a cache load was started, not when it finished; the result arrives in
	/// OnFontAssetBundleLoadedFromCacheComplete.
	/// </summary>
	public bool LoadChineseFontFromCache()
	{
		Debug.Log("Load Chinese Font From Cache");
		
		// Both keys are written together only after a successful download, so both must exist
		// before the cached bundle is used.
		if (PlayerPrefs.HasKey(DOWNLOADED_CHINESE_FONT_PATH_KEY) && PlayerPrefs.HasKey(DOWNLOADED_CHINESE_FONT_VERSION_KEY))
		{
			Debug.Log("Downloaded");
			string downloadedChineseFontPath = PlayerPrefs.GetString(DOWNLOADED_CHINESE_FONT_PATH_KEY);
			int downloadedChineseFontVersion = PlayerPrefs.GetInt(DOWNLOADED_CHINESE_FONT_VERSION_KEY);
			Singleton<AssetBundleDownloaderV2>.Instance.LoadFontFromCache(downloadedChineseFontPath, downloadedChineseFontVersion, OnFontAssetBundleLoadedFromCacheComplete);

			return true;
		}
		return false;
	}

	public void DownloadChineseFont(Action<bool> onDownloadCompleteCallback = null)
	{
		this.onDownloadCompleteCallback = onDownloadCompleteCallback;

		isDownloading = true;
		// Fills the platform slot of the bundle path; version 1 is stored with it so the later
		// cache load asks for the same bundle.
		currentDownloadingFontPath = CHINESE_FONT_ASSET_BUNDLE_URL.Replace("{platform}", Utility.GetPlatformName());
		currentDownloadingFontVersion = 1;
		// The completion delegate is assigned rather than added, so it replaces any handler
		// already set on the downloader.
		Singleton<AssetBundleDownloaderV2>.Instance.onDownloadingPremiumContentCompleted = OnFontAssetBundleDownloadComplete;
		Singleton<AssetBundleDownloaderV2>.Instance.DownloadFontFromServer(currentDownloadingFontPath, false, true, true);
	}

	private void OnFontAssetBundleDownloadComplete(bool success, string message)
	{
		// Clears the delegate so later downloads by other code do not come back here.
		Singleton<AssetBundleDownloaderV2>.Instance.onDownloadingPremiumContentCompleted = null;
		if (success)
		{
			PlayerPrefs.SetString(DOWNLOADED_CHINESE_FONT_PATH_KEY, currentDownloadingFontPath);
			PlayerPrefs.SetInt(DOWNLOADED_CHINESE_FONT_VERSION_KEY, currentDownloadingFontVersion);

			// isDownloading stays true, so the cache-load completion reports to the download
			// callback instead of the initialization callback.
			LoadChineseFontFromCache();
		}
		else
		{
			isDownloading = false;
			if (onDownloadCompleteCallback != null)
			{
				onDownloadCompleteCallback(false);
			}
		}
	}

	private void OnFontAssetBundleLoadedFromCacheComplete(AssetBundleRequest request)
	{
		bool value = false;
		if (request != null)
		{
			// Keeps the last font with the matching name; the font is registered only when the
			// source does not already hold one.
			foreach (Font f in request.allAssets)
			{
				if (f.name == CHINESE_FONT_NAME)
				{
					chineseFont = f;
				}
			}
			if (!HasChineseFont())
			{
				MAIN_LANGUAGE_SOURCE.AddAsset(chineseFont);
			}
			Debug.Log("Font loaded successfully!");
			value = true;
		}
		else
		{
			Debug.Log("Font loaded failed.");
			value = false;
		}

		// Routes one result to exactly one callback: the download callback during a download,
		// otherwise the initialization callback.
		if (isDownloading)
		{
			isDownloading = false;
			if (onDownloadCompleteCallback != null)
			{
				onDownloadCompleteCallback(value);
			}
		}
		else
		{
			if (onInitializationCompleteCallback != null)
			{
				onInitializationCompleteCallback(value);
			}
		}
	}

	public void RefreshAllLocalizedText()
	{
		// Includes inactive children, so hidden widgets are refreshed too.
		UIRoot[] rootArray = FindObjectsOfType<UIRoot>();
		for (int i = 0; i < rootArray.Length; i++)
		{
			UIRoot root = rootArray[i];
			// Find all localization components
			Localize[] locs = root.GetComponentsInChildren<Localize>(true);

			for (int j = 0, imax = locs.Length; j < imax; ++j)
			{
				Localize loc = locs[j];

				// A term of empty or "_" means the label has no localization key, so its text is
				// backed up and restored to survive the forced re-localization.
				if (!string.IsNullOrEmpty(loc.mTerm) && loc.mTerm != "_")
				{
					// Re-localize the widget
					loc.OnLocalize(true);
				}
				else
				{
					string key = string.Empty;

					// Backup the widget's text contents
					UILabel label = loc.GetComponent<UILabel>();
					if (label != null) key = label.text;

					// Re-localize the widget
					loc.OnLocalize(true);

					// Restore the backed up contents
					if (label != null) label.text = key;
				}
			}
		}

		Debug.Log("Refreshed all the localized text!");
	}

	public void SelectLanguageOfChinese(Action<bool> onInitializationCompleteCallback = null, Action<bool> onDownloadCompleteCallback = null)
	{
		if (GameUtilZap.GetSelectedLanguageCode() != "zh-CN")
		{
			GameUtilZap.SetSelectedLanguageCode("zh-CN");
		}

		// Tries the cache first and downloads only when no cache record exists; the download
		// result goes to onDownloadCompleteCallback.
		if (!HasChineseFont())
		{
			this.onInitializationCompleteCallback = onInitializationCompleteCallback;
			if (!LoadChineseFontFromCache())
			{
				DownloadChineseFont(onDownloadCompleteCallback);
			}
		}
	}
}
