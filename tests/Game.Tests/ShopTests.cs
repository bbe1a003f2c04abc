using System;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

// The map's shop and gifts: buying boosters with gold, the gold shop, the daily bonus, the landmarks, the episode
// reward, the rate window, Google Play and Tapjoy.
public class ShopTests : GameTest
{
	// The game started again for a player who has done the first levels with three stars each.
	void StartReturning(int levelsDone)
	{
		Start();
		GameData data = GameData.getSingleton();
		for (int level = 1; level <= levelsDone; level++)
			data.SetLevelScore(level, data.player_uid, LevelData.GetScoreForStars(level, 3));
		// The second Start begins the game again, so the map reads the scores written above from
		// the saves and not from memory.
		Start();
	}

	// Such a player has just won the next level with three stars and comes back to the map, as SceneGame leaves it.
	// (Boosters it owns are given too.)
	void ReturnFromWinning(int level, params int[] boosters)
	{
		StartReturning(level - 1);
		GameData data = GameData.getSingleton();
		// Each booster is owned once, a count of 1.
		foreach (int booster in boosters) data.UpdateInventoryItemCount(booster, 1);
		data.ActualLevel = level;
		data.ActualLevelMaxScore = LevelData.GetScoreForStars(level, 3);
		// These are the names SceneGame sets before the loading screen, so the map treats this
		// load as the return from a played level.
		LoadingScript.PrevLevelName = "SceneGame";
		LoadingScript.LevelName = "SceneMap";
		((LoadingScreen)UnityEngine.Object.FindObjectOfType(typeof(LoadingScreen))).Show();
		Run("wait 4");
	}

	// What the game logs while the commands run.
	string Logged(params string[] commands)
	{
		// Console.Error is swapped for a buffer and put back in finally, so a failing command
		// still leaves it as it was for later tests.
		TextWriter error = System.Console.Error;
		StringWriter log = new StringWriter();
		System.Console.SetError(log);
		try { Run(commands); }
		finally { System.Console.SetError(error); }
		return log.ToString();
	}

	static GameData Data { get { return GameData.getSingleton(); } }

	// The pin on level 5's window: 9 pins for 36 gold, shown on the level window and kept in the saves.
	[Fact]
	public void BuyingABoosterOnTheLevelWindowTakesItsPriceAndShowsItsCount()
	{
		StartReturning(4);
		// 50 gold less the 36 for nine pins leaves 14, the value checked on screen and in the
		// saves.
		Data.UpdateGold(50);
		string bought = Run("click BtnPlay# ButtonPlay", "wait 2", "click WayPoint5/PointActive#",
			"click BtnBooster1# ButtonShowBuyBoosterWindow", "click BtnPurchaseBoosterPack9x# BuySelectedBonus", "show");

		Assert.Contains("windows: WinLevel#, WinLevelPlayers#\n", bought);
		Assert.Contains("LblCount1#: 9\n", bought);
		Assert.Contains("gold: 14\n", bought);
		// A new start proves the pins and gold were saved, not only shown.
		Start();
		Assert.Equal(9, Data.GetInventoryItemCount(1));
		Assert.Equal(14, Data.GetGold());
	}

	// 11 gold for 3 pins at 12: the gold shop opens over the buy window; nothing is taken or added.
	[Fact]
	public void TooLittleGoldOpensTheGoldShopInsteadAndBuysNothing()
	{
		StartReturning(4);
		Data.UpdateGold(11);
		string refused = Run("click BtnPlay# ButtonPlay", "wait 2", "click WayPoint5/PointActive#",
			"click BtnBooster1# ButtonShowBuyBoosterWindow", "show", "click BtnPurchaseBoosterPack3x# BuySelectedBonus", "show");

		Assert.Contains("LblBoosterPrice#: 12\n", refused);
		Assert.Contains("windows: WinLevel#, WinLevelPlayers#, WinBuyMultipleBooster#, WinGold#\n", refused);
		// The first show also printed 11 gold, so only the output after the last "scene:" is
		// checked, which is after the purchase click.
		Assert.Contains("gold: 11\n", refused.Substring(refused.LastIndexOf("scene:")));
		Assert.Equal(0, Data.GetInventoryItemCount(1));
	}

