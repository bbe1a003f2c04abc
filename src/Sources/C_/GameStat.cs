// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public static class GameStat
{
	public static GameStatistics getGameStatistics() { throw new System.NotImplementedException(); }
	public static void incBalloon(int type, int count) { throw new System.NotImplementedException(); }
	public static void incBlocks(int count) { throw new System.NotImplementedException(); }
	public static void incBombs(int type, int count) { throw new System.NotImplementedException(); }
	public static void incBombsCombinatios(int type1, int type2, int count) { throw new System.NotImplementedException(); }
	public static void incBoxes(int count) { throw new System.NotImplementedException(); }
	public static void incFallObjects(int count, int type) { throw new System.NotImplementedException(); }
	public static void incGrids(int count) { throw new System.NotImplementedException(); }
	public static void incLanterns(int count) { throw new System.NotImplementedException(); }
	public static void incPapers(int count) { throw new System.NotImplementedException(); }
	public static void incPropeller(int count) { throw new System.NotImplementedException(); }
	public static void incReshuffles(int count) { throw new System.NotImplementedException(); }
	public static void incTimedBalloons(int count) { throw new System.NotImplementedException(); }
}
