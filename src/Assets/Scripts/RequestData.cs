// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class RequestData : MonoBehaviour
{
	public string PlayerUID;
	public string FriendUID;
	public int Type;
	public string Reserved;
}