	// A new player's landmark asks for the stars it still needs.
	[Fact]
	public void ALockedLandmarkShowsTheStarsItStillNeeds()
	{
		Start();
		string locked = Run("click BtnPlay# ButtonPlay", "wait 2", "click ActiveMapObjectBonusLevel1#", "show");

		Assert.Contains("windows: WinActiveObjectLocked\n", locked);
		Assert.Contains(": " + Texts.getText(39) + "\n", locked);
		// The stars label is the last line before "level:". Cutting there makes EndsWith match 10
		// exactly and not a longer number that starts with it.
		Assert.EndsWith("LblStarsToUnlock#: 10", locked.Substring(0, locked.IndexOf("\nlevel:")));
	}

	// The tenth star (level 4 won with three) opens the bonus-level landmark; its Play starts bonus level 1 with its
	// three rewards (gold, a pin, extra moves).
	[Fact]
	public void AnOpenBonusLevelLandmarkOffersItsLevelAndPlayStartsIt()
	{
		// Four levels at three stars each give 12 stars, past the 10 the locked landmark asked
		// for.
		ReturnFromWinning(4);
		string offered = Run("back", "click ActiveMapObjectBonusLevel1#", "show");
		Assert.Contains("windows: WinBonusLevel\n", offered);
		Assert.Contains("LblCount1#: 3x\n", offered);

		string playing = Run("click BtnPlayBonusLevel# PlayBonusLevel", "wait 2", "show");
		Assert.Contains("scene: SceneGame\n", playing);
		Assert.True(Data.ActualLevelIsBonus);
		Assert.Equal(1, Data.ActualLevel);
		Assert.Equal("SprIconBonus1", Data.ActualBonusLevelData.Reward2.GetSpriteName());
	}

	// The twentieth star opens the reward landmark: 5 gold, then it recharges for its 24 hours.
	[Fact]
	public void ARewardLandmarkGivesItsRewardThenRechargesShowingTheTimeLeft()
	{
		// the swap booster of level 8's booster tutorial is owned, so no tip holds its level window
		ReturnFromWinning(7, 5);
		string offered = Run("back", "click ActiveMapObjectReward1#", "show");
		Assert.Contains("windows: WinClaimReward#\n", offered);
		Assert.Contains("LblRewardName#: 5 " + Texts.getText(62) + "\n", offered);

		string claimed = Run("click BtnClaimReward# Claim", "click ActiveMapObjectReward1#", "show");
		Assert.Contains("gold: 5\n", claimed);
		Assert.Contains("windows: WinActiveObjectRecharging\n", claimed);
		// Only the tens digit of the seconds is matched, because the time between the claim and
		// the show varies: "23:59:5" covers 50 to 59 seconds left.
		Assert.Contains("LblLandmarkRechargingTime#: 23:59:5", claimed);
	}

	// Level 60 won: the avatar walks to level 61, the dialog closing episode 3 opens, then its reward of 100 gold.
	[Fact]
	public void TheEpisodeRewardAfterTheEpisodeDialogGivesItsGold()
	{
		ReturnFromWinning(60);
		string dialog = Run("show");
		// The %s in the title is replaced with the episode number, 3.
		Assert.Contains("LblDialogTitle#: " + Texts.getText(562).Replace("%s", "3") + "\n", dialog);

		string reward = Run("click BtnDialogContinue#", "show");
		Assert.Contains("windows: WinClaimReward#\n", reward);
		Assert.Contains(": " + Texts.getText(57) + "\n", reward);
		Assert.Contains("LblRewardName#: 100 " + Texts.getText(62) + "\n", reward);

		Assert.Contains("gold: 100\n", Run("click BtnClaimReward# Claim", "show"));
	}

