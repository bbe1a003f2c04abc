// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class PopOutCharacter : MonoBehaviour
{
	public void Show(Transform parent, float x, float y) { throw new System.NotImplementedException(); }
	public void Hide() { throw new System.NotImplementedException(); }
}
