// Stand-in for I2 Localization's I2.Loc.LocalizationManager (plug-in not rebuilt): languages and term translations come from the registered LanguageSources (the "I2Languages" resource and any LanguageSource component); with no source, no language exists and lookups give null.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		public static List<LanguageSource> Sources = new List<LanguageSource>();

		private static string mCurrentLanguage = string.Empty;
		private static string mLanguageCode = string.Empty;
		private static bool mGlobalSourceLoaded;

		public static string CurrentLanguage
		{
			get
			{
				InitializeIfNeeded();
				return mCurrentLanguage;
			}
			set
			{
				InitializeIfNeeded();
				string language = GetSupportedLanguage(value);
				if (!string.IsNullOrEmpty(language) && language != mCurrentLanguage)
				{
					mCurrentLanguage = language;
					mLanguageCode = GetLanguageCode(language);
					PlayerPrefs.SetString("I2 Language", language);
					LocalizeAll();
				}
			}
		}

		public static string CurrentLanguageCode
		{
			get
			{
				InitializeIfNeeded();
				return mLanguageCode;
			}
			set
			{
				InitializeIfNeeded();
				string language = GetLanguageFromCode(value);
				if (!string.IsNullOrEmpty(language))
				{
					CurrentLanguage = language;
				}
			}
		}

		public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
		{
			if (Initialize)
			{
				InitializeIfNeeded();
			}
			for (int i = 0; i < Sources.Count; i++)
			{
				if (Sources[i].GetLanguageIndex(Language, false, SkipDisabled) >= 0)
				{
					return true;
				}
			}
			if (AllowDiscartingRegion)
			{
				for (int i = 0; i < Sources.Count; i++)
				{
					if (Sources[i].GetLanguageIndex(Language, true, SkipDisabled) >= 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// In this stub every argument except Term and overrideLanguage is ignored. I2 fixes
		/// right-to-left text and fills in parameters when asked to, but this returns the stored
		/// translation as it is, or null when no source has one.
		/// </summary>
		public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthAtRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
		{
			string translation;
			TryGetTranslation(Term, out translation, overrideLanguage);
			return translation;
		}

		public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthAtRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
		{
			return GetTranslation(Term, FixForRTL, maxLineLengthAtRTL, ignoreRTLnumbers, applyParameters, localParametersRoot, overrideLanguage);
		}

		public static bool TryGetTranslation(string Term, out string Translation, string overrideLanguage = null)
		{
			Translation = null;
			if (string.IsNullOrEmpty(Term))
			{
				return false;
			}
			InitializeIfNeeded();
			string language = string.IsNullOrEmpty(overrideLanguage) ? mCurrentLanguage : overrideLanguage;
			for (int i = 0; i < Sources.Count; i++)
			{
				if (Sources[i].TryGetTranslation(Term, language, out Translation))
				{
					return true;
				}
			}
			Translation = null;
			return false;
		}

		internal static void AddSource(LanguageSource source)
		{
			if (source == null || Sources.Contains(source))
			{
				return;
			}
			Sources.Add(source);
			if (string.IsNullOrEmpty(mCurrentLanguage))
			{
				SelectStartupLanguage();
			}
		}

		internal static void RemoveSource(LanguageSource source)
		{
			Sources.Remove(source);
		}

		private static void InitializeIfNeeded()
		{
			if (mGlobalSourceLoaded)
			{
				return;
			}
			mGlobalSourceLoaded = true;
			GameObject prefab = Resources.Load<GameObject>("I2Languages");
			if (prefab != null)
			{
				AddSource(prefab.GetComponent<LanguageSource>());
			}
		}

		private static void SelectStartupLanguage()
		{
			string saved = PlayerPrefs.GetString("I2 Language", string.Empty);
			string language = GetSupportedLanguage(saved);
			if (string.IsNullOrEmpty(language))
			{
				// In this stub, when no saved language matches, the first enabled language is
				// chosen; I2 tries the device's system language before that.
				language = GetFirstLanguage();
			}
			if (!string.IsNullOrEmpty(language))
			{
				mCurrentLanguage = language;
				mLanguageCode = GetLanguageCode(language);
			}
		}

		private static string GetFirstLanguage()
		{
			for (int i = 0; i < Sources.Count; i++)
			{
				List<LanguageData> languages = Sources[i].mLanguages;
				for (int j = 0; j < languages.Count; j++)
				{
					if (languages[j].IsEnabled())
					{
						return languages[j].Name;
					}
				}
			}
			return null;
		}

		private static string GetSupportedLanguage(string Language)
		{
			if (string.IsNullOrEmpty(Language))
			{
				return null;
			}
			for (int pass = 0; pass < 2; pass++)
			{
				for (int i = 0; i < Sources.Count; i++)
				{
					int index = Sources[i].GetLanguageIndex(Language, pass == 1, true);
					if (index >= 0)
					{
						return Sources[i].mLanguages[index].Name;
					}
				}
			}
			return null;
		}

		private static string GetLanguageCode(string Language)
		{
			for (int i = 0; i < Sources.Count; i++)
			{
				int index = Sources[i].GetLanguageIndex(Language, false, false);
				if (index >= 0)
				{
					return Sources[i].mLanguages[index].Code ?? string.Empty;
				}
			}
			return string.Empty;
		}

		private static string GetLanguageFromCode(string Code)
		{
			if (string.IsNullOrEmpty(Code))
			{
				return null;
			}
			for (int i = 0; i < Sources.Count; i++)
			{
				List<LanguageData> languages = Sources[i].mLanguages;
				for (int j = 0; j < languages.Count; j++)
				{
					if (string.Equals(languages[j].Code, Code, StringComparison.OrdinalIgnoreCase))
					{
						return languages[j].Name;
					}
				}
			}
			return null;
		}

		private static void LocalizeAll()
		{
			// FindObjectsOfType skips inactive objects, so this refreshes only active Localize
			// components, and it does so at once; I2 also reaches the inactive ones.
			Localize[] locs = UnityEngine.Object.FindObjectsOfType<Localize>();
			for (int i = 0; i < locs.Length; i++)
			{
				locs[i].OnLocalize(false);
			}
		}
	}
}
