// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class DialogController : MonoBehaviour
{
	public bool IsActive() { throw new System.NotImplementedException(); }
}
