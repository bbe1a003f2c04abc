// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public static class Mixpanel
{
	public static Dictionary<string, string> CheckInAppNotification() { throw new System.NotImplementedException(); }
}

public class TapjoyPlugin : MonoBehaviour
{
}

namespace omniata_plugin
{
	internal static class NamespaceMarker { }
}

namespace SimpleDB
{
	internal static class NamespaceMarker { }
}
