// Stand-in for I2 Localization's I2.Loc.ScriptLocalization (plug-in not rebuilt): Get looks the term up through LocalizationManager and gives null when no source translates it.
namespace I2.Loc
{
	public static class ScriptLocalization
	{
		public static string Get(string Term, bool FixForRTL = false)
		{
			return LocalizationManager.GetTermTranslation(Term, FixForRTL);
		}
	}
}
