// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class iTween : MonoBehaviour
{
	public LoopType loopType;
	public static void Init(GameObject target) { throw new System.NotImplementedException(); }
	public static void MoveBy(GameObject target, Hashtable args) { throw new System.NotImplementedException(); }
	public static void MoveTo(GameObject target, Hashtable args) { throw new System.NotImplementedException(); }
	public static void ScaleTo(GameObject target, Hashtable args) { throw new System.NotImplementedException(); }
	public static void ValueTo(GameObject target, Hashtable args) { throw new System.NotImplementedException(); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { throw new System.NotImplementedException(); }
	public static void Stop(GameObject target) { throw new System.NotImplementedException(); }
	public enum EaseType
	{
		easeInQuad = 0,
		easeOutSine = 1,
		easeOutBack = 2,
		easeInBounce = 3,
		linear = 4,
		spring = 5,
	}
	public enum LoopType
	{
		none = 0,
	}
}
