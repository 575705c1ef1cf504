// Stand-in for I2 Localization's ScriptLocalization: a term's text in the current language.
namespace I2.Loc
{
	public static class ScriptLocalization
	{
		public static string Get(string term)
		{
			return LocalizationManager.GetTranslation(term);
		}

		/// <summary>No right-to-left language is in the data, so the RTL options change nothing.</summary>
		public static string Get(string term, bool fixForRTL, int maxLineLengthForRTL)
		{
			return LocalizationManager.GetTranslation(term);
		}
	}
}
