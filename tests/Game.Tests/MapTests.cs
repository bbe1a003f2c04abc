using System.Linq;
using UnityEngine;
using Xunit;

// The map scene (SceneMap): opening it, the player's progress, the level window, lives, options, episode locks, turning.
public class MapTests : GameTest
{
	// Play on the menu opens the map: a new player stands on level 1 with 5 lives and no gold, and the first-waypoint
	// tutorial points at it.
	[Fact]
	public void PlayOpensTheMapOnLevelOneWithTheTutorial()
	{
		Start();
		string map = Run("click BtnPlay# ButtonPlay", "wait 2", "show");
		Assert.Contains("scene: SceneMap\n", map);
		Assert.Contains("level: 1\n", map);
		Assert.Contains("lives: 5  gold: 0\n", map);
		Assert.Contains(": " + Texts.getText(700) + "\n", map);
		Assert.True(Host.Live<FirstWaypointClick>().Single().IsActive());
	}

	// The first waypoint tapped as soon as the map opens, before the tutorial's hand comes: the tutorial is gone for good,
	// no hand, man or speech balloon comes after it.
	[Fact]
	public void TheFirstWaypointTappedAtOnceClosesItsTutorialForGood()
	{
		Start();
		Host.Controller.SendMessage("ButtonPlay", null);
		EngineHost.Frame();
		Run("click WayPointSet1/WayPoint1/PointActive#", "wait 2");
		Assert.DoesNotContain(": " + Texts.getText(700) + "\n", Run("show"));
		Assert.Equal(0, Hands());
	}

	// A waypoint opens its level window (goal, target score, boosters); the rules window opens and closes; Play loads that
	// level in SceneGame.
	[Fact]
	public void AWaypointOpensItsLevelWindowAndPlayStartsTheLevel()
	{
		OpenMap(4, 1);
		string window = Run("click WayPointSet1/WayPoint5/PointActive#", "show");
		Assert.Contains("windows: WinLevel#, WinLevelPlayers#\n", window);
		Assert.Contains("LblLevel#: " + Texts.getText(10) + " 5\n", window);
		Assert.Contains("LblLevelTarget#: " + Texts.getText(12) + "   500\n", window);
		Assert.Contains("LblTargetTime#: " + Texts.getText(300).Replace("%s", "  500") + "\n", window);
		Assert.Equal(new[] { 1, -1, -1 }, new[] { 1, 2, 3 }.Select(i => GameObject.Find("BtnBooster" + i + "#").GetComponent<BoosterData>().BoosterID));

		string rules = Run("click BtnRules# ButtonShowWinRules", "show");
		Assert.Contains("windows: WinLevel#, WinLevelPlayers#, WinLevelInfo#\n", rules);
		Assert.Contains(": " + Texts.getText(319) + "\n", rules);
		Assert.DoesNotContain(": " + Texts.getText(311) + "\n", rules);
		Assert.Contains("windows: WinLevel#, WinLevelPlayers#\n", Run("click BtnClose# Hide", "show"));

		Assert.Contains("scene: SceneGame\n", Run("click BtnPlayLevel# PlayLevel", "wait 2", "show"));
		Assert.Equal(5, Data.ActualLevel);
	}

	// A new player's first level opens the episode dialog before its level window; the level after it does not open.
	[Fact]
	public void TheFirstLevelOpensTheEpisodeDialogFirstAndTheNextStaysShut()
	{
		OpenMap(0, 0);
		Assert.Equal("WayPointSet1/WayPoint2/PointActive# is not shown\n", Run("click WayPointSet1/WayPoint2/PointActive#"));
		string dialog = Run("click WayPointSet1/WayPoint1/PointActive#", "show");
		Assert.Contains("windows: \n", dialog);
		Assert.Contains("LblDialogTitle#: " + Texts.getText(560).Replace("%s", "1"), dialog);
		Assert.Contains("windows: WinLevel#, WinLevelPlayers#\n", Run("click BtnDialogContinue#", "show"));
	}

	// A lost life: the lives window shows the lives and the time to the next one; the first refill is free, once.
	[Fact]
	public void TheLivesWindowShowsTheTimeToTheNextLifeAndTheFirstRefillIsFree()
	{
		OpenMap(1, 1);
		Data.LevelFailed(2);
		string window = Run("click BtnLives# ShowLivesWindow", "show");
		Assert.Contains("windows: WinLivesFirstTime#\n", window);
		Assert.Contains("LblLivesBig#: 4\n", window);
		Assert.Matches("LblLifeTimerMinutes#: 14\nLblLifeTimerSeconds#: \\d+\n", window);
		Assert.Contains("lives: 5  gold: 0\n", Run("click 3.BtnMoreLivesNow# ShowBuyBonusWindow", "show"));

		Data.LevelFailed(2);
		string again = Run("click BtnLives# ShowLivesWindow", "click 3.BtnMoreLivesNow# ShowBuyBonusWindow", "show");
		Assert.DoesNotContain("WinLivesFirstTime#", again);
		Assert.Contains("lives: 4  gold: 0\n", again);
	}

