// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class WorldMapping : MonoBehaviour
{
	public bool _Pause;
	public int _ActualUnattainablePositions;
	public int[,] _FieldUnattainablePositions;
	public void _initGameWorld() { throw new System.NotImplementedException(); }
}
