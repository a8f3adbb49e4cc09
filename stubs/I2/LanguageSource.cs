// Stand-in for I2 Localization's I2.Loc.LanguageSource, LanguageData and TermData (plug-in not rebuilt): a component holding languages, terms with one translation per language, and assets; it registers with LocalizationManager while it exists.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	[Serializable]
	public class LanguageData
	{
		public string Name;
		public string Code;
		public byte Flags;

		public bool IsEnabled()
		{
			return (Flags & 1) == 0;
		}
	}

	[Serializable]
	public class TermData
	{
		public string Term = string.Empty;
		public string Description = string.Empty;
		public string[] Languages = new string[0];
	}

	public class LanguageSource : MonoBehaviour
	{
		public List<LanguageData> mLanguages = new List<LanguageData>();
		public List<TermData> mTerms = new List<TermData>();
		public UnityEngine.Object[] Assets = new UnityEngine.Object[0];

		void Awake()
		{
			LocalizationManager.AddSource(this);
		}

		void OnDestroy()
		{
			LocalizationManager.RemoveSource(this);
		}

		public void AddAsset(UnityEngine.Object Obj)
		{
			if (Array.IndexOf(Assets, Obj) >= 0)
			{
				return;
			}
			UnityEngine.Object[] assets = new UnityEngine.Object[Assets.Length + 1];
			Array.Copy(Assets, assets, Assets.Length);
			assets[Assets.Length] = Obj;
			Assets = assets;
		}

		public int GetLanguageIndex(string language, bool AllowDiscartingRegion = true, bool SkipDisabled = true)
		{
			if (string.IsNullOrEmpty(language))
			{
				return -1;
			}
			for (int i = 0; i < mLanguages.Count; i++)
			{
				if ((!SkipDisabled || mLanguages[i].IsEnabled()) && string.Compare(mLanguages[i].Name, language, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return i;
				}
			}
			if (AllowDiscartingRegion)
			{
				string baseLanguage = WithoutRegion(language);
				for (int i = 0; i < mLanguages.Count; i++)
				{
					if ((!SkipDisabled || mLanguages[i].IsEnabled()) && string.Compare(WithoutRegion(mLanguages[i].Name), baseLanguage, StringComparison.OrdinalIgnoreCase) == 0)
					{
						return i;
					}
				}
			}
			return -1;
		}

		public TermData GetTermData(string term)
		{
			if (string.IsNullOrEmpty(term))
			{
				return null;
			}
			for (int i = 0; i < mTerms.Count; i++)
			{
				if (mTerms[i].Term == term)
				{
					return mTerms[i];
				}
			}
			return null;
		}

		public bool TryGetTranslation(string term, string language, out string Translation)
		{
			Translation = null;
			int index = GetLanguageIndex(language, true, true);
			TermData data = GetTermData(term);
			if (index < 0 || data == null || data.Languages == null || index >= data.Languages.Length)
			{
				return false;
			}
			Translation = data.Languages[index];
			if (string.IsNullOrEmpty(Translation))
			{
				Translation = null;
				return false;
			}
			return true;
		}

		private static string WithoutRegion(string language)
		{
			if (language == null)
			{
				return string.Empty;
			}
			int cut = language.IndexOfAny(new char[] { '(', '[', '-' });
			return (cut > 0 ? language.Substring(0, cut) : language).Trim();
		}
	}
}
