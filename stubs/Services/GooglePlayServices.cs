// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class GooglePlayServices : MonoBehaviour
{
	public static GooglePlayServices getSingleton() { throw new System.NotImplementedException(); }
	public bool IsConnected() { throw new System.NotImplementedException(); }
	public void Connect() { throw new System.NotImplementedException(); }
	public void SignOut() { throw new System.NotImplementedException(); }
	public void DisplayAchievements() { throw new System.NotImplementedException(); }
}
