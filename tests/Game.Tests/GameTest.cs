using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays in a data folder of its own, with the board's random numbers seeded, and fails on any exception a
// script threw while it ran.
public abstract class GameTest : IDisposable
{
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "balloons-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("BALLOONS_DATA", DataPath);
		Environment.SetEnvironmentVariable("BALLOONS_SEED", "1");
		EngineHost.Reset();
		Statics.Restore();
	}

	// Starts (or restarts) the game on the menu, as `dotnet run --project host` does.
	protected void Start()
	{
		Host.Start();
	}

	// Starts the game and opens the level as the map's level window does.
	protected void Play(int level)
	{
		Start();
		GameData data = GameData.getSingleton();
		data.ActualLevelMaxScore = data.GetLevelScore(level, data.player_uid);
		data.ActualLevel = level;
		if (data.ActualMaxLevel < level) data.ActualMaxLevel = level;
		LoadingScript.PrevLevelName = "SceneMap";
		LoadingScript.LevelName = "SceneGame";
		((LoadingScreen)UnityEngine.Object.FindObjectOfType(typeof(LoadingScreen))).Show();
		EngineHost.RunSeconds(1);
	}

	// Opens the level holding that many of a booster, as a reward gives them; the level's tutorial seen unless asked for.
	protected void PlayHolding(int level, int booster, int count, bool tutorial = false)
	{
		Start();
		GameData data = GameData.getSingleton();
		if (!tutorial) data.SetLevelScore(level, data.player_uid, LevelData.LEVEL_TUTORIAL_SHOWN);
		data.UpdateInventoryItemCount(booster, count);
		Play(level);
	}

	// The board as `show` prints it: a row a line after the moves (or time) line, each cell split.
	protected static string[][] Board(string show)
	{
		return show.Split('\n').SkipWhile(l => !l.StartsWith("moves:") && !l.StartsWith("time:")).Skip(1)
			.Where(l => l.Length > 0).Select(l => l.Split(' ')).ToArray();
	}

	protected static string Line(string show, string start)
	{
		return show.Split('\n').First(l => l.StartsWith(start));
	}

	// Runs the commands in turn and returns what they print.
	protected string Run(params string[] commands)
	{
		string output = "";
		foreach (string command in commands) output += Host.Run(command);
		return output;
	}

	public void Dispose()
	{
		var errors = EngineHost.Errors.ToArray();
		EngineHost.Reset();
		Directory.Delete(DataPath, true);
		Assert.Empty(errors);
	}
}