	// The server's item list: seven gold packs, three booster packs, three extra packs and no ads, at the store's prices.
	// Billing refuses every purchase; the game logs the refusal and adds nothing.
	[Fact]
	public void TheGoldShopOffersTheServersPacksAndBillingRefusesEveryPurchase()
	{
		Start();
		string gold = Run("click BtnPlay# ButtonPlay", "wait 2", "click BtnGold# ButtonShowGoldWindow", "show");
		Assert.Contains("windows: WinGold#\n", gold);
		Assert.Contains("LabelCount#: 6000\nLabelPrice#: $99.99\n", gold);
		Assert.Contains("LabelCount#: 50\nLabelPrice#: $0.99\n", gold);
		Assert.Equal(7, gold.Split('\n').Count(l => l.StartsWith("LabelCount#:")));
		string boosters = Run("click BtnShopTabBoosters# ChangeActiveTab", "show");
		Assert.Contains("LblBoosterPackPrice#: $2.99\nLblBoosterPackPrice#: $4.99\nLblBoosterPackPrice#: $4.99\n", boosters);
		string extras = Run("click BtnShopTabExtras# ChangeActiveTab", "show");
		foreach (int text in new[] { 584, 585, 586, 587 })
			Assert.Contains("LblBoosterPackDesc#: " + Texts.getText(text) + "\n", extras);

		string log = Logged("click BtnExtraPack1(Clone)", "click BtnRemoveAds(Clone)", "click BtnShopTabBoosters# ChangeActiveTab",
			"click BtnBoosterPack1(Clone)", "click BtnShopTabGold# ChangeActiveTab", "click 7.BtnPurchaseGold(Clone)");
		// Four of the six clicks are purchases: the extra pack, no ads, the booster pack and the
		// gold pack. The two tab switches log nothing, so there are four refusals.
		Assert.Equal(4, log.Split('\n').Count(l => l == "Unibill_onPurchaseFailed"));
		Assert.Contains("windows: WinGold#\n", Run("show"));
		Assert.Equal(0, Data.GetGold());
		Assert.Equal(-5, Data.GetMaxLives());
		foreach (int item in new[] { 2, 3, 10, 15, 18 }) Assert.Equal(0, Data.GetInventoryItemCount(item));
	}

	// A returning player signs in with the map's Facebook button; the server says he last played two days ago, on day 2
	// of the daily bonus: the map opens again on the daily bonus screen, whose day 3 gives 10 gold. Once a day only.
	[Fact]
	public void TheDailyBonusOfASignedInPlayerWhoDidNotPlayYesterdayAddsTheDaysReward()
	{
		StartReturning(1);
		Sync.Server["players"]["100001"] = JSONNode.Parse("{\"uid\": \"100001\", \"dailybonusdays\": 2, \"lastplaytime\": \""
			+ DateTime.Now.AddDays(-2).ToString("s") + "\"}");
		string screen = Run("click BtnPlay# ButtonPlay", "wait 2", "click BtnConnectFB# ButtonConnectFB", "wait 3", "show");
		Assert.Contains("windows: DailyBonusScreen#\n", screen);
		Assert.Contains("LblDailyBonusTitle#: " + Texts.getText(91) + "\n", screen);
		Assert.Contains("LblDay01#: " + Texts.getText(92) + " 1\nLblDay02#: " + Texts.getText(92) + " 2\n", screen);

		string claimed = Run("click Cloud3#/BtnClaim# ClaimReward", "show");
		Assert.Contains("windows: DailyBonusScreen#, WinDailyBonusRewardClaimed#\n", claimed);
		Assert.Contains("LblRewardName#: 10x " + Texts.getText(62) + "\n", claimed);
		Assert.Contains("gold: 10\n", claimed);
		// The days count goes from the server's 2 to 3.
		Assert.Equal(3, Data.GetDailyBonusDays());

		string next = Run("click BtnHideClaimed# Hide", "show", "click BtnMainMenu# ButtonGotoMainMenu", "wait 2",
			"click BtnPlay# ButtonPlay", "wait 2", "show");
		// The first show comes after hiding the claimed window and the last after coming back to
		// the map. Both have no windows, so the bonus is not offered twice in one day.
		Assert.StartsWith("scene: SceneMap\nwindows: \n", next);
		Assert.StartsWith("scene: SceneMap\nwindows: \n", next.Substring(next.LastIndexOf("scene:")));
		Assert.True(FB.IsLoggedIn);
	}

