// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public static class AdColony
{
	public static bool IsVideoAvailable(string zoneID) { throw new System.NotImplementedException(); }
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static CBLocation locationFromName(string name) { throw new System.NotImplementedException(); }
	}
}

namespace ChartboostSDK
{
	public class Chartboost : MonoBehaviour
	{
		public static event Action<CBLocation> didDisplayInterstitial;
		public static void showInterstitial(CBLocation location) { throw new System.NotImplementedException(); }
		public static bool hasRewardedVideo(CBLocation location) { throw new System.NotImplementedException(); }
		public static void showRewardedVideo(CBLocation location) { throw new System.NotImplementedException(); }
		public static void cacheRewardedVideo(CBLocation location) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isShowing { get; }
		public static bool isSupported { get; }
		public static void Initialize(string appId, bool testMode = false) { throw new System.NotImplementedException(); }
		public static void Show(string zoneId = null, ShowOptions options = null) { throw new System.NotImplementedException(); }
		public static bool isReady(string zoneId = null) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Skipped = 1,
		Finished = 2,
	}
}
