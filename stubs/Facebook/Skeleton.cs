// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public static class FB
{
	public static bool IsLoggedIn { get; }
	public static string UserId { get; }
	public static void Logout() { throw new System.NotImplementedException(); }
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null) { throw new System.NotImplementedException(); }
	public static class Canvas
	{
		public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate callback = null) { throw new System.NotImplementedException(); }
	}
}

public class FBResult
{
	public string Error { get; }
	public string Text { get; }
	public Texture2D Texture { get; }
}

namespace Facebook
{
	public enum HttpMethod
	{
		GET = 0,
	}
}

public delegate void FacebookDelegate(FBResult result);

namespace com.facebook.unity.sdk.VK
{
	internal static class NamespaceMarker { }
}

namespace com.facebook.unity.sdk.VK.ApiResponseParams
{
	internal static class NamespaceMarker { }
}
