// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public static class Util
{
	public static void WriteLog(string message) { throw new System.NotImplementedException(); }
	public static Transform FindChildRecursively(Transform parent, string name) { throw new System.NotImplementedException(); }
	public static void SetEasyFontText(EasyFontTextMesh label, string text, float size = 0, float maxWidth = 0) { throw new System.NotImplementedException(); }
	public static void SetEasyFontText(string labelName, string text, float size = 0, float maxWidth = 0) { throw new System.NotImplementedException(); }
	public static void SetTextMeshText(string labelName, string text) { throw new System.NotImplementedException(); }
	public static void HideAnimatedWindowButtons(Transform buttons, ref float showAnimatedTime) { throw new System.NotImplementedException(); }
	public static void SetScalableWindowsParents() { throw new System.NotImplementedException(); }
	public static void ResetScalableWindowsParents() { throw new System.NotImplementedException(); }
	public static void StartScaleTween(GameObject target, Vector3 from, Vector3 to, float time, float delay, iTween.EaseType easeType) { throw new System.NotImplementedException(); }
	public static void UseFriendPicture(GameObject target, string playerUID) { throw new System.NotImplementedException(); }
	public static bool AreWeOnline() { throw new System.NotImplementedException(); }
	public static DateTime ConvertFromUnixTimestamp(double timestamp) { throw new System.NotImplementedException(); }
	public static double ConvertToUnixTimestamp(DateTime date) { throw new System.NotImplementedException(); }
	public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null) { throw new System.NotImplementedException(); }
	public static Dictionary<string, object> FacebookDeserialize(string json) { throw new System.NotImplementedException(); }
	public static Texture2D loadTexture(string name) { throw new System.NotImplementedException(); }
	public static void saveTexture(Texture2D texture, string name) { throw new System.NotImplementedException(); }
	public static void DeleteTexture(string name) { throw new System.NotImplementedException(); }
}
