// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class Analytics : MonoBehaviour
{
	public static Analytics getSingleton() { throw new System.NotImplementedException(); }
	public float StoreCumulateUSDSpent;
	public void Save() { throw new System.NotImplementedException(); }
	public float GetIngameItemPrice(string sku) { throw new System.NotImplementedException(); }
	public void ModifyProfileProperties(string mode, Dictionary<string, object> properties) { throw new System.NotImplementedException(); }
	public void ModifyProfileProperty(string mode, string name, int value) { throw new System.NotImplementedException(); }
	public void ModifyProfileProperty(string mode, string name, string value) { throw new System.NotImplementedException(); }
	public void ModifyProfileProperty(string mode, string name, double value) { throw new System.NotImplementedException(); }
	public void SetSuperProperty(string name, int value) { throw new System.NotImplementedException(); }
	public void SetSuperProperty(string name, double value) { throw new System.NotImplementedException(); }
	public void LogDailyRewardClaimed(int day, string reward) { throw new System.NotImplementedException(); }
	public void LogEpisodeRewardClaimed(string reward) { throw new System.NotImplementedException(); }
	public void LogGamePlay(int level, bool isBonus, bool retry) { throw new System.NotImplementedException(); }
	public void LogGameQuit() { throw new System.NotImplementedException(); }
	public void LogGameResult(int level, bool isBonus, bool win, Dictionary<string, int> powersUsed, int score, int stars, int movesUsed, float time) { throw new System.NotImplementedException(); }
	public void LogPowerInterest(int boosterID, bool canAfford, string access) { throw new System.NotImplementedException(); }
	public void LogPowerPurchased(int boosterID, bool firstTime, int price, string access) { throw new System.NotImplementedException(); }
	public void LogRatePopup() { throw new System.NotImplementedException(); }
	public void LogRateUs() { throw new System.NotImplementedException(); }
	public void LogRewardVideoSkipped(string placement) { throw new System.NotImplementedException(); }
	public void LogRewardVideoWatched(string placement) { throw new System.NotImplementedException(); }
	public void LogShareIntent(int type, int count) { throw new System.NotImplementedException(); }
	public void LogShareResponded(int type, string playerUID) { throw new System.NotImplementedException(); }
	public void LogShareViewNotifications() { throw new System.NotImplementedException(); }
	public void LogStoreOpen(string access) { throw new System.NotImplementedException(); }
	public void LogStorePurchaseCompletions(string sku, string access, float price) { throw new System.NotImplementedException(); }
	public void LogStorePurchaseInterest(string sku, string access) { throw new System.NotImplementedException(); }
	public void LogTapjoyInterest() { throw new System.NotImplementedException(); }
	public void LogTapjoyPointsEarned(string currency, int points) { throw new System.NotImplementedException(); }
	public void LogTutorialPowerComplete(int level, int boosterID) { throw new System.NotImplementedException(); }
}
