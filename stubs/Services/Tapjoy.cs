// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class Tapjoy : MonoBehaviour
{
	public void ReloadTapPoints() { throw new System.NotImplementedException(); }
	public void ShowSpecialOffers() { throw new System.NotImplementedException(); }
	public void GetFullScreenAd() { throw new System.NotImplementedException(); }
	public void GetDailyReward() { throw new System.NotImplementedException(); }
	public void GetDisplayAd() { throw new System.NotImplementedException(); }
	public bool IsConnected() { throw new System.NotImplementedException(); }
}
