// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public static class KeyParameters_Endless
{
	public const int _K_MANDATORY_REACH_SPECTRUM_LEVEL = 0;
}
