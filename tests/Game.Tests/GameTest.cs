using System;
using System.IO;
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
