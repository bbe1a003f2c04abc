// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class PlayerMoveToNextWaypoint : MonoBehaviour
{
	public event PositionUpdated EventOnPositionUpdated;
	public Vector3 NextPosition;
	public void Move() { throw new System.NotImplementedException(); }
	public delegate void PositionUpdated();
}
