// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class EasyFontTextMesh : MonoBehaviour
{
	public string Text { get; set; }
	public int Size { get; set; }
	public Color ShadowColor { get; set; }
	public void RefreshMesh(bool updateTexureInfo = false) { throw new System.NotImplementedException(); }
}