	// The first lives window closed at once, before its tip's hand comes, and opened again: the hand comes once and goes
	// with the window.
	[Fact]
	public void TheFirstLivesWindowClosedAtOnceLeavesNoHandBehind()
	{
		OpenMap(1, 1);
		Data.LevelFailed(2);
		Host.Controller.SendMessage("ShowLivesWindow", null);
		EngineHost.RunSeconds(0.5f);
		Run("back", "click BtnLives# ShowLivesWindow", "wait 1");
		Assert.Equal(1, Hands());
		Run("back");
		Assert.Equal(0, Hands());
	}

	// Lives lost stay lost across a restart; 16 minutes later (the loaded loss time set back, as the clock can't be moved:
	// a loss saved before midnight counts from midnight) one life is back, and the next comes 15 minutes after it.
	[Fact]
	public void ALostLifeComesBackAfterTheRefillTimeAcrossARestart()
	{
		OpenMap(1, 1);
		Data.LevelFailed(2);
		Data.LevelFailed(2);
		Start();
		Assert.Contains("lives: 3  gold: 0\n", Run("click BtnPlay# ButtonPlay", "wait 2", "show"));

		Data.player_lifelosttime = Data.player_lifelosttime.AddMinutes(-Data.GetLivesRefillTime() - 1);
		string map = Run("wait 1", "show");
		Assert.Contains("lives: 4  gold: 0\n", map);
		Assert.Matches("LblLifeTimeM#: (0\\d|1[0-3])\n", map);
	}

	// With the gold refill (GetMoreLivesB off) gold buys a full refill (too little gold: the shop's test).
	[Fact]
	public void ARefillWithGoldTakesItsPrice()
	{
		OpenMap(1, 1, "GetMoreLivesB");
		Data.SetMaxLives(5);
		Data.LevelFailed(2);
		Data.UpdateGold(100);
		Assert.Contains("windows: WinLivesA#, WinBuyBooster#\n", Run("click BtnLives# ShowLivesWindow", "click 3.BtnMoreLivesNow# ShowBuyBonusWindow", "show"));
		int price = BoosterPrice(20);
		string bought = Run("click 3.BtnBuyBooster# BuySelectedBonus", "show");
		Assert.Contains("windows: \n", bought);
		Assert.Contains("lives: 5  gold: " + (100 - price) + "\n", bought);
	}

	// The booster tip of a booster tutorial level closes once its booster is bought, its text with it: back closes the level window again.
	[Fact]
	public void BuyingTheBoosterTheTipPointsAtClosesTheTip()
	{
		OpenMap(3, 3);
		Data.UpdateGold(100);
		Assert.DoesNotContain("LblGirlTutorialBubble", Run("click WayPoint4/PointActive#", "click BtnBooster1# ButtonShowBuyBoosterWindow", "click BtnPurchaseBoosterPack3x# BuySelectedBonus", "show"));
		Assert.Contains("windows: \n", Run("back", "show"));
	}

	// Options on the map: sounds and music off, restore finds nothing, back to the menu (the language: the menu's test).
	[Fact]
	public void TheMapsOptionsToggleSoundsRestoreAndGoToTheMenu()
	{
		OpenMap(1, 1);
		Assert.Contains("windows: WinOptionsMap#\n", Run("back", "show"));
		Run("click CBCheckSounds# ButtonToggleSounds", "click CBCheckMusic# ButtonToggleMusic");
		Assert.False(Data.SoundsEnabled);
		Assert.False(Data.MusicEnabled);

		Run("click BtnRestore# ButtonRestoreTransactions");
		Assert.All(new[] { BoosterData.D_UNLIMITED_LIVES, BoosterData.D_LIFE_REFILL, BoosterData.D_DOUBLE_GOLD, BoosterData.D_NO_ADS },
			item => Assert.Equal(0, Data.GetInventoryItemCount(item)));
		Assert.Contains("scene: SceneMenu\n", Run("click BtnMainMenu# ButtonGotoMainMenu", "wait 2", "show"));
	}

