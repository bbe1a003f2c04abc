// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class TimedObjective : MonoBehaviour
{
	public int Value;
	public bool TimeIsUp;
	public void StartTimer() { throw new System.NotImplementedException(); }
	public void StopTimer() { throw new System.NotImplementedException(); }
	public void RestartTimer() { throw new System.NotImplementedException(); }
	public void intElapsedTime(float seconds) { throw new System.NotImplementedException(); }
}
