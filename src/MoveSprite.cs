// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class MoveSprite : MonoBehaviour
{
	public Vector3 FromPos;
	public Vector3 ToPos;
	public float Duration;
	public void Enable() { throw new System.NotImplementedException(); }
	public void Disable() { throw new System.NotImplementedException(); }
}
