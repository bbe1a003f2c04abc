// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class FadeInScale : MonoBehaviour
{
	public Vector3 scaleFrom;
	public Vector3 scaleTo;
	public float time;
	public iTween.EaseType easetype;
}
