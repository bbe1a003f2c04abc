// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class Notifications : MonoBehaviour
{
	public static Notifications getSingleton() { throw new System.NotImplementedException(); }
	public void SetNotification(int id, string title, string appName, string message, int delaySeconds) { throw new System.NotImplementedException(); }
	public void CancelNotification(int id) { throw new System.NotImplementedException(); }
}
