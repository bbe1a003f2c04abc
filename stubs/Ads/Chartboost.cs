// Stands in for the Chartboost SDK (ChartboostSDK.Chartboost, CBLocation): no ad is ever loaded, so no interstitial
// is displayed (didDisplayInterstitial is never raised) and no rewarded video is ever there to show.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public static CBLocation locationFromName(string name)
		{
			return new CBLocation(name);
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class Chartboost : MonoBehaviour
	{
		public static event Action<CBLocation> didDisplayInterstitial;

		public static void showInterstitial(CBLocation location) { }

		public static bool hasRewardedVideo(CBLocation location)
		{
			return false;
		}

		public static void showRewardedVideo(CBLocation location) { }

		// Asks for a video to be loaded; none ever arrives.
		public static void cacheRewardedVideo(CBLocation location) { }
	}
}
