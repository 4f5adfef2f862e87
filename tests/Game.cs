using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the host as the player does, on PlayerPrefs of its own, and keeps the errors the log reports.
public abstract class Game : IDisposable
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "deathpipe-test-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> errors = new List<string>();
	protected readonly List<string> log = new List<string>();

	protected Game()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Application.logMessageReceived += Record;
	}

	void Record(string text, string stack, LogType type)
	{
		log.Add(text);
		if (type == LogType.Exception) errors.Add(text);
	}

	// Starts the host (again: what the last start saved on its way out is read back) and runs a second.
	protected void Launch(bool gui = false, int seed = 1)
	{
		if (PlayerLoop.loaded) PlayerPrefs.Save();
		UnityEngine.Random.InitState(seed);
		Host.Start(gui);
		Run("frames 60");
	}

	protected string Run(params string[] commands)
	{
		string shown = "";
		foreach (string c in commands) shown += Host.Run(c);
		return shown;
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Record;
		File.Delete(prefs);
	}
}
