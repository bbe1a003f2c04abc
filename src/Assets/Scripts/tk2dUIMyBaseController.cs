// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class tk2dUIMyBaseController : MonoBehaviour
{
	public static bool TestingLocales;
	protected CallbackFunction CallbackTransformFinish;
	public GameObject PrefabDisableQuad;
	public void RegisterWindow(Transform window) { throw new System.NotImplementedException(); }
	public void UpdateWindows() { throw new System.NotImplementedException(); }
	public bool HandleBackKey() { throw new System.NotImplementedException(); }
	public virtual void BackKeyPressed() { throw new System.NotImplementedException(); }
	public void EnableUIInput() { throw new System.NotImplementedException(); }
	public void DisableUIInput() { throw new System.NotImplementedException(); }
	public bool InputEnabled() { throw new System.NotImplementedException(); }
	public void ShowWindow(Transform window) { throw new System.NotImplementedException(); }
	public void AnimateShowWindow(Transform window, float posY, float delay, float fromY) { throw new System.NotImplementedException(); }
	public void AnimateHideWindow(Transform window, float delay) { throw new System.NotImplementedException(); }
	public void AnimateHideWindowToLeft(Transform window, float delay) { throw new System.NotImplementedException(); }
	public void AnimateHideWindowToBottom(Transform window, float delay, float toY) { throw new System.NotImplementedException(); }
	public bool AnimatingWindow(Transform window) { throw new System.NotImplementedException(); }
	public void CreateDisableQuad(Transform window) { throw new System.NotImplementedException(); }
	public delegate void CallbackFunction();
}
