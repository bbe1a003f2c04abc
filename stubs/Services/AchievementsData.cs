// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class AchievementsData : MonoBehaviour
{
	public static AchievementsData getSingleton() { throw new System.NotImplementedException(); }
	public string getAtchievementsID(int index) { throw new System.NotImplementedException(); }
	public void incrementAtchievement(string achievementID, int steps) { throw new System.NotImplementedException(); }
	public void unlockAtchievement(string achievementID) { throw new System.NotImplementedException(); }
}