	// Level 21 behind too few stars opens the unlock window; gold (booster 19) pays for it and the level opens.
	[Fact]
	public void AnEpisodeGateOpensForGold()
	{
		OpenMap(20, 1, "UnlockB");
		Assert.Contains("windows: WinUnlockA#\n", Run("click WayPointSet2/WayPoint1/PointActive#", "show"));
		Data.UpdateGold(100);
		string bought = Run("click BtnUnlockNow# ShowBuyBonusWindow", "click 3.BtnBuyBooster# BuySelectedBonus", "show");
		Assert.Contains("windows: \n", bought);
		Assert.Contains("gold: " + (100 - BoosterPrice(19)) + "\n", bought);
		Assert.Contains("LblDialogTitle#: " + Texts.getText(560).Replace("%s", "2"), Run("click WayPointSet2/WayPoint1/PointActive#", "show"));
	}

	// With 40 stars from the first episode, level 21 opens by itself.
	[Fact]
	public void AnEpisodeGateOpensForEnoughStars()
	{
		OpenMap(20, 2);
		Assert.Contains("LblDialogTitle#: " + Texts.getText(560).Replace("%s", "2"), Run("click WayPointSet2/WayPoint1/PointActive#", "show"));
	}

	// Turning the device lays the map out for landscape and back for portrait.
	[Fact]
	public void TurningTheDeviceRelaysOutTheMap()
	{
		OpenMap(0, 0);
		EngineHost.SetScreen(960, 640);
		Run("wait 1");
		Assert.Equal(new Vector3(1.4f, 1.4f, 1f), GameObject.Find("ScalableWindows14#").transform.localScale);
		Assert.Equal(-6112f, GameObject.Find("MAP#").transform.localPosition.y);
		EngineHost.SetScreen(640, 960);
		Run("wait 1");
		Assert.Equal(new Vector3(1f, 1f, 1f), GameObject.Find("ScalableWindows14#").transform.localScale);
		Assert.Equal(-5912f, GameObject.Find("MAP#").transform.localPosition.y);
	}

	// The bonus-level landmark (bonus level 1; 3 gold, a pin, 3 moves): given up, it credits nothing; won, it credits its
	// three rewards, both show them, and back on the map level 1 keeps its score.
	[Fact]
	public void ABonusLevelWonCreditsItsRewardsAndLeavesTheMapsLevelsAlone()
	{
		Start();
		Data.UpdateActiveObject("BonusLevel1", Data.GetServerTime().AddDays(-2));
		OpenMap(4, 3);
		Run("click ActiveMapObjectBonusLevel1#", "click BtnPlay# PlayBonusLevel", "wait 2", "click WinLevelGoal# HideLevelGoal");
		string quit = Run("back", "click BtnQuitLevel# ButtonShowWinLoseLife", "click BtnYesQuit# ButtonYesQuit", "show");
		Assert.Contains("windows: WinLevelFailed#, WinBonusLevelRewards#\n", quit);
		Assert.Equal(new[] { 0, 0, 0 }, new[] { Data.GetGold(), Data.GetInventoryItemCount(1), Data.GetInventoryItemCount(0) });

		Run("click BtnRetryFail# ButtonRetry", "wait 2", "click WinLevelGoal# HideLevelGoal");
		Assert.Contains("windows: WinLevelWin#, WinBonusLevelRewards#\n", PlayOn(20));
		Assert.Contains("scene: SceneMap\n", Run("wait 3", "click BtnNextWin# ButtonBackToMap", "wait 2", "show"));
		Assert.Equal(new[] { 3, 1, 3 }, new[] { Data.GetGold(), Data.GetInventoryItemCount(1), Data.GetInventoryItemCount(0) });
		Assert.Equal(LevelData.GetScoreForStars(1, 3), Data.GetLevelScore(1, Data.player_uid));
	}

	GameData Data { get { return GameData.getSingleton(); } }

	// Starts a player who has won the first levels with that many stars each, with the remote settings named turned off
	// (as the server may send them), and opens the map.
	void OpenMap(int wonLevels, int stars, params string[] settingsOff)
	{
		Start();
		for (int level = 1; level <= wonLevels; level++) Data.SetLevelScore(level, Data.player_uid, LevelData.GetScoreForStars(level, stars));
		foreach (string setting in settingsOff) Data.SetRemoteParam(setting, 0);
		Start();
		Run("click BtnPlay# ButtonPlay", "wait 2");
	}

	// The tutorials' pointing hands on the scene.
	static int Hands()
	{
		return EngineHost.AllObjects.Count(o => o.name == "HandPrefab(Clone)");
	}

	static int BoosterPrice(int id)
	{
		BoosterData booster = new GameObject("Booster").AddComponent<BoosterData>();
		booster.BoosterID = id;
		return booster.GetBoosterPrice();
	}
}
