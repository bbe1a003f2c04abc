// Stands in for Unity Ads (UnityEngine.Advertisements): not supported here and never ready, so nothing is shown;
// the game only shows an ad after isReady(), and Show when not ready does nothing.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isShowing { get { return false; } }
		public static bool isSupported { get { return false; } }

		public static void Initialize(string appId, bool testMode = false) { }

		public static void Show(string zoneId = null, ShowOptions options = null) { }

		public static bool isReady(string zoneId = null)
		{
			return false;
		}
	}

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public enum ShowResult
	{
		Skipped = 1,
		Finished = 2,
	}
}
