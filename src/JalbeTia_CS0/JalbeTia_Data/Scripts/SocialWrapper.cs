// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class SocialWrapper : MonoBehaviour
{
	public static CallbackFunctionVoid LoggedInCallback;
	public static CallbackFunctionVoid LoggedOutCallback;
	public static CallbackFunctionVoid LoginFailedCallback;
	public static SocialWrapper getSingleton() { throw new System.NotImplementedException(); }
	public bool IsLoggedIn() { throw new System.NotImplementedException(); }
	public void Login() { throw new System.NotImplementedException(); }
	public void InviteFriends(string title, string message) { throw new System.NotImplementedException(); }
	public void InviteFriends(string title, string message, string[] to, string[] exclude) { throw new System.NotImplementedException(); }
	public void askLife(string[] friendUIDs) { throw new System.NotImplementedException(); }
	public void askEpisodeUnlock(string[] friendUIDs) { throw new System.NotImplementedException(); }
	public void sendLife(string[] friendUIDs) { throw new System.NotImplementedException(); }
	public void sendEpisodeUnlock(string[] friendUIDs) { throw new System.NotImplementedException(); }
	public void sendExtraMoves(string[] friendUIDs) { throw new System.NotImplementedException(); }
	public void postOGS_completedLevel(int level) { throw new System.NotImplementedException(); }
	public void postOGS_usedBooster(int boosterID) { throw new System.NotImplementedException(); }
	public delegate void CallbackFunctionVoid();
}
