// Stand-in for the game's analytics facade (Mixpanel/Omniata style events, profile and super properties).
// Nothing leaves the device: events and properties go nowhere.
using System.Collections.Generic;

public class Analytics
{
	private static readonly Analytics instance = new Analytics();

	public float StoreCumulateUSDSpent;

	public static Analytics getSingleton() { return instance; }

	// Nothing is kept, so there is nothing to save.
	public void Save() { }

	// No store price is known: nothing is ever sold here.
	public float GetIngameItemPrice(string sku) { return 0f; }

	public void ModifyProfileProperties(string mode, Dictionary<string, object> properties) { }
	public void ModifyProfileProperty(string mode, string name, int value) { }
	public void ModifyProfileProperty(string mode, string name, string value) { }
	public void ModifyProfileProperty(string mode, string name, double value) { }

	public void SetSuperProperty(string name, int value) { }
	public void SetSuperProperty(string name, double value) { }

	public void LogDailyRewardClaimed(int day, string reward) { }
	public void LogEpisodeRewardClaimed(string reward) { }
	public void LogGamePlay(int level, bool isBonus, bool retry) { }
	public void LogGameQuit() { }
	public void LogGameResult(int level, bool won, bool continueUsed, Dictionary<string, int> powersUsed, int score, int movesUsed, int stars, float completion) { }
	public void LogPowerInterest(int boosterID, bool canAfford, string access) { }
	public void LogPowerPurchased(int boosterID, bool boughtGold, int price, string access) { }
	public void LogRatePopup() { }
	public void LogRateUs() { }
	public void LogRewardVideoSkipped(string placement) { }
	public void LogRewardVideoWatched(string placement) { }
	public void LogShareIntent(int type, int count) { }
	public void LogShareResponded(int type, string playerUID) { }
	public void LogShareViewNotifications() { }
	public void LogStoreOpen(string access) { }
	public void LogStorePurchaseCompletions(string sku, string access, float price) { }
	public void LogStorePurchaseInterest(string sku, string access) { }
	public void LogTapjoyInterest() { }
	public void LogTapjoyPointsEarned(string currency, int points) { }
	public void LogTutorialPowerComplete(int level, int boosterID) { }
}
