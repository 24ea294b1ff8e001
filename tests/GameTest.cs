using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Each test starts a fresh engine with the scenes registered, a save folder of its own, and the
/// log collected in `log`.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> log = new List<string>();
	readonly string _dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", _dataDir);
		Engine.Reset();
		Engine.output = log.Add;
	}

	public void Dispose()
	{
		Engine.Reset();
		Engine.output = Console.WriteLine;
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
		if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
	}
}
