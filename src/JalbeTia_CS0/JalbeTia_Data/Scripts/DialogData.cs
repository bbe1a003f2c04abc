// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public static class DialogData
{
	public static void CreateEpisodeDialog(int episode, bool opening, Action onClose) { throw new System.NotImplementedException(); }
}