	// Every tenth level (LevelsToRateApp) the level's waypoint first asks for a rating; Rate opens the store's page.
	[Fact]
	public void TheRateWindowAtTheTenthLevelOpensTheStoresPage()
	{
		StartReturning(9);
		string asked = Run("click BtnPlay# ButtonPlay", "wait 2", "click WayPoint10/PointActive#", "show");
		Assert.Contains("windows: WinLikeThisGame#\n", asked);
		Assert.Contains("LblRateGame#: " + Texts.getText(85) + "\n", asked);

		// Rate closes the window and leaves the map with nothing open.
		Assert.StartsWith("scene: SceneMap\nwindows: \n", Run("click BtnRateGame# BtnRateGame", "show"));
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.ixrizo.popvoyage" }, EngineHost.OpenedUrls);
		Assert.False(Data.RatingEnabled);
	}

	// Later (or the back key) closes it and asks again ten levels on; never stops asking; neither opens the store.
	[Fact]
	public void RateLaterAsksAgainTenLevelsOnAndNeverStopsAsking()
	{
		StartReturning(9);
		// Back closes the rate window the same way Later does.
		Run("click BtnPlay# ButtonPlay", "wait 2", "click WayPoint10/PointActive#", "back");
		Assert.True(Data.RatingEnabled);
		Assert.Empty(EngineHost.OpenedUrls);
		// A second tap on the same waypoint goes straight to the level window.
		Assert.Contains("windows: WinLevel#, WinLevelPlayers#\n", Run("click WayPoint10/PointActive#", "show"));

		// A new start with 19 levels done makes level 20 the next tenth level, and the window is
		// asked for again.
		StartReturning(19);
		Assert.Contains("windows: WinLikeThisGame#\n", Run("click BtnPlay# ButtonPlay", "wait 2", "click WayPoint20/PointActive#", "show"));
		Run("click BtnDontAskMeAgain# BtnDontAskMeAgain");
		Assert.False(Data.RatingEnabled);
		Assert.Empty(EngineHost.OpenedUrls);
	}

	// Google Play is not connected: its button tries to sign in, which fails quietly, and opens no window.
	[Fact]
	public void GooglePlayIsNotConnectedAndItsSignInFailsQuietly()
	{
		Start();
		string after = Run("click BtnPlay# ButtonPlay", "wait 2", "click BtnGooglePlayServices# ShowGooglePlayServices", "show");
		Assert.StartsWith("scene: SceneMap\nwindows: \n", after);
	}

	// Tapjoy is not connected: the map never shows its free-gold button, has no Tapjoy gold to claim, and the button's
	// offers open nothing.
	[Fact]
	public void TapjoyShowsNoFreeGoldButtonAndHasNoGoldToClaim()
	{
		StartReturning(1);
		string log = Logged("click BtnPlay# ButtonPlay", "wait 2");
		// This log line shows the map does query Tapjoy, and the next check shows it never asks
		// for the button.
		Assert.Contains("C# ReloadTapjoyRewards", log);
		Assert.DoesNotContain("ShowTapJoyButton", log);
		string after = Run("click BtnGetFreeGold# ShowTapjoyOffers", "show");
		Assert.StartsWith("scene: SceneMap\nwindows: \n", after);
		Assert.Contains("gold: 0\n", after);
	}
}
