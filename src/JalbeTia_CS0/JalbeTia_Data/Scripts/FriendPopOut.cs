// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class FriendPopOut : MonoBehaviour
{
	public float Delay;
	public void PopOut() { throw new System.NotImplementedException(); }
}
