// Stand-in for legacy Unity Ads (UnityEngine.Advertisements): supported and ready once initialized;
// a shown ad finishes after AdLength seconds of unscaled game time and reports ShowResult.Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		/// <summary>How long an ad plays, in seconds.</summary>
		public const float AdLength = 5f;

		static Advertisement()
		{
			Player.Resetting += () => isInitialized = false;
		}

		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool IsReady() { return isInitialized; }
		public static bool IsReady(string placementId) { return isInitialized; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			var result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
			Later.Run(isInitialized ? AdLength : 0f, () =>
			{
				if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
			});
		}
	}
}
