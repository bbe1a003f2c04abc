// Stand-in for the game's analytics facade (Mixpanel/Omniata style events, profile and super properties).
// Nothing leaves the device: every event and property is recorded in memory.
using System;
using System.Collections.Generic;

public class Analytics
{
	private static readonly Analytics instance = new Analytics();

	public readonly List<string> Events = new List<string>();
	public readonly Dictionary<string, object> Profile = new Dictionary<string, object>();
	public readonly Dictionary<string, object> SuperProperties = new Dictionary<string, object>();
	public float StoreCumulateUSDSpent;

	public static Analytics getSingleton() { return instance; }

	// The records live in memory only.
	public void Save() { }

	// No store price is known: nothing is ever sold here.
	public float GetIngameItemPrice(string sku) { return 0f; }

	public void ModifyProfileProperties(string mode, Dictionary<string, object> properties)
	{
		foreach (KeyValuePair<string, object> property in properties) {
			Modify(mode, property.Key, property.Value);
		}
	}

	public void ModifyProfileProperty(string mode, string name, int value) { Modify(mode, name, value); }
	public void ModifyProfileProperty(string mode, string name, string value) { Modify(mode, name, value); }
	public void ModifyProfileProperty(string mode, string name, double value) { Modify(mode, name, value); }

	// "set" replaces the property, "add" adds to it.
	private void Modify(string mode, string name, object value)
	{
		object old;
		if (mode == "add" && Profile.TryGetValue(name, out old)) {
			value = Convert.ToDouble(old) + Convert.ToDouble(value);
		}
		Profile[name] = value;
	}

	public void SetSuperProperty(string name, int value) { SuperProperties[name] = value; }
	public void SetSuperProperty(string name, double value) { SuperProperties[name] = value; }

	private void Log(string name, params object[] args)
	{
		Events.Add(name + "(" + string.Join(", ", args) + ")");
	}

	public void LogDailyRewardClaimed(int day, string reward) { Log("DailyRewardClaimed", day, reward); }
	public void LogEpisodeRewardClaimed(string reward) { Log("EpisodeRewardClaimed", reward); }
	public void LogGamePlay(int level, bool isBonus, bool retry) { Log("GamePlay", level, isBonus, retry); }
	public void LogGameQuit() { Log("GameQuit"); }
	public void LogGameResult(int level, bool won, bool continueUsed, Dictionary<string, int> powersUsed, int score, int movesUsed, int stars, float completion)
	{
		Log("GameResult", level, won, continueUsed, string.Join(" ", powersUsed), score, movesUsed, stars, completion);
	}
	public void LogPowerInterest(int boosterID, bool canAfford, string access) { Log("PowerInterest", boosterID, canAfford, access); }
	public void LogPowerPurchased(int boosterID, bool boughtGold, int price, string access) { Log("PowerPurchased", boosterID, boughtGold, price, access); }
	public void LogRatePopup() { Log("RatePopup"); }
	public void LogRateUs() { Log("RateUs"); }
	public void LogRewardVideoSkipped(string placement) { Log("RewardVideoSkipped", placement); }
	public void LogRewardVideoWatched(string placement) { Log("RewardVideoWatched", placement); }
	public void LogShareIntent(int type, int count) { Log("ShareIntent", type, count); }
	public void LogShareResponded(int type, string playerUID) { Log("ShareResponded", type, playerUID); }
	public void LogShareViewNotifications() { Log("ShareViewNotifications"); }
	public void LogStoreOpen(string access) { Log("StoreOpen", access); }
	public void LogStorePurchaseCompletions(string sku, string access, float price) { Log("StorePurchaseCompletions", sku, access, price); }
	public void LogStorePurchaseInterest(string sku, string access) { Log("StorePurchaseInterest", sku, access); }
	public void LogTapjoyInterest() { Log("TapjoyInterest"); }
	public void LogTapjoyPointsEarned(string currency, int points) { Log("TapjoyPointsEarned", currency, points); }
	public void LogTutorialPowerComplete(int level, int boosterID) { Log("TutorialPowerComplete", level, boosterID); }
}
