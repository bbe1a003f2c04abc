// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public static class Texts
{
	public static void Init() { throw new System.NotImplementedException(); }
	public static string getText(int id) { throw new System.NotImplementedException(); }
	public static string GetLocale() { throw new System.NotImplementedException(); }
	public static void SetLocale(string locale) { throw new System.NotImplementedException(); }
	public static string getShortenedText(string text, int maxLength) { throw new System.NotImplementedException(); }
	public static string AddNewLinesByLength(string text, int lineLength) { throw new System.NotImplementedException(); }
	public static void useLocalisedStringInEasyFontTextMesh(EasyFontTextMesh label, int textId, float size, int maxCharsPerLine = 0) { throw new System.NotImplementedException(); }
	public static void useLocalisedStringInEasyFontTextMesh(EasyFontTextMesh label, string text, float size, int maxCharsPerLine = 0) { throw new System.NotImplementedException(); }
}
