// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class BoosterData : MonoBehaviour
{
	public const int D_BALLOON_BIRD = 0;
	public const int D_CANDY_BOMB = 1;
	public const int D_COLOR_CHANGE = 2;
	public const int D_DOUBLE_GOLD = 3;
	public const int D_EXTRA_MOVE = 4;
	public const int D_HAMMER = 5;
	public const int D_LIFE_REFILL = 6;
	public const int D_MEGA_BALLOONS = 7;
	public const int D_NO_ADS = 8;
	public const int D_SPRAY_BOTTLE = 9;
	public const int D_SYRINGE = 10;
	public const int D_UNLIMITED_LIVES = 11;
	public int BoosterID;
	public int Count;
	public int GetBoosterPrice() { throw new System.NotImplementedException(); }
	public int GetBoosterCounts() { throw new System.NotImplementedException(); }
	public bool MultipleBuyAllowed() { throw new System.NotImplementedException(); }
	public void Purchased() { throw new System.NotImplementedException(); }
	public static string GetBoosterTypeName(int boosterID) { throw new System.NotImplementedException(); }
	public static string GetBoosterName(int boosterID) { throw new System.NotImplementedException(); }
	public static int GetBoosterDestTextID(int boosterID) { throw new System.NotImplementedException(); }
	public static int GetBoosterInfoTextID(int boosterID) { throw new System.NotImplementedException(); }
	public enum BoosterEnum
	{
		D_LIFE = 0,
		D_EXTRA_MOVE = 1,
		D_LIFE_REFILL = 2,
	}
}
