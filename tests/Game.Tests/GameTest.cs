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

	// The colour of a cell ("2v" is a blue column bomb), -1 where empty.
	protected static int Colour(string cell)
	{
		return char.IsDigit(cell[0]) ? cell[0] - '0' : -1;
	}

	protected static bool HasLineOfThree(string[][] b)
	{
		for (int r = 0; r < b.Length; r++)
			for (int c = 0; c < b[r].Length; c++)
			{
				int k = Colour(b[r][c]);
				if (k < 0) continue;
				if (c + 2 < b[r].Length && Colour(b[r][c + 1]) == k && Colour(b[r][c + 2]) == k) return true;
				if (r + 2 < b.Length && Colour(b[r + 1][c]) == k && Colour(b[r + 2][c]) == k) return true;
			}
		return false;
	}

	// A swap of two neighbours that makes a line of three ("swap r c r2 c2"), null where there is none.
	protected static string FindSwap(string[][] b)
	{
		for (int r = 0; r < b.Length; r++)
			for (int c = 0; c < b[r].Length; c++)
				foreach (int[] d in new[] { new[] { 0, 1 }, new[] { 1, 0 } })
				{
					int r2 = r + d[0], c2 = c + d[1];
					if (r2 >= b.Length || c2 >= b[r].Length || Colour(b[r][c]) < 0 || Colour(b[r2][c2]) < 0) continue;
					string[][] t = b.Select(row => row.ToArray()).ToArray();
					t[r][c] = b[r2][c2];
					t[r2][c2] = b[r][c];
					if (HasLineOfThree(t)) return "swap " + r + " " + c + " " + r2 + " " + c2;
				}
		return null;
	}

	// Swaps on, each once the board has settled, until the moves run out or a window opens (at most the swaps given); then
	// lets the board finish.
	protected string PlayOn(int swaps)
	{
		string show = Run("show");
		for (int i = 0; i < swaps && show.Contains("windows: \n") && !show.Contains("\nmoves: 0 "); i++) show = Run(FindSwap(Board(show)), "wait 1", "show");
		return Run("wait 10", "show");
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
		if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
		Assert.Empty(errors);
	}
}
